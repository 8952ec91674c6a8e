// Stand-in for the game server: a plain console program that lets the game client run end to end on
// one machine. It speaks the client's own framing (GameClient.DataTransfer) and messages (ElnoRa,
// encoded by RPCSerializer) on 127.0.0.1, serves the server-info page over HTTP, and keeps its
// accounts in memory. It is not the original server.
//
//   GameServer.exe [--port 12809] [--http 12810] [--data GameData.json] [--name Local]
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] _args)
		{
			ServerSettings _settings = ServerSettings.Parse(_args);
			Server _server = new Server(_settings);
			_server.Start();
			Console.WriteLine("Game server stand-in on 127.0.0.1:{0}, server info at {1}", _server.Port, _server.InfoUrl);
			Console.WriteLine("Press Ctrl+C to stop.");

			ManualResetEvent _quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; _quit.Set(); };
			_quit.WaitOne();
			_server.Stop();
			return 0;
		}
	}

	/// <summary>
	/// Where the server listens and what it reads. Port 0 picks a free port (the tests use it).
	/// </summary>
	public class ServerSettings
	{
		public int m_port = 12809;
		public int m_httpPort = 12810;
		public string m_dataFile = null;
		public string m_serverName = "Local";

		public static ServerSettings Parse(string[] _args)
		{
			ServerSettings _settings = new ServerSettings();
			for (int i = 0; i + 1 < _args.Length; i += 2)
			{
				string _value = _args[i + 1];
				switch (_args[i])
				{
				case "--port": _settings.m_port = int.Parse(_value); break;
				case "--http": _settings.m_httpPort = int.Parse(_value); break;
				case "--data": _settings.m_dataFile = _value; break;
				case "--name": _settings.m_serverName = _value; break;
				default: throw new ArgumentException("unknown option " + _args[i]);
				}
			}
			return _settings;
		}
	}
}
