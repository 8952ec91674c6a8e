// Stand-in for the game server: the server-info page (KPlatform.m_updateURL), plain HTTP on
// 127.0.0.1. Every GET answers the JSON that MessageInvoker.ReceiveServerInfoInvoke reads, listing
// this server as the only game server.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	public class InfoPage
	{
		private readonly Server m_server;
		private readonly TcpListener m_listener;
		private Thread m_thread;
		private volatile bool m_running;

		public InfoPage(Server _server, int _port)
		{
			m_server = _server;
			m_listener = new TcpListener(IPAddress.Loopback, _port);
		}

		public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

		public void Start()
		{
			m_listener.Start();
			m_running = true;
			m_thread = new Thread(Run);
			m_thread.IsBackground = true;
			m_thread.Name = "GameServer.InfoPage";
			m_thread.Start();
		}

		public void Stop()
		{
			m_running = false;
			m_listener.Stop();
		}

		/// <summary>
		/// The page: start notice, server list (updateflag 1 makes the client replace its list) and
		/// the current client version with the addresses its upgrade downloads from.
		/// </summary>
		public string BuildJson()
		{
			GameData _data = m_server.m_data;
			JsonData _page = new JsonData();
			_page["title"] = _data.m_title;
			_page["context"] = _data.m_context;
			_page["lasturl"] = _data.m_lastUrl;
			_page["servernum"] = 1;
			_page["namelist"] = List(m_server.Name);
			_page["iplist"] = List("127.0.0.1");
			_page["ipport"] = List(m_server.Port.ToString());
			_page["statuslist"] = List("0");
			_page["updateflag"] = 1;
			_page["version"] = _data.m_version;
			_page["urlmac"] = _data.m_urlMac;
			_page["urlwin"] = _data.m_urlWin;
			_page["urlandroid"] = _data.m_urlAndroid;
			_page["urlios"] = _data.m_urlIos;
			return _page.ToJson();
		}

		private static JsonData List(string _item)
		{
			JsonData _list = new JsonData();
			_list.SetJsonType(JsonType.Array);
			_list.Add(_item);
			return _list;
		}

		private void Run()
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
				try
				{
					Answer(_client);
				}
				catch (Exception e)
				{
					Server.Log("info page: {0}", e.Message);
				}
				finally
				{
					_client.Close();
				}
			}
		}

		private void Answer(TcpClient _client)
		{
			NetworkStream _stream = _client.GetStream();
			StreamReader _reader = new StreamReader(_stream, Encoding.ASCII);
			string _requestLine = _reader.ReadLine() ?? "";
			string _line;
			while (!string.IsNullOrEmpty(_line = _reader.ReadLine()))
			{
				// Headers are not needed.
			}
			bool _isGet = _requestLine.StartsWith("GET ");
			byte[] _body = Encoding.UTF8.GetBytes(_isGet ? BuildJson() : "");
			string _head = (_isGet ? "HTTP/1.1 200 OK\r\n" : "HTTP/1.1 405 Method Not Allowed\r\n")
				+ "Content-Type: application/json; charset=utf-8\r\n"
				+ "Content-Length: " + _body.Length + "\r\n"
				+ "Connection: close\r\n\r\n";
			byte[] _headBytes = Encoding.ASCII.GetBytes(_head);
			_stream.Write(_headBytes, 0, _headBytes.Length);
			_stream.Write(_body, 0, _body.Length);
			_stream.Flush();
		}
	}
}
