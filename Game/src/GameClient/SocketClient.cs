/*
 * Keeps one TCP connection to a game server and turns its byte stream into decoded replies for
 * NetworkInvoker handlers. connectToServer opens the socket and starts three threads through
 * BeginTraslate. Run reads each 16-byte header, drains the two length-prefixed blocks that follow
 * for most header types, and picks a handler by header type and sub-type. SendRun flushes packets
 * that Send has queued, and TimeRun hands a heartbeat header to NetworkInvoker when the static
 * currTime shows no recent activity. The threads share threadAlive, the socket and currTime, and
 * EndTraslate stops them by clearing threadAlive and closing the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Threading;
using ElnoRa;
using System.IO;
using System.Text;
using ProtoBuf;
using UnityEngine;
using ProtoBuf.Meta;

namespace GameClient
{
    /// <summary>
    /// TCP client for the game server. It reads 16-byte framed replies on one thread, sends queued
    /// packets on another, and sends keep-alives from a third when the server has been quiet.
    /// </summary>
    class SocketClient
    {
        /// <summary>
        /// 600,000,000 ticks at 100 ns per tick is 60 seconds. If nothing has arrived from the
        /// server for longer than this, the next heartbeat check sends a keep-alive.
        /// </summary>
        private const long TIME_OUT_TICKS = 600000000L;
        /// <summary>
        /// Size of every reply header that Run reads before anything else. SendRun also uses it as
        /// the smallest combined batch it will write to the socket.
        /// </summary>
        private const int HEADER_PACKET_LENGTH = 16;

        /// <summary>
        /// Holds the raw comma-separated host string given to the constructor, with any empty
        /// entries still in it, not the single address that Connect ended up using.
        /// </summary>
        public String LastIPAddress = String.Empty;
        /// <summary>
        /// Parsed once in the constructor and passed as a whole to Socket.Connect on every
        /// connection attempt, so the order of entries in the host string is the order they are
        /// tried.
        /// </summary>
        private IPAddress[] ips;
        
        /// <summary>
        /// The constructor always overwrites this, so the initializer only matches the value that
        /// the parameterless GetInstance passes.
        /// </summary>
        public int port = 12807;

        /// <summary>
        /// Created in connectToServer and set to null by EndTraslate. Run, SendRun and SendAsyc
        /// each use it from their own thread.
        /// </summary>
        private Socket client;

        /// <summary>
        /// Run receives each 16-byte header into the start of this array and reads no further into
        /// it. Its 8192-byte length also caps the chunk size in ReceiveBlock.
        /// </summary>
        private byte[] buffer = new byte[1024 * 8];
        /// <summary>
        /// Outgoing packets waiting for SendRun. Add and drain happen under lockSend.
        /// </summary>
        private ArrayList alSend=new ArrayList();

        /// <summary>
        /// The one shared instance. GetInstance creates it lazily, and EndTraslate or the Self
        /// setter can clear it.
        /// </summary>
        private static SocketClient self = null;
        

        private int iCount;
        /// <summary>
        /// Local endpoint that the operating system chose for the connection. It is recorded right
        /// after Connect.
        /// </summary>
        public IPEndPoint iplocal;
        /// <summary>
        /// Set true by BeginTraslate and false by EndTraslate. Each worker loop tests it at the top
        /// of every pass, and connectToServer refuses to open a socket while it is true.
        /// </summary>
        public Boolean threadAlive;

        /// <summary>
        /// Threads for Run, SendRun and TimeRun. BeginTraslate treats a null asyncThread as the
        /// sign that none of the three is running.
        /// </summary>
        private Thread asyncThread;
        private Thread sendThread;
        private Thread timeThread;
        private Timer _timer;

        /// <summary>
        /// Time in UTC ticks of the last server activity or heartbeat. It is static, so it is
        /// shared by every instance.
        /// </summary>
        private static long currTime;

        public long lastLoginTime = -1;

        /// <summary>
        /// Guards writes to currTime, which is shared by the receive thread and the heartbeat
        /// checks.
        /// </summary>
        private object lockThis = new object();
        /// <summary>
        /// Guards only alSend. It is separate from lockThis, so queueing a packet never waits on a
        /// heartbeat timestamp update, and the reverse.
        /// </summary>
        private object lockSend = new object();

        private static Boolean sendover = true;
        /// <summary>
        /// Shared UTF-8 encoding that Run uses to turn reply content into text for logging.
        /// Encoding.UTF8 replaces invalid byte sequences instead of throwing, so binary content
        /// still gives a string.
        /// </summary>
        public static  Encoding en = Encoding.UTF8;
        


        /// <summary>
        /// The setter lets outside code replace or clear the instance that GetInstance returns.
        /// Setting null has the same effect on later GetInstance calls as EndTraslate does.
        /// </summary>
        public static SocketClient Self
        {
            get { return self; }
            set { self = value; }
        }

        /// <summary>
        /// Host and port are used only when the first instance is created. Later calls return that
        /// instance and ignore their arguments until EndTraslate clears it.
        /// </summary>
        public static SocketClient GetInstance(String hostIPs, int port)
        {
            // If the constructor throws, for example on a host entry that does not parse, self
            // stays null and the next call tries again with the arguments it is given.
            if (self == null)
            {
                self = new SocketClient(hostIPs, port);
            }
            return self;
        }

        public static SocketClient GetInstance()
        {
            // Fixed host and port defaults. Once an instance exists they are ignored, as with any
            // GetInstance call.
            return GetInstance("203.0.113.20", 12807);
            
        }

        /// <summary>
        /// hostIPs is a comma-separated list of IP literals. Empty entries are dropped, and an
        /// entry that is not an IP address makes IPAddress.Parse throw.
        /// </summary>
        private SocketClient(String hostIPs, int port)
        {

            // RemoveEmptyEntries drops blank pieces. For example "a,,b," splits into two entries,
            // and an empty hostIPs gives a zero-length ips array.
            String[] ary = hostIPs.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            this.ips = new IPAddress[ary.Length];
            for (int i = 0; i < ary.Length; i++)
            {
                // Entries are passed to IPAddress.Parse as they are, without trimming, so the
                // string must not have spaces around the commas.
                this.ips[i] = IPAddress.Parse(ary[i]);

            }
            this.LastIPAddress = hostIPs;
            this.port = port;
        }

        /// <summary>
        /// Performs the same keep-alive check as TimeRun, but is driven by a Timer callback.
        /// </summary>
        private void HeartCallBack(object state)
        {
            long nowTicks = DateTime.UtcNow.Ticks;
            this.iCount++;
            // TimeRun checks every 30 s against a 60 s limit. So a heartbeat goes out between 60
            // and 90 seconds after the last recorded activity, and then the clock restarts.
            if (nowTicks - currTime > TIME_OUT_TICKS)
            {
                byte[] bytes = DataTransfer.createHeader(90, 84, 0, 0);
                HeartbeatDelegate callback = new HeartbeatDelegate(NetworkInvoker.HeartbeatInvoke);
                // The heartbeat handler runs on a thread-pool thread, so this timer thread is not
                // blocked by the send.
                callback.BeginInvoke(bytes, null, null);
                lock (lockThis)
                {
                    // currTime is also written from the receive thread, and every write takes
                    // lockThis.
                    currTime = DateTime.UtcNow.Ticks;
                }
            }
        }

        /**
         * 这是与服务器连接的方法
        */
        public bool connectToServer()
        {

            // Any exception from socket creation, Connect or thread start is caught below and
            // turned into a false return.
            try
            {

                // A new socket is opened only while the worker threads are stopped. Otherwise the
                // call returns false and leaves the live connection as it is.
                if (!this.threadAlive)
                {
                    // Each connection attempt gets a fresh IPv4 stream socket. An earlier socket
                    // held in this field is replaced, not reused.
                    client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    // The option is set before Connect because that call binds the local end
                    // implicitly. Connect with an empty ips array throws ArgumentException, which
                    // the catch below turns into false.
                    client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);

                    // Connect with an address array tries the addresses in order and uses the
                    // first one that accepts.
                    client.Connect(ips, this.port);
                    // LocalEndPoint has a value only once Connect has bound the socket, which is
                    // why this line comes after it.
                    this.iplocal = (IPEndPoint)this.client.LocalEndPoint;
                    if (this._timer != null) this._timer.Dispose();
                    DateTime   nowTime = DateTime.UtcNow; 
                    // The heartbeat clock starts from the moment of connection, so no keep-alive
                    // is sent during the first 60 seconds.
                    currTime = nowTime.Ticks; 
                    // The threads must start only after Connect succeeds, because Run and SendRun
                    // use `client` straight away.
                    this.BeginTraslate();
                    // True means the socket connected and the three worker threads were started on
                    // it.
                    return true;
                }
                else
                {
                    // threadAlive is still true here. It stays true even after SendRun alone has
                    // stopped, so EndTraslate must run before this method can reconnect.
                    return false;
                }
            }
            catch (System.Exception e)
            {
                // Connection errors reach the game only while the ping state is Ping_Normal. In
                // any other state they are swallowed and only false is returned.
                if (Network.PingState == Network.PING_STATE.Ping_Normal)
                {
                    NetworkErrorDelegate callback = new NetworkErrorDelegate(NetworkInvoker.NetworkErrorInvoke);
                    callback.BeginInvoke("link error:" + e.Message, null, null);
                }
                // The caller gets false whether the error was reported to the game or swallowed.
                return false;
            }

        }

        /// <summary>
        /// Only queues the packet. SendRun delivers it on its own thread. A null packet is ignored.
        /// </summary>
        public void Send(Byte[] byteData)
        {
            // Each array is queued by reference. A caller that changes the array before SendRun
            // drains it changes the bytes that are sent.
            if (byteData != null)
            {
                lock (this.lockSend)
                {
                    this.alSend.Add(byteData);
                }
            }
         }

        //cb函数
        private void SendCallback(IAsyncResult ar)
        {
            // AsyncState is the socket that SendAsyc passed as the state argument of BeginSend.
            Socket clientSocket = (Socket)ar.AsyncState;
            try
            {
                // EndSend completes the asynchronous send. Failures of the send itself come out
                // here rather than from BeginSend.
                int bytesSent = clientSocket.EndSend(ar);
            }
            catch (System.Exception e)
            {
                // The error is reported and this callback thread paused only in the Ping_Normal
                // state. In any other state the failure is ignored.
                if (Network.PingState == Network.PING_STATE.Ping_Normal)
                {
                    NetworkErrorDelegate callback = new NetworkErrorDelegate(NetworkInvoker.NetworkErrorInvoke);
                    callback.BeginInvoke("send data error to server:" + e.Message, null, null);
                    // The 2-second sleep runs on the I/O callback thread, not on a game thread.
                    Thread.Sleep(2000);
                }
            }
        }

        /// <summary>
        /// Sends directly on the socket, bypassing the queue that SendRun drains. If the socket is
        /// not connected, the packet is dropped and an error is logged.
        /// </summary>
        public void SendAsyc(byte[] byteData)
        {
         if (client.Connected)
            {
                try
                {
                    // BeginSend returns at once. Completion and any later error are handled in
                    // SendCallback, which gets this socket as its state.
                    client.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, new AsyncCallback(SendCallback), client);
                }
                catch (System.Exception e)
                {
                    // Errors that BeginSend throws straight away land here and, like the others in
                    // this class, reach the game only in the Ping_Normal state.
                    if( Network.PingState == Network.PING_STATE.Ping_Normal){
                        NetworkErrorDelegate callback = new NetworkErrorDelegate(NetworkInvoker.NetworkErrorInvoke);
                        callback.BeginInvoke("send a Heart package error:" + e.Message, null, null);
                    }
                    
                }
            }
            else
            {
                Debug.LogError("not connect to server!");
            }
        }

        //cb函数
        private void SendCallback2(IAsyncResult ar)
        {
            Socket   clientSocket = (Socket)ar.AsyncState;
            try
            {
                int bytesSent = clientSocket.EndSend(ar);
                // sendover is reset only on a completed send. After a failed send it keeps
                // whatever value it had.
                sendover = true;
            }
            catch (System.Exception e)
            {
                NetworkErrorDelegate callback = new NetworkErrorDelegate(NetworkInvoker.NetworkErrorInvoke);
                callback.BeginInvoke("send data error to server:" + e.Message, null, null);
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Body of the timer thread. It runs until threadAlive goes false, checking at most once
        /// every 30 seconds, so it can take up to 30 s to notice shutdown.
        /// </summary>
        private void TimeRun()
        {
            while (this.threadAlive)
            {
                // The sleep comes first, so the first check happens 30 seconds after the threads
                // start, shortly after connectToServer has set currTime.
                Thread.Sleep(30000);//休眠30秒

                long nowTicks = DateTime.UtcNow.Ticks;
                this.iCount++;
                // The comparison is strict, so an elapsed time of exactly 600,000,000 ticks does
                // not trigger. Example: the last activity was at 0 s and checks land at about
                // 30.01 s and 60.02 s. The first check sees 30 s and does nothing, and the second
                // sees just over 60 s and fires.
                if (nowTicks - currTime > TIME_OUT_TICKS)
                {
                    // The header bytes are built here and handed to
                    // NetworkInvoker.HeartbeatInvoke. This loop does not write them to the socket
                    // itself.
                    byte[] bytes = DataTransfer.createHeader(90, 84, 0, 0);
                    HeartbeatDelegate callback = new HeartbeatDelegate(NetworkInvoker.HeartbeatInvoke);
                    callback.BeginInvoke(bytes,null,null);
                    // currTime moves forward when the heartbeat is handed off, not when it is
                    // delivered. So the next keep-alive is at least another 60 seconds away even
                    // if this one never reaches the server.
                    lock (lockThis)
                    {
                        currTime = DateTime.UtcNow.Ticks;
                    }
                }
            }
        }

       
        /// <summary>
        /// Starts the timer, receive and send threads together. The check on asyncThread stops a
        /// second call from starting duplicates while they exist.
        /// </summary>
        public void BeginTraslate()
        {
            if (this.asyncThread == null)
            {
                // threadAlive must be true before the threads start. Otherwise each loop would see
                // false on its first test and exit at once.
                this.threadAlive = true;
                // IsBackground is left at its default of false, so these three threads keep the
                // process running until their loops end.
                this.timeThread = new Thread(new ThreadStart(this.TimeRun));
                this.timeThread.Start();
                this.asyncThread = new Thread(new ThreadStart(this.Run));
                this.asyncThread.Start();
                this.sendThread = new Thread(new ThreadStart(this.SendRun));
                this.sendThread.Start();
            }
        }
        /// <summary>
        /// Closing the socket makes the blocking Receive in Run throw, which ends that loop.
        /// Clearing `self` makes the next GetInstance build a fresh client.
        /// </summary>
        public void EndTraslate()
        {
            // This is cleared before the socket closes. So when the blocked Receive in Run is
            // interrupted, the loop sees false and leaves, whatever exception the close produces.
            this.threadAlive = false;
            if (this._timer != null)
            {
                this._timer.Dispose();
                this._timer = null;
            }
            if (this.client != null)
            {
                // Close releases the socket. A thread still inside Receive or Send on it gets an
                // exception instead of waiting.
                this.client.Close();
                this.client = null;
            }
            // The thread fields are only dropped, not joined. The loops stop on their own once
            // threadAlive is false or the socket is closed.
            this.timeThread=null;
            this.asyncThread = null;
            this.sendThread = null;

            // Only the static reference is cleared. Callers that kept this instance still hold it,
            // and because threadAlive is false and asyncThread is null, connectToServer on it can
            // start it again.
            if (self != null)
            {
                self = null;
            }
        }

        /// <summary>
        /// Tears the connection down, then blocks the calling thread for 20 seconds.
        /// </summary>
        private void onRecieveError(String msg)
        {
            Console.WriteLine("task error:" + msg);
            this.EndTraslate();
            System.Threading.Thread.Sleep(20000);//休眠20秒
        }

        /// <summary>
        /// Fills both arrays completely, header first, then content. Their lengths decide how many
        /// bytes are consumed.
        /// </summary>
        private void recieveData(byte[] gheader, byte[] gcontent)
        {
            //读取数据 
            int bytesRead = 0;

            int headerLen = gheader.Length;
            int contentLen = gcontent.Length;

            while (bytesRead < headerLen)
            {
                bytesRead += this.client.Receive(gheader, bytesRead, headerLen - bytesRead, SocketFlags.None);
            }

            bytesRead = 0;

            while (bytesRead < contentLen)
            {
                bytesRead += this.client.Receive(gcontent, bytesRead, contentLen - bytesRead, SocketFlags.None);
            }
        }

        /// <summary>
        /// Reads exactly `length` bytes from the socket, or throws. A negative length, or the peer
        /// closing the connection part way, raises SocketException so that Run stops instead of
        /// treating it as a bad frame. A length of 0 returns an empty array without calling
        /// Receive.
        /// </summary>
        private byte[] ReceiveBlock(int length)
        {
            if (length < 0)
            {
                throw new SocketException((int)SocketError.MessageSize);
            }

            // Each Receive reads into a scratch chunk of at most 8192 bytes, the size of `buffer`.
            // For example, a length of 20000 needs at least three reads (8192 + 8192 + 3616), each
            // appended to the stream.
            byte[] chunk = new byte[Math.Min(length, buffer.Length)];
            // The stream starts at the chunk size and grows as bytes arrive, so the memory used
            // follows the length the header claims.
            using (MemoryStream block = new MemoryStream(chunk.Length))
            {
                int remaining = length;
                while (remaining > 0)
                {
                    // Asking for no more than remaining bytes keeps the read inside this block. A
                    // larger request could swallow the start of the next frame.
                    int count = this.client.Receive(chunk, 0, Math.Min(remaining, chunk.Length), SocketFlags.None);
                    // A zero return means the remote side closed the stream. Without this check
                    // the loop would spin forever with `remaining` unchanged.
                    if (count <= 0)
                    {
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                    block.Write(chunk, 0, count);
                    remaining -= count;
                }
                // ToArray copies exactly the bytes written, so the result length always equals the
                // requested length.
                return block.ToArray();
            }
        }

        /// <summary>
        /// Loop on the send thread. When the queue holds packets, it takes them all under lockSend,
        /// joins them and writes them with one blocking Socket.Send. Otherwise it sleeps for 50 ms.
        /// It runs until threadAlive is false or a send throws.
        /// </summary>
        private void SendRun()
        {
            while (this.threadAlive)
            {
                try
                {
                    // Count is read outside the lock only as a hint. The copy and clear below are
                    // done under lockSend, so packets queued during the copy wait for the next
                    // pass.
                    if (this.alSend.Count>0)
                    {
                        byte[] byteData = null;

                        ArrayList tempArray = new ArrayList();
                        

                        lock (this.lockSend)
                        {
                            // Every queued packet is flattened, in queue order, into one byte run
                            // and sent with a single call. The byte order of the packets is kept,
                            // but their boundaries are not.
                            foreach (byte[] vstr in this.alSend)
                            {
                                foreach (byte vc in vstr)
                                {
                                    tempArray.Add(vc);
                                }
                            }

                            this.alSend.Clear();
                        }

                        // ToArray with typeof(byte) unboxes the collected bytes back into a plain
                        // byte array of the combined length. For example, queued packets of 16 and
                        // 24 bytes give one 40-byte array.
                        byteData = (byte[])tempArray.ToArray(typeof(byte));

                        // The queue has already been cleared by this point. So a combined batch
                        // shorter than 16 bytes (one header length) is discarded rather than sent.
                        if (byteData != null && byteData.Length >= HEADER_PACKET_LENGTH)
                        {
                            // On a blocking socket, Send waits until the whole batch has been
                            // handed to the socket, so this thread sends one batch at a time.
                            this.client.Send(byteData, SocketFlags.None);
                            byteData = null;
                        }
                    }
                    else
                    {
                        // The 50 ms sleep limits how long a newly queued packet waits before this
                        // loop sees it, while keeping the idle loop from spinning.
                        Thread.Sleep(50);
                    }
                }
                catch (System.Exception e)
                {
                    NetworkErrorDelegate callback = new NetworkErrorDelegate(NetworkInvoker.NetworkErrorInvoke);
                    callback.BeginInvoke("main send data error:" + e.Message, null, null);
                    // A send failure ends only this thread. threadAlive stays true and the receive
                    // and timer threads keep running.
                    break;
                }
            }
        }


        /// <summary>
        /// Receive loop. It reads one 16-byte header and has DataTransfer.analyzeHeader decode it.
        /// Byte 2 of the result chooses how the rest of the frame is read, and byte 3 chooses which
        /// handler gets the decoded content.
        /// </summary>
        private void Run()
        {
            String read = null;

            // These delegates are built once per run of this loop and reused for every frame. The
            // type-72 branches instead build a new delegate for each reply.
            TransmitOtherUserDelegate callback4 = new TransmitOtherUserDelegate(NetworkInvoker.TransmitOtherUserInvoke);
            SendMsgToAllUserDelegate callback5 = new SendMsgToAllUserDelegate(NetworkInvoker.SendMsgToAllUserInvoke);
            MessageDelegate callback6 = new MessageDelegate(NetworkInvoker.MessageInvoke);

            RegisterHostDelegate callback7 = new RegisterHostDelegate(NetworkInvoker.RegisterHostInvoke);
            RequestHostListDelegate callback8 = new RequestHostListDelegate(NetworkInvoker.RequestHostListInvoke);
            UpdateHostInfoDelegate callback9 = new UpdateHostInfoDelegate(NetworkInvoker.UpdateHostInfoInvoke);
            UnregisterHostDelegate callback10 = new UnregisterHostDelegate(NetworkInvoker.UnregisterHostInvoke);
            RequestOneServerDelegate callback11 = new RequestOneServerDelegate(NetworkInvoker.RequestOneServerInvoke);
            // Although grouped with the type-65 delegates, this one serves the type-72
            // PK_SB_MESSAGE branch.
            RegisterDelegate callback = new RegisterDelegate(NetworkInvoker.RegisterInvoke);

            // threadAlive is checked once per frame. After EndTraslate, the loop leaves as soon as
            // the blocked Receive returns or throws.
            while (this.threadAlive)
            {
                try
                {
                    //读取数据 

                    int bytesRead = 0;

                    // Receive may return fewer bytes than asked for. The loop keeps reading until
                    // the full 16-byte header is in `buffer`.
                    while (bytesRead < HEADER_PACKET_LENGTH)
                    {
                        // Each Receive adds between 1 and 16 bytes. For example, reads of 10 and
                        // then 6 complete the header in two passes.
                        int count = client.Receive(buffer, bytesRead, HEADER_PACKET_LENGTH - bytesRead, SocketFlags.None);
                        // A zero return means the peer closed the connection. Raising
                        // SocketException sends control to the handler that ends this loop.
                        if (count <= 0) throw new SocketException((int)SocketError.ConnectionReset);
                        bytesRead += count;
                    }

                    // When analyzeHeader returns null, no body is read for this frame and the loop
                    // goes straight on to the next header.
                    byte[] headerData = DataTransfer.analyzeHeader(buffer);

                    if (headerData!=null)
                    {
                        // A type-90 frame carries no body here. It only counts as server activity
                        // and pushes back the next heartbeat.
                        if (headerData[2] == 90)
                        {
                            lock (lockThis)
                            {
                                currTime = DateTime.UtcNow.Ticks;
                            }
                        }
                        else if (headerData[2] == 72)
                        {
                            // Bytes 4 to 7 of the decoded header hold the length of the block that
                            // follows. Bytes 8 to 11 hold the length of the content that comes
                            // after it. Both are read in the machine's byte order.
                            int gheaderlen = BitConverter.ToInt32(headerData,4);
                            // headerData must hold at least 12 bytes for these reads. A shorter
                            // array makes ToInt32 throw ArgumentException, which the general catch
                            // logs before the next header is read.
                            int gcontentlen =BitConverter.ToInt32(headerData,8);

                            // The header block is read only to consume its bytes. Skipping this
                            // read would leave the next frame's read starting in the middle of
                            // this frame.
                            byte[] gheader = ReceiveBlock(gheaderlen);
                            // A content length of zero gives an empty array. A negative length
                            // throws SocketException, which ends the receive loop through the
                            // SocketException handler below.
                            byte[] gcontent = ReceiveBlock(gcontentlen);

                            // The UTF-8 text of the content is kept only so that the error handler
                            // can log it. Dispatch below uses the raw bytes.
                            read = en.GetString(gcontent);

                            // Only the timer-task branch sets this false. Every other sub-type
                            // leaves it true, including one that matches no branch, whose body is
                            // read, left undecoded, and still counts as activity.
                            Boolean countsAsActivity = true;

                            // The type-72 replies below are all decoded as DBResponseMessage, and
                            // each is handed to its handler on a thread-pool thread.
                            if (headerData[3] == DataTransfer.PK_SB_MESSAGE)
                            {
                                // Under type 72, PK_SB_MESSAGE is decoded as DBResponseMessage and
                                // goes to the RegisterDelegate built before the loop. The same
                                // sub-type under type 65 is decoded as RPCMessage instead.
                                DBResponseMessage message = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                callback.BeginInvoke( message,null, null);

                            }
                            else if (headerData[3] == DataTransfer.PK_SB_MYBASE)
                            {
                                // PK_SB_MYBASE goes to RequestBuildingBaseInvoke. Its delegate is
                                // created before decoding, so it is allocated even when
                                // Deserialize throws. Most other branches create theirs
                                // afterwards.
                                RequestBuildingBaseDelegate callback1 = new RequestBuildingBaseDelegate(NetworkInvoker.RequestBuildingBaseInvoke);
                                DBResponseMessage message = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                callback1.BeginInvoke(message, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SUBMITBUILDINGINFO)
                            {
                                // PK_SB_SUBMITBUILDINGINFO goes to RequestPutBuildingInfoInvoke.
                                // The finally disposes the stream even when Deserialize throws.
                                // That exception then reaches the general catch, and because both
                                // blocks were already read, the next header is still in place.
                                DBResponseMessage response = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    response = serializer.Deserialize(stream, response, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                RequestPutBuildingInfoDelegate callback2 = new RequestPutBuildingInfoDelegate(NetworkInvoker.RequestPutBuildingInfoInvoke);
                                callback2.BeginInvoke(response, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_UPDATEBUILDINGINFO)
                            {
                                // PK_SB_UPDATEBUILDINGINFO goes to UpdateBuildingInfoInvoke. The
                                // as cast gives null when Deserialize returns something other than
                                // a DBResponseMessage, and the handler then receives null.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                UpdateBuildingInfoDelegate callback12 = new UpdateBuildingInfoDelegate(NetworkInvoker.UpdateBuildingInfoInvoke);
                                callback12.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_ALLBUILDING)
                            {
                                // PK_SB_ALLBUILDING goes to RequestBuildingAllInvoke. BeginInvoke
                                // returns at once, so this loop is already reading the next header
                                // while the handler runs.
                                DBResponseMessage responsetemp = new DBResponseMessage();
                                MemoryStream streamtemp = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    responsetemp = serializer.Deserialize(streamtemp, responsetemp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (streamtemp != null) streamtemp.Dispose();
                                }
                                RequestBuildingAllDelegate callback13 = new RequestBuildingAllDelegate(NetworkInvoker.RequestBuildingAllInvoke);
                                callback13.BeginInvoke(responsetemp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SEARCHNEXTLEVEL)
                            {
                                // PK_SB_SEARCHNEXTLEVEL goes to FindBuildingInfobyNextLevelInvoke.
                                // Two replies of this sub-type that arrive close together may be
                                // handled at the same time on different pool threads, in either
                                // order.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                FindBuildingInfobyNextLevelDelegate callback14 = new FindBuildingInfobyNextLevelDelegate(NetworkInvoker.FindBuildingInfobyNextLevelInvoke);
                                callback14.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.TIMERTASK)
                            {
                                // TIMERTASK goes to RecieveTimerTask. This is the only type-72
                                // branch that clears countsAsActivity, so the currTime refresh
                                // after the chain is skipped for it.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                countsAsActivity = false; ;
                                RecieveTimerTaskDelegate callback15 = new RecieveTimerTaskDelegate(NetworkInvoker.RecieveTimerTask);
                                callback15.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_CREATEUSER)
                            {
                                // PK_SB_CREATEUSER goes to CreateUserInfoInvoke. EndInvoke is
                                // never called on the result, so an exception thrown inside the
                                // handler stays on its pool thread and never reaches this loop's
                                // catch blocks.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                CreateUserInfoDelegate callback16 = new CreateUserInfoDelegate(NetworkInvoker.CreateUserInfoInvoke);
                                callback16.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LOGINBYUSERINFO)
                            {
                                // PK_SB_LOGINBYUSERINFO goes to LoginbyUserInfoInvoke. The
                                // sub-type tests run in order, so if this constant had the same
                                // value as one above, this branch would never be reached.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                LoginbyUserInfoDelegate callback18 = new LoginbyUserInfoDelegate(NetworkInvoker.LoginbyUserInfoInvoke);
                                callback18.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.UPDATENEXTLEVEL)
                            {
                                // UPDATENEXTLEVEL goes to UpdateNextLevelInvoke. The block read
                                // into gheader plays no part in the decode, and only gcontent is
                                // parsed.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                UpdateNextLevelDelegate callback20 = new UpdateNextLevelDelegate(NetworkInvoker.UpdateNextLevelInvoke);
                                callback20.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SEARCHPRODUCTAMMO)
                            {
                                // PK_SB_SEARCHPRODUCTAMMO goes to FindProductAmmoInvoke. The fresh
                                // instance is passed to Deserialize as its value argument, and
                                // whatever Deserialize returns replaces it before dispatch.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                FindProductAmmoDelegate callback21 = new FindProductAmmoDelegate(NetworkInvoker.FindProductAmmoInvoke);
                                callback21.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SEARCHPRODUCTSKILL)
                            {
                                // PK_SB_SEARCHPRODUCTSKILL goes to FindProductSkillInvoke. The
                                // serializer is fetched from Utility for each reply rather than
                                // kept across frames.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                FindProductSkillDelegate callback22 = new FindProductSkillDelegate(NetworkInvoker.FindProductSkillInvoke);
                                callback22.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LOADPRODUCTAMMO)
                            {
                                // PK_SB_LOADPRODUCTAMMO goes to ProductAmmoInvoke. A content
                                // length of zero still reaches this decode, as an empty stream.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ProductAmmoDelegate callback23 = new ProductAmmoDelegate(NetworkInvoker.ProductAmmoInvoke);
                                callback23.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LOADPRODUCTSKILL)
                            {
                                // PK_SB_LOADPRODUCTSKILL goes to ProductSkillInvoke. The
                                // MemoryStream reads straight from gcontent, which ReceiveBlock
                                // creates new for each frame, so no two replies share a buffer.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ProductSkillDelegate callback24 = new ProductSkillDelegate(NetworkInvoker.ProductSkillInvoke);
                                callback24.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_USESKILL)
                            {
                                // PK_SB_USESKILL goes to UserSkillInvoke. This reply refreshes
                                // currTime after the chain, so the next keep-alive is at least 60
                                // seconds away.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                UserSkillDelegate callback25 = new UserSkillDelegate(NetworkInvoker.UserSkillInvoke);
                                callback25.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_USEWEAPONSKILL)
                            {
                                // PK_SB_USEWEAPONSKILL goes to FindWeaponSkillInvoke. A new
                                // delegate object is allocated for each such reply, while the
                                // type-65 delegates are created once before the loop.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                FindWeaponSkillInvokeDelegate callback26 = new FindWeaponSkillInvokeDelegate(NetworkInvoker.FindWeaponSkillInvoke);
                                callback26.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_USECLOTHINGSKILL)
                            {
                                // PK_SB_USECLOTHINGSKILL goes to ClothingSkillInvoke. No
                                // completion callback or state is passed to BeginInvoke, so
                                // nothing runs on this side when the handler finishes.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ClothingSkillInvokeDelegate callback27 = new ClothingSkillInvokeDelegate(NetworkInvoker.ClothingSkillInvoke);
                                callback27.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_CHONGZHUANG)
                            {
                                // PK_SB_CHONGZHUANG goes to SelectUserAmmoListInvoke. A decode
                                // exception here skips both the dispatch and the currTime refresh
                                // for this frame.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                SelectUserAmmoListDelegate callback28 = new SelectUserAmmoListDelegate(NetworkInvoker.SelectUserAmmoListInvoke);
                                callback28.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_GONGJI)
                            {
                                // PK_SB_GONGJI goes to SelectUserAttackInvoke. Its handler may
                                // overlap in time with handlers that earlier frames queued for
                                // other sub-types.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                SelectUserAttackDelegate callback29 = new SelectUserAttackDelegate(NetworkInvoker.SelectUserAttackInvoke);
                                callback29.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_UPGRADEUSER)
                            {
                                // PK_SB_UPGRADEUSER goes to UpgradeUserForResultInvoke after the
                                // same decode into a fresh DBResponseMessage, with the stream
                                // disposed in the finally.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                UpgradeUserForResultDelegate callback30 = new UpgradeUserForResultDelegate(NetworkInvoker.UpgradeUserForResultInvoke);
                                callback30.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_MODIFYSYSTEMFORCONFIG)
                            {
                                // PK_SB_MODIFYSYSTEMFORCONFIG goes to ModifySystemForConfigInvoke.
                                // As with the other type-72 replies, the loop does not wait for
                                // the handler before reading on.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ModifySystemForConfigDelegate callback31 = new ModifySystemForConfigDelegate(NetworkInvoker.ModifySystemForConfigInvoke);
                                callback31.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SEARCHPRODUCTORE)
                            {
                                // PK_SB_SEARCHPRODUCTORE goes to ProductOreOrPowerInvoke. If the
                                // serializer returns another type, the as cast hands the handler
                                // null.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ProductOreOrPowerDelegate callback32 = new ProductOreOrPowerDelegate(NetworkInvoker.ProductOreOrPowerInvoke);
                                callback32.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_RESETDATABASE)
                            {
                                // PK_SB_RESETDATABASE goes to ResetDatabaseInvoke. This branch
                                // changes only what the client dispatches; any effect comes from
                                // the handler.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ResetDatabaseDelegate callback33 = new ResetDatabaseDelegate(NetworkInvoker.ResetDatabaseInvoke);
                                callback33.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYWORES)
                            {
                                // PK_SB_BUYWORES goes to BuySomethingByOreInvoke. Exceptions
                                // inside that handler stay on its pool thread.
                                DBResponseMessage response = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    response = serializer.Deserialize(stream, response, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuySomethingByOreDelegate callback34 = new BuySomethingByOreDelegate(NetworkInvoker.BuySomethingByOreInvoke);
                                callback34.BeginInvoke(response, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYORE)
                            {
                                // PK_SB_BUYORE goes to BuyOreInvoke. Replies of this sub-type can
                                // be handled concurrently if several arrive before the first
                                // handler ends.
                                DBResponseMessage response = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    response = serializer.Deserialize(stream, response, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyOreDelegate callback35 = new BuyOreDelegate(NetworkInvoker.BuyOreInvoke);
                                callback35.BeginInvoke(response, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYPOWER)
                            {
                                // PK_SB_BUYPOWER goes to BuyPowerByOreInvoke. The stream is
                                // disposed before dispatch, and the decoded message does not
                                // depend on it.
                                DBResponseMessage response = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    response = serializer.Deserialize(stream, response, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyPowerByOreDelegate callback36 = new BuyPowerByOreDelegate(NetworkInvoker.BuyPowerByOreInvoke);
                                callback36.BeginInvoke(response, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LOADSAVERANK)
                            {
                                // PK_SB_LOADSAVERANK goes to FindRankInfoInvoke. Like most
                                // sub-types, it counts as server activity.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                FindRankInfoDelegate callback37 = new FindRankInfoDelegate(NetworkInvoker.FindRankInfoInvoke);
                                callback37.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_READMESSAGE)
                            {
                                // PK_SB_READMESSAGE goes to ReadSystemMessageInvoke. If
                                // Deserialize throws, the general catch logs the UTF-8 text of
                                // this frame's content.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ReadSystemMessageDelegate callback38 = new ReadSystemMessageDelegate(NetworkInvoker.ReadSystemMessageInvoke);
                                callback38.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYDOUBLE)
                            {
                                // PK_SB_BUYDOUBLE goes to BuyDoubleInvoke through a delegate
                                // created for this reply only.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyDoubleDelegate callback39 = new BuyDoubleDelegate(NetworkInvoker.BuyDoubleInvoke);
                                callback39.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SETICON)
                            {
                                // PK_SB_SETICON goes to ModifyImageInvoke. The branch is reached
                                // only when no earlier sub-type constant matched byte 3.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ModifyImageDelegate callback40 = new ModifyImageDelegate(NetworkInvoker.ModifyImageInvoke);
                                callback40.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_NOVICE)
                            {
                                // PK_SB_NOVICE goes to ModifyNewUserStatusInvoke. The gheader
                                // block is read and then left unused, as in every branch.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ModifyNewUserStatusDelegate callback41 = new ModifyNewUserStatusDelegate(NetworkInvoker.ModifyNewUserStatusInvoke);
                                callback41.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_CHOUJIANG)
                            {
                                // PK_SB_CHOUJIANG goes to UserLotteryInvoke. A failed decode drops
                                // only this reply, and the next header is read normally.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                UserLotteryDelegate callback42 = new UserLotteryDelegate(NetworkInvoker.UserLotteryInvoke);
                                callback42.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_ADDPOWER)
                            {
                                // PK_SB_ADDPOWER goes to AddOreOrCoinsInvoke on a thread-pool
                                // thread, with no result or callback returned to this loop.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                AddOreOrCoinsDelegate callback43 = new AddOreOrCoinsDelegate(NetworkInvoker.AddOreOrCoinsInvoke);
                                callback43.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_CHARGEAMMO)
                            {
                                // PK_SB_CHARGEAMMO goes to AddAmmoInvoke. An empty content block
                                // still yields a decode attempt on an empty stream.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                AddAmmoDelegate callback44 = new AddAmmoDelegate(NetworkInvoker.AddAmmoInvoke);
                                callback44.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LIJISHENGJI)
                            {
                                // PK_SB_LIJISHENGJI goes to SpeedUpInvoke. The currTime refresh
                                // after the chain happens whether or not this handler has started
                                // yet.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                SpeedUpDelegate callback45 = new SpeedUpDelegate(NetworkInvoker.SpeedUpInvoke);
                                callback45.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYEXP)
                            {
                                // PK_SB_BUYEXP goes to BuyCoinsInvoke. The handler and the receive
                                // loop run on different threads from here on.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyCoinsDelegate callback46 = new BuyCoinsDelegate(NetworkInvoker.BuyCoinsInvoke);
                                callback46.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYORETOCOINS)
                            {
                                // PK_SB_BUYORETOCOINS goes to BuyOreByCoinsInvoke. The serializer
                                // instance comes from Utility.getRPCSerializer for each frame.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyOreByCoinsDelegate callback48 = new BuyOreByCoinsDelegate(NetworkInvoker.BuyOreByCoinsInvoke);
                                callback48.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYARMYTOCOINS)
                            {
                                // PK_SB_BUYARMYTOCOINS goes to BuyUnitByCoinsInvoke. If two
                                // replies arrive close together, their handlers may finish in
                                // either order.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyUnitByCoinsDelegate callback49 = new BuyUnitByCoinsDelegate(NetworkInvoker.BuyUnitByCoinsInvoke);
                                callback49.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYUNLIMITSANDRENAME)
                            {
                                // PK_SB_BUYUNLIMITSANDRENAME goes to
                                // BuyUnlimitsOrRenameByCoinsInvoke after the usual decode and
                                // dispose steps.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyUnlimitsOrRenameByCoinsDelegate callback50 = new BuyUnlimitsOrRenameByCoinsDelegate(NetworkInvoker.BuyUnlimitsOrRenameByCoinsInvoke);
                                callback50.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_CHECKSINGLE)
                            {
                                // PK_SB_CHECKSINGLE goes to CheckSingleInvoke. A null decode
                                // result is passed on as it is.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                CheckSingleDelegate callback51 = new CheckSingleDelegate(NetworkInvoker.CheckSingleInvoke);
                                callback51.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_GETSINGLE)
                            {
                                // PK_SB_GETSINGLE goes to GetSingleInvoke. Handler exceptions do
                                // not stop this loop.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                GetSingleDelegate callback52 = new GetSingleDelegate(NetworkInvoker.GetSingleInvoke);
                                callback52.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_CHECKRECEIPT)
                            {
                                // PK_SB_CHECKRECEIPT goes to CheckReceiptInvoke. The raw content
                                // bytes, not the logged text, are what get decoded.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                CheckReceiptDelegate callback53 = new CheckReceiptDelegate(NetworkInvoker.CheckReceiptInvoke);
                                callback53.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SENDMSGTOONLINEUSERS)
                            {
                                // PK_SB_SENDMSGTOONLINEUSERS goes to SendMsgToOnlineUsersInvoke.
                                // This is a type-72 reply and is decoded as DBResponseMessage,
                                // unlike the type-65 user messages below.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                SendMsgToOnlineUsersDelegate callback54 = new SendMsgToOnlineUsersDelegate(NetworkInvoker.SendMsgToOnlineUsersInvoke);
                                callback54.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_MYFRENDMSG)
                            {
                                // PK_SB_MYFRENDMSG goes to RequestFriendInvoke. The loop moves on
                                // to the next header without waiting.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                RequestFriendDelegate callback55 = new RequestFriendDelegate(NetworkInvoker.RequestFriendInvoke);
                                callback55.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.CAOZUO)
                            {
                                // CAOZUO goes to FindRequestFriendInvoke. As with every branch
                                // here, the delegate is built after decoding succeeds.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                FindRequestFriendDelegate callback56 = new FindRequestFriendDelegate(NetworkInvoker.FindRequestFriendInvoke);
                                callback56.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_ADDFRIEND)
                            {
                                // PK_SB_ADDFRIEND goes to DealRequestFriendInvoke. A decode error
                                // leaves currTime unchanged for this frame.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                DealRequestFriendDelegate callback57 = new DealRequestFriendDelegate(NetworkInvoker.DealRequestFriendInvoke);
                                callback57.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_FINDFRIEND)
                            {
                                // PK_SB_FINDFRIEND goes to FindUserInfoInvoke on a pool thread.
                                // Its exceptions are not seen here.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                FindUserInfoDelegate callback58 = new FindUserInfoDelegate(NetworkInvoker.FindUserInfoInvoke);
                                callback58.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SENDCHAT)
                            {
                                // PK_SB_SENDCHAT goes to SendMessageToUserInvoke. Chat replies
                                // count as activity and delay the next keep-alive.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                SendMessageToUserDelegate callback59 = new SendMessageToUserDelegate(NetworkInvoker.SendMessageToUserInvoke);
                                callback59.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_ONLINE)
                            {
                                // PK_SB_ONLINE goes to FindUnreadMessageInvoke after being decoded
                                // from this frame's own content array.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                FindUnreadMessageDelegate callback60 = new FindUnreadMessageDelegate(NetworkInvoker.FindUnreadMessageInvoke);
                                callback60.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SETMASTER)
                            {
                                // PK_SB_SETMASTER goes to SubscribeMasterInvoke. The finally still
                                // disposes the stream if decoding throws.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                SubscribeMasterDelegate callback61 = new SubscribeMasterDelegate(NetworkInvoker.SubscribeMasterInvoke);
                                callback61.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_REMOVEMASTER)
                            {
                                // PK_SB_REMOVEMASTER goes to UnSubscribeMasterInvoke. Handlers for
                                // consecutive replies may overlap in time.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                UnSubscribeMasterDelegate callback62 = new UnSubscribeMasterDelegate(NetworkInvoker.UnSubscribeMasterInvoke);
                                callback62.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_RENEWMASTER)
                            {
                                // PK_SB_RENEWMASTER goes to RemoveFriendsInvoke. The mapping is
                                // set by this line alone, whatever the names suggest.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                RemoveFriendsDelegate callback63 = new RemoveFriendsDelegate(NetworkInvoker.RemoveFriendsInvoke);
                                callback63.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SETRESECTION)
                            {
                                // PK_SB_SETRESECTION goes to BuySlotInvoke. The as cast can pass
                                // null to it.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuySlotDelegate callback64 = new BuySlotDelegate(NetworkInvoker.BuySlotInvoke);
                                callback64.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.TASK)
                            {
                                // TASK goes to ReceiveTaskInvoke. Unlike TIMERTASK above, it
                                // leaves countsAsActivity true.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ReceiveTaskDelegate callback65 = new ReceiveTaskDelegate(NetworkInvoker.ReceiveTaskInvoke);
                                callback65.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_FOUNDATION)
                            {
                                // PK_SB_FOUNDATION goes to CreateCorpInvoke on a thread-pool
                                // thread.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                CreateCorpDelegate callback66 = new CreateCorpDelegate(NetworkInvoker.CreateCorpInvoke);
                                callback66.BeginInvoke(resp, null, null);

                            }
                            else if (headerData[3] == DataTransfer.PK_SB_OPENTRECRUIT)
                            {
                                // PK_SB_OPENTRECRUIT goes to PublicHireInvoke. A failed decode
                                // drops this frame and nothing else.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                PublicHireDelegate callback67 = new PublicHireDelegate(NetworkInvoker.PublicHireInvoke);
                                callback67.BeginInvoke(resp, null, null);

                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LOADTRECRUITUSERLIST)
                            {
                                // PK_SB_LOADTRECRUITUSERLIST goes to PublicHireListInvoke. The
                                // decode reads only gcontent.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                PublicHireListDelegate callback68 = new PublicHireListDelegate(NetworkInvoker.PublicHireListInvoke);
                                callback68.BeginInvoke(resp, null, null);

                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LOADCHECKUSER)
                            {
                                // PK_SB_LOADCHECKUSER goes to CorpsLoginLsitInvoke. The loop does
                                // not wait for the handler to finish.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                CorpsLoginLsitDelegate callback69 = new CorpsLoginLsitDelegate(NetworkInvoker.CorpsLoginLsitInvoke);
                                callback69.BeginInvoke(resp, null, null);

                            }
                            else if (headerData[3] == DataTransfer.PK_SB_APPLYCORPS)
                            {
                                // PK_SB_APPLYCORPS goes to RequestHireInvoke through a delegate
                                // made for this reply.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                RequestHireDelegate callback70 = new RequestHireDelegate(NetworkInvoker.RequestHireInvoke);
                                callback70.BeginInvoke(resp, null, null);


                            }
                            else if (headerData[3] == DataTransfer.PK_SB_EXAMINECHECKUSER)
                            {
                                // PK_SB_EXAMINECHECKUSER goes to DealRequestHireInvoke. Its
                                // exceptions stay on the pool thread.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                DealRequestHireDelegate callback71 = new DealRequestHireDelegate(NetworkInvoker.DealRequestHireInvoke);
                                callback71.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LOADCORPSLIST)
                            {
                                // PK_SB_LOADCORPSLIST goes to DeleteRequestHireInvoke. The mapping
                                // is set here alone, whatever the names suggest.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                DeleteRequestHireDelegate callback72 = new DeleteRequestHireDelegate(NetworkInvoker.DeleteRequestHireInvoke);
                                callback72.BeginInvoke(resp, null, null);

                            }

                            else if (headerData[3] == DataTransfer.PK_SB_UPLOAD)
                            {
                                // PK_SB_UPLOAD goes to CheckPayInvoke. A reply whose content does
                                // not decode is logged and skipped.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                CheckPayDelegate callback73 = new CheckPayDelegate(NetworkInvoker.CheckPayInvoke);
                                callback73.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYDIAMOND)
                            {
                                // PK_SB_BUYDIAMOND goes to BuyDiamondsInvoke. It counts as
                                // activity for the heartbeat clock.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyDiamondsDelegate callback74 = new BuyDiamondsDelegate(NetworkInvoker.BuyDiamondsInvoke);
                                callback74.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_BUYVIP)
                            {
                                // PK_SB_BUYVIP goes to BuyVipInvoke. Handlers for close replies
                                // may run at the same time.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                BuyVipDelegate callback75 = new BuyVipDelegate(NetworkInvoker.BuyVipInvoke);
                                callback75.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_UPDATEVIPLEVEL)
                            {
                                // PK_SB_UPDATEVIPLEVEL goes to UpdateLevelsInvoke after decoding
                                // into a fresh DBResponseMessage.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                UpdateLevelsDelegate callback76 = new UpdateLevelsDelegate(NetworkInvoker.UpdateLevelsInvoke);
                                callback76.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_RESULT)
                            {
                                // PK_SB_RESULT goes to OfflineRecordInvoke. A null decode result
                                // passes through to it unchanged.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                OfflineRecordDelegate callback77 = new OfflineRecordDelegate(NetworkInvoker.OfflineRecordInvoke);
                                callback77.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_GIFT)
                            {
                                // PK_SB_GIFT goes to GiftCoinsInvoke on a thread-pool thread.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                GiftCoinsDelegate callback78 = new GiftCoinsDelegate(NetworkInvoker.GiftCoinsInvoke);
                                callback78.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_RETRIVEGIFT)
                            {
                                // PK_SB_RETRIVEGIFT goes to StartVipGameInvoke. Only this line
                                // decides which handler a sub-type reaches.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                StartVipGameDelegate callback79 = new StartVipGameDelegate(NetworkInvoker.StartVipGameInvoke);
                                callback79.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_PULLGIFTLIST)
                            {
                                // PK_SB_PULLGIFTLIST goes to ReceiveVipStatusInvoke. The stream is
                                // disposed before dispatch.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ReceiveVipStatusDelegate callback80 = new ReceiveVipStatusDelegate(NetworkInvoker.ReceiveVipStatusInvoke);
                                callback80.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_MYGIFT)
                            {
                                // PK_SB_MYGIFT goes to ReceiveGiftInvoke. A decode error drops
                                // this reply only.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ReceiveGiftDelegate callback81 = new ReceiveGiftDelegate(NetworkInvoker.ReceiveGiftInvoke);
                                callback81.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_STARTUSERGAME)
                            {
                                // PK_SB_STARTUSERGAME goes to LoginSIDGameInvoke without waiting
                                // for it to finish.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                LoginSIDGameDelegate callback82 = new LoginSIDGameDelegate(NetworkInvoker.LoginSIDGameInvoke);
                                callback82.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_LOADVIPCODE)
                            {
                                // PK_SB_LOADVIPCODE goes to ExchangeCodeInvoke. Its exceptions are
                                // not observed by this loop.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ExchangeCodeDelegate callback83 = new ExchangeCodeDelegate(NetworkInvoker.ExchangeCodeInvoke);
                                callback83.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_GIVEUPTASK)
                            {
                                // PK_SB_GIVEUPTASK goes to QuitTaskInvoke. It counts as activity
                                // like most sub-types.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                QuitTaskDelegate callback84 = new QuitTaskDelegate(NetworkInvoker.QuitTaskInvoke);
                                callback84.BeginInvoke(resp, null, null);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_REDUCECOINS)
                            {
                                // PK_SB_REDUCECOINS, the last sub-type tested, goes to
                                // ReduceCoinsInvoke. Any byte-3 value not matched by this point is
                                // read, left undecoded, and still refreshes currTime below.
                                DBResponseMessage resp = new DBResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    resp = serializer.Deserialize(stream, resp, typeof(DBResponseMessage)) as ElnoRa.DBResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                ReduceCoinsDelegate callback85 = new ReduceCoinsDelegate(NetworkInvoker.ReduceCoinsInvoke);
                                callback85.BeginInvoke(resp, null, null);
                            }

                            // Timer-task replies clear the flag, so they do not count as activity.
                            // A stream of only those replies still lets heartbeats go out.
                            if (countsAsActivity)
                            {
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }
                            }
                     
                        }

                        else if (headerData[2] == 65)
                        {
                            // Same length layout as type 72: bytes 4 to 7 give the first block
                            // length, and bytes 8 to 11 give the content length.
                            int gheaderlen = BitConverter.ToInt32(headerData, 4);
                            int gcontentlen = BitConverter.ToInt32(headerData, 8);

                            // Both blocks are drained before decoding, so a decode failure below
                            // still leaves the stream at the next header. A negative length throws
                            // SocketException and ends the loop.
                            byte[] gheader = ReceiveBlock(gheaderlen);
                            byte[] gcontent = ReceiveBlock(gcontentlen);

                            read = en.GetString(gcontent);

                            // Type-65 replies are decoded as ResponseMessage or RPCMessage,
                            // depending on the sub-type.
                            if (headerData[3] == DataTransfer.PK_SB_TRANBYSERVER)
                            {
                                // PK_SB_TRANBYSERVER is decoded as ResponseMessage and handed to
                                // TransmitOtherUserInvoke. currTime is refreshed only after that
                                // handler returns, so a handler that throws leaves it unchanged.
                                ResponseMessage message = new ResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(ResponseMessage)) as ElnoRa.ResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                // Type-65 handlers are invoked synchronously on this receive
                                // thread, unlike the type-72 handlers, which are queued with
                                // BeginInvoke. A slow handler here delays reading of the next
                                // frame.
                                callback4.Invoke(message);
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }

                            }
                            else if (headerData[3] == DataTransfer.PK_SB_UNICAST)
                            {
                                // PK_SB_UNICAST goes to SendMsgToAllUserInvoke through callback5.
                                // An exception from that handler is caught by the general catch,
                                // which skips the currTime refresh and reads the next header.
                                ResponseMessage message = new ResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(ResponseMessage)) as ElnoRa.ResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                callback5.Invoke(message);
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_MESSAGE)
                            {
                                // Under type 65, PK_SB_MESSAGE is decoded as RPCMessage rather
                                // than ResponseMessage and passed to MessageInvoke through
                                // callback6.
                                RPCMessage message = new RPCMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(RPCMessage)) as ElnoRa.RPCMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                // This message type does not refresh currTime, unlike the other
                                // type-65 replies.
                                callback6.Invoke(message);
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_REQHOSTLIST)
                            {
                                // PK_SB_REQHOSTLIST goes to RequestHostListInvoke through
                                // callback8, synchronously on this thread.
                                ResponseMessage message = new ResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(ResponseMessage)) as ElnoRa.ResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                callback8.Invoke(message);
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_REQONESERVER)
                            {
                                // PK_SB_REQONESERVER goes to RequestOneServerInvoke. The call is
                                // synchronous, so later frames wait unread in the socket until it
                                // returns.
                                ResponseMessage message = new ResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(ResponseMessage)) as ElnoRa.ResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                callback11.Invoke(message);
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_HOSTLIST)
                            {
                                // PK_SB_HOSTLIST goes to RegisterHostInvoke through callback7. The
                                // mapping is set here alone, whatever the names suggest.
                                ResponseMessage message = new ResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(ResponseMessage)) as ElnoRa.ResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                callback7.Invoke(message);
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_SENDHOSTINFO)
                            {
                                // PK_SB_SENDHOSTINFO goes to UpdateHostInfoInvoke through
                                // callback9 and then refreshes currTime.
                                ResponseMessage message = new ResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(ResponseMessage)) as ElnoRa.ResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                callback9.Invoke(message);
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_UNREG)
                            {
                                // PK_SB_UNREG goes to UnregisterHostInvoke through callback10 and
                                // then refreshes currTime.
                                ResponseMessage message = new ResponseMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(ResponseMessage)) as ElnoRa.ResponseMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                callback10.Invoke(message);
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }
                            }
                            else if (headerData[3] == DataTransfer.PK_SB_PING)
                            {
                                // PK_SB_PING is decoded as RPCMessage and goes to
                                // PingPackageInvoke. Unlike the other type-65 handlers, its
                                // delegate is created per frame. A type-65 sub-type that matches
                                // none of these branches is read and dropped without refreshing
                                // currTime.
                                RPCMessage message = new RPCMessage();
                                MemoryStream stream = new MemoryStream(gcontent);
                                try
                                {
                                    RPCSerializer serializer = Utility.getRPCSerializer();
                                    message = serializer.Deserialize(stream, message, typeof(RPCMessage)) as ElnoRa.RPCMessage;
                                }
                                finally
                                {
                                    if (stream != null) stream.Dispose();
                                }
                                PingPackageDelegate callback1 = new PingPackageDelegate(NetworkInvoker.PingPackageInvoke);
                                callback1.Invoke(message);
                                lock (lockThis)
                                {
                                    currTime = DateTime.UtcNow.Ticks;
                                }

                            }
                        }
                        else
                        {
                            // Frames of any other type are still drained in full so that the
                            // stream stays aligned. Their content is only logged.
                            int gheaderlen = BitConverter.ToInt32(headerData, 4);
                            int gcontentlen = BitConverter.ToInt32(headerData, 8);

                            // A negative length here also raises SocketException and ends the
                            // loop.
                            byte[] gheader = ReceiveBlock(gheaderlen);
                            byte[] gcontent = ReceiveBlock(gcontentlen);

                            read = en.GetString(gcontent);
                            Console.WriteLine("recv result:{0}", read);

                            // Frames of unknown type still count as server activity and push back
                            // the next keep-alive.
                            lock (lockThis)
                            {
                                currTime = DateTime.UtcNow.Ticks;
                            }

                        }
                    }
                }
                catch (SocketException e)
                {
                    // Whether or not it is reported, the error ends this loop. threadAlive stays
                    // true, so the send and timer threads carry on until EndTraslate is called.
                    if (Network.PingState == Network.PING_STATE.Ping_Normal)
                    {
                        NetworkErrorDelegate errorCallback = new NetworkErrorDelegate(NetworkInvoker.NetworkErrorInvoke);
                        errorCallback.BeginInvoke("main recv data error:" + e.Message, null, null);
                    }
                    // A socket error ends the receive loop for good. Errors raised by decoding or
                    // by a handler fall through to the next handler, which goes back to reading
                    // the next header.
                    break;
                }
                catch (System.Exception ex)
                {
                    // This path covers exceptions from analyzeHeader, from decoding, and from the
                    // type-65 handlers called with Invoke. Exceptions in handlers started with
                    // BeginInvoke never arrive here.
                    Debug.LogError("recv data other error:" + ex.Message);
                    Debug.LogError("recv data context:" + read);
                    // The frame that failed is dropped and reading resumes with the next 16-byte
                    // header.
                    continue;
                }
                finally
                {
                    // `read` is cleared on every pass, so the error log above only ever shows the
                    // content of the current frame.
                    read = null;
                }
            }
        }
        
        /// <summary>
        /// Handler signatures. Each handler receives one decoded reply through Invoke or
        /// BeginInvoke from the receive loop.
        /// </summary>
        public delegate void RegisterDelegate(DBResponseMessage response);
        /// <summary>
        /// Takes an RPCMessage, matching the type-65 PK_SB_MESSAGE decode.
        /// </summary>
        public delegate void MessageDelegate(RPCMessage message);
        /// <summary>
        /// Receives the header bytes built by TimeRun, not a decoded reply.
        /// </summary>
        public delegate void HeartbeatDelegate(byte[] byteData);
        public delegate void TransmitOtherUserDelegate(ResponseMessage message);
        public delegate void SendMsgToAllUserDelegate(ResponseMessage message);
        /// <summary>
        /// Receives an error text made of a fixed prefix, such as "link error:", followed by the
        /// exception message.
        /// </summary>
        public delegate void NetworkErrorDelegate(String info);

        /// <summary>
        /// Type-65 handlers, called synchronously with Invoke on the receive thread.
        /// </summary>
        public delegate void RegisterHostDelegate(ResponseMessage message);
        public delegate void RequestHostListDelegate(ResponseMessage message);
        public delegate void UpdateHostInfoDelegate(ResponseMessage message);
        public delegate void UnregisterHostDelegate(ResponseMessage message);
        /// <summary>
        /// Takes an RPCMessage, like MessageDelegate, because ping replies are decoded as
        /// RPCMessage.
        /// </summary>
        public delegate void PingPackageDelegate(RPCMessage message);
        public delegate void RequestOneServerDelegate(ResponseMessage message);

        

        /// <summary>
        /// Type-72 handlers. Each receives the DBResponseMessage decoded from one reply and runs on
        /// a thread-pool thread.
        /// </summary>
        public delegate void RequestBuildingBaseDelegate(DBResponseMessage response);
        public delegate void RequestPutBuildingInfoDelegate(DBResponseMessage response);
        public delegate void UpdateBuildingInfoDelegate(DBResponseMessage response);
        public delegate void RequestBuildingAllDelegate(DBResponseMessage response);
        public delegate void FindBuildingInfobyNextLevelDelegate(DBResponseMessage response);
        /// <summary>
        /// Used for timer-task replies, which do not refresh currTime.
        /// </summary>
        public delegate void RecieveTimerTaskDelegate(DBResponseMessage response);
        public delegate void CreateUserInfoDelegate(DBResponseMessage response);
        public delegate void LoginbyUserInfoDelegate(DBResponseMessage response);
        public delegate void UpdateNextLevelDelegate(DBResponseMessage response);
        public delegate void FindProductAmmoDelegate(DBResponseMessage response);
        public delegate void FindProductSkillDelegate(DBResponseMessage response);
        public delegate void ProductAmmoDelegate(DBResponseMessage response);
        public delegate void ProductSkillDelegate(DBResponseMessage response);
        public delegate void UserSkillDelegate(DBResponseMessage response);
        public delegate void FindWeaponSkillInvokeDelegate(DBResponseMessage response);
        public delegate void ClothingSkillInvokeDelegate(DBResponseMessage response);
        public delegate void SelectUserAmmoListDelegate(DBResponseMessage response);
        public delegate void SelectUserAttackDelegate(DBResponseMessage response);
        public delegate void UpgradeUserForResultDelegate(DBResponseMessage response);
        public delegate void ModifySystemForConfigDelegate(DBResponseMessage response);
        public delegate void ProductOreOrPowerDelegate(DBResponseMessage response);
        public delegate void ResetDatabaseDelegate(DBResponseMessage response);
        public delegate void BuySomethingByOreDelegate(DBResponseMessage response);
        public delegate void BuyOreDelegate(DBResponseMessage response);
        public delegate void BuyPowerByOreDelegate(DBResponseMessage response);
        public delegate void FindRankInfoDelegate(DBResponseMessage response);
        public delegate void ReadSystemMessageDelegate(DBResponseMessage response);
        public delegate void BuyDoubleDelegate(DBResponseMessage response);
        public delegate void ModifyImageDelegate(DBResponseMessage response);
        public delegate void ModifyNewUserStatusDelegate(DBResponseMessage response);
        public delegate void UserLotteryDelegate(DBResponseMessage response);
        /// <summary>
        /// Declared here in the list but used by the last branch of the type-72 chain,
        /// PK_SB_REDUCECOINS.
        /// </summary>
        public delegate void ReduceCoinsDelegate(DBResponseMessage response);
        public delegate void AddOreOrCoinsDelegate(DBResponseMessage response);
        public delegate void AddAmmoDelegate(DBResponseMessage response);
        public delegate void SpeedUpDelegate(DBResponseMessage response);
        public delegate void BuyCoinsDelegate(DBResponseMessage response);
        public delegate void BuyOreByCoinsDelegate(DBResponseMessage response);
        public delegate void BuyUnitByCoinsDelegate(DBResponseMessage response);
        public delegate void BuyUnlimitsOrRenameByCoinsDelegate(DBResponseMessage response);
        public delegate void CheckSingleDelegate(DBResponseMessage response);
        public delegate void GetSingleDelegate(DBResponseMessage response);
        public delegate void CheckReceiptDelegate(DBResponseMessage response);
        public delegate void SendMsgToOnlineUsersDelegate(DBResponseMessage response);
        public delegate void RequestFriendDelegate(DBResponseMessage response);
        public delegate void FindRequestFriendDelegate(DBResponseMessage response);
        public delegate void DealRequestFriendDelegate(DBResponseMessage response);
        public delegate void FindUserInfoDelegate(DBResponseMessage response);
        public delegate void SendMessageToUserDelegate(DBResponseMessage response);
        public delegate void FindUnreadMessageDelegate(DBResponseMessage response);
        public delegate void SubscribeMasterDelegate(DBResponseMessage response);
        public delegate void UnSubscribeMasterDelegate(DBResponseMessage response);
        public delegate void RemoveFriendsDelegate(DBResponseMessage response);
        public delegate void BuySlotDelegate(DBResponseMessage response);

        public delegate void ReceiveTaskDelegate(DBResponseMessage response);
        public delegate void CreateCorpDelegate(DBResponseMessage response);
        public delegate void PublicHireDelegate(DBResponseMessage response);
        public delegate void PublicHireListDelegate(DBResponseMessage response);
        public delegate void CorpsLoginLsitDelegate(DBResponseMessage response);
        public delegate void RequestHireDelegate(DBResponseMessage response);
        public delegate void DealRequestHireDelegate(DBResponseMessage response);
        public delegate void DeleteRequestHireDelegate(DBResponseMessage response);

        public delegate void CheckPayDelegate(DBResponseMessage response);
        public delegate void BuyDiamondsDelegate(DBResponseMessage response);
        public delegate void BuyVipDelegate(DBResponseMessage response);
        public delegate void UpdateLevelsDelegate(DBResponseMessage response);
        public delegate void OfflineRecordDelegate(DBResponseMessage response);
        public delegate void GiftCoinsDelegate(DBResponseMessage response);
        public delegate void StartVipGameDelegate(DBResponseMessage response);
        public delegate void ReceiveVipStatusDelegate(DBResponseMessage response);
        public delegate void ReceiveGiftDelegate(DBResponseMessage response);
        public delegate void LoginSIDGameDelegate(DBResponseMessage response);
        public delegate void ExchangeCodeDelegate(DBResponseMessage response);
        public delegate void QuitTaskDelegate(DBResponseMessage response);

        private delegate void onRecieveErrorDelegate(String msg);
    }
}
