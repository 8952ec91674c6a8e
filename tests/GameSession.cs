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

	public GameSession(bool _startServer = true)
	{
		Engine.Reset();
		Engine.Output = m_output;
		Engine.PersistentDataPath = m_dataFolder;
		Engine.ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		m_server = new GameServer.Server(new GameServer.ServerSettings { m_port = 0, m_httpPort = 0 });
		m_server.Start();
		PlayerSettings _settings = new PlayerSettings();
		_settings.m_serverPort = (_startServer ? m_server.Port : FreePort()).ToString();
		_settings.m_infoURL = m_server.InfoUrl;
		_settings.m_dataFolder = m_dataFolder;
		Scenes.Register(_settings);
		Engine.LoadScene(Scenes.Boot);
		if (!_startServer)
			m_server.Stop();
		Until(() => Application.loadedLevelName == "0loginScene" && KGameManager.Get() != null);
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
	public void Until(Func<bool> _condition, float _seconds = 10)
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

	/// <summary>Logs in as a new player and waits for the lobby.</summary>
	public void EnterLobby()
	{
		Do("click Login");
		Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState && !KGameManager.Get().m_hintService.m_hintBusy.activeSelf);
	}

	public void Dispose()
	{
		// The game goes first, so that nothing of it answers the connection's end (a disconnect
		// notice would send it back to the login and connect again). The closed connection's receive
		// thread reports its socket error on a pool thread, and replies still queued in MessageMgr
		// (one per process) would reach the next session's game: both are let pass here.
		Engine.Reset();
		GameClient.NetworkHelper.Close();
		Thread.Sleep(300);
		GameClient.NetworkHelper.Close();
		GameClient.MessageMgr.getInstace().GetAllMessage();
		GameClient.Network.peerType = GameClient.NetworkPeerType.Disconnected;
		GameClient.Network.resetNetwork();
		// Game objects that never unsubscribe (the game states) would still answer the next
		// session's messages, with this session's settings.
		((System.Collections.IDictionary)typeof(KMessageManager).GetField("s_mapMsg",
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		m_server.Stop();
		try { Directory.Delete(m_dataFolder, true); } catch (IOException) { }
	}
}
