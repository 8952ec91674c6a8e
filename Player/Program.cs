// The start program: it does Unity's part for the game, and no more. It reads the settings,
// registers what each scene of the game would hold (the scenes themselves are absent), loads the
// boot scene and runs the engine stand-in's frame loop, which takes the player's console input.
// When the loop ends (the player quits) the process ends, as Unity's player does, whatever threads
// the game still runs.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] _args)
	{
		PlayerSettings _settings = PlayerSettings.Load(_args);
		Engine.PersistentDataPath = _settings.m_dataFolder;
		Engine.Platform = (RuntimePlatform)System.Enum.Parse(typeof(RuntimePlatform), _settings.m_platform);
		Directory.CreateDirectory(_settings.m_dataFolder);
		Engine.ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

		Scenes.Register(_settings);
		Engine.LoadScene(Scenes.Boot);
		Engine.Run(Console.In, Console.Out);
		Environment.Exit(0);
		return 0;
	}
}

/// <summary>
/// What the game's platform settings and inspector hold on this machine: the game server's address
/// and port, the server-info page, the web pages of the link buttons and the folder of the local
/// database. Read from a settings file (key=value lines, --settings FILE, default player.cfg beside
/// the program) and then from --key value arguments.
/// </summary>
public class PlayerSettings
{
	public string m_serverIP = "127.0.0.1";
	public string m_serverPort = "12809";
	public string m_infoURL = "http://127.0.0.1:12810/";
	// The game's forum (the login screen's website button, one per language) and donation page (the
	// settings panel's, on Android).
	public string m_bbsURL_CN = "http://127.0.0.1:12810/bbs/cn";
	public string m_bbsURL_EN = "http://127.0.0.1:12810/bbs/en";
	public string m_donateURL = "http://127.0.0.1:12810/donate";
	public string m_dataFolder = "userdata";
	public string m_language = "EN";
	// The player the game believes it runs on (a RuntimePlatform name); the mobile ones take their
	// own store and platform paths.
	public string m_platform = "WindowsPlayer";

	public static PlayerSettings Load(string[] _args)
	{
		PlayerSettings _settings = new PlayerSettings();
		string _file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "player.cfg");
		for (int i = 0; i + 1 < _args.Length; i += 2)
			if (_args[i] == "--settings")
				_file = _args[i + 1];
		if (File.Exists(_file))
		{
			foreach (string _line in File.ReadAllLines(_file))
			{
				int _eq = _line.IndexOf('=');
				if (_eq > 0 && !_line.TrimStart().StartsWith("#"))
					_settings.Set(_line.Substring(0, _eq).Trim(), _line.Substring(_eq + 1).Trim());
			}
		}
		for (int i = 0; i + 1 < _args.Length; i += 2)
			_settings.Set(_args[i].TrimStart('-'), _args[i + 1]);
		return _settings;
	}

	void Set(string _key, string _value)
	{
		switch (_key)
		{
		case "server": m_serverIP = _value; break;
		case "port": m_serverPort = _value; break;
		case "info": m_infoURL = _value; break;
		case "bbs-cn": m_bbsURL_CN = _value; break;
		case "bbs-en": m_bbsURL_EN = _value; break;
		case "donate": m_donateURL = _value; break;
		case "data": m_dataFolder = _value; break;
		case "language": m_language = _value; break;
		case "platform": m_platform = _value; break;
		}
	}
}
