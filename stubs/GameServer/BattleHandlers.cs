// Stand-in for the game server: the battle's requests (single-player tickets and progress, a
// battle's result, the VIP rights in battle, the AI proxy's price). Each answer is computed from the
// account: tickets are spent only while some are left, the result's experience and ore are capped,
// ranks come from the data file's rank table, and VIP rights are counted per battle from the VIP
// level (the "vip" rows' respawns and teleports).
using System;
using System.Collections.Generic;
using ElnoRa;
using GameClient;
using LitJson;

namespace GameServer
{
	/// <summary>
	/// What the server keeps of an account's battles: the single-player progress (one 3-bit field per
	/// map, as KGuiSinglePlayerPanel packs it) and the VIP rights left in the running battle.
	/// </summary>
	public class BattleRecord
	{
		public int m_singleProgress;
		public int m_respawnsLeft, m_teleportsLeft;
	}

	public partial class Server
	{
		// Request types of NetworkHelper on channel 72 (the reply type is the same number).
		public const byte RQ_UPDATELEVELS = 19;
		public const byte RQ_STARTVIPGAME = 22;
		public const byte RQ_RECEIVEVIPSTATUS = 23;
		public const byte RQ_REDUCECOINS = 28;
		public const byte RQ_UPGRADEUSERFORRESULT = 79;
		public const byte RQ_CHECKSINGLE = 114;
		public const byte RQ_GETSINGLE = 115;

		/// <summary>The most one battle may bring (a battle of ten minutes earns far less).</summary>
		public const int MAX_BATTLE_EXP = 5000;
		public const int MAX_BATTLE_ORE = 50000;

		private readonly Dictionary<Account, BattleRecord> m_battleRecords = new Dictionary<Account, BattleRecord>();

		partial void RegisterBattleHandlers()
		{
			On(CHANNEL_DB, RQ_GETSINGLE, OnGetSingle);
			On(CHANNEL_DB, RQ_CHECKSINGLE, OnCheckSingle);
			On(CHANNEL_DB, RQ_UPGRADEUSERFORRESULT, OnUpgradeUserForResult);
			On(CHANNEL_DB, RQ_UPDATELEVELS, OnUpdateLevels);
			On(CHANNEL_DB, RQ_STARTVIPGAME, OnStartVipGame);
			On(CHANNEL_DB, RQ_RECEIVEVIPSTATUS, OnReceiveVipStatus);
			On(CHANNEL_DB, RQ_REDUCECOINS, OnReduceCoins);
		}

		public BattleRecord BattleOf(Account _account)
		{
			BattleRecord _record;
			if (!m_battleRecords.TryGetValue(_account, out _record))
			{
				_record = new BattleRecord();
				m_battleRecords[_account] = _record;
			}
			return _record;
		}

		/// <summary>The free single-player battles left: baknum.</summary>
		private void OnGetSingle(Request _request)
		{
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = _account == null ? "error" : "OK" };
			if (_account != null)
				_reply.baknum = _account.m_freeSp;
			_request.Reply(RQ_GETSINGLE, _reply);
		}

		/// <summary>
		/// A single-player battle spends a free ticket (treeid 0) or a bought one (treeid 1); "not"
		/// when none is left.
		/// </summary>
		private void OnCheckSingle(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _result = "not";
			if (_account != null && _msg.treeid == 0 && _account.m_freeSp > 0)
			{
				_account.m_freeSp--;
				_result = "OK";
			}
			else if (_account != null && _msg.treeid == 1 && _account.m_boughtSp > 0)
			{
				_account.m_boughtSp--;
				_result = "OK";
			}
			Answer(_request, RQ_CHECKSINGLE, _result);
		}

		/// <summary>
		/// A battle's result {status = play mode, treeid = ore, levels = exp, kid = 0 lost, 1 won,
		/// 2 lost and 3 won with a double-exp card, batchinfo = ammunition spent}: the account gets the
		/// experience (doubled when it has a card, which is spent) and the ore, counts the victory or
		/// defeat, loses the ammunition, and a win counts for the task. "OKUP" when the rank went up.
		/// </summary>
		private void OnUpgradeUserForResult(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			if (_account == null || _msg.levels < 0 || _msg.treeid < 0 || _msg.kid < 0 || _msg.kid > 3)
			{
				Answer(_request, RQ_UPGRADEUSERFORRESULT, "error");
				return;
			}
			bool _won = _msg.kid == 1 || _msg.kid == 3;
			int _exp = Math.Min(_msg.levels, MAX_BATTLE_EXP);
			if (_msg.kid >= 2 && _account.m_exp2 > 0)
			{
				_account.m_exp2--;
				_exp *= 2;
			}
			RankRow _before = m_data.RankByExp(_account.m_exp);
			_account.m_exp += _exp;
			_account.m_ore += Math.Min(_msg.treeid, MAX_BATTLE_ORE);
			if (_won)
				_account.m_victories++;
			else
				_account.m_defeats++;
			foreach (BatchInfo _spent in _msg.batchinfo)
			{
				int _have;
				if (_spent.number > 0 && _account.m_ammo.TryGetValue(_spent.requestcode ?? "", out _have))
					_account.m_ammo[_spent.requestcode] = Math.Max(0, _have - _spent.number);
			}
			RankRow _after = m_data.RankByExp(_account.m_exp);
			Log("{0}: battle {1} (mode {2}), +{3} exp, rank {4}", _account.DisplayName, _won ? "won" : "lost", _msg.status, _exp, _after.m_name);
			if (_won)
				TaskEvent(_account, "win");
			Answer(_request, RQ_UPGRADEUSERFORRESULT, _before != _after ? "OKUP" : "OK");
		}

		/// <summary>
		/// The single-player progress (levels; the login reply's userinfo.friendnum). Progress only
		/// grows: a map's field never goes back.
		/// </summary>
		private void OnUpdateLevels(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _result = "error";
			if (_account != null)
			{
				BattleRecord _record = BattleOf(_account);
				int _progress = 0;
				for (int _map = 0; _map != 5; ++_map)
				{
					int _old = (_record.m_singleProgress >> (3 * _map)) & 7, _new = (_msg.levels >> (3 * _map)) & 7;
					_progress |= Math.Max(_old, _new) << (3 * _map);
				}
				_record.m_singleProgress = _progress;
				_result = "OK";
			}
			Answer(_request, RQ_UPDATELEVELS, _result);
		}

		/// <summary>A battle starts: the VIP level's respawns and teleports are counted anew.</summary>
		private void OnStartVipGame(Request _request)
		{
			Account _account = _request.Account;
			if (_account == null)
			{
				Answer(_request, RQ_STARTVIPGAME, "error");
				return;
			}
			BattleRecord _record = BattleOf(_account);
			JsonData _vip = VipRights(RefreshTimed(_account));
			_record.m_respawnsLeft = _vip == null ? 0 : Number(_vip, "respawns");
			_record.m_teleportsLeft = _vip == null ? 0 : Number(_vip, "teleports");
			Answer(_request, RQ_STARTVIPGAME, "OK");
		}

		/// <summary>
		/// One immediate respawn (weaponid "R") or teleport ("S") of the battle's VIP rights: the
		/// answer repeats the flag with ainums the rights left, or "not" when none is left.
		/// </summary>
		private void OnReceiveVipStatus(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			DBResponseMessage _reply = new DBResponseMessage { result = "not" };
			if (_account != null && (_msg.weaponid == "R" || _msg.weaponid == "S"))
			{
				BattleRecord _record = BattleOf(_account);
				if (_msg.weaponid == "R" && _record.m_respawnsLeft > 0)
				{
					_record.m_respawnsLeft--;
					_reply.result = "R";
					_reply.ainums = _record.m_respawnsLeft;
				}
				else if (_msg.weaponid == "S" && _record.m_teleportsLeft > 0)
				{
					_record.m_teleportsLeft--;
					_reply.result = "S";
					_reply.ainums = _record.m_teleportsLeft;
				}
			}
			_request.Reply(RQ_RECEIVEVIPSTATUS, _reply);
		}

		/// <summary>The AI proxy's price in gold (levels); "not" without the gold.</summary>
		private void OnReduceCoins(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _result = "error";
			if (_account != null && _msg.levels > 0)
			{
				if (_account.m_coins < _msg.levels)
					_result = "not";
				else
				{
					_account.m_coins -= _msg.levels;
					_result = "OK";
				}
			}
			Answer(_request, RQ_REDUCECOINS, _result);
		}

		private JsonData VipRights(string _vipID)
		{
			foreach (JsonData _row in Rows(m_data.m_root["vip"]))
				if (Text(_row, "id") == _vipID)
					return _row;
			return null;
		}
	}
}
