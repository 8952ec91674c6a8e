// Stand-in for the game server: the base-building requests (PutBuildingInfo, FindBuildingInfobyNextLevel,
// UpdateNextLevel, ProductOreOrPower, ProductAmmo, ProductSkill, SpeedUpPaid). Costs, levels and times come
// from GameData.json and are checked against the player's state; each building runs one job at a time,
// settled when its time is up (at the next request of the player).
using System;
using System.Collections.Generic;
using ElnoRa;
using GameClient;

namespace GameServer
{
	public partial class Server
	{
		public const byte RQ_PUTBUILDINGINFO = 80;
		public const byte RQ_FINDBUILDINGINFOBYNEXTLEVEL = 78;
		public const byte RQ_UPDATENEXTLEVEL = 87;
		public const byte RQ_PRODUCTOREORPOWER = 83;
		public const byte RQ_PRODUCTAMMO = 70;
		public const byte RQ_PRODUCTSKILL = 71;
		public const byte RQ_SPEEDUP = 107;

		/// <summary>
		/// KDBUserInfo.m_goldPerHour: a speed-up costs one gold per started hour left.
		/// </summary>
		public const int SECONDS_PER_GOLD = 3600;

		/// <summary>
		/// The running job of a building (by kid): when it ends. Its kind is the building's status
		/// ("C" construction, "U" upgrade, "O" ore, "P" power, "A" ammo, "S" research).
		/// </summary>
		private readonly Dictionary<long, DateTime> m_jobEnds = new Dictionary<long, DateTime>();
		private readonly Dictionary<long, int> m_jobSeconds = new Dictionary<long, int>();

		partial void RegisterBuildingHandlers()
		{
			On(CHANNEL_DB, RQ_PUTBUILDINGINFO, OnPutBuildingInfo);
			On(CHANNEL_DB, RQ_FINDBUILDINGINFOBYNEXTLEVEL, OnFindBuildingInfobyNextLevel);
			On(CHANNEL_DB, RQ_UPDATENEXTLEVEL, OnUpdateNextLevel);
			On(CHANNEL_DB, RQ_PRODUCTOREORPOWER, OnProductOreOrPower);
			On(CHANNEL_DB, RQ_PRODUCTAMMO, OnProductAmmo);
			On(CHANNEL_DB, RQ_PRODUCTSKILL, OnProductSkill);
			On(CHANNEL_DB, RQ_SPEEDUP, OnSpeedUp);
			On(CHANNEL_DB, RQ_REQUESTBUILDINGALL, OnRequestBuildingAllWithJobs);
		}

		/// <summary>
		/// RequestBuildingAll with the running jobs: finished ones settled first, the others with their
		/// time left (seconds) of their whole time (totletime), as KNetworkService restores the timers.
		/// </summary>
		private void OnRequestBuildingAllWithJobs(Request _request)
		{
			Account _account = _request.Account;
			if (_account == null)
			{
				OnRequestBuildingAll(_request);
				return;
			}
			Settle(_account);
			DBResponseMessage _reply = new DBResponseMessage { result = "OK" };
			foreach (OwnedBuilding _building in _account.m_buildings)
			{
				DBAllBuilding _all = ToAllBuilding(_account, _building);
				int _seconds;
				if (_building.m_status != "I" && m_jobSeconds.TryGetValue(_building.m_kid, out _seconds))
				{
					_all.totletime = _seconds;
					_all.seconds = ToCore(_account, _building).seconds;
				}
				_reply.allbuilding.Add(_all);
			}
			_request.Reply(DataTransfer.PK_SB_ALLBUILDING, _reply);
		}

		/// <summary>
		/// A new building at its start level {x, y, z, angle, treeid}. One of each kind, the HQ first;
		/// the start level's ore and power are paid and its construction time starts.
		/// </summary>
		private void OnPutBuildingInfo(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { setbuildinginfo = new DBBuildingCore() };
			LevelRow _level = m_data.m_levels.Find(l => l.m_treeID == _msg.treeid);
			BuildingRow _row = _level != null ? m_data.Building(_level.m_building) : null;
			if (_account == null)
				_reply.result = "nologin";
			else if (_row == null || _level.m_level != _row.m_initLevel)
				_reply.result = "notree";
			else if (FindBuilding(_account, _row.m_name) != null)
				_reply.result = "exist";
			else if (_row.m_name != "HQ" && FindBuilding(_account, "HQ") == null)
				_reply.result = "nohq";
			else if (_account.m_ore < _level.m_ore)
				_reply.result = "ore";
			else if (_account.m_power < _level.m_power)
				_reply.result = "power";
			else
			{
				_account.m_ore -= _level.m_ore;
				_account.m_power -= _level.m_power;
				OwnedBuilding _building = new OwnedBuilding { m_kid = m_accounts.NewKid(), m_name = _row.m_name, m_level = _level.m_level,
					m_x = _msg.x, m_y = _msg.y, m_z = _msg.z, m_angle = _msg.angle };
				_account.m_buildings.Add(_building);
				StartJob(_building, "C", "", _level.m_costTime);
				_reply.result = "OK";
				_reply.setbuildinginfo = ToCore(_account, _building);
			}
			Log("put building {0} (tree {1}): {2}", _row != null ? _row.m_name : "?", _msg.treeid, _reply.result);
			_request.Reply(DataTransfer.PK_SB_SUBMITBUILDINGINFO, _reply);
		}

		/// <summary>
		/// The level row {buildingid, levels} of a building kind; "selecterror" when there is none.
		/// </summary>
		private void OnFindBuildingInfobyNextLevel(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			DBResponseMessage _reply = new DBResponseMessage();
			BuildingRow _row = m_data.m_buildings.Find(b => b.m_id == _msg.buildingid);
			LevelRow _level = _row != null ? m_data.Level(_row.m_name, _msg.levels) : null;
			if (_request.Account == null)
				_reply.result = "nologin";
			else if (_level == null)
				_reply.result = "selecterror";
			else
			{
				_reply.result = "OK";
				_reply.gradetree = new DBGradeTree { treeid = _level.m_treeID, buildingid = _row.m_id, levels = _level.m_level, parentid = _level.m_next,
					treename = _level.m_building, efficiency = _level.m_efficiency, mineral = _level.m_ore, power = _level.m_power,
					costtime = _level.m_costTime, experience = _level.m_productTime };
			}
			_request.Reply(DataTransfer.PK_SB_SEARCHNEXTLEVEL, _reply);
		}

		/// <summary>
		/// Upgrades an idle building {kid, treeid} to its next level: the HQ needs the player's rank
		/// at that level, the others an HQ at that level; the level's ore and power are paid.
		/// </summary>
		private void OnUpdateNextLevel(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			OwnedBuilding _building = BuildingOf(_account, _msg.kid);
			LevelRow _next = _building != null ? m_data.Level(_building.m_name, _building.m_level + 1) : null;
			string _result;
			if (_building == null)
				_result = "nobuilding";
			else if (_building.m_status != "I")
				_result = "busy";
			else if (_next == null)
				_result = "top";
			else if (_next.m_treeID != _msg.treeid)
				_result = "notree";
			else if (_building.m_name == "HQ" && RankLevel(_account) < _next.m_level)
				_result = "rank";
			else if (_building.m_name != "HQ" && (FindBuilding(_account, "HQ") == null || FindBuilding(_account, "HQ").m_level < _next.m_level))
				_result = "hq";
			else if (_account.m_ore < _next.m_ore)
				_result = "ore";
			else if (_account.m_power < _next.m_power)
				_result = "power";
			else
			{
				_account.m_ore -= _next.m_ore;
				_account.m_power -= _next.m_power;
				StartJob(_building, "U", "", _next.m_costTime);
				_result = "OK";
			}
			Log("upgrade {0}: {1}", _building != null ? _building.m_name : _msg.kid.ToString(), _result);
			_request.Reply(DataTransfer.UPDATENEXTLEVEL, new DBResponseMessage { result = _result });
		}

		/// <summary>
		/// Starts an idle resource building {kid}: the power plant makes power ("P"), the others ore
		/// ("O"), its level's efficiency after its level's production time.
		/// </summary>
		private void OnProductOreOrPower(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			OwnedBuilding _building = BuildingOf(_request.Account, _msg.kid);
			BuildingRow _row = _building != null ? m_data.Building(_building.m_name) : null;
			string _result;
			if (_building == null)
				_result = "nobuilding";
			else if (_row == null || _row.m_type != 1)
				_result = "type";
			else if (_building.m_status != "I")
				_result = "busy";
			else
			{
				_result = _building.m_name == "PowerPlant" ? "P" : "O";
				StartJob(_building, _result, "", m_data.Level(_building.m_name, _building.m_level).m_productTime);
			}
			_request.Reply(DataTransfer.PK_SB_SEARCHPRODUCTORE, new DBResponseMessage { result = _result, setbuildinginfo = ToCore(_request.Account, _building) });
		}

		/// <summary>
		/// Ammunition {productid = ammo code, kid} in an idle factory: ore and power times the level's
		/// efficiency; it makes efficiency times the ammo's ratio rounds after the ammo's time.
		/// </summary>
		private void OnProductAmmo(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			OwnedBuilding _building = BuildingOf(_account, _msg.kid);
			BuildingRow _row = _building != null ? m_data.Building(_building.m_name) : null;
			AmmoRow _ammo = m_data.m_ammo.Find(a => a.m_code == _msg.productid);
			string _result;
			if (_building == null)
				_result = "nobuilding";
			else if (_row == null || _row.m_type != 3 || _ammo == null)
				_result = "type";
			else if (_building.m_status != "I")
				_result = "busy";
			else
			{
				int _efficiency = m_data.Level(_building.m_name, _building.m_level).m_efficiency;
				if (_account.m_ore < _ammo.m_ore * _efficiency)
					_result = "ore";
				else if (_account.m_power < _ammo.m_power * _efficiency)
					_result = "power";
				else
				{
					_account.m_ore -= _ammo.m_ore * _efficiency;
					_account.m_power -= _ammo.m_power * _efficiency;
					StartJob(_building, "A", _ammo.m_code, _ammo.m_costTime);
					_result = "OK";
				}
			}
			_request.Reply(DataTransfer.PK_SB_LOADPRODUCTAMMO, new DBResponseMessage { result = _result, setbuildinginfo = ToCore(_account, _building) });
		}

		/// <summary>
		/// Research {productid = technology id, kid} in an idle research building: once, at the
		/// technology's rank, for its ore and power and time.
		/// </summary>
		private void OnProductSkill(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			OwnedBuilding _building = BuildingOf(_account, _msg.kid);
			BuildingRow _row = _building != null ? m_data.Building(_building.m_name) : null;
			TechRow _tech = m_data.m_techs.Find(t => t.m_id == _msg.productid);
			string _result;
			if (_building == null)
				_result = "nobuilding";
			else if (_row == null || _row.m_type != 2 || _tech == null)
				_result = "type";
			else if (_building.m_status != "I")
				_result = "busy";
			else if (_account.m_researched.Contains(_tech.m_id) || _account.m_buildings.Exists(b => b.m_status == "S" && b.m_productID == _tech.m_id))
				_result = "exist";
			else if (RankLevel(_account) < _tech.m_rank)
				_result = "rank";
			else if (_account.m_ore < _tech.m_ore)
				_result = "ore";
			else if (_account.m_power < _tech.m_power)
				_result = "power";
			else
			{
				_account.m_ore -= _tech.m_ore;
				_account.m_power -= _tech.m_power;
				StartJob(_building, "S", _tech.m_id, _tech.m_costTime);
				_result = "OK";
			}
			_request.Reply(DataTransfer.PK_SB_LOADPRODUCTSKILL, new DBResponseMessage { result = _result, setbuildinginfo = ToCore(_account, _building) });
		}

		/// <summary>
		/// Finishes a building's running job now {kid, levels = 1 paid, treeid = gold offered}: the
		/// offer must cover one gold per started hour left and the player must have it.
		/// </summary>
		private void OnSpeedUp(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			OwnedBuilding _building = BuildingOf(_account, _msg.kid);
			string _result;
			DateTime _end;
			if (_building == null)
				_result = "nobuilding";
			else if (_msg.levels != 1 || !m_jobEnds.TryGetValue(_building.m_kid, out _end) || _building.m_status == "I")
				_result = "idle";
			else
			{
				int _price = Math.Max(1, (int)Math.Ceiling((_end - DateTime.UtcNow).TotalSeconds / SECONDS_PER_GOLD));
				if (_msg.treeid < _price || _account.m_coins < _msg.treeid)
					_result = "not";
				else
				{
					_account.m_coins -= _msg.treeid;
					m_jobEnds[_building.m_kid] = DateTime.UtcNow;
					Settle(_account);
					_result = "OK";
				}
			}
			Log("speed up {0}: {1}", _msg.kid, _result);
			_request.Reply(DataTransfer.PK_SB_LIJISHENGJI, new DBResponseMessage { result = _result });
		}

		private void StartJob(OwnedBuilding _building, string _status, string _productID, int _seconds)
		{
			_building.m_status = _status;
			_building.m_productID = _productID;
			m_jobEnds[_building.m_kid] = DateTime.UtcNow.AddSeconds(_seconds);
			m_jobSeconds[_building.m_kid] = _seconds;
		}

		/// <summary>
		/// Ends the account's jobs whose time is up and gives what they made: a level, ore, power,
		/// ammunition or a technology.
		/// </summary>
		private void Settle(Account _account)
		{
			foreach (OwnedBuilding _building in _account.m_buildings)
			{
				DateTime _end;
				if (_building.m_status == "I" || !m_jobEnds.TryGetValue(_building.m_kid, out _end) || _end > DateTime.UtcNow)
					continue;
				LevelRow _level = m_data.Level(_building.m_name, _building.m_level);
				switch (_building.m_status)
				{
				case "U": _building.m_level++; break;
				case "O": _account.m_ore += _level.m_efficiency; break;
				case "P": _account.m_power += _level.m_efficiency; break;
				case "S": _account.m_researched.Add(_building.m_productID); break;
				case "A":
					AmmoRow _ammo = m_data.m_ammo.Find(a => a.m_code == _building.m_productID);
					int _count;
					_account.m_ammo.TryGetValue(_building.m_productID, out _count);
					_account.m_ammo[_building.m_productID] = _count + _level.m_efficiency * (_ammo != null ? _ammo.m_ratio : 0);
					break;
				}
				_building.m_status = "I";
				_building.m_productID = "";
				m_jobEnds.Remove(_building.m_kid);
				m_jobSeconds.Remove(_building.m_kid);
			}
		}

		/// <summary>
		/// The account's building with this kid, its finished jobs settled; null without a login.
		/// </summary>
		private OwnedBuilding BuildingOf(Account _account, long _kid)
		{
			if (_account == null)
				return null;
			Settle(_account);
			return _account.m_buildings.Find(b => b.m_kid == _kid);
		}

		private static OwnedBuilding FindBuilding(Account _account, string _name)
		{
			return _account.m_buildings.Find(b => b.m_name == _name);
		}

		private int RankLevel(Account _account)
		{
			RankRow _rank = m_data.RankByExp(_account.m_exp);
			return _rank != null ? _rank.m_level : 1;
		}

		private DBBuildingCore ToCore(Account _account, OwnedBuilding _building)
		{
			DBBuildingCore _core = new DBBuildingCore();
			if (_building == null)
				return _core;
			LevelRow _level = m_data.Level(_building.m_name, _building.m_level);
			DateTime _end;
			_core.kid = _building.m_kid;
			_core.userid = _account.m_guid;
			_core.treeid = _level != null ? _level.m_treeID : 0;
			_core.mapx = _building.m_x;
			_core.mapy = _building.m_y;
			_core.mapz = _building.m_z;
			_core.mapangle = _building.m_angle;
			_core.powerall = _account.m_power;
			_core.status = _building.m_status;
			_core.productid = _building.m_productID;
			_core.lasttime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			if (m_jobEnds.TryGetValue(_building.m_kid, out _end))
				_core.seconds = Math.Max(0, (int)Math.Ceiling((_end - DateTime.UtcNow).TotalSeconds));
			return _core;
		}
	}
}
