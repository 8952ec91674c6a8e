// Stand-in for the game server: the lobby's mail (ReadSystemMessage, mail pushed as a timer task,
// attachment claims AddOreOrCoins/AddAmmo/AddDouble), gift packs and codes (ReceiveGift,
// ExchangeCode), the starter grants and tutorial flags (AddOreOrCoins, ModifyNewUserStatus), the
// offline-exp record (OfflineRecord), tasks (ReceiveTask, QuitTask, progress pushes), the lottery
// (UserLottery) and the leaderboard (FindRankInfo). Its tables are the "welcomemail", "taskmail",
// "startergrants", "giftcodes", "lottery" and "offlinerecord" sections and the tasks' "event" key of
// GameData.json.
using System;
using System.Collections.Generic;
using ElnoRa;
using GameClient;
using LitJson;

namespace GameServer
{
	/// <summary>
	/// What the lobby keeps of one account besides its Account record.
	/// </summary>
	public class LobbyRecord
	{
		/// <summary>Mail not fetched yet (ReadSystemMessage); its count is the login's messagenum.</summary>
		public List<DBBuildingBase> m_newMail = new List<DBBuildingBase>();
		/// <summary>Attachments of mail the player has, not claimed yet.</summary>
		public List<AttachmentRow> m_owed = new List<AttachmentRow>();
		public HashSet<string> m_claimedPacks = new HashSet<string>();
		public HashSet<string> m_usedCodes = new HashSet<string>();
		public HashSet<string> m_finishedTasks = new HashSet<string>();
		public string m_activeTask;
		public int m_taskProgress;
		public DateTime m_taskStart;
		public DateTime m_lastFreeDraw = DateTime.MinValue;
		public DateTime m_lastOfflineRecord = DateTime.MinValue;
	}

	public partial class Server
	{
		public const byte RQ_RECEIVETASK = 8;
		public const byte RQ_OFFLINERECORD = 20;
		public const byte RQ_RECEIVEGIFT = 24;
		public const byte RQ_EXCHANGECODE = 26;
		public const byte RQ_QUITTASK = 27;
		public const byte RQ_FINDRANKINFO = 98;
		public const byte RQ_READSYSTEMMESSAGE = 99;
		public const byte RQ_ADDDOUBLE = 100;
		public const byte RQ_MODIFYNEWUSERSTATUS = 102;
		public const byte RQ_USERLOTTERY = 103;
		public const byte RQ_ADDOREORCOINS = 104;
		public const byte RQ_ADDAMMO = 106;

		/// <summary>AddDouble marks itself with treeid 71 (BuyDouble, never called, sends 1).</summary>
		public const int ADD_DOUBLE_FLAG = 71;
		/// <summary>KDBUserInfo.EUserState bits of the starter grants; only the server sets them.</summary>
		public const int STATE_GIVE_ORE = 0x40, STATE_GIVE_GOLD1 = 0x80, STATE_GIVE_GOLD2 = 0x08000000, STATE_COMBAT_TUTORIAL = 0x100;
		/// <summary>Timer mail carries a category below 10 (MessageInvoker.RecieveTimerTask).</summary>
		public const int MAIL_CATEGORY = 1;
		/// <summary>Rows the leaderboard shows (KGuiLeaderboardPanel has 20 plus the player's own).</summary>
		public const int RANK_ROWS = 20;

		private readonly Dictionary<Account, LobbyRecord> m_lobbyRecords = new Dictionary<Account, LobbyRecord>();
		private readonly Random m_lotteryRandom = new Random();

		partial void RegisterRewardHandlers()
		{
			On(CHANNEL_DB, RQ_READSYSTEMMESSAGE, OnReadSystemMessage);
			On(CHANNEL_DB, RQ_ADDOREORCOINS, OnAddOreOrCoins);
			On(CHANNEL_DB, RQ_ADDAMMO, OnAddAmmo);
			On(CHANNEL_DB, RQ_ADDDOUBLE, OnAddDouble);
			On(CHANNEL_DB, RQ_RECEIVEGIFT, OnReceiveGift);
			On(CHANNEL_DB, RQ_EXCHANGECODE, OnExchangeCode);
			On(CHANNEL_DB, RQ_MODIFYNEWUSERSTATUS, OnModifyNewUserStatus);
			On(CHANNEL_DB, RQ_OFFLINERECORD, OnOfflineRecord);
			On(CHANNEL_DB, RQ_RECEIVETASK, OnReceiveTask);
			On(CHANNEL_DB, RQ_QUITTASK, OnQuitTask);
			On(CHANNEL_DB, RQ_USERLOTTERY, OnUserLottery);
			On(CHANNEL_DB, RQ_FINDRANKINFO, OnFindRankInfo);
		}

		/// <summary>
		/// The account's lobby record; a new one holds the welcome mail.
		/// </summary>
		public LobbyRecord LobbyOf(Account _account)
		{
			LobbyRecord _record;
			if (!m_lobbyRecords.TryGetValue(_account, out _record))
			{
				_record = new LobbyRecord();
				m_lobbyRecords.Add(_account, _record);
				JsonData _mail = Section("welcomemail");
				if (_mail != null)
				{
					_record.m_newMail.Add(NewMail(Text(_mail, "sender"), Text(_mail, "text"), Attachments(_mail)));
				}
			}
			return _record;
		}

		/// <summary>
		/// The lobby's part of the login reply: the count of new mail, today's free draw, the task
		/// in progress and the gift packs not claimed yet.
		/// </summary>
		partial void AddRewardLogin(Account _account, DBResponseMessage _reply)
		{
			LobbyRecord _record = LobbyOf(_account);
			_reply.userinfo.messagenum = _record.m_newMail.Count;
			_reply.userinfo.isfree = _record.m_lastFreeDraw.Date != DateTime.Today;
			_reply.userinfo.isover = DateTime.Now - _record.m_lastOfflineRecord < OfflineRecordPeriod();
			_reply.taskinfo.RemoveAll(t => t.tasktypeid == _record.m_activeTask || _record.m_finishedTasks.Contains(t.tasktypeid));
			TaskRow _task = m_data.m_tasks.Find(t => t.m_id == _record.m_activeTask);
			if (_task != null)
			{
				BatchInfo _active = new BatchInfo { tasktypeid = _task.m_id, taskname = _task.m_name, taskmemo = _task.m_memo,
					totlenums = _task.m_total, currnums = _record.m_taskProgress, validdate = _task.m_validDays,
					startdate = _record.m_taskStart.ToString("yyyy-MM-dd HH:mm:ss"), number = (int)(DateTime.Now - _record.m_taskStart).TotalSeconds,
					flag = _task.m_limited ? "Y" : "N", attachmentnums = _task.m_attachments.Count };
				foreach (AttachmentRow _a in _task.m_attachments)
					_active.attachments.Add(ToAttachment(_a));
				_reply.tasklist.Add(_active);
			}
			_reply.packagetype.RemoveAll(p => _record.m_claimedPacks.Contains(p.buildingid));
		}

		// ---------------------------------------------------------------- mail

		/// <summary>
		/// Sends a mail: pushed at once to a player online (a timer task), else kept for the next
		/// ReadSystemMessage. Its attachments are owed to the player until claimed.
		/// </summary>
		public void SendMail(Account _account, string _sender, string _text, List<AttachmentRow> _attachments)
		{
			LobbyRecord _record = LobbyOf(_account);
			DBBuildingBase _mail = NewMail(_sender, _text, _attachments);
			bool _pushed = Push(_account, (ETaskCategory)MAIL_CATEGORY, _b => {
				_b.buildingname = _mail.buildingname;
				_b.buildingmemo = _mail.buildingmemo;
				_b.buildingid = _mail.buildingid;
				_b.power = _mail.power;
				_b.messageattachment.AddRange(_mail.messageattachment);
			});
			if (_pushed)
				_record.m_owed.AddRange(_attachments);
			else
				_record.m_newMail.Add(_mail);
		}

		private DBBuildingBase NewMail(string _sender, string _text, List<AttachmentRow> _attachments)
		{
			DBBuildingBase _mail = new DBBuildingBase { productivity = MAIL_CATEGORY, buildingname = _sender,
				buildingmemo = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), buildingid = _text, power = _attachments.Count };
			foreach (AttachmentRow _a in _attachments)
				_mail.messageattachment.Add(ToAttachment(_a));
			return _mail;
		}

		/// <summary>
		/// Hands over the mail not fetched yet (the client keeps its mail itself); from then on its
		/// attachments can be claimed.
		/// </summary>
		private void OnReadSystemMessage(Request _request)
		{
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = "nologin" };
			if (_account != null)
			{
				LobbyRecord _record = LobbyOf(_account);
				_reply.result = "OK";
				foreach (DBBuildingBase _mail in _record.m_newMail)
				{
					_reply.buildingbase.Add(_mail);
					foreach (DBMessageAttachment _a in _mail.messageattachment)
						_record.m_owed.Add(new AttachmentRow { m_type = _a.attachmenttype, m_code = _a.attachmentcode, m_num = _a.attachmentnum, m_desc = _a.attachment });
				}
				_record.m_newMail.Clear();
			}
			_request.Reply(DataTransfer.PK_SB_READMESSAGE, _reply);
		}

		/// <summary>
		/// Takes an owed attachment of this type, code and count; false when there is none.
		/// </summary>
		private bool TakeOwed(LobbyRecord _record, string _type, string _code, int _num)
		{
			int _idx = _record.m_owed.FindIndex(a => a.m_type == _type && a.m_num == _num && (_code == null || a.m_code == _code));
			if (_idx < 0)
				return false;
			_record.m_owed.RemoveAt(_idx);
			return true;
		}

		/// <summary>
		/// Ore or gold (never both): a mail attachment being claimed, else a starter grant not given
		/// yet (KEntryState.CheckTutorialState); anything else is refused.
		/// </summary>
		private void OnAddOreOrCoins(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			int _ore = _msg.treeid, _coins = _msg.levels;
			bool _ok = false;
			if (_account != null && (_ore > 0) != (_coins > 0))
			{
				LobbyRecord _record = LobbyOf(_account);
				JsonData _grants = Section("startergrants");
				if (_ore > 0)
				{
					_ok = TakeOwed(_record, "O", null, _ore);
					if (!_ok && (_account.m_newStatus & STATE_GIVE_ORE) == 0 && _ore == Number(_grants, "ore"))
					{
						_account.m_newStatus |= STATE_GIVE_ORE;
						_ok = true;
					}
				}
				else
				{
					_ok = TakeOwed(_record, "C", null, _coins);
					// The first gold comes with the combat tutorial, the second with the construction one.
					bool _combatDone = (_account.m_newStatus & STATE_COMBAT_TUTORIAL) != 0;
					if (!_ok && !_combatDone && (_account.m_newStatus & STATE_GIVE_GOLD1) == 0 && _coins == Number(_grants, "gold1"))
					{
						_account.m_newStatus |= STATE_GIVE_GOLD1;
						_ok = true;
					}
					else if (!_ok && _combatDone && (_account.m_newStatus & STATE_GIVE_GOLD2) == 0 && _coins == Number(_grants, "gold2"))
					{
						_account.m_newStatus |= STATE_GIVE_GOLD2;
						_ok = true;
					}
				}
				if (_ok)
				{
					_account.m_ore += _ore;
					_account.m_coins += _coins;
				}
			}
			_request.Reply(DataTransfer.PK_SB_ADDPOWER, new DBResponseMessage { result = _ok ? "OK" : "not" });
		}

		private void OnAddAmmo(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			bool _ok = _account != null && TakeOwed(LobbyOf(_account), "A", _msg.buildingid, _msg.treeid);
			if (_ok)
				AddAmmo(_account, _msg.buildingid, _msg.treeid);
			_request.Reply(DataTransfer.PK_SB_CHARGEAMMO, new DBResponseMessage { result = _ok ? "OK" : "not" });
		}

		/// <summary>
		/// Double-experience cards from a mail. Buying them this way (BuyDouble) is not offered.
		/// </summary>
		private void OnAddDouble(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			bool _ok = _account != null && _msg.treeid == ADD_DOUBLE_FLAG && TakeOwed(LobbyOf(_account), "D", null, _msg.levels);
			if (_ok)
				_account.m_exp2 += _msg.levels;
			_request.Reply(DataTransfer.PK_SB_BUYDOUBLE, new DBResponseMessage { result = _ok ? "OK" : "not" });
		}

		// ---------------------------------------------------------------- gifts, codes, flags

		/// <summary>
		/// A gift pack of the login reply, once per account.
		/// </summary>
		private void OnReceiveGift(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			GiftPackRow _pack = m_data.m_giftPacks.Find(g => g.m_id == _msg.weaponid);
			string _result = "not";
			if (_account != null && _pack != null && LobbyOf(_account).m_claimedPacks.Add(_pack.m_id))
			{
				Credit(_account, _pack.m_attachments);
				_result = "OK";
			}
			_request.Reply(DataTransfer.PK_SB_MYGIFT, new DBResponseMessage { result = _result });
		}

		/// <summary>
		/// A gift code of the "giftcodes" table, once per account; an unknown code answers "none".
		/// The reply carries the contents as one package (KEntryState.ExchangeCodeInvoke).
		/// </summary>
		private void OnExchangeCode(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = "none" };
			JsonData _code = null;
			foreach (JsonData _row in Rows(Section("giftcodes")))
				if (string.Equals(Text(_row, "code"), (_msg.weaponid ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
					_code = _row;
			if (_account != null && _code != null)
			{
				if (!LobbyOf(_account).m_usedCodes.Add(Text(_code, "code")))
				{
					_reply.result = "used";
				}
				else
				{
					List<AttachmentRow> _attachments = Attachments(_code);
					Credit(_account, _attachments);
					DBBuildingBase _package = new DBBuildingBase { buildingid = Text(_code, "code"), buildingtype = _attachments.Count };
					foreach (AttachmentRow _a in _attachments)
						_package.messageattachment.Add(ToAttachment(_a));
					_reply.packagetype.Add(_package);
					_reply.result = "OK";
				}
			}
			Log("gift code {0}: {1}", _msg.weaponid, _reply.result);
			_request.Reply(DataTransfer.PK_SB_LOADVIPCODE, _reply);
		}

		/// <summary>
		/// The tutorial and option flags the client keeps (KDBUserInfo.SetState); the starter-grant
		/// bits stay as the server set them.
		/// </summary>
		private void OnModifyNewUserStatus(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			if (_account != null)
			{
				const int _grantBits = STATE_GIVE_ORE | STATE_GIVE_GOLD1 | STATE_GIVE_GOLD2;
				_account.m_newStatus = (_msg.levels & ~_grantBits) | (_account.m_newStatus & _grantBits);
			}
			_request.Reply(DataTransfer.PK_SB_NOVICE, new DBResponseMessage { result = _account != null ? "OK" : "nologin" });
		}

		/// <summary>
		/// Experience earned offline, taken at most once per period ("not" before); "OKUP" when it
		/// raises the rank. baknum echoes the experience added.
		/// </summary>
		private void OnOfflineRecord(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = "failed" };
			if (_account != null && _msg.levels > 0)
			{
				LobbyRecord _record = LobbyOf(_account);
				if (DateTime.Now - _record.m_lastOfflineRecord < OfflineRecordPeriod())
				{
					_reply.result = "not";
				}
				else
				{
					RankRow _before = m_data.RankByExp(_account.m_exp);
					_account.m_exp += _msg.levels;
					RankRow _after = m_data.RankByExp(_account.m_exp);
					_record.m_lastOfflineRecord = DateTime.Now;
					_reply.result = _before != _after ? "OKUP" : "OK";
					_reply.baknum = _msg.levels;
				}
			}
			_request.Reply(DataTransfer.PK_SB_RESULT, _reply);
		}

		private TimeSpan OfflineRecordPeriod()
		{
			return TimeSpan.FromMinutes(Number(Section("offlinerecord"), "minutes"));
		}

		// ---------------------------------------------------------------- tasks

		/// <summary>
		/// Takes a task: one at a time ("exist" while another is in progress), not one finished.
		/// </summary>
		private void OnReceiveTask(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			TaskRow _task = m_data.m_tasks.Find(t => t.m_id == _msg.weaponid);
			string _result = "error";
			if (_account != null && _task != null)
			{
				LobbyRecord _record = LobbyOf(_account);
				if (_record.m_activeTask != null)
				{
					_result = "exist";
				}
				else if (!_record.m_finishedTasks.Contains(_task.m_id))
				{
					_record.m_activeTask = _task.m_id;
					_record.m_taskProgress = 0;
					_record.m_taskStart = DateTime.Now;
					_result = "OK";
				}
			}
			_request.Reply(DataTransfer.TASK, new DBResponseMessage { result = _result });
		}

		private void OnQuitTask(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _result = "none";
			if (_account != null && LobbyOf(_account).m_activeTask == _msg.weaponid)
			{
				LobbyOf(_account).m_activeTask = null;
				_result = "OK";
			}
			_request.Reply(DataTransfer.PK_SB_GIVEUPTASK, new DBResponseMessage { result = _result });
		}

		/// <summary>
		/// Something the player did that tasks count (their "event" in GameData.json: "lottery" a
		/// draw, "win" a battle won). The task in progress advances, pushed to the player; at its
		/// total it is finished: the reward is credited (the client adds it too, KDBTask.GiveTaskAward)
		/// and a mail tells of it.
		/// </summary>
		public void TaskEvent(Account _account, string _event)
		{
			LobbyRecord _record = LobbyOf(_account);
			TaskRow _task = m_data.m_tasks.Find(t => t.m_id == _record.m_activeTask);
			if (_task == null || TaskEventOf(_task.m_id) != _event)
				return;
			_record.m_taskProgress++;
			Push(_account, ETaskCategory.eAdvanceTask, _b => _b.buildingid = _task.m_id);
			if (_record.m_taskProgress < _task.m_total)
				return;
			_record.m_activeTask = null;
			_record.m_finishedTasks.Add(_task.m_id);
			Credit(_account, _task.m_attachments);
			Push(_account, ETaskCategory.eFinishTask, _b => _b.buildingid = _task.m_id);
			JsonData _mail = Section("taskmail");
			if (_mail != null)
				SendMail(_account, Text(_mail, "sender"), Text(_mail, "text") + _task.m_name, new List<AttachmentRow>());
		}

		private string TaskEventOf(string _taskID)
		{
			foreach (JsonData _row in Rows(m_data.m_root["tasks"]))
				if (Text(_row, "id") == _taskID)
					return Text(_row, "event");
			return "";
		}

		// ---------------------------------------------------------------- lottery

		/// <summary>
		/// One draw: free once a day (levels 1), else for the price in ore ("not" without it). The
		/// prize is ammunition: bakstr its code, baknum the count.
		/// </summary>
		private void OnUserLottery(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = "not" };
			JsonData _lottery = Section("lottery");
			if (_account != null && _lottery != null)
			{
				LobbyRecord _record = LobbyOf(_account);
				int _price = Number(_lottery, "price");
				bool _paid = false;
				if (_msg.levels == 1)
				{
					if (_record.m_lastFreeDraw.Date != DateTime.Today)
					{
						_record.m_lastFreeDraw = DateTime.Now;
						_paid = true;
					}
				}
				else if (_account.m_ore >= _price)
				{
					_account.m_ore -= _price;
					_paid = true;
				}
				if (_paid)
				{
					JsonData _prize = Draw(Rows(_lottery["prizes"]));
					_reply.result = "OK";
					_reply.bakstr = Text(_prize, "code");
					_reply.baknum = Number(_prize, "num");
					AddAmmo(_account, _reply.bakstr, _reply.baknum);
				}
			}
			_request.Reply(DataTransfer.PK_SB_CHOUJIANG, _reply);
			if (_reply.result == "OK")
				TaskEvent(_account, "lottery");
		}

		private JsonData Draw(List<JsonData> _prizes)
		{
			int _total = 0;
			foreach (JsonData _p in _prizes)
				_total += Number(_p, "weight");
			int _roll = m_lotteryRandom.Next(_total);
			foreach (JsonData _p in _prizes)
			{
				_roll -= Number(_p, "weight");
				if (_roll < 0)
					return _p;
			}
			return _prizes[0];
		}

		// ---------------------------------------------------------------- leaderboard

		/// <summary>
		/// The players by experience: buildingbase[] the first rows (initlevel the place, buildingid
		/// the guid, buildingname the name or "" for a guest, productivity the experience,
		/// poweradd/oreadd victories and defeats), userinfo the asking player's own place.
		/// </summary>
		private void OnFindRankInfo(Request _request)
		{
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = "not" };
			if (_account != null)
			{
				List<Account> _players = new List<Account>(m_accounts.All);
				_players.Sort((a, b) => a.m_exp != b.m_exp ? b.m_exp.CompareTo(a.m_exp) : b.m_victories.CompareTo(a.m_victories));
				for (int i = 0; i != _players.Count && i != RANK_ROWS; ++i)
				{
					Account _p = _players[i];
					_reply.buildingbase.Add(new DBBuildingBase { initlevel = i + 1, buildingid = _p.m_guid, buildingname = _p.m_hasName ? _p.m_name : "",
						productivity = _p.m_exp, poweradd = _p.m_victories, oreadd = _p.m_defeats });
				}
				_reply.userinfo = new DBUserInfo { energy = _players.IndexOf(_account) + 1, userid = _account.m_guid, username = _account.DisplayName,
					experience = _account.m_exp, power = _account.m_victories, slots = _account.m_defeats };
				_reply.result = "OK";
			}
			_request.Reply(DataTransfer.PK_SB_LOADSAVERANK, _reply);
		}

		// ---------------------------------------------------------------- helpers

		/// <summary>
		/// Credits attachments (O ore, C gold, A ammunition, D double-experience cards) to the account.
		/// </summary>
		private void Credit(Account _account, List<AttachmentRow> _attachments)
		{
			foreach (AttachmentRow _a in _attachments)
			{
				switch (_a.m_type)
				{
				case "O": _account.m_ore += _a.m_num; break;
				case "C": _account.m_coins += _a.m_num; break;
				case "A": AddAmmo(_account, _a.m_code, _a.m_num); break;
				case "D": _account.m_exp2 += _a.m_num; break;
				}
			}
		}

		private static void AddAmmo(Account _account, string _code, int _num)
		{
			int _count;
			_account.m_ammo.TryGetValue(_code, out _count);
			_account.m_ammo[_code] = _count + _num;
		}

		private JsonData Section(string _key)
		{
			JsonData _root = m_data.m_root;
			return _root != null && ((System.Collections.IDictionary)_root).Contains(_key) ? _root[_key] : null;
		}

		private static List<JsonData> Rows(JsonData _array)
		{
			List<JsonData> _rows = new List<JsonData>();
			if (_array != null && _array.IsArray)
				for (int i = 0; i != _array.Count; ++i)
					_rows.Add(_array[i]);
			return _rows;
		}

		private static bool Has(JsonData _j, string _key)
		{
			return _j != null && _j.IsObject && ((System.Collections.IDictionary)_j).Contains(_key) && _j[_key] != null;
		}

		private static string Text(JsonData _j, string _key)
		{
			return Has(_j, _key) ? _j[_key].ToString() : "";
		}

		private static int Number(JsonData _j, string _key)
		{
			return Has(_j, _key) && _j[_key].IsInt ? (int)_j[_key] : 0;
		}

		private static List<AttachmentRow> Attachments(JsonData _row)
		{
			List<AttachmentRow> _list = new List<AttachmentRow>();
			foreach (JsonData _a in Rows(Has(_row, "attachments") ? _row["attachments"] : null))
				_list.Add(new AttachmentRow { m_type = Text(_a, "type"), m_code = Text(_a, "code"), m_desc = Text(_a, "desc"), m_num = Number(_a, "num") });
			return _list;
		}
	}
}
