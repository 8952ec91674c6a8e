using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ElnoRa;
using GameClient;
using UnityEngine;
using Xunit;

/// <summary>
/// Two players against the server stand-in: the game as the start program runs it (the first player)
/// and a second player speaking the same protocol on its own socket (the game's network layer is one
/// per process), with the game's framing, serializer and RPC argument codec.
/// </summary>
public class RoomTests
{
	sealed class Peer : IDisposable
	{
		readonly TcpClient m_client;
		readonly NetworkStream m_stream;
		readonly ConcurrentQueue<GameServer.Frame> m_frames = new ConcurrentQueue<GameServer.Frame>();
		readonly List<GameServer.Frame> m_seen = new List<GameServer.Frame>();
		public readonly string m_guid = Guid.NewGuid().ToString("N");

		readonly GameSession m_game;

		public Peer(GameSession _game)
		{
			m_game = _game;
			m_client = new TcpClient("127.0.0.1", _game.m_server.Port);
			m_stream = m_client.GetStream();
			Thread _reader = new Thread(() => {
				GameServer.FrameReader _frames = new GameServer.FrameReader();
				byte[] _chunk = new byte[8192];
				try
				{
					int _read;
					while ((_read = m_stream.Read(_chunk, 0, _chunk.Length)) > 0)
					{
						_frames.Append(_chunk, 0, _read);
						GameServer.Frame _frame;
						while ((_frame = _frames.Next()) != null)
							m_frames.Enqueue(_frame);
					}
				}
				catch (Exception) { }
			});
			_reader.IsBackground = true;
			_reader.Start();
			Send(GameServer.Server.CHANNEL_DB, GameServer.Server.RQ_REGISTERGUID, new RequestMessage { guid = m_guid, weaponid = "TestOS" });
			Receive<DBResponseMessage>(GameServer.Server.CHANNEL_DB, DataTransfer.PK_SB_MESSAGE, _m => true);
		}

		public void Send(byte _channel, byte _type, object _msg)
		{
			byte[] _body = GameServer.Codec.Encode(_msg);
			byte[] _frame = DataTransfer.createHeader(_channel, _type, 0, _body.Length).Concat(_body).ToArray();
			m_stream.Write(_frame, 0, _frame.Length);
		}

		/// <summary>An RPC as NetworkHelper.TransmitMoreUserWithRPC sends it.</summary>
		public void Rpc(int _viewID, string _func, int _mode, string[] _targets, params object[] _args)
		{
			RPCMessage _msg = new RPCMessage { source = m_guid, type = "I", funcname = _func, rpcmode = _mode, id = _viewID, owner = m_guid, param = Utility.Write(_args) };
			_msg.targets.AddRange(_targets);
			Send(GameServer.Server.CHANNEL_RELAY, GameServer.Server.RQ_TRANSMIT, _msg);
		}

		/// <summary>A room message ("R", "D") as NetworkHelper.TransmitMsgToUser sends it.</summary>
		public void RoomMessage(string _to, string _type, int _fromID = 0, int _toID = 0)
		{
			RPCMessage _msg = new RPCMessage { source = m_guid, type = _type, fromid = _fromID, toid = _toID };
			_msg.targets.Add(_to);
			Send(GameServer.Server.CHANNEL_RELAY, GameServer.Server.RQ_TRANSMIT, _msg);
		}

		/// <summary>
		/// The first frame (channel, type) not taken yet whose message matches; the game runs its frames
		/// meanwhile.
		/// </summary>
		public T Receive<T>(byte _channel, byte _type, Func<T, bool> _match) where T : class, new()
		{
			T _found = null;
			m_game.Until(() => (_found = Take(_channel, _type, _match)) != null);
			return _found;
		}

		T Take<T>(byte _channel, byte _type, Func<T, bool> _match) where T : class, new()
		{
			{
				GameServer.Frame _frame;
				while (m_frames.TryDequeue(out _frame))
					m_seen.Add(_frame);
				foreach (GameServer.Frame _f in m_seen)
				{
					if (_f.m_channel != _channel || _f.m_type != _type)
						continue;
					T _msg;
					using (MemoryStream _s = new MemoryStream(_f.m_body))
						_msg = (T)GameServer.Codec.Serializer.Deserialize(_s, new T(), typeof(T));
					if (_match(_msg))
					{
						m_seen.Remove(_f);
						return _msg;
					}
				}
				return null;
			}
		}

		public RPCMessage ReceiveRpc(string _func)
		{
			return Receive<RPCMessage>(GameServer.Server.CHANNEL_RELAY, DataTransfer.PK_SB_MESSAGE, _m => _m.type == "I" && _m.funcname == _func);
		}

		public void Dispose()
		{
			m_client.Close();
		}
	}

	static string Guid0() { return NetworkHelper.myguid; }

	/// <summary>
	/// The second player asks the host to let it in, as Network.Connect does, and takes the host's
	/// answer: the view-id block, the host's player info and its own faction.
	/// </summary>
	static RPCMessage JoinAsPlayer(Peer _b, string _host)
	{
		_b.RoomMessage(_host, "R");
		RPCMessage _accepted = _b.Receive<RPCMessage>(GameServer.Server.CHANNEL_RELAY, DataTransfer.PK_SB_MESSAGE, _m => _m.type == "R");
		Assert.Equal(_host, _accepted.source);
		Assert.True(_accepted.toid > _accepted.fromid);
		Assert.Equal(_host, ((NetworkViewID[])Utility.Read(_b.ReceiveRpc("SyncCreatePlayerInfo").param)[0])[0].owner_guid);
		return _accepted;
	}

	[Fact]
	public void QuickMatchJoinsTheFirstPlayersRoomChatsAndLaunches()
	{
		using (GameSession g = new GameSession())
		{
			g.m_server.m_data.m_waitingTime = 6;
			g.EnterLobby();
			g.Do("click Battle");
			g.Do("click QuickMatch");
			g.Until(() => Network.isServer && g.Screen().Contains("Host"));

			using (Peer b = new Peer(g))
			{
				// The server offers the first player's room to the second.
				b.Send(GameServer.Server.CHANNEL_RELAY, GameServer.Server.RQ_REQUESTONESERVER, new Room { guid = b.m_guid });
				ResponseMessage _offer = b.Receive<ResponseMessage>(GameServer.Server.CHANNEL_RELAY, DataTransfer.PK_SB_REQONESERVER, _m => true);
				Assert.Equal("OK", _offer.result);
				Assert.Equal(Guid0(), _offer.roomlist.rooms[0].guid);

				RPCMessage _accepted = JoinAsPlayer(b, Guid0());
				int _fac = (int)Utility.Read(b.ReceiveRpc("SyncPlayerInfo").param)[0];
				b.Rpc(Scenes.CombatStateViewID, "SyncCreatePlayerInfo", 1, new string[0],
					new NetworkViewID[] { new NetworkViewID(_accepted.fromid, b.m_guid) }, 0, "PVT", "PlayerB", 1, _fac, 0, 0);
				g.Until(() => g.Screen().Contains("\"PlayerB\""));
				Assert.Equal(new[] { b.m_guid }, Network.connections);

				// Room chat both ways.
				b.Rpc(Scenes.MultiPlayerPanelViewID, "SyncSendText", 2, new string[0], "PlayerB: hello");
				g.Until(() => g.Screen().Contains("\"PlayerB: hello\""));
				g.Do("type MultiPlayerPanel(Clone)/ChatInput hi there");
				g.Do("click MultiPlayerPanel(Clone)/Send");
				Assert.EndsWith(": hi there", (string)Utility.Read(b.ReceiveRpc("SyncSendText").param)[0]);

				// Two players when the countdown ends: the host closes the room and both load the map.
				Room _closed = null;
				g.Until(() => (_closed = g.m_server.Rooms.FirstOrDefault(_r => _r.m_host == Guid0()).ToRoom()).waiting == false, 15);
				Assert.Equal(new[] { b.m_guid }, _closed.otherguid);
				b.ReceiveRpc("SyncLoadCombatMap");
				g.Until(() => Application.loadedLevelName == KGameManager.Get().m_entryState.GetSelectMultiPlayerMap().m_mapID);
			}
		}
	}

	/// <summary>
	/// The battle of a quick match: the host starts it once the second player's map is loaded, the
	/// second player's unit appears in the host's battle and its health sync applies there, and when
	/// that player's connection is lost its unit leaves the host's battle.
	/// </summary>
	[Fact]
	public void QuickMatchBattleStartsWithTheSecondPlayerWhoseUnitReachesTheHost()
	{
		using (GameSession g = new GameSession())
		{
			g.m_server.m_data.m_waitingTime = 2;
			g.EnterLobby();
			g.Do("click Battle");
			g.Do("click QuickMatch");
			g.Until(() => Network.isServer);
			KCombatState _combat = KGameManager.Get().m_combatState;
			KUnit _unit = null;

			using (Peer b = new Peer(g))
			{
				b.Send(GameServer.Server.CHANNEL_RELAY, GameServer.Server.RQ_REQUESTONESERVER, new Room { guid = b.m_guid });
				Assert.Equal("OK", b.Receive<ResponseMessage>(GameServer.Server.CHANNEL_RELAY, DataTransfer.PK_SB_REQONESERVER, _m => true).result);
				RPCMessage _accepted = JoinAsPlayer(b, Guid0());
				int _fac = (int)Utility.Read(b.ReceiveRpc("SyncPlayerInfo").param)[0];
				NetworkViewID _piID = new NetworkViewID(_accepted.fromid, b.m_guid);
				b.Rpc(Scenes.CombatStateViewID, "SyncCreatePlayerInfo", 1, new string[0],
					new NetworkViewID[] { _piID }, 0, "PVT", "PlayerB", 1, _fac, 0, 0);

				// Both load the map; the host waits for the second player's scene, then starts.
				b.ReceiveRpc("SyncLoadCombatMap");
				g.Until(() => _combat.m_loadCombatScene);
				Assert.False(_combat.m_startCombat);
				Assert.False(KGameManager.GetGuiMultiPlayerPanel().gameObject.activeInHierarchy);
				b.Rpc(Scenes.CombatStateViewID, "NotifySceneReady", 0, new string[0], new GameClient.NetworkPlayer(b.m_guid));
				b.ReceiveRpc("StartCombat");
				Assert.True(_combat.m_startCombat);

				// The second player's unit, made on its side, appears in the host's battle as that player's.
				NetworkViewID _unitID = new NetworkViewID(_accepted.fromid + 1, b.m_guid);
				b.Rpc(Scenes.CombatStateViewID, "SyncCreatePlayerUnit", 1, new string[0], new Vector3(0f, 0f, 90f), Quaternion.identity,
					new NetworkViewID[] { _unitID, new NetworkViewID(_accepted.fromid + 2, b.m_guid) }, _piID, "BadBoy", 0, 0, 0f, 0f, 0f, 0f, 0f, 0f);
				g.Until(() => (_unit = _combat.m_unitList.Find(_u => _u.m_nv.viewID.id == _unitID.id && _u.m_nv.viewID.owner_guid == b.m_guid)) != null);
				Assert.Equal("PlayerB", _unit.m_pi.name);
				Assert.Equal(_fac, _unit.m_pi.m_facID);

				// Its health sync applies on the host.
				float _full = _unit.m_healthCpt.m_curHealth;
				b.Rpc(_unitID.id, "SyncDecHealth", 2, new string[0], 120f);
				g.Until(() => _unit.m_healthCpt.m_curHealth <= _full - 100f);
			}
			// The second player's connection is lost: its unit leaves the host's battle, which goes on.
			g.Until(() => _unit.m_eUnitState == KUnit.EUnitState.eCountdownDestory);
			Assert.DoesNotContain(_unit, _combat.m_unitList);
			Assert.Equal(new string[0], Network.connections);
		}
	}

	[Fact]
	public void FriendRoomAppearsIsJoinedAndItsHostLeaving()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			g.Do("click Battle");
			g.Do("click FriendBattle");
			g.Until(() => g.Screen().Contains("CreateRoom"));

			using (Peer b = new Peer(g))
			{
				string _bName = "Guest" + b.m_guid.Substring(0, 6);
				// Opening and closing a room shows and removes it on the other player's list.
				b.Send(GameServer.Server.CHANNEL_RELAY, GameServer.Server.RQ_REGISTERHOST, new Room { guid = b.m_guid });
				Assert.Equal("OK", b.Receive<ResponseMessage>(GameServer.Server.CHANNEL_RELAY, DataTransfer.PK_SB_HOSTLIST, _m => true).result);
				g.Until(() => g.Screen().Contains("RoomItem0/Host: \"" + _bName + "\""));
				b.Send(GameServer.Server.CHANNEL_RELAY, GameServer.Server.RQ_UNREGISTERHOST, new Room { guid = b.m_guid });
				g.Until(() => !g.Screen().Contains("RoomItem0"));
				b.Send(GameServer.Server.CHANNEL_RELAY, GameServer.Server.RQ_REGISTERHOST, new Room { guid = b.m_guid });
				g.Until(() => g.Screen().Contains("RoomItem0"));

				// Joining: the host lets the player in and tells it the room's map, mode and players.
				g.Do("click RoomItem0");
				b.Receive<RPCMessage>(GameServer.Server.CHANNEL_RELAY, DataTransfer.PK_SB_MESSAGE, _m => _m.type == "R" && _m.source == Guid0());
				b.RoomMessage(Guid0(), "R", 20000, 30000);
				b.Rpc(Scenes.CombatStateViewID, "SyncCreatePlayerInfo", 3, new[] { Guid0() },
					new NetworkViewID[] { new NetworkViewID(10000, b.m_guid) }, 0, "PVT", "HostB", 1, 0, 0, 0);
				b.Rpc(Scenes.CombatStateViewID, "SyncPlayerInfo", 3, new[] { Guid0() }, 1, 1, (int)KCombatState.EPlayMode.eFriendAgainstMode, "HostB");
				g.Until(() => g.Screen().Contains("\"HostB\"") && Network.isClient);
				Assert.Contains("Room/Enemies/Enemy0/Name: \"HostB\"", g.Screen());
				RPCMessage _mine = b.ReceiveRpc("SyncCreatePlayerInfo");
				Assert.Equal(20000, ((NetworkViewID[])Utility.Read(_mine.param)[0])[0].id);
				Assert.Equal(1, KGameManager.Get().m_entryState.m_selectMultiPlayerMapIdx);

				// The host's connection is lost: the player is told and leaves the room.
			}
			g.Until(() => g.Screen().Contains("Lost the connection to the host"));
			Assert.False(KGameManager.GetGuiFriendCombatPanel().gameObject.activeSelf);
			Assert.Equal(NetworkPeerType.Logined, Network.peerType);
		}
	}

	[Fact]
	public void RpcArgumentsOfEveryKindReachTheOtherPlayerUnchangedAndALostPlayerIsDropped()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			g.Do("click Battle");
			g.Do("click QuickMatch");
			g.Until(() => Network.isServer);

			// A networked object of the scene with a handler taking one argument of each kind.
			GameObject _go = new GameObject("Probe");
			GameClient.NetworkView _nv = _go.AddComponent<GameClient.NetworkView>();
			_nv.viewID = new NetworkViewID(9100, Guid0());
			object[] _got = null;
			KMsgHandler9<int, float, bool, string, Vector3, Quaternion, NetworkViewID, NetworkViewID[], GameClient.NetworkPlayer> _probe =
				new KMsgHandler9<int, float, bool, string, Vector3, Quaternion, NetworkViewID, NetworkViewID[], GameClient.NetworkPlayer>(
					(a, b2, c, d, e, f, h, i, j) => _got = new object[] { a, b2, c, d, e, f, h, i, j });
			_probe.SubscribeMsg("Probe", _go);

			using (Peer b = new Peer(g))
			{
				JoinAsPlayer(b, Guid0());
				g.Until(() => Network.connections.Length == 1);

				b.Rpc(9100, "Probe", 0, new string[0], -7, 1.25f, true, "text", new Vector3(1f, -2.5f, 3f),
					new Quaternion(0.1f, 0.2f, 0.3f, 0.9f), new NetworkViewID(20001, b.m_guid),
					new NetworkViewID[] { new NetworkViewID(20002, b.m_guid) }, new GameClient.NetworkPlayer(b.m_guid));
				g.Until(() => _got != null);
				Assert.Equal(new object[] { -7, 1.25f, true, "text" }, _got.Take(4).ToArray());
				Assert.Equal(-2.5f, ((Vector3)_got[4]).y);
				Assert.Equal(0.9f, ((Quaternion)_got[5]).w);
				Assert.Equal(20001, ((NetworkViewID)_got[6]).id);
				Assert.Equal(b.m_guid, ((NetworkViewID[])_got[7])[0].owner_guid);
				Assert.Equal(b.m_guid, ((GameClient.NetworkPlayer)_got[8]).guid);

				// And back, through the game's NetworkView.RPC to one player.
				_nv.RPC("Probe", new GameClient.NetworkPlayer(b.m_guid), _got);
				object[] _back = Utility.Read(b.ReceiveRpc("Probe").param);
				Assert.Equal(new object[] { -7, 1.25f, true, "text" }, _back.Take(4).ToArray());
				Assert.Equal(b.m_guid, ((GameClient.NetworkPlayer)_back[8]).guid);
			}
			// The second player's connection is lost: the host drops it from the room.
			g.Until(() => Network.connections.Length == 0);
			KMessageManager.UnSubscribeMsg(_probe);
		}
	}
}
