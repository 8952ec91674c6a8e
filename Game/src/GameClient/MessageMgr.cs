using System.Collections.Generic;

namespace GameClient
{
    /// <summary>
    /// Queue between the socket/thread-pool threads, which put replies, and the main thread, which
    /// takes them all once a frame. Replies come out in the order they were put.
    /// </summary>
    public class MessageMgr
    {
        private static MessageMgr instance = new MessageMgr();

        private Queue<MessageObject> queue = new Queue<MessageObject>();
        private object lockQueue = new object();

        private MessageMgr()
        {
        }

        public static MessageMgr getInstace()
        {
            return instance;
        }

        public void PutMessage(MessageObject o)
        {
            if (o == null)
            {
                return;
            }
            lock (this.lockQueue)
            {
                this.queue.Enqueue(o);
            }
        }

        /// <summary>
        /// Takes every waiting reply, oldest first, and empties the queue; null when none waits.
        /// </summary>
        public MessageObject[] GetAllMessage()
        {
            lock (this.lockQueue)
            {
                if (this.queue.Count == 0)
                {
                    return null;
                }
                MessageObject[] all = this.queue.ToArray();
                this.queue.Clear();
                return all;
            }
        }
    }
}
