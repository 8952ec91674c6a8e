using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine, the message registry and the client connection are shared by the whole process, so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start program joins it: the scenes of Player/, the boot scene loaded, the frame
/// loop stepped here, against the game server stand-in on a free loopback port, with a fresh local
/// database. Commands are the console's.
/// </summary>
public sealed class GameSession : IDisposable
{
	public readonly GameServer.Server m_server;
	public readonly StringWriter m_output = new StringWriter();
	readonly string m_dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	public GameSession(bool _startServer = true, Action<GameServer.Server> _prepareServer = null)
	{
		Engine.Reset();
		// Replies and errors the last session's socket threads left in the process-wide queue.
		GameClient.MessageMgr.getInstace().GetAllMessage();
		Engine.Output = m_output;
		Engine.PersistentDataPath = m_dataFolder;
		Engine.ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		m_server = new GameServer.Server(new GameServer.ServerSettings { m_port = 0, m_httpPort = 0 });
		m_server.Start();
		if (_prepareServer != null)
			_prepareServer(m_server);
		PlayerSettings _settings = new PlayerSettings();
		_settings.m_serverPort = (_startServer ? m_server.Port : FreePort()).ToString();
		_settings.m_infoURL = m_server.InfoUrl;
		_settings.m_dataFolder = m_dataFolder;
		Scenes.Register(_settings);
		Engine.LoadScene(Scenes.Boot);
		if (!_startServer)
			m_server.Stop();
		// The closed connection's threads report their end a moment later; that report belongs to this
		// session, not to the next one in the same process.
		Thread.Sleep(200);
		GameClient.MessageMgr.getInstace().GetAllMessage();
		GameClient.Network.peerType = GameClient.NetworkPeerType.Disconnected;
		Until(() => Application.loadedLevelName == "0loginScene" && KGameManager.Get() != null);
		// The start notice of the server-info page opens over the login screen.
		if (_startServer)
			Until(() => KGameManager.Get().m_loginState.m_startInfoPanel.activeSelf);
	}

	static int FreePort()
	{
		System.Net.Sockets.TcpListener _listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		_listener.Start();
		int _port = ((System.Net.IPEndPoint)_listener.LocalEndpoint).Port;
		_listener.Stop();
		return _port;
	}

	/// <summary>Runs one console command, then the frames of any wait it asks for.</summary>
	public void Do(string _command)
	{
		float _wait = Engine.Execute(_command);
		Frame();
		for (float t = 0; t < _wait; t += 1f / 30)
			Frame();
	}

	/// <summary>Steps frames (letting the network threads run) until the condition holds.</summary>
	public void Until(Func<bool> _condition, float _seconds = 30)
	{
		DateTime _end = DateTime.UtcNow.AddSeconds(_seconds);
		while (!_condition())
		{
			Assert.True(DateTime.UtcNow < _end, "timed out; output:\n" + m_output);
			Frame();
		}
	}

	static void Frame()
	{
		Engine.Step(1f / 30);
		Thread.Sleep(5);
	}

	/// <summary>What the screen shows now, one line per object.</summary>
	public string Screen()
	{
		int _start = m_output.GetStringBuilder().Length;
		Engine.Execute("screen");
		return m_output.ToString().Substring(_start);
	}

	/// <summary>Logs in as a new player with the tutorials done and waits for the lobby.</summary>
	public void EnterLobby()
	{
		// A player who has done the tutorials (a new account starts them: TutorialTests).
		lock (m_server.m_sync)
			m_server.m_data.m_newUser.m_newStatus = 0x4700;
		Do("click StartInfoPanel/Close");
		Do("click Login");
		Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState && !KGameManager.Get().m_hintService.m_hintBusy.activeSelf);
	}

	/// <summary>
	/// What the end of the program leaves behind, so the next session in this process starts as a new
	/// game: the game goes first (nothing of it may answer the connection's end), then the
	/// connection, its late notices, the peer state, and the message subscriptions of objects that
	/// never unsubscribe.
	/// </summary>
	public void Dispose()
	{
		Engine.Reset();
		GameClient.NetworkHelper.Close();
		m_server.Stop();
		DateTime _quiet = DateTime.UtcNow.AddMilliseconds(300), _end = DateTime.UtcNow.AddSeconds(2);
		while (DateTime.UtcNow < _quiet && DateTime.UtcNow < _end)
		{
			Thread.Sleep(20);
			if (GameClient.MessageMgr.getInstace().GetAllMessage() != null)
				_quiet = DateTime.UtcNow.AddMilliseconds(300);
		}
		GameClient.Network.resetNetwork();
		GameClient.Network.peerType = GameClient.NetworkPeerType.Disconnected;
		GameClient.Network.PingState = GameClient.Network.PING_STATE.Ping_Normal;
		((System.Collections.IDictionary)typeof(KMessageManager).GetField("s_mapMsg",
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		try { Directory.Delete(m_dataFolder, true); } catch (IOException) { }
	}
}
