/*
 * Checks how the client frames requests on the wire. A local TcpListener accepts the connection
 * that NetworkHelper.Init opens. Two queued requests are read back, each as a 16-byte header
 * followed by a body whose length the header gives. The first body is decoded with RPCSerializer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ElnoRa;
using GameClient;
using Xunit;

/// <summary>
/// Tests that drive the client's SocketClient singleton run one at a time.
/// </summary>
[CollectionDefinition("GameClient network", DisableParallelization = true)]
public class GameClientNetworkCollection
{
}

[Collection("GameClient network")]
public class NetworkFramingTests
{
    /// <summary>
    /// The loop is needed because Stream.Read may return fewer bytes than asked; a return of 0
    /// means the peer closed before _count bytes came, which is reported as EndOfStreamException
    /// instead of a short array.
    /// </summary>
    internal static byte[] ReadExactly(Stream _stream, int _count)
    {
        byte[] _bytes = new byte[_count];
        int _read = 0;
        while (_read < _count)
        {
            int _n = _stream.Read(_bytes, _read, _count - _read);
            if (_n <= 0)
                throw new EndOfStreamException();
            _read += _n;
        }
        return _bytes;
    }

    [Fact]
    public void RequestsArriveAsHeaderPlusProtobufBody()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for Init.
        TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        _listener.Start();
        TcpClient _peer = null;
        try
        {
            Assert.True(NetworkHelper.Init("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port, true));
            _peer = _listener.AcceptTcpClient();
            _peer.ReceiveTimeout = 10000;
            NetworkStream _stream = _peer.GetStream();

            // Two requests queued together; the server side must find both frames in the stream.
            NetworkHelper.RegisterGUID("guid-1", "TestOS");
            NetworkHelper.RequestBuildingAll();

            // analyzeHeader returns null for a header it rejects; bytes 2 and 3 are compared with
            // the values each request should carry, the int at offset 4 must be 0, and the int at
            // offset 8 is the body length.
            byte[] _header = DataTransfer.analyzeHeader(ReadExactly(_stream, 16));
            Assert.NotNull(_header);
            Assert.Equal(72, _header[2]);
            Assert.Equal(82, _header[3]);
            Assert.Equal(0, BitConverter.ToInt32(_header, 4));
            byte[] _body = ReadExactly(_stream, BitConverter.ToInt32(_header, 8));
            // The register request's body carries the GUID and the OS string, the second in the
            // weaponid field.
            RequestMessage _msg = (RequestMessage)new RPCSerializer().Deserialize(new MemoryStream(_body), null, typeof(RequestMessage));
            Assert.Equal("guid-1", _msg.guid);
            Assert.Equal("TestOS", _msg.weaponid);

            // Only the second frame's header is checked; its body is left unread.
            _header = DataTransfer.analyzeHeader(ReadExactly(_stream, 16));
            Assert.NotNull(_header);
            Assert.Equal(72, _header[2]);
            Assert.Equal(65, _header[3]);
        }
        finally
        {
            // The client goes first: its receive loop spins on a socket the peer has closed.
            NetworkHelper.Close();
            if (_peer != null)
                _peer.Close();
            _listener.Stop();
        }
    }
}
