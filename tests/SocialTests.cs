using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ElnoRa;
using GameClient;
using Xunit;

/// <summary>
/// Friends, private chat, world chat and the legion between two players: the one on screen (the
/// game as the start program runs it) and a second one on its own connection to the same server,
/// speaking the game's framing and serializer (the game's network layer is one per process).
/// </summary>
public class SocialTests
{
	/// <summary>A second player: requests out, replies and pushes (TIMERTASK) in.</summary>
	sealed class OtherPlayer : IDisposable
	{
		readonly TcpClient m_client;
		readonly NetworkStream m_stream;
		/// <summary>
		/// Filled by the reader thread and scanned by Reply on the test thread, so every access
		/// locks on the list itself; frames stay in arrival order.
		/// </summary>
		readonly List<GameServer.Frame> m_frames = new List<GameServer.Frame>();
		/// <summary>
		/// Taken from the login reply, so it is the server's user id, not a generated one.
		/// </summary>
		public string m_guid;
		/// <summary>
		/// Kept so a test can look at login data later, such as the legion flag read after joining.
		/// </summary>
		public DBResponseMessage m_login;

		/// <summary>
		/// Blocks until the login answer arrives and fails the test unless it is "OK", so a
		/// constructed OtherPlayer is always logged in; the password matches the one LogIn types.
		/// </summary>
		public OtherPlayer(GameServer.Server _server, string _name)
		{
			m_client = new TcpClient("127.0.0.1", _server.Port);
			m_stream = m_client.GetStream();
			Thread _reader = new Thread(Read);
			_reader.IsBackground = true;
			_reader.Start();
			Send(GameServer.Server.RQ_LOGINBYUSERINFO, new RequestMessage { user = _name, pwd = MD5.GetMd5Str("123456"), weaponid = "Test" });
			m_login = Reply(DataTransfer.PK_SB_LOGINBYUSERINFO);
			Assert.Equal("OK", m_login.result);
			m_guid = m_login.userinfo.userid;
		}

		/// <summary>
		/// FrameReader buffers partial chunks and Next returns complete frames until it yields
		/// null, so a frame split across two reads is queued only once whole.
		/// </summary>
		void Read()
		{
			GameServer.FrameReader _reader = new GameServer.FrameReader();
			byte[] _chunk = new byte[8192];
			try
			{
				// A zero-length read ends the loop when the server closes; the two catches end it
				// quietly when Dispose closes the socket under a blocking Read.
				int _n;
				while ((_n = m_stream.Read(_chunk, 0, _chunk.Length)) > 0)
				{
					_reader.Append(_chunk, 0, _n);
					GameServer.Frame _frame;
					// Locked per frame so Reply never sees the list mid-change.
					while ((_frame = _reader.Next()) != null)
						lock (m_frames) m_frames.Add(_frame);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
		}

		/// <summary>
		/// Every request goes on CHANNEL_DB; header and body are written as two writes of one
		/// frame.
		/// </summary>
		public void Send(byte _type, RequestMessage _msg)
		{
			byte[] _body = GameServer.Codec.Encode(_msg);
			byte[] _header = DataTransfer.createHeader(GameServer.Server.CHANNEL_DB, _type, 0, _body.Length);
			m_stream.Write(_header, 0, _header.Length);
			m_stream.Write(_body, 0, _body.Length);
		}

		/// <summary>The first message of type _type received that _match accepts (taken out).</summary>
		public DBResponseMessage Reply(byte _type, Func<DBResponseMessage, bool> _match = null)
		{
			// Polls every 10 ms for up to 10 seconds; unlike GameSession.Until it steps no game
			// frames, so it only suits answers the server gives without the on-screen game acting
			// meanwhile.
			DateTime _end = DateTime.UtcNow.AddSeconds(10);
			while (DateTime.UtcNow < _end)
			{
				lock (m_frames)
				{
					foreach (GameServer.Frame _frame in m_frames)
					{
						// Frames of other types stay in the list for later calls.
						if (_frame.m_type != _type)
							continue;
						DBResponseMessage _msg;
						using (MemoryStream _stream = new MemoryStream(_frame.m_body))
							_msg = (DBResponseMessage)GameServer.Codec.Serializer.Deserialize(_stream, new DBResponseMessage(), typeof(DBResponseMessage));
						// A rejected message of the right type is left in place, so a later Reply
						// with another filter can still take it.
						if (_match != null && !_match(_msg))
							continue;
						// The return right after Remove means the foreach never advances over the
						// changed list.
						m_frames.Remove(_frame);
						return _msg;
					}
				}
				Thread.Sleep(10);
			}
			// Ends the test with the awaited type in the message.
			throw new TimeoutException("no message of type " + _type);
		}

		public DBResponseMessage Push(ETaskCategory _category)
		{
			// All pushes share the TIMERTASK type and carry their category in
			// buildingbase[0].productivity; a push with an empty buildingbase never matches, and
			// one of another category, say a friend request while world chat is awaited, stays
			// queued.
			return Reply(DataTransfer.TIMERTASK, m => m.buildingbase.Count > 0 && m.buildingbase[0].productivity == (int)_category);
		}

		public void Dispose()
		{
			m_client.Close();
		}
	}

	/// <summary>Logs the player on screen in by name through the account panel, up to the lobby.</summary>
	static void LogIn(GameSession _g, string _name)
	{
		// Ends on the same condition as GameSession.EnterLobby: the entry state is active and the
		// busy hint is hidden.
		_g.Do("wait 1");
		_g.Do("click StartInfoPanel/Close");
		_g.Do("click ChangeAccount");
		_g.Do("type AccountPanel/Name " + _name);
		_g.Do("type AccountPanel/Password 123456");
		_g.Do("click AccountPanel/Submit");
		_g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState && !KGameManager.Get().m_hintService.m_hintBusy.activeSelf);
	}

	static void MakeFriends(GameServer.Server _server, string _a, string _b)
	{
		lock (_server.m_sync)
		{
			// Adding each account to the other's list makes a two-way friendship with no request
			// round trip, under the same lock the tests use to read server data.
			GameServer.Account _accountA = _server.m_accounts.ByName(_a), _accountB = _server.m_accounts.ByName(_b);
			_server.m_social.Friends(_accountA).Add(_accountB);
			_server.m_social.Friends(_accountB).Add(_accountA);
		}
	}

	[Fact]
	public void FriendRequestIsPushedAcceptedAndFriendGoesOfflineAndIsRemoved()
	{
		using (GameSession g = new GameSession())
		{
			LogIn(g, "demo");
			using (OtherPlayer _demo2 = new OtherPlayer(g.m_server, "demo2"))
			{
				g.Do("click m_topPanel/Friends");
				g.Do("click FriendList/AddFriend");
				// The code's own refusal: a request to oneself.
				g.Do("type AddFriend/Name demo");
				g.Do("click AddFriend/Send");
				g.Until(() => g.Screen().Contains("The friend request could not be sent"));

				g.Do("type AddFriend/Name demo2");
				g.Do("type AddFriend/Text let us team up");
				g.Do("click AddFriend/Send");
				// The push names the sender in buildingname and carries the request text in
				// buildingid.
				DBResponseMessage _request = _demo2.Push(ETaskCategory.eFriendRequest);
				Assert.Equal("demo", _request.buildingbase[0].buildingname);
				Assert.Equal("let us team up", _request.buildingbase[0].buildingid);

				// The request's bakstr identifies it in the answer; ammocode "Y" accepts.
				_demo2.Send(GameServer.Server.RQ_DEALREQUESTFRIEND, new RequestMessage { buildingid = _request.bakstr, ammocode = "Y" });
				Assert.Equal("OK", _demo2.Reply(DataTransfer.PK_SB_ADDFRIEND).result);
				g.Do("click AddFriend/Back");
				// The counter moves from "<1/1>" to "<0/1>" when demo2 leaves and to "<0/0>" after
				// removal, so its first number follows online friends and its second the list
				// size.
				g.Until(() => g.Screen().Contains("FriendList/Online: \"<1/1>\""));
				Assert.Contains("PersonItem0/Name: \"demo2\"", g.Screen());
			}
			// demo2's connection ends: demo sees the friend offline.
			g.Until(() => g.Screen().Contains("FriendList/Online: \"<0/1>\""));

			g.Do("click PersonItem0");
			g.Do("click RemoveFriend");
			g.Do("click Question/Yes");
			g.Until(() => g.Screen().Contains("FriendList/Online: \"<0/0>\""));
			// The removal is checked on the server too, not only on screen.
			lock (g.m_server.m_sync)
				Assert.Empty(g.m_server.m_social.Friends(g.m_server.m_accounts.ByName("demo")));
		}
	}

	[Fact]
	public void FriendRequestWaitingAtLoginIsShownAndRefused()
	{
		using (GameSession g = new GameSession())
		{
			using (OtherPlayer _demo2 = new OtherPlayer(g.m_server, "demo2"))
			{
				// Both requests are made while demo is not logged in, so the first waits on the
				// server for demo's next login.
				_demo2.Send(GameServer.Server.RQ_REQUESTFRIEND, new RequestMessage { buildingid = "demo", ammocode = "hello" });
				Assert.Equal("OK", _demo2.Reply(DataTransfer.PK_SB_MYFRENDMSG).result);
				_demo2.Send(GameServer.Server.RQ_REQUESTFRIEND, new RequestMessage { buildingid = "demo", ammocode = "again" });
				// A second request to the same player is answered "exist" instead of being stored
				// again.
				Assert.Equal("exist", _demo2.Reply(DataTransfer.PK_SB_MYFRENDMSG).result);

				LogIn(g, "demo");
				g.Do("click m_topPanel/Friends");
				g.Until(() => g.Screen().Contains("FriendRequest/Name: \"demo2\""));
				Assert.Contains("FriendRequest/Text: \"hello\"", g.Screen());
				g.Do("click FriendRequest/Refuse");
				g.Until(() => g.Screen().Contains("FriendList/Online: \"<0/0>\""));
				// Refusing must leave neither the request nor a friendship behind.
				lock (g.m_server.m_sync)
				{
					GameServer.Account _demo = g.m_server.m_accounts.ByName("demo");
					Assert.Empty(g.m_server.m_social.Requests(_demo));
					Assert.Empty(g.m_server.m_social.Friends(_demo));
				}
			}
		}
	}

	[Fact]
	public void PrivateLinesArriveOnlineAndAsUnreadAtLogin()
	{
		using (GameSession g = new GameSession())
		{
			// Set up before any login, so both players already see each other as friends.
			MakeFriends(g.m_server, "demo", "demo2");
			using (OtherPlayer _demo2 = new OtherPlayer(g.m_server, "demo2"))
			{
				GameServer.Account _demo = g.m_server.m_accounts.ByName("demo");
				// demo is offline: the line waits for the next login.
				_demo2.Send(GameServer.Server.RQ_SENDMESSAGETOUSER, new RequestMessage { buildingid = _demo.m_guid, experienceid = "while you were away" });
				// "OK" here means stored for later; the same request answers "online" once demo is
				// logged in.
				Assert.Equal("OK", _demo2.Reply(DataTransfer.PK_SB_SENDCHAT).result);

				LogIn(g, "demo");
				g.Do("click m_topPanel/Friends");
				g.Do("click PersonItem0");
				g.Until(() => g.Screen().Contains("Line0/Text: \"while you were away\""));

				g.Do("type Chat/Input hi there");
				g.Do("click Chat/Send");
				// The on-screen player's line reaches demo2 as a push with the sender's guid in
				// buildingid and the text in buildingmemo.
				DBResponseMessage _line = _demo2.Push(ETaskCategory.eSolveMessageUser);
				Assert.Equal(_demo.m_guid, _line.buildingbase[0].buildingid);
				Assert.Equal("hi there", _line.buildingbase[0].buildingmemo);

				_demo2.Send(GameServer.Server.RQ_SENDMESSAGETOUSER, new RequestMessage { buildingid = _demo.m_guid, experienceid = "welcome back" });
				Assert.Equal("online", _demo2.Reply(DataTransfer.PK_SB_SENDCHAT).result);
				g.Until(() => g.Screen().Contains("Text: \"welcome back\""));
			}
		}
	}

	[Fact]
	public void WorldChatReachesEveryOnlinePlayerAndAdminLinesAreSystemNotices()
	{
		using (GameSession g = new GameSession())
		{
			LogIn(g, "demo");
			using (OtherPlayer _demo2 = new OtherPlayer(g.m_server, "demo2"))
			using (OtherPlayer _admin = new OtherPlayer(g.m_server, "admin"))
			{
				g.Do("click m_topPanel/WorldChat");
				g.Do("type WorldChatPanel(Clone)/Input hello world");
				g.Do("click WorldChatPanel(Clone)/Send");
				// Each other online player gets its own world chat push naming the sender.
				foreach (OtherPlayer _other in new OtherPlayer[] { _demo2, _admin })
				{
					DBResponseMessage _push = _other.Push(ETaskCategory.eWorldChat);
					Assert.Equal("demo", _push.buildingbase[0].buildingname);
					Assert.Equal("hello world", _push.buildingbase[0].buildingid);
				}

				_demo2.Send(GameServer.Server.RQ_SENDMSGTOONLINEUSERS, new RequestMessage { buildingid = "hi all" });
				Assert.Equal("OK", _demo2.Reply(DataTransfer.PK_SB_SENDMSGTOONLINEUSERS).result);
				_admin.Send(GameServer.Server.RQ_SENDMSGTOONLINEUSERS, new RequestMessage { buildingid = "server restarts soon" });
				// The admin account's line is awaited among the system notices.
				g.Until(() => g.Screen().Contains("System/Notice1/Text: \"server restarts soon\""));
				string _screen = g.Screen();
				Assert.Contains("Lines/Line0/Text: \"hi all\"", _screen);
				// It must not also appear as an ordinary chat line, while demo2's line does.
				Assert.DoesNotContain("Lines/Line0/Text: \"server restarts soon\"", _screen);
			}
		}
	}

	[Fact]
	public void LegionIsFoundedRecruitsAnApplicantAndWithdrawsItsNotice()
	{
		using (GameSession g = new GameSession())
		{
			LogIn(g, "demo");
			using (OtherPlayer _demo2 = new OtherPlayer(g.m_server, "demo2"))
			{
				g.Do("click m_topPanel/Legion");
				// Another legion's notice in the join list shows its military power and wealth.
				using (OtherPlayer _veteran = new OtherPlayer(g.m_server, "veteran"))
				{
					// The veteran's legion and notice exist only for the join list; the veteran's
					// connection ends when its using block does.
					_veteran.Send(GameServer.Server.RQ_CREATECORP, new RequestMessage { user = "Bears" });
					Assert.Equal("OK", _veteran.Reply(DataTransfer.PK_SB_FOUNDATION).result);
					_veteran.Send(GameServer.Server.RQ_PUBLICHIRE, new RequestMessage { treeid = 1, levels = 1, record = 10 });
					Assert.Equal("OK", _veteran.Reply(DataTransfer.PK_SB_OPENTRECRUIT).result);
				}
				g.Do("click Intro/Join");
				g.Until(() => g.Screen().Contains("Notice0/m_wealthLabel: \"190\"") && g.Screen().Contains("Notice0/m_militaryPowerLabel: \"0\""));
				g.Do("click JoinLegion/Back");
				g.Do("click Intro/Create");
				g.Do("type CreateLegion/Name Wolves");
				g.Do("click CreateLegion/Create");
				g.Until(() => g.Screen().Contains("Main/Commander: \"demo\""));
				// A taken name is refused.
				_demo2.Send(GameServer.Server.RQ_CREATECORP, new RequestMessage { user = "wolves" });
				// "wolves" differs from "Wolves" only in case, and the server still answers
				// "name".
				Assert.Equal("name", _demo2.Reply(DataTransfer.PK_SB_FOUNDATION).result);

				g.Do("click RecruitTab");
				g.Do("type Issue/Places 2");
				g.Do("click SetPlaces");
				g.Do("type Issue/Bonus 10");
				g.Do("click SetBonus");
				g.Do("click Publish");
				g.Until(() => g.Screen().Contains("Notice/Places: \"2\""));

				_demo2.Send(GameServer.Server.RQ_PUBLICHIRELIST, new RequestMessage());
				// The notice is found by legion name; its treeid and powerall are what the
				// application sends back.
				DBAllBuilding _notice = _demo2.Reply(DataTransfer.PK_SB_LOADTRECRUITUSERLIST).allbuilding.Find(n => n.buildingname == "Wolves");
				_demo2.Send(GameServer.Server.RQ_REQUESTHIRE, new RequestMessage { treeid = _notice.treeid, levels = _notice.powerall });
				Assert.Equal("OK", _demo2.Reply(DataTransfer.PK_SB_APPLYCORPS).result);
				g.Until(() => g.Screen().Contains("Applicant0/Name: \"demo2\""));

				g.Do("click Applicant0");
				g.Do("click Submit");
				// The notice closes with its last applicant; the unfilled place's gold comes back.
				g.Until(() => g.Screen().Contains("Recruitment is full") && g.Screen().Contains("Main/Gold: \"190\""));
				g.Do("click MembersTab");
				g.Until(() => g.Screen().Contains("Member1/Name: \"[2] demo2\""));

				// A member at login; the legion panel then asks for the member list.
				using (OtherPlayer _again = new OtherPlayer(g.m_server, "demo2"))
				{
					// A second login of demo2 now reports legion membership in loginins.
					Assert.Equal(1, _again.m_login.userinfo.loginins);
					_again.Send(GameServer.Server.RQ_CORPSLOGINLSIT, new RequestMessage());
					DBResponseMessage _legion = _again.Reply(DataTransfer.PK_SB_LOADCHECKUSER);
					Assert.Equal("Wolves", _legion.userinfo.username);
					// The member list comes back in this order, the commander first.
					Assert.Equal(new[] { "A", "G" }, _legion.allbuilding.ConvertAll(m => m.modelname).ToArray());
				}

				g.Do("click RecruitTab");
				g.Do("type Issue/Places 1");
				g.Do("click SetPlaces");
				g.Do("click Publish");
				g.Until(() => g.Screen().Contains("Notice/Places: \"1\""));
				// Gold drops from 190 on publishing and returns to 190 on withdrawal.
				Assert.Contains("Main/Gold: \"180\"", g.Screen());
				g.Do("click Withdraw");
				g.Do("click Question/Yes");
				// The legion panel comes back from behind the question on its first tab.
				g.Until(() => g.Screen().Contains("Main/Gold: \"190\""));
				g.Do("click RecruitTab");
				Assert.Contains("Issue/Publish", g.Screen());
			}
		}
	}
}
