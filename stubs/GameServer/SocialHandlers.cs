// Stand-in for the game server: friends (requests, answers, removal, online state), private chat
// with unread lines kept for the next login, world chat, and the legions (creation, recruit
// notices, applications, approval, member list). Kept in memory only, like the accounts.
using System;
using System.Collections.Generic;
using ElnoRa;
using GameClient;

namespace GameServer
{
	public class FriendRequest { public Account m_from; public string m_text; }
	public class ChatLine { public Account m_from; public string m_text; public string m_time; }

	public class LegionMember
	{
		public Account m_account;
		/// <summary>"A" commander, "M" staff, "G" soldier (KGuiLegionPanel.ResponseQueryLegionInfo).</summary>
		public string m_role = "G";
		public int m_joinBonus;
	}

	/// <summary>A legion's recruit notice and the players who applied to it.</summary>
	public class HireNotice
	{
		public int m_id;
		public string m_type = "1";
		public int m_hireNum, m_requireLevel, m_payCoins;
		public int m_hired;
		public string m_date;
		public List<Account> m_candidates = new List<Account>();
	}

	public class Legion
	{
		public int m_id;
		public string m_name;
		public int m_gold;
		public List<LegionMember> m_members = new List<LegionMember>();
		public HireNotice m_notice;

		public LegionMember Member(Account _account)
		{
			return m_members.Find(m => m.m_account == _account);
		}
	}

	/// <summary>
	/// Who is whose friend, the requests and private lines waiting for their receiver, the legions.
	/// </summary>
	public class SocialBook
	{
		public readonly Dictionary<Account, List<Account>> m_friends = new Dictionary<Account, List<Account>>();
		public readonly Dictionary<Account, List<FriendRequest>> m_requests = new Dictionary<Account, List<FriendRequest>>();
		public readonly Dictionary<Account, List<ChatLine>> m_unread = new Dictionary<Account, List<ChatLine>>();
		public readonly List<Legion> m_legions = new List<Legion>();
		public int m_nextLegionID = 1, m_nextHireID = 1;

		public static List<T> Of<T>(Dictionary<Account, List<T>> _map, Account _account)
		{
			List<T> _list;
			if (!_map.TryGetValue(_account, out _list))
			{
				_list = new List<T>();
				_map.Add(_account, _list);
			}
			return _list;
		}

		public List<Account> Friends(Account _account) { return Of(m_friends, _account); }
		public List<FriendRequest> Requests(Account _account) { return Of(m_requests, _account); }
		public List<ChatLine> Unread(Account _account) { return Of(m_unread, _account); }

		public bool AreFriends(Account _a, Account _b) { return Friends(_a).Contains(_b); }

		public Legion LegionOf(Account _account)
		{
			return m_legions.Find(l => l.Member(_account) != null);
		}

		public Legion LegionByNotice(int _hireID)
		{
			return m_legions.Find(l => l.m_notice != null && l.m_notice.m_id == _hireID);
		}
	}

	public partial class Server
	{
		// Request types of NetworkHelper on channel 72 (the reply has the same type).
		public const byte RQ_FINDREQUESTFRIEND = 1;
		public const byte RQ_SENDMESSAGETOUSER = 2;
		public const byte RQ_FINDUNREADMESSAGE = 3;
		public const byte RQ_REMOVEFRIENDS = 6;
		public const byte RQ_CREATECORP = 9;
		public const byte RQ_PUBLICHIRE = 10;
		public const byte RQ_PUBLICHIRELIST = 11;
		public const byte RQ_CORPSLOGINLSIT = 12;
		public const byte RQ_REQUESTHIRE = 13;
		public const byte RQ_DEALREQUESTHIRE = 14;
		public const byte RQ_DELETEREQUESTHIRE = 15;
		public const byte RQ_SENDMSGTOONLINEUSERS = 119;
		public const byte RQ_REQUESTFRIEND = 121;
		public const byte RQ_DEALREQUESTFRIEND = 122;

		/// <summary>A legion costs its founder this much gold (KGuiLegionCreatePanel takes the same off
		/// locally); it becomes the legion's first treasury.</summary>
		public const int LEGION_COST = 200;

		public readonly SocialBook m_social = new SocialBook();

		partial void RegisterSocialHandlers()
		{
			On(CHANNEL_DB, RQ_REQUESTFRIEND, OnRequestFriend);
			On(CHANNEL_DB, RQ_FINDREQUESTFRIEND, OnFindRequestFriend);
			On(CHANNEL_DB, RQ_DEALREQUESTFRIEND, OnDealRequestFriend);
			On(CHANNEL_DB, RQ_REMOVEFRIENDS, OnRemoveFriends);
			On(CHANNEL_DB, RQ_SENDMESSAGETOUSER, OnSendMessageToUser);
			On(CHANNEL_DB, RQ_FINDUNREADMESSAGE, OnFindUnreadMessage);
			On(CHANNEL_DB, RQ_SENDMSGTOONLINEUSERS, OnSendMsgToOnlineUsers);
			On(CHANNEL_DB, RQ_CREATECORP, OnCreateCorp);
			On(CHANNEL_DB, RQ_PUBLICHIRE, OnPublicHire);
			On(CHANNEL_DB, RQ_PUBLICHIRELIST, OnPublicHireList);
			On(CHANNEL_DB, RQ_CORPSLOGINLSIT, OnCorpsLoginLsit);
			On(CHANNEL_DB, RQ_REQUESTHIRE, OnRequestHire);
			On(CHANNEL_DB, RQ_DEALREQUESTHIRE, OnDealRequestHire);
			On(CHANNEL_DB, RQ_DELETEREQUESTHIRE, OnDeleteRequestHire);
		}

		private string RankName(Account _account)
		{
			RankRow _rank = m_data.RankByExp(_account.m_exp);
			return _rank != null ? _rank.m_name : "";
		}

		private bool IsOnline(Account _account)
		{
			return SessionOf(_account) != null;
		}

		/// <summary>
		/// The login reply's friend list, the counts of requests and private lines waiting, and 1 in
		/// loginins for a member of a legion (KNetworkService.OnLoginSucceed).
		/// </summary>
		partial void AddSocialLogin(Account _account, DBResponseMessage _reply)
		{
			foreach (Account _friend in m_social.Friends(_account))
			{
				_reply.friendlist.Add(new DBUserFriends { friendid = _friend.m_guid, friendname = _friend.DisplayName,
					friendmsg = _friend.m_vipLevel, friendimg = _friend.m_headIcon, treename = RankName(_friend),
					msgtype = IsOnline(_friend) ? 1 : 0 });
			}
			_reply.userinfo.waitingnum = m_social.Requests(_account).Count;
			_reply.userinfo.unreadnum = m_social.Unread(_account).Count;
			_reply.userinfo.loginins = m_social.LegionOf(_account) != null ? 1 : 0;
		}

		/// <summary>Tells the account's online friends that it came online or went offline.</summary>
		partial void OnOnlineChanged(Account _account, bool _online)
		{
			foreach (Account _friend in m_social.Friends(_account))
			{
				Push(_friend, _online ? ETaskCategory.eOnlineOnoffFriend : ETaskCategory.eOfflineOnoffFriend, b => b.buildingid = _account.m_guid);
			}
		}

		/// <summary>
		/// A friend request by name (buildingid) with a line (ammocode). "exist" when already
		/// friends or already asked; "error" for an unknown name, oneself or no login. The receiver
		/// gets it pushed while online, else at the next login (FindRequestFriend).
		/// </summary>
		private void OnRequestFriend(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _from = _request.Account;
			Account _to = m_accounts.ByName(_msg.buildingid);
			string _result;
			if (_from == null || _to == null || _to == _from)
			{
				_result = "error";
			}
			else if (m_social.AreFriends(_from, _to) || m_social.Requests(_to).Exists(r => r.m_from == _from))
			{
				_result = "exist";
			}
			else
			{
				FriendRequest _fr = new FriendRequest { m_from = _from, m_text = _msg.ammocode ?? "" };
				m_social.Requests(_to).Add(_fr);
				Push(_to, ETaskCategory.eFriendRequest, b => {
					b.buildingname = _from.DisplayName;
					b.buildingmemo = RankName(_from);
					b.modelname = _from.m_headIcon;
					b.buildingid = _fr.m_text;
				}, _from.m_guid);
				_result = "OK";
			}
			Log("friend request {0} -> {1}: {2}", _from != null ? _from.DisplayName : "?", _msg.buildingid, _result);
			_request.Reply(DataTransfer.PK_SB_MYFRENDMSG, new DBResponseMessage { result = _result });
		}

		/// <summary>The friend requests waiting for the user.</summary>
		private void OnFindRequestFriend(Request _request)
		{
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = _account != null ? "OK" : "error" };
			if (_account != null)
			{
				foreach (FriendRequest _fr in m_social.Requests(_account))
				{
					_reply.friendlist.Add(new DBUserFriends { friendid = _fr.m_from.m_guid, friendname = _fr.m_from.DisplayName,
						treename = RankName(_fr.m_from), friendimg = _fr.m_from.m_headIcon, friendmsg = _fr.m_text,
						msgtype = IsOnline(_fr.m_from) ? 1 : 0 });
				}
			}
			_request.Reply(DataTransfer.CAOZUO, _reply);
		}

		/// <summary>
		/// Accepts ("Y" in ammocode) or refuses the request of the user whose guid is in buildingid.
		/// On acceptance both become friends and the asker is told while online.
		/// </summary>
		private void OnDealRequestFriend(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			Account _from = m_accounts.ByGuid(_msg.buildingid);
			string _result = "error";
			if (_account != null && _from != null)
			{
				List<FriendRequest> _waiting = m_social.Requests(_account);
				bool _asked = _waiting.RemoveAll(r => r.m_from == _from) > 0;
				if (m_social.AreFriends(_account, _from))
				{
					_result = "exist";
				}
				else if (_asked)
				{
					_result = "OK";
					if (_msg.ammocode == "Y")
					{
						m_social.Friends(_account).Add(_from);
						m_social.Friends(_from).Add(_account);
						// The asker need not be asked back.
						m_social.Requests(_from).RemoveAll(r => r.m_from == _account);
						Push(_from, ETaskCategory.eDealFriendRequest, b => {
							b.buildingname = _account.DisplayName;
							b.buildingmemo = RankName(_account);
							b.modelname = _account.m_headIcon;
						}, _account.m_guid);
					}
				}
			}
			_request.Reply(DataTransfer.PK_SB_ADDFRIEND, new DBResponseMessage { result = _result });
		}

		/// <summary>Ends a friendship (guid in buildingid); the other side is told while online.</summary>
		private void OnRemoveFriends(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			Account _friend = m_accounts.ByGuid(_msg.buildingid);
			string _result = "error";
			if (_account != null && _friend != null)
			{
				_result = m_social.AreFriends(_account, _friend) ? "OK" : "not";
				m_social.Friends(_account).Remove(_friend);
				m_social.Friends(_friend).Remove(_account);
				if (_result == "OK")
					Push(_friend, ETaskCategory.eOnlineRemoveFriend, b => b.buildingid = _account.m_guid);
			}
			_request.Reply(DataTransfer.PK_SB_RENEWMASTER, new DBResponseMessage { result = _result });
		}

		/// <summary>
		/// A private line (experienceid) to a friend (guid in buildingid): pushed and "online" while
		/// the friend is online, else kept unread and "OK"; "not" to someone who is not a friend.
		/// </summary>
		private void OnSendMessageToUser(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			Account _to = m_accounts.ByGuid(_msg.buildingid);
			string _result;
			if (_account == null || _to == null)
			{
				_result = "error";
			}
			else if (!m_social.AreFriends(_account, _to))
			{
				_result = "not";
			}
			else if (Push(_to, ETaskCategory.eSolveMessageUser, b => { b.buildingid = _account.m_guid; b.buildingmemo = _msg.experienceid; }))
			{
				_result = "online";
			}
			else
			{
				m_social.Unread(_to).Add(new ChatLine { m_from = _account, m_text = _msg.experienceid ?? "", m_time = DateTime.Now.ToString() });
				_result = "OK";
			}
			_request.Reply(DataTransfer.PK_SB_SENDCHAT, new DBResponseMessage { result = _result });
		}

		/// <summary>The private lines that arrived while the user was offline; given once.</summary>
		private void OnFindUnreadMessage(Request _request)
		{
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = _account != null ? "OK" : "error" };
			if (_account != null)
			{
				foreach (ChatLine _line in m_social.Unread(_account))
				{
					_reply.friendlist.Add(new DBUserFriends { friendid = _line.m_from.m_guid, friendname = _line.m_from.DisplayName,
						friendmsg = _line.m_text, treename = _line.m_time });
				}
				m_social.Unread(_account).Clear();
			}
			_request.Reply(DataTransfer.PK_SB_ONLINE, _reply);
		}

		/// <summary>
		/// A world chat line (buildingid) to every other online user. A guest's line goes without a
		/// name (the receivers show it as anonymous).
		/// </summary>
		private void OnSendMsgToOnlineUsers(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			if (_account == null)
			{
				_request.Reply(DataTransfer.PK_SB_SENDMSGTOONLINEUSERS, new DBResponseMessage { result = "error" });
				return;
			}
			foreach (Session _session in Sessions)
			{
				Account _to = _session.m_account;
				if (_to == null || _to == _account)
					continue;
				Push(_to, ETaskCategory.eWorldChat, b => {
					b.buildingname = _account.m_hasName ? _account.m_name : "";
					b.buildingmemo = RankName(_account);
					b.buildingid = _msg.buildingid;
					b.modelname = _account.m_vipLevel;
				});
			}
			_request.Reply(DataTransfer.PK_SB_SENDMSGTOONLINEUSERS, new DBResponseMessage { result = "OK" });
		}

		/// <summary>
		/// A push whose response also carries bakstr (friend requests and answers read the sender's
		/// guid from there).
		/// </summary>
		private bool Push(Account _account, ETaskCategory _category, Action<DBBuildingBase> _fill, string _bakstr)
		{
			Session _session = SessionOf(_account);
			if (_session == null)
				return false;
			DBResponseMessage _push = new DBResponseMessage { result = "OK", bakstr = _bakstr };
			DBBuildingBase _base = new DBBuildingBase { productivity = (int)_category };
			_fill(_base);
			_push.buildingbase.Add(_base);
			_session.Send(CHANNEL_DB, DataTransfer.TIMERTASK, _push);
			return true;
		}

		// ---- legions ----

		/// <summary>
		/// A new legion named msg.user: "already" for a member of a legion, "name" for a name taken,
		/// "not" without the gold, else "OK" with the founder as its commander.
		/// </summary>
		private void OnCreateCorp(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _name = (_msg.user ?? "").Trim();
			string _result;
			if (_account == null || _name.Length == 0)
				_result = "error";
			else if (m_social.LegionOf(_account) != null)
				_result = "already";
			else if (m_social.m_legions.Exists(l => string.Equals(l.m_name, _name, StringComparison.OrdinalIgnoreCase)))
				_result = "name";
			else if (_account.m_coins < LEGION_COST)
				_result = "not";
			else
			{
				_account.m_coins -= LEGION_COST;
				Legion _legion = new Legion { m_id = m_social.m_nextLegionID++, m_name = _name, m_gold = LEGION_COST };
				_legion.m_members.Add(new LegionMember { m_account = _account, m_role = "A" });
				m_social.m_legions.Add(_legion);
				_result = "OK";
			}
			Log("create legion {0}: {1}", _name, _result);
			_request.Reply(DataTransfer.PK_SB_FOUNDATION, new DBResponseMessage { result = _result });
		}

		/// <summary>
		/// Publishes the user's legion's recruit notice (treeid places, levels rank, record gold
		/// paid to each recruit from the legion's treasury): "OK" with the notice id in baknum,
		/// "exist" when one is out, "not" without the gold.
		/// </summary>
		private void OnPublicHire(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			Legion _legion = _account != null ? m_social.LegionOf(_account) : null;
			DBResponseMessage _reply = new DBResponseMessage();
			int _cost = Math.Max(0, _msg.treeid) * Math.Max(0, _msg.record);
			if (_legion == null || _legion.Member(_account).m_role == "G" || _msg.treeid <= 0)
				_reply.result = "error";
			else if (_legion.m_notice != null)
				_reply.result = "exist";
			else if (_legion.m_gold < _cost)
				_reply.result = "not";
			else
			{
				_legion.m_gold -= _cost;
				_legion.m_notice = new HireNotice { m_id = m_social.m_nextHireID++, m_type = _msg.buildingid ?? "1", m_hireNum = _msg.treeid,
					m_requireLevel = _msg.levels, m_payCoins = _msg.record, m_date = DateTime.Today.ToString() };
				_reply.result = "OK";
				_reply.baknum = _legion.m_notice.m_id;
			}
			Log("recruit notice of {0}: {1}", _legion != null ? _legion.m_name : "?", _reply.result);
			_request.Reply(DataTransfer.PK_SB_OPENTRECRUIT, _reply);
		}

		/// <summary>Every legion's open recruit notice (KGuiLegionPanel.ResponseQueryHireInfoList).</summary>
		private void OnPublicHireList(Request _request)
		{
			DBResponseMessage _reply = new DBResponseMessage { result = "OK" };
			foreach (Legion _legion in m_social.m_legions)
			{
				HireNotice _n = _legion.m_notice;
				if (_n == null)
					continue;
				_reply.allbuilding.Add(new DBAllBuilding { treeid = _n.m_id, powerall = _legion.m_id, buildingid = _n.m_type,
					protect = _n.m_hireNum - _n.m_hired, levels = _n.m_requireLevel, initlevel = _n.m_payCoins,
					buildingname = _legion.m_name, totletime = _legion.m_members.Count, producttime = _legion.m_gold });
			}
			_request.Reply(DataTransfer.PK_SB_LOADTRECRUITUSERLIST, _reply);
		}

		/// <summary>
		/// The user's legion, its members, its notice and applicants (KGuiLegionPanel.
		/// ResponseQueryLegionInfo reads the fields); "not" when the user is in none.
		/// </summary>
		private void OnCorpsLoginLsit(Request _request)
		{
			Account _account = _request.Account;
			Legion _legion = _account != null ? m_social.LegionOf(_account) : null;
			DBResponseMessage _reply = new DBResponseMessage();
			if (_legion == null)
			{
				_reply.result = _account == null ? "error" : "not";
				_request.Reply(DataTransfer.PK_SB_LOADCHECKUSER, _reply);
				return;
			}
			_reply.result = "OK";
			_reply.userinfo = new DBUserInfo { energy = _legion.m_id, username = _legion.m_name, oreprice = 1, doublenum = _legion.m_gold };
			foreach (LegionMember _m in _legion.m_members)
			{
				_reply.allbuilding.Add(new DBAllBuilding { userid = _m.m_account.m_guid, buildingname = _m.m_account.DisplayName,
					buildingmemo = RankName(_m.m_account), powerall = _m.m_account.m_victories, seconds = _m.m_account.m_defeats,
					initlevel = _m.m_joinBonus, modelname = _m.m_role });
			}
			HireNotice _n = _legion.m_notice;
			if (_n != null)
			{
				_reply.biginfo.Add(new DBAllBuilding { treeid = _n.m_id, protect = _n.m_hireNum - _n.m_hired, levels = _n.m_requireLevel,
					initlevel = _n.m_payCoins, lasttime = _n.m_date });
				foreach (Account _c in _n.m_candidates)
				{
					_reply.friendlist.Add(new DBUserFriends { friendid = _c.m_guid, friendname = _c.DisplayName, treename = RankName(_c),
						victory = _c.m_victories, failure = _c.m_defeats });
				}
			}
			_request.Reply(DataTransfer.PK_SB_LOADCHECKUSER, _reply);
		}

		/// <summary>
		/// Applies to the notice treeid: "OK" (the legion's commander and staff get the applicant
		/// pushed while online), "exist" when already applied, "error" for a member of a legion or a
		/// notice that is gone.
		/// </summary>
		private void OnRequestHire(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			Legion _legion = m_social.LegionByNotice(_msg.treeid);
			string _result;
			if (_account == null || _legion == null || m_social.LegionOf(_account) != null)
				_result = "error";
			else if (_legion.m_notice.m_candidates.Contains(_account))
				_result = "exist";
			else
			{
				_legion.m_notice.m_candidates.Add(_account);
				foreach (LegionMember _m in _legion.m_members)
				{
					if (_m.m_role == "G")
						continue;
					Push(_m.m_account, ETaskCategory.eRequestHire, b => {
						b.buildingid = _account.m_guid;
						b.buildingname = _account.DisplayName;
						b.buildingmemo = RankName(_account);
						b.poweradd = _account.m_victories;
						b.oreadd = _account.m_defeats;
					});
				}
				_result = "OK";
			}
			_request.Reply(DataTransfer.PK_SB_APPLYCORPS, new DBResponseMessage { result = _result });
		}

		/// <summary>
		/// Takes the applicant (guid) into the legion of notice treeid: "OK", or "OVER" when the
		/// notice closes with it; "none" when the applicant has joined another legion meanwhile. The
		/// approver's screen gets the new member pushed.
		/// </summary>
		private void OnDealRequestHire(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			Legion _legion = m_social.LegionByNotice(_msg.treeid);
			Account _applicant = m_accounts.ByGuid(_msg.guid);
			string _result;
			if (_account == null || _legion == null || _applicant == null || _legion.Member(_account) == null
				|| _legion.Member(_account).m_role == "G" || !_legion.m_notice.m_candidates.Contains(_applicant))
			{
				_result = "error";
			}
			else
			{
				HireNotice _n = _legion.m_notice;
				_n.m_candidates.Remove(_applicant);
				if (m_social.LegionOf(_applicant) != null)
				{
					_result = "none";
				}
				else
				{
					_legion.m_members.Add(new LegionMember { m_account = _applicant, m_role = "G", m_joinBonus = _n.m_payCoins });
					_applicant.m_coins += _n.m_payCoins;
					_n.m_hired++;
					Push(_account, ETaskCategory.eResponseRequestHire, b => {
						b.buildingid = _applicant.m_guid;
						b.buildingname = _applicant.DisplayName;
						b.buildingmemo = RankName(_applicant);
						b.modelname = _applicant.m_headIcon;
					});
					_result = "OK";
				}
				// The legion's screen closes the notice once no applicant waits
				// (KGuiLegionRecruitPanel.SubmitHireDecisionFeedback), and so does the server; the gold
				// of places left goes back to the treasury.
				if (_n.m_hired >= _n.m_hireNum || _n.m_candidates.Count == 0)
				{
					CloseNotice(_account, _legion);
					if (_result == "OK")
						_result = "OVER";
				}
			}
			DBResponseMessage _reply = new DBResponseMessage { result = _result };
			// The client handles each frame on a pool thread of its own: the new member's push reads
			// the notice (its join bonus) that this reply may close on the legion's screen, so the
			// reply goes a moment after it.
			System.Threading.ThreadPool.QueueUserWorkItem(_ => {
				System.Threading.Thread.Sleep(200);
				_request.Reply(DataTransfer.PK_SB_EXAMINECHECKUSER, _reply);
			});
		}

		/// <summary>
		/// Ends the legion's notice: the gold of the places not filled goes back to the treasury, and
		/// _account's screen is told (KGuiLegionRecruitPanel.ReturnCoinsOnDeleteRecruitNotify).
		/// </summary>
		private void CloseNotice(Account _account, Legion _legion)
		{
			HireNotice _n = _legion.m_notice;
			int _refund = Math.Max(0, _n.m_hireNum - _n.m_hired) * _n.m_payCoins;
			_legion.m_gold += _refund;
			_legion.m_notice = null;
			Push(_account, ETaskCategory.eLegionRecruitNotifyTimeOut, b => { b.treeid = _n.m_id; b.initlevel = _refund; });
		}

		/// <summary>
		/// Withdraws the notice treeid: "OK" (CloseNotice); "not" for a notice that is not the user's
		/// legion's.
		/// </summary>
		private void OnDeleteRequestHire(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			Legion _legion = m_social.LegionByNotice(_msg.treeid);
			string _result;
			if (_account == null || _legion == null || _legion.Member(_account) == null || _legion.Member(_account).m_role == "G")
			{
				_result = "not";
			}
			else
			{
				CloseNotice(_account, _legion);
				_result = "OK";
			}
			_request.Reply(DataTransfer.PK_SB_LOADCORPSLIST, new DBResponseMessage { result = _result });
		}
	}
}
