namespace GameClient
{
    /// <summary>
    /// One room of the host list, copied from an ElnoRa.Room (guid of the host, roomname,
    /// limitnum, connected, waiting).
    /// </summary>
    public class HostData
    {
        public string guid;
        public string gameName;
        public int playerLimit;
        public int connectedPlayers;
        public bool waiting;
    }
}
