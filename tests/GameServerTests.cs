/*
 * Checks the client's network layer against a real GameServer.Server started on OS-chosen ports.
 * NetworkHelper sends each request, and its socket threads put the replies into the process-wide
 * MessageMgr queue. WaitForReply polls that queue from the test thread. A guest account is
 * registered, named with a password, and then used for one good login and two refused ones.
 */
using System;
using System.Threading;
using ElnoRa;
using GameClient;
using Xunit;

/// <summary>
/// Test classes in the same named collection run one after another. This matters because
/// NetworkHelper and MessageMgr are shared statics.
/// </summary>
[Collection("GameClient network")]
public class GameServerTests
{
    /// <summary>
    /// Drains the client's reply queue (what KNetworkService.Update hands to MessageInvoker) until
    /// a reply of the given kind arrives.
    /// </summary>
    static DBResponseMessage WaitForReply(NetMessage _kind)
    {
        // Polls every 20 ms for up to 10 seconds, then gives up with a TimeoutException.
        DateTime _end = DateTime.UtcNow.AddSeconds(10);
        while (DateTime.UtcNow < _end)
        {
            // Each call takes every queued message. Replies of other kinds in the same batch are
            // thrown away, so a test must wait for each reply before sending its next request.
            MessageObject[] _messages = MessageMgr.getInstace().GetAllMessage();
            if (_messages != null)
            {
                foreach (MessageObject _o in _messages)
                {
                    if (_o.netmsg == _kind)
                        return _o.dbresponsemessage;
                }
            }
            Thread.Sleep(20);
        }
        throw new TimeoutException("no " + _kind + " reply");
    }

    [Fact]
    public void LoginWithRightPasswordIsAcceptedAndWrongPasswordRefused()
    {
        // Port 0 lets the OS pick free ports. The client connects to the port actually bound, read
        // back from _server.Port.
        GameServer.Server _server = new GameServer.Server(new GameServer.ServerSettings { m_port = 0, m_httpPort = 0 });
        _server.Start();
        try
        {
            // Drops messages left in the shared queue, so an earlier test's reply cannot be taken
            // as this test's.
            MessageMgr.getInstace().GetAllMessage();
            Assert.True(NetworkHelper.Init("127.0.0.1", _server.Port, true));

            // A guest account, then named with a password, as the profile panel does.
            NetworkHelper.RegisterGUID(string.Empty, "TestOS");
            Assert.Equal("OK", WaitForReply(NetMessage.Register).result);
            NetworkHelper.CreateUserInfo("alice", "secret1");
            Assert.Equal("OK", WaitForReply(NetMessage.CreateUserInfo).result);

            NetworkHelper.LoginbyUserInfo("alice", "secret1", "TestOS");
            DBResponseMessage _accepted = WaitForReply(NetMessage.LoginbyUserInfo);
            Assert.Equal("OK", _accepted.result);
            Assert.Equal("alice", _accepted.userinfo.username);
            // A successful login also returns the player's base, which for a new account holds an
            // HQ.
            Assert.Contains(_accepted.buildingbase, _b => _b.buildingname == "HQ");

            NetworkHelper.LoginbyUserInfo("alice", "wrong-password", "TestOS");
            // Both a wrong password and an unknown name must come back with a result other than
            // "OK".
            Assert.NotEqual("OK", WaitForReply(NetMessage.LoginbyUserInfo).result);
            NetworkHelper.LoginbyUserInfo("nobody", "secret1", "TestOS");
            Assert.NotEqual("OK", WaitForReply(NetMessage.LoginbyUserInfo).result);
        }
        finally
        {
            // The client connection is closed before the server stops, and the server stops even
            // when an assertion failed.
            NetworkHelper.Close();
            _server.Stop();
        }
    }
}
