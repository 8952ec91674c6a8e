using System;
using System.Collections.Generic;
using ElnoRa;
using UnityEngine;

namespace GameClient
{
    /// <summary>
    /// The game's own peer layer, named after the engine's old Network class. Every peer talks
    /// only to the game server; a room host (Server) and its players (Client) exchange RPCMessages
    /// that the server relays by guid: "R" registers a player with the host, "I" is a remote call,
    /// "D" leaves. Rooms are created and found through MasterServer and NetworkHelper's room
    /// requests. All members are used on the main thread (MessageInvoker runs from
    /// KNetworkService.Update), except PingState, which the socket threads read.
    /// </summary>
    public static class Network
    {
        /// <summary>
        /// Socket errors reach the game only in Ping_Normal; Ping_Quit silences the close made
        /// while the application quits.
        /// </summary>
        public enum PING_STATE
        {
            Ping_Normal,
            Ping_Quit,
        }

        /// <summary>
        /// Same values as GameClient.RPCMode, for callers that write Network.RPCMode.
        /// </summary>
        public class RPCMode
        {
            public const int Server = GameClient.RPCMode.Server;
            public const int Others = GameClient.RPCMode.Others;
            public const int All = GameClient.RPCMode.All;
            public const int Single = GameClient.RPCMode.Single;
            public const int ServerBuffered = GameClient.RPCMode.ServerBuffered;
            public const int OthersBuffered = GameClient.RPCMode.OthersBuffered;
            public const int AllBuffered = GameClient.RPCMode.AllBuffered;
        }

        // View ids are unique across the room: the host numbers its objects from one block and
        // hands every player that registers a block of its own. Inspector tids stay below.
        private const int ID_BLOCK = 10000;
        private const int HOST_BLOCK = 1;

        public static volatile PING_STATE PingState = PING_STATE.Ping_Normal;
        public static NetworkPeerType peerType = NetworkPeerType.Disconnected;
        /// <summary>
        /// Round trip to the server in milliseconds, from the last relay acknowledgement.
        /// </summary>
        public static long ping = 0;

        private static List<string> players = new List<string>();
        private static List<int> freeIDs = new List<int>();
        private static int allocFrom = HOST_BLOCK * ID_BLOCK;
        private static int allocTo = (HOST_BLOCK + 1) * ID_BLOCK;
        private static int allocNext = HOST_BLOCK * ID_BLOCK;
        private static int nextClientBlock = HOST_BLOCK + 1;

        public static bool isServer
        {
            get { return peerType == NetworkPeerType.Server; }
        }

        public static bool isClient
        {
            get { return peerType == NetworkPeerType.Client; }
        }

        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(NetworkHelper.myguid); }
        }

        /// <summary>
        /// Guids of the other peers: the players on a host, the host on a client.
        /// </summary>
        public static string[] connections
        {
            get { return players.ToArray(); }
        }

        public static bool FindPlayer(string guid)
        {
            return players.Contains(guid);
        }

        public static void addPlayer(string guid)
        {
            if (!players.Contains(guid))
            {
                players.Add(guid);
            }
        }

        public static void removePlayer(string guid)
        {
            players.Remove(guid);
        }

        /// <summary>
        /// Forgets the peers and starts view ids again from the host block.
        /// </summary>
        public static void resetNetwork()
        {
            players.Clear();
            ping = 0;
            nextClientBlock = HOST_BLOCK + 1;
            CreateAllocateID(HOST_BLOCK * ID_BLOCK, (HOST_BLOCK + 1) * ID_BLOCK);
        }

        // ---------------- view ids ----------------

        public static NetworkViewID AllocateViewID()
        {
            int id;
            if (freeIDs.Count > 0)
            {
                id = freeIDs[freeIDs.Count - 1];
                freeIDs.RemoveAt(freeIDs.Count - 1);
            }
            else
            {
                if (allocNext >= allocTo)
                {
                    Debug.LogError("AllocateViewID: range " + allocFrom + "-" + allocTo + " used up");
                }
                id = allocNext++;
            }
            return new NetworkViewID(id, NetworkHelper.myguid);
        }

        /// <summary>
        /// Gives back the id of a destroyed view, if this peer allocated it.
        /// </summary>
        public static void RestoreNetworkViewID(NetworkViewID viewID)
        {
            if ((object)viewID == null || !viewID.isMine)
            {
                return;
            }
            if (viewID.id >= allocFrom && viewID.id < allocNext && !freeIDs.Contains(viewID.id))
            {
                freeIDs.Add(viewID.id);
            }
        }

        /// <summary>
        /// Host side: the id block [viewID, viewIDEnd) for a player that has just registered.
        /// </summary>
        public static void AllocateClientID(out int viewID, out int viewIDEnd)
        {
            viewID = nextClientBlock * ID_BLOCK;
            viewIDEnd = viewID + ID_BLOCK;
            nextClientBlock++;
        }

        /// <summary>
        /// Ids [fromID, toID) become this peer's own (a client gets them from the host's "R").
        /// </summary>
        public static void CreateAllocateID(int fromID, int toID)
        {
            allocFrom = fromID;
            allocTo = toID;
            allocNext = fromID;
            freeIDs.Clear();
        }

        /// <summary>
        /// Answer to NetworkHelper.PingPackage: the request time comes back in ping.
        /// </summary>
        public static void receivePackage(RPCMessage message)
        {
            ping = (DateTime.UtcNow.Ticks - message.ping) / 10000;
        }

        // ---------------- verbs ----------------

        /// <summary>
        /// Joins the room hosted by guid. The peer stays Logined until the host answers "R"
        /// (MessageInvoker.MessageInvoke), which makes it a Client.
        /// </summary>
        public static void Connect(string guid)
        {
            resetNetwork();
            NetworkHelper.TransmitMsgToUser(new string[] { guid }, "R", 0, 0);
        }

        /// <summary>
        /// Opens a room: KNetworkService.OnServerInitialized registers it with the server, whose
        /// "OK" (RegisterHostInvoke) makes this peer the Server.
        /// </summary>
        public static void InitializeServer()
        {
            resetNetwork();
            KNetworkService service = GetService();
            if (service != null)
            {
                service.OnServerInitialized();
            }
            else
            {
                MasterServer.RegisterHost();
            }
        }

        /// <summary>
        /// The server made this peer host of a matchmade room (RequestOneServer "Auto"); the room
        /// exists already.
        /// </summary>
        public static void AutoInitializeServer()
        {
            resetNetwork();
        }

        /// <summary>
        /// Matchmaking: the server answers with a room to join or asks this peer to host one.
        /// </summary>
        public static void AutoConnect()
        {
            resetNetwork();
            NetworkHelper.RequestOneServer();
        }

        /// <summary>
        /// Closes the room to newcomers; the server's answer (OnUpdateHostInfoInvoke) starts the
        /// game.
        /// </summary>
        public static void StartGameForServer()
        {
            if (isServer)
            {
                NetworkHelper.UpdateHostInfo(players.Count + 1, false);
            }
        }

        /// <summary>
        /// Battles against the AI while logged in: this peer is its own host.
        /// </summary>
        public static void PVEConnect()
        {
            resetNetwork();
            peerType = NetworkPeerType.Server;
            RegisterLocalHost();
        }

        public static void PVEDisconnect()
        {
            resetNetwork();
            peerType = NetworkPeerType.Logined;
        }

        /// <summary>
        /// Offline game, without a login.
        /// </summary>
        public static void SingleConnect()
        {
            resetNetwork();
            peerType = NetworkPeerType.Server;
            RegisterLocalHost();
        }

        /// <summary>
        /// A host of its own needs no room on the server: its registration succeeds at once, and
        /// reaches the game with the next network messages (after the caller has set the play mode),
        /// as a room host's RegisterHost reply does.
        /// </summary>
        private static void RegisterLocalHost()
        {
            MessageObject o = new MessageObject();
            o.netmsg = NetMessage.RegisterHost;
            o.responsemessage = new ResponseMessage();
            o.responsemessage.result = "OK";
            MessageMgr.getInstace().PutMessage(o);
        }

        public static void SingleDisconnect()
        {
            resetNetwork();
            peerType = NetworkPeerType.Disconnected;
        }

        /// <summary>
        /// Leaves the room: a host tells its players, a player tells its host ("D"). The login
        /// stays.
        /// </summary>
        public static void Disconnect()
        {
            if (peerType == NetworkPeerType.Server || peerType == NetworkPeerType.Client)
            {
                string[] others = connections;
                if (others.Length > 0)
                {
                    NetworkHelper.TransmitMsgToUser(others, "D", 0, 0);
                }
                resetNetwork();
                peerType = NetworkPeerType.Logined;
            }
        }

        /// <summary>
        /// Host side: sends one player away.
        /// </summary>
        public static void DisconnectForClient(string guid)
        {
            NetworkHelper.TransmitMsgToUser(new string[] { guid }, "D", 0, 0);
            removePlayer(guid);
        }

        /// <summary>
        /// Application quit: leaves the room and keeps the coming socket close from being reported.
        /// </summary>
        public static void ForceQuitDisconnect()
        {
            PingState = PING_STATE.Ping_Quit;
            MasterServer.UnregisterHost();
            Disconnect();
        }

        // ---------------- hooks (KNetworkService turns them into messages) ----------------

        private static KNetworkService GetService()
        {
            KGameManager gameMgr = KGameManager.Get();
            return ((object)gameMgr != null) ? gameMgr.m_networkService : null;
        }

        public static void OnConnected_ToServer()
        {
            KNetworkService service = GetService();
            if (service != null) service.OnConnectedToServer();
        }

        public static void OnDisconnected_FromNetwork()
        {
            KNetworkService service = GetService();
            if (service != null) service.OnDisconnectedFromNetwork();
        }

        public static void OnDisconnected_FromNoServer()
        {
            KNetworkService service = GetService();
            if (service != null) service.OnDisconnectedFromNoServer();
        }

        public static void OnDisconnected_FromServer(NetworkDisconnection info)
        {
            KNetworkService service = GetService();
            if (service != null) service.OnDisconnectedFromServer2(info);
        }

        public static void OnPlayer_Connected(NetworkPlayer np)
        {
            KNetworkService service = GetService();
            if (service != null) service.OnPlayerConnectedToServer(np);
        }

        public static void OnPlayer_Disconnected(NetworkPlayer np)
        {
            KNetworkService service = GetService();
            if (service != null) service.OnPlayerDisconnectedToServer(np);
        }

        public static void OnRegisted_MasterServer()
        {
            KNetworkService service = GetService();
            if (service != null) service.OnRegistedMasterServer();
        }

        public static void OnRequestHostList_ToServer()
        {
            KNetworkService service = GetService();
            if (service != null) service.OnRequestHostListToServer();
        }
    }
}
