using System.Collections.Generic;

namespace GameClient
{
    /// <summary>
    /// Room list of the game server: registering this client as a host and fetching the hosts of
    /// others. Replies arrive through MessageInvoker (RegisterHostInvoke, RequestHostListInvoke,
    /// UnregisterHostInvoke).
    /// </summary>
    public class MasterServer
    {
        private static List<HostData> hostList = new List<HostData>();
        private static object lockHost = new object();

        public static void RequestHostList()
        {
            NetworkHelper.RequestHostList();
        }

        /// <summary>
        /// The hosts of the last REQHOSTLIST reply, as a copy.
        /// </summary>
        public static HostData[] PollHostList()
        {
            lock (lockHost)
            {
                return hostList.ToArray();
            }
        }

        public static void RegisterHost()
        {
            NetworkHelper.RegisterHost();
        }

        /// <summary>
        /// Only a host has a room to remove.
        /// </summary>
        public static void UnregisterHost()
        {
            if (Network.peerType == NetworkPeerType.Server)
            {
                NetworkHelper.UnregisterHost();
            }
        }

        public static void ClearHostList()
        {
            lock (lockHost)
            {
                hostList.Clear();
            }
        }

        public static void addHost(HostData host)
        {
            lock (lockHost)
            {
                hostList.Add(host);
            }
        }
    }
}
