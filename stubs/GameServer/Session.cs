// Stand-in for the game server: one client connection, its frame parser and its sender.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using GameClient;

namespace GameServer
{
	/// <summary>
	/// A frame as DataTransfer defines it: 16-byte header, extra-header block, body.
	/// </summary>
	public class Frame
	{
		public byte m_channel;
		public byte m_type;
		public byte[] m_header;
		public byte[] m_body;
	}

	/// <summary>
	/// Cuts frames out of a byte stream that arrives in pieces of any size; one write of the client
	/// may hold several frames (SendRun joins its queue), and a frame may span several reads.
	/// </summary>
	public class FrameReader
	{
		private byte[] m_buffer = new byte[8192];
		private int m_count;

		public void Append(byte[] _data, int _offset, int _length)
		{
			if (m_count + _length > m_buffer.Length)
			{
				Array.Resize(ref m_buffer, Math.Max(m_buffer.Length * 2, m_count + _length));
			}
			Buffer.BlockCopy(_data, _offset, m_buffer, m_count, _length);
			m_count += _length;
		}

		/// <summary>
		/// The next complete frame, or null when more bytes are needed. Throws on bytes that are not
		/// a header, since the stream cannot be realigned after that.
		/// </summary>
		public Frame Next()
		{
			if (m_count < DataTransfer.HEADER_LENGTH)
			{
				return null;
			}
			byte[] _header = DataTransfer.analyzeHeader(m_buffer);
			if (_header == null)
			{
				throw new InvalidOperationException("bad frame header");
			}
			Frame _frame = new Frame();
			_frame.m_channel = _header[2];
			_frame.m_type = _header[3];
			int _hLen = 0;
			int _cLen = 0;
			// Heartbeats are header only, whatever their length fields say (SocketClient reads
			// them that way too).
			if (_frame.m_channel != Server.CHANNEL_HEARTBEAT)
			{
				_hLen = BitConverter.ToInt32(_header, 4);
				_cLen = BitConverter.ToInt32(_header, 8);
			}
			int _total = DataTransfer.HEADER_LENGTH + _hLen + _cLen;
			if (m_count < _total)
			{
				return null;
			}
			_frame.m_header = new byte[_hLen];
			_frame.m_body = new byte[_cLen];
			Buffer.BlockCopy(m_buffer, DataTransfer.HEADER_LENGTH, _frame.m_header, 0, _hLen);
			Buffer.BlockCopy(m_buffer, DataTransfer.HEADER_LENGTH + _hLen, _frame.m_body, 0, _cLen);
			Buffer.BlockCopy(m_buffer, _total, m_buffer, 0, m_count - _total);
			m_count -= _total;
			return _frame;
		}
	}

	public class Session
	{
		private readonly Server m_server;
		private readonly TcpClient m_client;
		private readonly NetworkStream m_stream;
		private readonly object m_sendLock = new object();
		private Thread m_thread;
		private volatile bool m_closed;

		/// <summary>
		/// The account logged in on this connection, or null. Guarded by Server.m_sync.
		/// </summary>
		public Account m_account;

		public Session(Server _server, TcpClient _client)
		{
			m_server = _server;
			m_client = _client;
			m_client.NoDelay = true;
			m_stream = _client.GetStream();
		}

		public void Start()
		{
			m_thread = new Thread(ReceiveRun);
			m_thread.IsBackground = true;
			m_thread.Name = "GameServer.Session";
			m_thread.Start();
		}

		private void ReceiveRun()
		{
			FrameReader _reader = new FrameReader();
			byte[] _chunk = new byte[8192];
			try
			{
				while (!m_closed)
				{
					int _read = m_stream.Read(_chunk, 0, _chunk.Length);
					if (_read <= 0)
					{
						break;
					}
					_reader.Append(_chunk, 0, _read);
					Frame _frame;
					while ((_frame = _reader.Next()) != null)
					{
						try
						{
							m_server.Dispatch(this, _frame);
						}
						catch (Exception e)
						{
							// A handler error loses that reply only; the connection stays.
							Server.Log("request ({0},{1}) failed: {2}", _frame.m_channel, _frame.m_type, e);
						}
					}
				}
			}
			catch (Exception e)
			{
				if (!m_closed)
				{
					Server.Log("connection dropped: {0}", e.Message);
				}
			}
			Close();
		}

		/// <summary>
		/// Encodes the message with RPCSerializer and sends it as one frame with an empty
		/// extra-header block.
		/// </summary>
		public void Send(byte _channel, byte _type, object _message)
		{
			byte[] _body = Codec.Encode(_message);
			byte[] _header = DataTransfer.createHeader(_channel, _type, 0, _body.Length);
			byte[] _frame = new byte[_header.Length + _body.Length];
			_header.CopyTo(_frame, 0);
			_body.CopyTo(_frame, _header.Length);
			SendFrame(_frame);
		}

		public void SendFrame(byte[] _bytes)
		{
			try
			{
				lock (m_sendLock)
				{
					m_stream.Write(_bytes, 0, _bytes.Length);
				}
			}
			catch (Exception e)
			{
				Server.Log("send failed: {0}", e.Message);
				Close();
			}
		}

		public void Close()
		{
			if (m_closed)
			{
				return;
			}
			m_closed = true;
			m_client.Close();
			m_server.OnSessionClosed(this);
		}
	}
}
