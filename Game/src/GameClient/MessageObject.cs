using ElnoRa;

namespace GameClient
{
    /// <summary>
    /// One reply from the network threads, waiting in MessageMgr for the main thread. netmsg says
    /// which handler takes it; exactly one payload field is set for it (see NetworkInvoker).
    /// </summary>
    public class MessageObject
    {
        public NetMessage netmsg;
        public string msg;
        public byte[] byteContext;
        public DBResponseMessage dbresponsemessage;
        public ResponseMessage responsemessage;
        public RPCMessage message;
    }
}
