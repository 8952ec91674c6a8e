/*
 * Checks three parts of the client network layer without the full game. Utility.Write and
 * Utility.Read round-trip a mixed RPC argument array. MessageMgr hands out queued messages in the
 * order they were put and is empty after a read. When the server closes the socket, the client
 * queues an Error message, and Utility.DealMessage turns it into a disconnect. The last test
 * starts from a clean state and closes the client and the listener in finally.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameClient;
using UnityEngine;
using Xunit;

[Collection("Network")]
public class NetworkTests
{
    [Fact]
    public void RpcArgumentsOfEveryTypeRoundTrip()
    {
        // Covers each argument kind, null both alone and inside a NetworkViewID array, and empty
        // or zero values, which must come back as themselves instead of being dropped.
        object[] args = {
            -7, 1.25f, true, "text", new Vector3(1f, -2.5f, 3f), new Quaternion(0.1f, 0.2f, 0.3f, 0.9f),
            new NetworkViewID(10001, "host"), new NetworkViewID[] { new NetworkViewID(20000, "p1"), null },
            new NetworkPlayer("p2"), null, string.Empty, false, 0f
        };

        object[] back = Utility.Read(Utility.Write(args));

        // A length of 13 shows that null and empty entries keep their positions.
        Assert.Equal(13, back.Length);
        Assert.Equal(-7, back[0]);
        Assert.Equal(1.25f, back[1]);
        Assert.Equal(true, back[2]);
        Assert.Equal("text", back[3]);
        Vector3 v = (Vector3)back[4];
        // Vector3 and Quaternion are compared as arrays of their components, so each float must
        // come back exactly.
        Assert.Equal(new float[] { 1f, -2.5f, 3f }, new float[] { v.x, v.y, v.z });
        Quaternion q = (Quaternion)back[5];
        Assert.Equal(new float[] { 0.1f, 0.2f, 0.3f, 0.9f }, new float[] { q.x, q.y, q.z, q.w });
        NetworkViewID id = (NetworkViewID)back[6];
        Assert.Equal(10001, id.id);
        Assert.Equal("host", id.owner_guid);
        NetworkViewID[] ids = (NetworkViewID[])back[7];
        Assert.Equal(2, ids.Length);
        Assert.Equal(20000, ids[0].id);
        Assert.Equal("p1", ids[0].owner_guid);
        Assert.Null(ids[1]);
        Assert.Equal("p2", ((NetworkPlayer)back[8]).guid);
        Assert.Null(back[9]);
        Assert.Equal(string.Empty, back[10]);
        Assert.Equal(false, back[11]);
        Assert.Equal(0f, back[12]);
        // An empty argument list round-trips to an empty array, not to null.
        Assert.Empty(Utility.Read(Utility.Write()));
    }

    [Fact]
    public void RepliesComeOutOfMessageMgrInOrder()
    {
        for (int i = 0; i < 5; i++)
        {
            MessageObject o = new MessageObject();
            o.netmsg = NetMessage.Message;
            o.msg = "order-" + i;
            MessageMgr.getInstace().PutMessage(o);
        }

        List<string> got = new List<string>();
        foreach (MessageObject o in MessageMgr.getInstace().GetAllMessage())
        {
            // Other messages may already be in the shared queue, so only this test's messages are
            // kept, and their order must match the order they were put.
            if (o.msg != null && o.msg.StartsWith("order-")) got.Add(o.msg);
        }

        Assert.Equal(new[] { "order-0", "order-1", "order-2", "order-3", "order-4" }, got);
        // GetAllMessage takes everything out, and a call with nothing queued returns null rather
        // than an empty array.
        Assert.Null(MessageMgr.getInstace().GetAllMessage());
    }

    [Fact]
    public void ServerCloseReachesTheGameAsDisconnect()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        try
        {
            Network.PingState = Network.PING_STATE.Ping_Normal;
            // Draining the queue first keeps messages left by earlier tests out of the polling
            // loop below.
            MessageMgr.getInstace().GetAllMessage();
            Assert.True(NetworkHelper.Init("127.0.0.1", port, true));
            // Marking the peer as logged in lets the test see it drop back to Disconnected.
            Network.peerType = NetworkPeerType.Logined;
            // Accepting the connection and closing it at once is the server going away.
            listener.AcceptTcpClient().Close();

            MessageObject error = null;
            DateTime until = DateTime.UtcNow.AddSeconds(10);
            // This polls for up to 10 seconds because the client's receive loop posts the Error
            // message on its own time; messages of other kinds taken out meanwhile are thrown
            // away.
            while (error == null && DateTime.UtcNow < until)
            {
                MessageObject[] all = MessageMgr.getInstace().GetAllMessage();
                if (all != null) error = Array.Find(all, o => o.netmsg == NetMessage.Error);
                Thread.Sleep(20);
            }
            Assert.NotNull(error);

            // The main loop hands it to the game as KNetworkService.Update would.
            Utility.DealMessage(error);
            Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
            // Handling the Error message also clears the SocketClient singleton.
            Assert.Null(SocketClient.Self);
        }
        finally
        {
            NetworkHelper.Close();
            listener.Stop();
        }
    }
}
