// Stand-in for the game server: the listener, the connections and the table of request handlers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ElnoRa;
using GameClient;

namespace GameServer
{
	/// <summary>
	/// Handles one request frame. The reply is computed from the request and the server's state.
	/// </summary>
	public delegate void RequestHandler(Request _request);

	public partial class Server
	{
		public const byte CHANNEL_DB = 72;
		public const byte CHANNEL_RELAY = 65;
		public const byte CHANNEL_HEARTBEAT = 90;

		private readonly ServerSettings m_settings;
		private readonly Dictionary<int, RequestHandler> m_handlers = new Dictionary<int, RequestHandler>();
		private readonly List<Session> m_sessions = new List<Session>();
		private TcpListener m_listener;
		private Thread m_acceptThread;
		private InfoPage m_infoPage;
		private volatile bool m_running;

		/// <summary>
		/// Every handler runs under this lock, so the state below needs no locking of its own.
		/// </summary>
		public readonly object m_sync = new object();
		public readonly GameData m_data;
		public readonly AccountStore m_accounts;

		public Server(ServerSettings _settings)
		{
			m_settings = _settings;
			m_data = GameData.Load(_settings.m_dataFile);
			m_accounts = new AccountStore(m_data);
			RegisterLoginHandlers();
			RegisterLobbyHandlers();
			RegisterRewardHandlers();
			RegisterSocialHandlers();
			RegisterBuildingHandlers();
			RegisterBattleHandlers();
			RegisterRoomHandlers();
		}

		// The handlers of each part of the game, in their own files (a part not written yet has none).
		partial void RegisterLobbyHandlers();
		partial void RegisterRewardHandlers();
		/// <summary>The lobby's part of the login reply (mail count, free draw, tasks, gift packs).</summary>
		partial void AddRewardLogin(Account _account, DBResponseMessage _reply);
		partial void RegisterSocialHandlers();
		partial void RegisterBuildingHandlers();
		partial void RegisterBattleHandlers();
		partial void RegisterRoomHandlers();
		// A lost connection leaves the rooms it hosted or played in (RoomHandlers.cs).
		partial void OnRoomSessionClosed(Session _session);
		// What other parts add to the login reply, and learn when an account comes online or goes offline.
		partial void AddSocialLogin(Account _account, DBResponseMessage _reply);
		partial void OnOnlineChanged(Account _account, bool _online);

		public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }
		public int HttpPort { get { return m_infoPage.Port; } }
		public string InfoUrl { get { return "http://127.0.0.1:" + HttpPort + "/"; } }
		public string Name { get { return m_settings.m_serverName; } }

		/// <summary>
		/// Adds (or replaces) the handler of requests (channel, type). Later features add theirs
		/// beside RegisterLoginHandlers.
		/// </summary>
		public void On(byte _channel, byte _type, RequestHandler _handler)
		{
			m_handlers[(_channel << 8) | _type] = _handler;
		}

		public void Start()
		{
			m_listener = new TcpListener(IPAddress.Loopback, m_settings.m_port);
			m_listener.Start();
			m_running = true;
			m_infoPage = new InfoPage(this, m_settings.m_httpPort);
			m_infoPage.Start();
			m_acceptThread = new Thread(AcceptRun);
			m_acceptThread.IsBackground = true;
			m_acceptThread.Name = "GameServer.Accept";
			m_acceptThread.Start();
		}

		public void Stop()
		{
			m_running = false;
			m_listener.Stop();
			m_infoPage.Stop();
			Session[] _sessions;
			lock (m_sessions)
			{
				_sessions = m_sessions.ToArray();
			}
			foreach (Session _session in _sessions)
			{
				_session.Close();
			}
		}

		public Session[] Sessions
		{
			get { lock (m_sessions) { return m_sessions.ToArray(); } }
		}

		/// <summary>
		/// The session the account is logged in on, or null while it is offline.
		/// </summary>
		public Session SessionOf(Account _account)
		{
			foreach (Session _session in Sessions)
				if (_session.m_account == _account)
					return _session;
			return null;
		}

		/// <summary>
		/// A server push (TIMERTASK, result "OK"): buildingbase[0] carries the category in productivity
		/// and what _fill puts in it (MessageInvoker.RecieveTimerTask reads it). False when the account is
		/// offline, so the caller can keep it for the next login.
		/// </summary>
		public bool Push(Account _account, ETaskCategory _category, Action<DBBuildingBase> _fill)
		{
			Session _session = SessionOf(_account);
			if (_session == null)
				return false;
			DBResponseMessage _push = new DBResponseMessage();
			_push.result = "OK";
			DBBuildingBase _base = new DBBuildingBase();
			_base.productivity = (int)_category;
			if (_fill != null)
				_fill(_base);
			_push.buildingbase.Add(_base);
			_session.Send(CHANNEL_DB, DataTransfer.TIMERTASK, _push);
			return true;
		}

		private void AcceptRun()
		{
			while (m_running)
			{
				TcpClient _client;
				try
				{
					_client = m_listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					break;
				}
				Session _session = new Session(this, _client);
				lock (m_sessions)
				{
					m_sessions.Add(_session);
				}
				_session.Start();
			}
		}

		internal void OnSessionClosed(Session _session)
		{
			lock (m_sessions)
			{
				m_sessions.Remove(_session);
			}
			lock (m_sync)
			{
				OnRoomSessionClosed(_session);
				if (_session.m_account != null && _session.m_account.m_session == _session)
				{
					_session.m_account.m_session = null;
					OnOnlineChanged(_session.m_account, false);
				}
			}
		}

		/// <summary>
		/// Called by a session for each complete frame it reads.
		/// </summary>
		internal void Dispatch(Session _session, Frame _frame)
		{
			if (_frame.m_channel == CHANNEL_HEARTBEAT)
			{
				// The client only counts a heartbeat answer as traffic; it carries no body.
				_session.SendFrame(DataTransfer.createHeader(CHANNEL_HEARTBEAT, _frame.m_type, 0, 0));
				return;
			}
			RequestHandler _handler;
			if (!m_handlers.TryGetValue((_frame.m_channel << 8) | _frame.m_type, out _handler))
			{
				Log("no handler for ({0},{1}), {2} bytes ignored", _frame.m_channel, _frame.m_type, _frame.m_body.Length);
				return;
			}
			Request _request = new Request(this, _session, _frame);
			lock (m_sync)
			{
				_handler(_request);
			}
		}

		public static void Log(string _format, params object[] _args)
		{
			Console.WriteLine("[server] " + string.Format(_format, _args));
		}
	}

	/// <summary>
	/// One request frame with its connection, and the means to answer it.
	/// </summary>
	public class Request
	{
		public readonly Server m_server;
		public readonly Session m_session;
		public readonly Frame m_frame;

		public Request(Server _server, Session _session, Frame _frame)
		{
			m_server = _server;
			m_session = _session;
			m_frame = _frame;
		}

		public Account Account { get { return m_session.m_account; } }

		/// <summary>
		/// Decodes the request message. Room requests carry it in the extra-header block with an
		/// empty body (NetworkHelper.RegisterHost ...), so that block is used when the body is empty.
		/// </summary>
		public T Read<T>() where T : class, new()
		{
			byte[] _bytes = m_frame.m_body.Length > 0 ? m_frame.m_body : m_frame.m_header;
			using (MemoryStream _stream = new MemoryStream(_bytes))
			{
				return (T)Codec.Serializer.Deserialize(_stream, new T(), typeof(T));
			}
		}

		/// <summary>
		/// Answers on the request's channel with the given reply type.
		/// </summary>
		public void Reply(byte _type, object _message)
		{
			m_session.Send(m_frame.m_channel, _type, _message);
		}
	}

	/// <summary>
	/// The client's own serializer, shared (it keeps no per-call state).
	/// </summary>
	public static class Codec
	{
		public static readonly RPCSerializer Serializer = new RPCSerializer();

		public static byte[] Encode(object _message)
		{
			using (MemoryStream _stream = new MemoryStream())
			{
				Serializer.Serialize(_stream, _message);
				return _stream.ToArray();
			}
		}
	}
}
