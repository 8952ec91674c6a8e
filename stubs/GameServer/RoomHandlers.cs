// Stand-in for the game server: the rooms of channel 65 (RegisterHost, UpdateHostInfo, RequestHostList,
// RequestOneServer, UnregisterHost, PingPackage, SendMsgToAllUser), the relay of the players' RPC
// messages (TransmitMoreUserWithRPC and the "R"/"D" room messages), and the friend-room list that
// SubscribeMaster/UnSubscribeMaster (72,4/5) opens and closes. It keeps who hosts which room and who is
// in it, and forwards; it computes nothing for the game.
using System.Collections.Generic;
using ElnoRa;
using GameClient;

namespace GameServer
{
	/// <summary>
	/// A room: its host's guid, name and limit, whether it still takes players, and its players.
	/// Quick-match rooms are made by RequestOneServer; friend rooms by RegisterHost and are listed to
	/// the players who subscribed to the friend-room list.
	/// </summary>
	public class HostedRoom
	{
		public string m_host;
		public string m_name = "";
		public int m_limit;
		public bool m_waiting = true;
		public bool m_isFriendRoom;
		public List<string> m_players = new List<string>();

		public Room ToRoom()
		{
			Room _room = new Room();
			_room.guid = m_host;
			_room.roomname = m_name;
			_room.limitnum = m_limit;
			_room.connected = m_players.Count + 1;
			_room.waiting = m_waiting;
			_room.otherguid.AddRange(m_players);
			return _room;
		}
	}

	public partial class Server
	{
		// Request types on channel 65 (NetworkHelper) and the friend-room list on 72.
		public const byte RQ_SENDMSGTOALLUSER = 65;
		public const byte RQ_REQUESTHOSTLIST = 70;
		public const byte RQ_UPDATEHOSTINFO = 75;
		public const byte RQ_REQUESTONESERVER = 77;
		public const byte RQ_PINGPACKAGE = 80;
		public const byte RQ_REGISTERHOST = 81;
		public const byte RQ_TRANSMIT = 84;
		public const byte RQ_UNREGISTERHOST = 85;
		public const byte RQ_SUBSCRIBEMASTER = 4;
		public const byte RQ_UNSUBSCRIBEMASTER = 5;

		// RPCMode values the relay needs (GameClient.RPCMode is internal to the game).
		private const int MODE_SERVER = 0;
		private const int MODE_SINGLE = 3;

		/// <summary>Rooms by host guid. Guarded by m_sync like all handler state.</summary>
		private readonly Dictionary<string, HostedRoom> m_rooms = new Dictionary<string, HostedRoom>();
		/// <summary>Guids of the players whose friend-room list is open.</summary>
		private readonly HashSet<string> m_roomSubscribers = new HashSet<string>();

		partial void RegisterRoomHandlers()
		{
			On(CHANNEL_RELAY, RQ_REGISTERHOST, OnRegisterHost);
			On(CHANNEL_RELAY, RQ_UPDATEHOSTINFO, OnUpdateHostInfo);
			On(CHANNEL_RELAY, RQ_REQUESTHOSTLIST, OnRequestHostList);
			On(CHANNEL_RELAY, RQ_REQUESTONESERVER, OnRequestOneServer);
			On(CHANNEL_RELAY, RQ_UNREGISTERHOST, OnUnregisterHost);
			On(CHANNEL_RELAY, RQ_PINGPACKAGE, OnPingPackage);
			On(CHANNEL_RELAY, RQ_SENDMSGTOALLUSER, OnSendMsgToAllUser);
			On(CHANNEL_RELAY, RQ_TRANSMIT, OnTransmit);
			On(CHANNEL_DB, RQ_SUBSCRIBEMASTER, OnSubscribeMaster);
			On(CHANNEL_DB, RQ_UNSUBSCRIBEMASTER, OnUnSubscribeMaster);
		}

		/// <summary>The rooms, for tests and the log.</summary>
		public HostedRoom[] Rooms
		{
			get { lock (m_sync) { return new List<HostedRoom>(m_rooms.Values).ToArray(); } }
		}

		/// <summary>The guid the request comes from: its account's, else the one the message names.</summary>
		private static string SenderGuid(Request _request, string _named)
		{
			return _request.Account != null ? _request.Account.m_guid : _named;
		}

		/// <summary>The session the guid is logged in on, or null.</summary>
		private Session SessionOfGuid(string _guid)
		{
			foreach (Session _session in Sessions)
				if (_session.m_account != null && _session.m_account.m_guid == _guid)
					return _session;
			return null;
		}

		private static ResponseMessage Answer(string _result)
		{
			ResponseMessage _answer = new ResponseMessage();
			_answer.result = _result;
			return _answer;
		}

		private string NameOf(string _guid)
		{
			Account _account = m_accounts.ByGuid(_guid);
			return _account != null ? _account.DisplayName : _guid;
		}

		/// <summary>
		/// The room the guid hosts or plays in, or null.
		/// </summary>
		private HostedRoom RoomOf(string _guid)
		{
			HostedRoom _room;
			if (_guid != null && m_rooms.TryGetValue(_guid, out _room))
				return _room;
			foreach (HostedRoom _other in m_rooms.Values)
				if (_other.m_players.Contains(_guid))
					return _other;
			return null;
		}

		/// <summary>
		/// Opens a room hosted by the sender (a friend room: CreateRoom → Network.InitializeServer).
		/// "OK" makes the sender the Server; the subscribed players see the room appear.
		/// </summary>
		private void OnRegisterHost(Request _request)
		{
			Room _msg = _request.Read<Room>();
			string _host = SenderGuid(_request, _msg.guid);
			if (string.IsNullOrEmpty(_host))
			{
				_request.Reply(DataTransfer.PK_SB_HOSTLIST, Answer("NO"));
				return;
			}
			CloseRoom(_host, false);
			HostedRoom _room = OpenRoom(_host, true);
			_request.Reply(DataTransfer.PK_SB_HOSTLIST, Answer("OK"));
			Log("{0} opened friend room", _room.m_name);
			PublishFriendRoom(_room, true);
		}

		private HostedRoom OpenRoom(string _host, bool _isFriendRoom)
		{
			HostedRoom _room = new HostedRoom();
			_room.m_host = _host;
			_room.m_name = NameOf(_host);
			_room.m_limit = m_data.m_maxPlayers;
			_room.m_isFriendRoom = _isFriendRoom;
			m_rooms[_host] = _room;
			return _room;
		}

		/// <summary>
		/// Tells the subscribed players (but the host) that a friend room opened or closed
		/// (ePublishAgreed / ePublishCancel: buildingid = host guid, buildingmemo = room name).
		/// </summary>
		private void PublishFriendRoom(HostedRoom _room, bool _open)
		{
			if (!_room.m_isFriendRoom)
				return;
			foreach (string _guid in m_roomSubscribers)
			{
				if (_guid == _room.m_host)
					continue;
				Account _account = m_accounts.ByGuid(_guid);
				if (_account == null)
					continue;
				Push(_account, _open ? ETaskCategory.ePublishAgreed : ETaskCategory.ePublishCancel, _base => {
					_base.buildingid = _room.m_host;
					_base.buildingmemo = _room.m_name;
				});
			}
		}

		/// <summary>
		/// The host's room state: players in it and whether it still takes players. Launching sends
		/// waiting = false, which takes a friend room off the lists.
		/// </summary>
		private void OnUpdateHostInfo(Request _request)
		{
			Room _msg = _request.Read<Room>();
			HostedRoom _room;
			if (!m_rooms.TryGetValue(SenderGuid(_request, _msg.guid) ?? "", out _room))
			{
				_request.Reply(DataTransfer.PK_SB_SENDHOSTINFO, Answer("NO"));
				return;
			}
			bool _wasWaiting = _room.m_waiting;
			_room.m_waiting = _msg.waiting;
			_room.m_players.Clear();
			_room.m_players.AddRange(_msg.otherguid);
			_request.Reply(DataTransfer.PK_SB_SENDHOSTINFO, Answer("OK"));
			if (_wasWaiting && !_room.m_waiting)
				PublishFriendRoom(_room, false);
		}

		/// <summary>
		/// The rooms that still take players.
		/// </summary>
		private void OnRequestHostList(Request _request)
		{
			ResponseMessage _answer = Answer("OK");
			_answer.roomlist = new RoomList();
			foreach (HostedRoom _room in m_rooms.Values)
				if (_room.m_waiting)
					_answer.roomlist.rooms.Add(_room.ToRoom());
			_request.Reply(DataTransfer.PK_SB_REQHOSTLIST, _answer);
		}

		/// <summary>
		/// Quick match: "OK" with the first quick-match room that has room for one more (the client
		/// joins its host), else "Auto" with a new room the sender hosts.
		/// </summary>
		private void OnRequestOneServer(Request _request)
		{
			Room _msg = _request.Read<Room>();
			string _guid = SenderGuid(_request, _msg.guid);
			if (string.IsNullOrEmpty(_guid))
			{
				_request.Reply(DataTransfer.PK_SB_REQONESERVER, Answer("NO"));
				return;
			}
			LeaveRooms(_guid);
			foreach (HostedRoom _room in m_rooms.Values)
			{
				if (_room.m_isFriendRoom || !_room.m_waiting || _room.m_players.Count + 1 >= _room.m_limit
					|| SessionOfGuid(_room.m_host) == null)
					continue;
				ResponseMessage _answer = Answer("OK");
				_answer.roomlist = new RoomList();
				_answer.roomlist.rooms.Add(_room.ToRoom());
				_request.Reply(DataTransfer.PK_SB_REQONESERVER, _answer);
				return;
			}
			HostedRoom _new = OpenRoom(_guid, false);
			_request.Reply(DataTransfer.PK_SB_REQONESERVER, Answer("Auto"));
			Log("{0} opened quick-match room", _new.m_name);
		}

		private void OnUnregisterHost(Request _request)
		{
			Room _msg = _request.Read<Room>();
			CloseRoom(SenderGuid(_request, _msg.guid), false);
			_request.Reply(DataTransfer.PK_SB_UNREG, Answer("OK"));
		}

		/// <summary>
		/// Removes the room the guid hosts; with _tellPlayers its players get a "D" from the host
		/// (when the host's connection is lost).
		/// </summary>
		private void CloseRoom(string _host, bool _tellPlayers)
		{
			HostedRoom _room;
			if (_host == null || !m_rooms.TryGetValue(_host, out _room))
				return;
			m_rooms.Remove(_host);
			if (_tellPlayers)
				foreach (string _player in _room.m_players)
					SendLeave(_host, _player);
			if (_room.m_waiting)
				PublishFriendRoom(_room, false);
		}

		/// <summary>
		/// A player that starts a new search is no longer host or player of an earlier room.
		/// </summary>
		private void LeaveRooms(string _guid)
		{
			CloseRoom(_guid, true);
			foreach (HostedRoom _room in m_rooms.Values)
				if (_room.m_players.Remove(_guid))
					SendLeave(_guid, _room.m_host);
		}

		/// <summary>A "D" room message from _from, as the game's Network.Disconnect sends it.</summary>
		private void SendLeave(string _from, string _to)
		{
			Session _session = SessionOfGuid(_to);
			if (_session == null)
				return;
			RPCMessage _leave = new RPCMessage();
			_leave.source = _from;
			_leave.type = "D";
			_leave.targets.Add(_to);
			_session.Send(CHANNEL_RELAY, DataTransfer.PK_SB_MESSAGE, _leave);
		}

		/// <summary>
		/// The request comes back with its id and send time, so the client can measure the round trip.
		/// </summary>
		private void OnPingPackage(Request _request)
		{
			RPCMessage _msg = _request.Read<RPCMessage>();
			_request.Reply(DataTransfer.PK_SB_PING, _msg);
		}

		/// <summary>
		/// A text ("M") for the listed users, forwarded as it came; the sender learns who was offline.
		/// </summary>
		private void OnSendMsgToAllUser(Request _request)
		{
			RPCMessage _msg = _request.Read<RPCMessage>();
			ResponseMessage _answer = Answer("OK");
			foreach (string _target in _msg.targets)
			{
				Session _session = SessionOfGuid(_target);
				if (_session == null)
					_answer.faillist.Add(_target);
				else
					_session.Send(CHANNEL_RELAY, DataTransfer.PK_SB_MESSAGE, _msg);
			}
			_request.Reply(DataTransfer.PK_SB_UNICAST, _answer);
		}

		/// <summary>
		/// The relay (TransmitMoreUserWithRPC, TransmitMsgToUser): the message goes unchanged to each
		/// target, or, with no targets (modes Server/Others/All), to the sender's room: from the host to
		/// its players, from a player to the host (mode Server) or to the host and the other players.
		/// The sender gets PK_SB_TRANBYSERVER with the targets that are not online and its send time.
		/// "R" and "D" between a player and a host keep the room's player list.
		/// </summary>
		private void OnTransmit(Request _request)
		{
			RPCMessage _msg = _request.Read<RPCMessage>();
			string _source = SenderGuid(_request, _msg.source);
			if (_request.Account != null)
				_msg.source = _source;

			List<string> _targets = new List<string>(_msg.targets);
			if (_targets.Count == 0)
			{
				HostedRoom _room = RoomOf(_source);
				if (_room != null)
				{
					if (_room.m_host == _source)
						_targets.AddRange(_room.m_players);
					else
					{
						_targets.Add(_room.m_host);
						if (_msg.rpcmode != MODE_SERVER && _msg.rpcmode != MODE_SINGLE)
							foreach (string _player in _room.m_players)
								if (_player != _source)
									_targets.Add(_player);
					}
				}
			}

			ResponseMessage _answer = Answer("OK");
			_answer.ping = _msg.ping;
			foreach (string _target in _targets)
			{
				Session _session = SessionOfGuid(_target);
				if (_session == null)
				{
					_answer.faillist.Add(_target);
					continue;
				}
				KeepRoomPlayers(_msg.type, _source, _target);
				_session.Send(CHANNEL_RELAY, DataTransfer.PK_SB_MESSAGE, _msg);
			}
			_request.Reply(DataTransfer.PK_SB_TRANBYSERVER, _answer);
		}

		private void KeepRoomPlayers(string _type, string _source, string _target)
		{
			HostedRoom _room;
			if (_type == "R" && m_rooms.TryGetValue(_target, out _room) && !_room.m_players.Contains(_source))
			{
				// A player asks the host to let it in; the host answers "R" or sends it away with "D".
				_room.m_players.Add(_source);
			}
			else if (_type == "D")
			{
				if (m_rooms.TryGetValue(_target, out _room))
					_room.m_players.Remove(_source);
				if (m_rooms.TryGetValue(_source, out _room))
					_room.m_players.Remove(_target);
			}
		}

		/// <summary>
		/// Opens the sender's friend-room list: the friend rooms that take players now, then a push for
		/// each one that opens or closes (SETMASTER: friendlist rows, friendid = host, treename = name).
		/// </summary>
		private void OnSubscribeMaster(Request _request)
		{
			DBResponseMessage _reply = new DBResponseMessage();
			if (_request.Account == null)
			{
				_reply.result = "NO";
				_request.Reply(DataTransfer.PK_SB_SETMASTER, _reply);
				return;
			}
			m_roomSubscribers.Add(_request.Account.m_guid);
			_reply.result = "OK";
			foreach (HostedRoom _room in m_rooms.Values)
			{
				if (!_room.m_isFriendRoom || !_room.m_waiting || _room.m_host == _request.Account.m_guid)
					continue;
				DBUserFriends _row = new DBUserFriends();
				_row.friendid = _room.m_host;
				_row.treename = _room.m_name;
				_reply.friendlist.Add(_row);
			}
			_request.Reply(DataTransfer.PK_SB_SETMASTER, _reply);
		}

		private void OnUnSubscribeMaster(Request _request)
		{
			if (_request.Account != null)
				m_roomSubscribers.Remove(_request.Account.m_guid);
			DBResponseMessage _reply = new DBResponseMessage();
			_reply.result = "OK";
			_request.Reply(DataTransfer.PK_SB_REMOVEMASTER, _reply);
		}

		/// <summary>
		/// A lost connection leaves its rooms: a host's players get "D" from it, a player's host gets
		/// "D" from the player, as if each had left.
		/// </summary>
		partial void OnRoomSessionClosed(Session _session)
		{
			if (_session.m_account == null || SessionOfGuid(_session.m_account.m_guid) != null)
				return;
			string _guid = _session.m_account.m_guid;
			m_roomSubscribers.Remove(_guid);
			LeaveRooms(_guid);
		}
	}
}
