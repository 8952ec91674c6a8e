// Stand-in for the game server: accounts and login (RegisterGUID, LoginbyUserInfo, LoginSIDGame,
// CreateUserInfo), the user's buildings, and the real-money checks, which never pay.
using System;
using ElnoRa;
using GameClient;

namespace GameServer
{
	public partial class Server
	{
		// Request types of NetworkHelper on channel 72.
		public const byte RQ_LOGINSIDGAME = 25;
		public const byte RQ_REGISTERGUID = 82;
		public const byte RQ_LOGINBYUSERINFO = 76;
		public const byte RQ_CREATEUSERINFO = 85;
		public const byte RQ_REQUESTBUILDINGALL = 65;
		public const byte RQ_CHECKPAY = 16;
		public const byte RQ_CHECKRECEIPT = 118;

		/// <summary>
		/// CreateUserInfoForPaid marks itself with treeid 11; a rename costs this many gold
		/// (KEntryState.CreateUserSucceed takes the same 50 off locally).
		/// </summary>
		public const int PAID_RENAME_FLAG = 11;
		public const int PAID_RENAME_COST = 50;

		private void RegisterLoginHandlers()
		{
			On(CHANNEL_DB, RQ_REGISTERGUID, OnRegisterGUID);
			On(CHANNEL_DB, RQ_LOGINSIDGAME, OnLoginSIDGame);
			On(CHANNEL_DB, RQ_LOGINBYUSERINFO, OnLoginbyUserInfo);
			On(CHANNEL_DB, RQ_CREATEUSERINFO, OnCreateUserInfo);
			On(CHANNEL_DB, RQ_REQUESTBUILDINGALL, OnRequestBuildingAll);
			On(CHANNEL_DB, RQ_CHECKPAY, OnCheckPay);
			On(CHANNEL_DB, RQ_CHECKRECEIPT, OnCheckReceipt);
		}

		/// <summary>
		/// Guest login by the device's guid: "exits" for a known guid, else a new account and "OK";
		/// both carry the full login reply.
		/// </summary>
		private void OnRegisterGUID(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = m_accounts.ByGuid(_msg.guid);
			string _result = "exits";
			if (_account == null)
			{
				_account = m_accounts.Create(_msg.guid);
				_result = "OK";
			}
			LogIn(_request.m_session, _account);
			_request.Reply(DataTransfer.PK_SB_MESSAGE, BuildLoginReply(_account, _result));
		}

		/// <summary>
		/// Login through the sign-in SDK: the session id stands for the device guid.
		/// </summary>
		private void OnLoginSIDGame(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			string _guid = "sid" + _msg.guid;
			Account _account = m_accounts.ByGuid(_guid);
			string _result = "exits";
			if (_account == null)
			{
				_account = m_accounts.Create(_guid);
				_result = "OK";
			}
			LogIn(_request.m_session, _account);
			_request.Reply(DataTransfer.PK_SB_STARTUSERGAME, BuildLoginReply(_account, _result));
		}

		/// <summary>
		/// Login by name and MD5 password. An unknown name answers "nouser", a wrong password
		/// "password"; the client takes anything but OK/VERSION/FULL as a failed login.
		/// </summary>
		private void OnLoginbyUserInfo(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = m_accounts.ByName(_msg.user);
			DBResponseMessage _reply;
			if (_account == null)
			{
				_reply = new DBResponseMessage { result = "nouser" };
			}
			else if (!AccountStore.PasswordMatches(_account, _msg.pwd))
			{
				_reply = new DBResponseMessage { result = "password" };
			}
			else
			{
				LogIn(_request.m_session, _account);
				_reply = BuildLoginReply(_account, "OK");
			}
			Log("login {0}: {1}", _msg.user, _reply.result);
			_request.Reply(DataTransfer.PK_SB_LOGINBYUSERINFO, _reply);
		}

		/// <summary>
		/// Names the logged-in account and sets its password. The first naming is free and a guest
		/// may then keep its name and change the password; choosing another name needs the paid
		/// request and 50 gold.
		/// </summary>
		private void OnCreateUserInfo(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _result;
			bool _paid = _msg.treeid == PAID_RENAME_FLAG;
			if (_account == null)
			{
				_result = "nologin";
			}
			else if (string.IsNullOrEmpty(_msg.user) || string.IsNullOrEmpty(_msg.pwd))
			{
				_result = "empty";
			}
			else if (m_accounts.ByName(_msg.user) != null && m_accounts.ByName(_msg.user) != _account)
			{
				_result = "exist";
			}
			else if (_account.m_hasName && _msg.user != _account.m_name && !_paid)
			{
				_result = "NO";
			}
			else if (_paid && _account.m_coins < PAID_RENAME_COST)
			{
				_result = "not";
			}
			else
			{
				if (_paid)
				{
					_account.m_coins -= PAID_RENAME_COST;
					_account.m_renames++;
				}
				m_accounts.SetName(_account, _msg.user, _msg.pwd);
				_result = "OK";
			}
			_request.Reply(DataTransfer.PK_SB_CREATEUSER, new DBResponseMessage { result = _result });
		}

		/// <summary>
		/// The user's buildings with their current level; "selecterror" without a login.
		/// </summary>
		private void OnRequestBuildingAll(Request _request)
		{
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage();
			if (_account == null)
			{
				_reply.result = "selecterror";
			}
			else
			{
				_reply.result = "OK";
				foreach (OwnedBuilding _building in _account.m_buildings)
				{
					_reply.allbuilding.Add(ToAllBuilding(_account, _building));
				}
			}
			_request.Reply(DataTransfer.PK_SB_ALLBUILDING, _reply);
		}

		/// <summary>
		/// No payment provider stands behind this server: every purchase check is unpaid. tasknums
		/// echoes the price type so the store knows which offer failed.
		/// </summary>
		private void OnCheckPay(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			_request.Reply(DataTransfer.PK_SB_UPLOAD, new DBResponseMessage { result = "unpaid", tasknums = _msg.levels });
		}

		private void OnCheckReceipt(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			_request.Reply(DataTransfer.PK_SB_CHECKRECEIPT, new DBResponseMessage { result = "unpaid", tasknums = _msg.levels });
		}

		/// <summary>
		/// Binds the account to the connection; a login elsewhere takes the account over.
		/// </summary>
		private void LogIn(Session _session, Account _account)
		{
			if (_session.m_account != null && _session.m_account != _account && _session.m_account.m_session == _session)
			{
				_session.m_account.m_session = null;
			}
			if (_account.m_session != null && _account.m_session != _session)
			{
				_account.m_session.m_account = null;
			}
			bool _wasOnline = SessionOf(_account) != null;
			_account.m_session = _session;
			_session.m_account = _account;
			if (!_wasOnline)
				OnOnlineChanged(_account, true);
		}

		/// <summary>
		/// The reply KNetworkService.OnLoginSucceed reads: the user record and the game tables.
		/// </summary>
		public DBResponseMessage BuildLoginReply(Account _account, string _result)
		{
			DBResponseMessage _reply = new DBResponseMessage();
			_reply.result = _result;
			_reply.userinfo = ToUserInfo(_account);

			RankRow _rank = m_data.RankByExp(_account.m_exp);
			_reply.experiencename = _rank != null ? _rank.m_name : "";
			_reply.experienceid = _rank != null ? _rank.m_id : "";
			_reply.bakstr = "N";
			_reply.buyratio = m_data.m_buyRatio;
			_reply.ainums = m_data.m_aiNums;
			_reply.maxplayers = m_data.m_maxPlayers;
			_reply.waitingtime = m_data.m_waitingTime;

			foreach (BuildingRow _b in m_data.m_buildings)
			{
				LevelRow _first = m_data.Level(_b.m_name, _b.m_initLevel);
				DBBuildingBase _base = new DBBuildingBase { buildingid = _b.m_id, buildingname = _b.m_name, buildingmemo = _b.m_memo,
					buildingtype = _b.m_type, modelname = _b.m_model, initlevel = _b.m_initLevel, totlelevels = _b.m_totalLevels };
				if (_first != null)
				{
					_base.treeid = _first.m_treeID;
					_base.mineral = _first.m_ore;
					_base.power = _first.m_power;
					_base.costtime = _first.m_costTime;
					_base.productivity = _first.m_efficiency;
					_base.producttime = _first.m_productTime;
				}
				_reply.buildingbase.Add(_base);
			}
			foreach (LevelRow _l in m_data.m_levels)
			{
				BuildingRow _b = m_data.Building(_l.m_building);
				_reply.gradetreelist.Add(new DBGradeTree { treeid = _l.m_treeID, buildingid = _b != null ? _b.m_id : "", levels = _l.m_level,
					parentid = _l.m_next, treename = _l.m_building, efficiency = _l.m_efficiency, mineral = _l.m_ore, power = _l.m_power,
					costtime = _l.m_costTime, experience = _l.m_productTime });
			}
			foreach (TechRow _t in m_data.m_techs)
			{
				_reply.skillinfo.Add(new DBSkillInfo { skillid = _t.m_id, skilltypeid = _t.m_typeID, skillname = _t.m_name, studylevel = _t.m_rank,
					mineral = _t.m_ore, power = _t.m_power, costtime = _t.m_costTime, slotcode = _account.m_researched.Contains(_t.m_id) ? 1 : 0,
					armoradd = _t.m_armor, motility = _t.m_speed, critcoefficientadd = _t.m_reload, hitrateadd = _t.m_hitRate,
					armadd = _t.m_detect, supplyadd = _t.m_laserSight, dodgerateadd = _t.m_interceptor, productadd = _t.m_stealth,
					unit = _t.m_units });
			}
			foreach (RankRow _r in m_data.m_ranks)
			{
				_reply.experiencelist.Add(new DBExperience { experienceid = _r.m_id, levels = _r.m_level, nextid = _r.m_next, treename = _r.m_name,
					slotnum = _r.m_slots, experiencevalue = _r.m_exp, hitrateadd = _r.m_hitRate, critcoefficientadd = _r.m_reload,
					armadd = _r.m_detect, repairadd = _r.m_repair, oreadd = _r.m_ore });
			}
			foreach (AmmoRow _a in m_data.m_ammo)
			{
				int _count;
				_account.m_ammo.TryGetValue(_a.m_code, out _count);
				_reply.equipmentinfo.Add(new DBUserEquipmentInfo { ammocode = _a.m_code, ammotypecode = _a.m_typeCode, ammoname = _a.m_name,
					killvalue = _a.m_damage, flyspeed = _a.m_flySpeed, productspeed = _a.m_rotSpeed, mineral = _a.m_ore, power = _a.m_power,
					costtime = _a.m_costTime, ammonum = _count, reach = _a.m_ratio });
			}
			foreach (UnitRow _u in m_data.m_units)
			{
				string _lock;
				if (_account.m_units.TryGetValue(_u.m_id, out _lock))
				{
					_reply.userunit.Add(new DBUserUnit { unitcode = _u.m_id, isactive = _lock, unitprice = _u.m_price, unitnum = UnitSecondsLeft(_account, _u.m_id) });
				}
			}
			AddUnitExtras(_account, _reply);
			foreach (TaskRow _t in m_data.m_tasks)
			{
				BatchInfo _task = new BatchInfo { tasktypeid = _t.m_id, taskname = _t.m_name, taskmemo = _t.m_memo, totlenums = _t.m_total,
					validdate = _t.m_validDays, flag = _t.m_limited ? "Y" : "N", attachmentnums = _t.m_attachments.Count };
				foreach (AttachmentRow _a in _t.m_attachments)
					_task.attachments.Add(ToAttachment(_a));
				_reply.taskinfo.Add(_task);
			}
			foreach (GiftPackRow _g in m_data.m_giftPacks)
			{
				DBBuildingBase _pack = new DBBuildingBase { buildingid = _g.m_id, buildingname = _g.m_title, buildingmemo = _g.m_desc,
					buildingtype = _g.m_attachments.Count };
				foreach (AttachmentRow _a in _g.m_attachments)
					_pack.messageattachment.Add(ToAttachment(_a));
				_reply.packagetype.Add(_pack);
			}
			AddRewardLogin(_account, _reply);
			AddSocialLogin(_account, _reply);
			return _reply;
		}

		public DBUserInfo ToUserInfo(Account _account)
		{
			return new DBUserInfo {
				userid = _account.m_guid, username = _account.DisplayName, isonline = _account.m_headIcon,
				energyvalue = _account.m_power, oreprice = _account.m_ore, coins = _account.m_coins, diamonds = _account.m_diamonds,
				experience = _account.m_exp, power = _account.m_victories, slots = _account.m_defeats,
				singlenums = _account.m_freeSp, buynums = _account.m_boughtSp, doublenum = _account.m_exp2, friendnum = BattleOf(_account).m_singleProgress,
				newstatus = _account.m_newStatus, whitecard = _account.m_whiteCard, viplevel = RefreshTimed(_account), viptime = _account.m_vipTime,
				renames = _account.m_renames, registertimer = _account.m_registerTime,
				lasttime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), isfree = true, isover = false };
		}

		public DBAllBuilding ToAllBuilding(Account _account, OwnedBuilding _building)
		{
			BuildingRow _b = m_data.Building(_building.m_name);
			LevelRow _l = m_data.Level(_building.m_name, _building.m_level);
			DBAllBuilding _all = new DBAllBuilding { userid = _account.m_guid, kid = _building.m_kid, buildingname = _building.m_name,
				levels = _building.m_level, mapx = _building.m_x, mapy = _building.m_y, mapz = _building.m_z, mapangle = _building.m_angle,
				status = _building.m_status, productid = _building.m_productID, lasttime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
			if (_b != null)
			{
				_all.buildingid = _b.m_id;
				_all.buildingmemo = _b.m_memo;
				_all.buildingtype = _b.m_type;
				_all.modelname = _b.m_model;
				_all.initlevel = _b.m_initLevel;
			}
			if (_l != null)
			{
				_all.treeid = _l.m_treeID;
				_all.protect = _l.m_efficiency;
				_all.oreadd = _l.m_ore;
				_all.poweradd = _l.m_power;
				_all.costtime = _l.m_costTime;
				_all.totletime = _l.m_costTime;
				_all.producttime = _l.m_productTime;
			}
			return _all;
		}

		private static DBMessageAttachment ToAttachment(AttachmentRow _a)
		{
			return new DBMessageAttachment { attachment = _a.m_desc, attachmenttype = _a.m_type, attachmentnum = _a.m_num, attachmentcode = _a.m_code };
		}
	}
}
