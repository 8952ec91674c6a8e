// Stand-in for the game server: the lobby's requests (head icon, garage, equipment, store, VIP).
// Each reply is computed from the request and the account; prices are the server's own, so a client
// that offers less than the price is refused.
using System;
using ElnoRa;
using GameClient;

namespace GameServer
{
	public partial class Server
	{
		// Request types of NetworkHelper on channel 72 (the reply type is the same number).
		public const byte RQ_BUYSLOT = 7;
		public const byte RQ_BUYVIP = 18;
		public const byte RQ_CLOTHINGSKILL = 74;
		public const byte RQ_BUYSOMETHINGBYORE = 90;
		public const byte RQ_MODIFYIMAGE = 101;
		public const byte RQ_BUYOREBYCOINS = 110;
		public const byte RQ_BUYUNITBYCOINS = 111;
		public const byte RQ_BUYUNLIMITSORRENAME = 113;

		/// <summary>KDBUserInfo.m_buySlotCost.</summary>
		public const int SLOT_COST = 500;
		/// <summary>KGuiStore: one gold buys 300 ore; a ticket or a double-exp card costs 10 gold.</summary>
		public const int ORE_PER_GOLD = 300;
		public const int CARD_COST = 10;
		/// <summary>KDBUserInfo's rent ratios (7 days = the unit's price) and a permanent buy.</summary>
		public const int PERMANENT_RATIO = 10;
		public const int RANK_SLOTS = 6;

		partial void RegisterLobbyHandlers()
		{
			On(CHANNEL_DB, RQ_MODIFYIMAGE, OnModifyImage);
			On(CHANNEL_DB, RQ_BUYUNITBYCOINS, OnBuyUnitByCoins);
			On(CHANNEL_DB, RQ_CLOTHINGSKILL, OnClothingSkill);
			On(CHANNEL_DB, RQ_BUYSLOT, OnBuySlot);
			On(CHANNEL_DB, RQ_BUYSOMETHINGBYORE, OnBuySomethingByOre);
			On(CHANNEL_DB, RQ_BUYOREBYCOINS, OnBuyOreByCoins);
			On(CHANNEL_DB, RQ_BUYUNLIMITSORRENAME, OnBuyUnlimitsOrRename);
			On(CHANNEL_DB, RQ_BUYVIP, OnBuyVip);
		}

		private static void Answer(Request _request, byte _type, string _result)
		{
			_request.Reply(_type, new DBResponseMessage { result = _result });
		}

		/// <summary>
		/// The head icon index (1-based, as text) becomes the user's icon (userinfo.isonline at login).
		/// </summary>
		private void OnModifyImage(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			int _idx;
			if (_request.Account == null || !int.TryParse(_msg.weaponid, out _idx) || _idx < 1)
			{
				Answer(_request, DataTransfer.PK_SB_SETICON, "error");
				return;
			}
			_request.Account.m_headIcon = _idx.ToString();
			Answer(_request, DataTransfer.PK_SB_SETICON, "OK");
		}

		/// <summary>
		/// The unit's price in gold for a rent of _days (KGuiUnitPurchasePanel's tabs), or for good
		/// when _days is 0; -1 for a period the client does not offer.
		/// </summary>
		public static int UnitPrice(UnitRow _unit, int _days)
		{
			switch (_days)
			{
				case 0: return _unit.m_price * PERMANENT_RATIO;
				case 7: return _unit.m_price;
				case 30: return _unit.m_price * 3;
				case 90: return _unit.m_price * 10;
				case 180: return _unit.m_price * 18;
				case 360: return _unit.m_price * 30;
			}
			return -1;
		}

		/// <summary>
		/// BuyUnitByCoins (for good) and BuyUnitInTimeByCoins (productid "T", levels = days):
		/// "exist" when the unit is already the user's for good, "not" without the gold, the rank
		/// the unit requires, or the right price.
		/// </summary>
		private void OnBuyUnitByCoins(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			UnitRow _unit = m_data.m_units.Find(u => u.m_id == _msg.weaponid);
			bool _timed = _msg.productid == "T";
			int _price = _unit == null ? -1 : UnitPrice(_unit, _timed ? _msg.levels : 0);
			string _lock;
			string _result;
			RankRow _rank = _account == null ? null : m_data.RankByExp(_account.m_exp);
			if (_account == null || _price < 0 || _msg.treeid != _price)
				_result = "error";
			else if (_account.m_units.TryGetValue(_unit.m_id, out _lock) && _lock == "Y")
				_result = "exist";
			else if (_account.m_coins < _price || _rank == null || _rank.m_level < _unit.m_rank)
				_result = "not";
			else
			{
				_account.m_coins -= _price;
				if (_timed)
				{
					DateTime _from = DateTime.Now.AddSeconds(UnitSecondsLeft(_account, _unit.m_id));
					_account.m_units[_unit.m_id] = "T";
					_account.m_unitUntil[_unit.m_id] = _from.AddDays(_msg.levels);
				}
				else
				{
					_account.m_units[_unit.m_id] = "Y";
					_account.m_unitUntil.Remove(_unit.m_id);
				}
				_result = "OK";
			}
			Log("buy unit {0} ({1} days) for {2}: {3}", _msg.weaponid, _timed ? _msg.levels : 0, _msg.treeid, _result);
			Answer(_request, DataTransfer.PK_SB_BUYARMYTOCOINS, _result);
		}

		/// <summary>
		/// Mounts (productid "Y") or unmounts ("N") a researched technology in a slot (0-11) of a unit
		/// the user has: rank slots need the rank, pay slots the purchase.
		/// </summary>
		private void OnClothingSkill(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			TechRow _tech = m_data.m_techs.Find(t => t.m_id == _msg.skillid);
			string _key = _msg.weaponid + ":" + _msg.levels;
			string _result;
			if (_account == null || _tech == null || _msg.levels < 0 || _msg.levels >= RANK_SLOTS * 2 || !HasUnit(_account, _msg.weaponid))
				_result = "error";
			else if (_msg.productid == "N")
			{
				string _mounted;
				_result = _account.m_mounted.TryGetValue(_key, out _mounted) && _mounted == _tech.m_name ? "NOCLOTHING" : "error";
				if (_result == "NOCLOTHING")
					_account.m_mounted.Remove(_key);
			}
			else if (!_account.m_researched.Contains(_tech.m_id) || !SlotOpen(_account, _msg.weaponid, _msg.levels)
				|| Array.IndexOf(_tech.m_units.Split('|'), _msg.weaponid) < 0)
				_result = "error";
			else
			{
				// One place per technology on a unit: mounting it here takes it out of another slot.
				foreach (string _other in new System.Collections.Generic.List<string>(_account.m_mounted.Keys))
					if (_other.StartsWith(_msg.weaponid + ":") && _account.m_mounted[_other] == _tech.m_name)
						_account.m_mounted.Remove(_other);
				_account.m_mounted[_key] = _tech.m_name;
				_result = "CLOTHING";
			}
			Log("clothing {0} {1} slot {2} {3}: {4}", _msg.weaponid, _msg.skillid, _msg.levels, _msg.productid, _result);
			Answer(_request, DataTransfer.PK_SB_USECLOTHINGSKILL, _result);
		}

		private bool HasUnit(Account _account, string _unitID)
		{
			string _lock;
			DateTime _until;
			return _account.m_units.TryGetValue(_unitID, out _lock) && (_lock == "Y" || (_account.m_unitUntil.TryGetValue(_unitID, out _until) && _until > DateTime.Now));
		}

		private bool SlotOpen(Account _account, string _unitID, int _slot)
		{
			if (_slot < RANK_SLOTS)
			{
				RankRow _rank = m_data.RankByExp(_account.m_exp);
				return _rank != null && _rank.m_slots > _slot;
			}
			return _account.m_paidSlots.Contains(_unitID + ":" + (_slot + 1));
		}

		/// <summary>
		/// A pay slot (7-12, as KGuiCptSlotList sends it) of a unit the user has, for 500 gold.
		/// </summary>
		private void OnBuySlot(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _result;
			if (_account == null || _msg.levels <= RANK_SLOTS || _msg.levels > RANK_SLOTS * 2 || !HasUnit(_account, _msg.weaponid))
				_result = "error";
			else if (_account.m_paidSlots.Contains(_msg.weaponid + ":" + _msg.levels))
				_result = "exist";
			else if (_account.m_coins < SLOT_COST)
				_result = "not";
			else
			{
				_account.m_coins -= SLOT_COST;
				_account.m_paidSlots.Add(_msg.weaponid + ":" + _msg.levels);
				_result = "OK";
			}
			Answer(_request, DataTransfer.PK_SB_SETRESECTION, _result);
		}

		/// <summary>
		/// Ammunition for ore: treeid batches of the ammo buildingid, each giving its ratio of rounds
		/// for its ore price times the buy ratio (KGuiStore.OnSliderChange).
		/// </summary>
		private void OnBuySomethingByOre(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			AmmoRow _ammo = m_data.m_ammo.Find(a => a.m_code == _msg.buildingid);
			string _result;
			if (_account == null || _ammo == null || _msg.treeid < 1 || _msg.treeid > 10)
				_result = "error";
			else if (_account.m_ore < _ammo.m_ore * m_data.m_buyRatio * _msg.treeid)
				_result = "not";
			else
			{
				int _count;
				_account.m_ore -= _ammo.m_ore * m_data.m_buyRatio * _msg.treeid;
				_account.m_ammo.TryGetValue(_ammo.m_code, out _count);
				_account.m_ammo[_ammo.m_code] = _count + _ammo.m_ratio * _msg.treeid;
				_result = "OK";
			}
			Answer(_request, DataTransfer.PK_SB_BUYWORES, _result);
		}

		/// <summary>
		/// Ore for gold: treeid gold, 300 ore each.
		/// </summary>
		private void OnBuyOreByCoins(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _result;
			if (_account == null || _msg.treeid < 1)
				_result = "error";
			else if (_account.m_coins < _msg.treeid)
				_result = "not";
			else
			{
				_account.m_coins -= _msg.treeid;
				_account.m_ore += _msg.treeid * ORE_PER_GOLD;
				_result = "OK";
			}
			Answer(_request, DataTransfer.PK_SB_BUYORETOCOINS, _result);
		}

		/// <summary>
		/// Single-player tickets (weaponid "U") or double-exp cards ("R"): levels cards for treeid
		/// gold, 10 gold each.
		/// </summary>
		private void OnBuyUnlimitsOrRename(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			string _result;
			if (_account == null || _msg.levels < 1 || _msg.treeid != _msg.levels * CARD_COST || (_msg.weaponid != "U" && _msg.weaponid != "R"))
				_result = "error";
			else if (_account.m_coins < _msg.treeid)
				_result = "not";
			else
			{
				_account.m_coins -= _msg.treeid;
				if (_msg.weaponid == "U")
					_account.m_boughtSp += _msg.levels;
				else
					_account.m_exp2 += _msg.levels;
				_result = "OK";
			}
			Answer(_request, DataTransfer.PK_SB_BUYUNLIMITSANDRENAME, _result);
		}

		/// <summary>
		/// A VIP level (weaponid O/S/T/F/V) for its diamonds; baknum is the seconds it lasts. A level
		/// not above the current one is refused.
		/// </summary>
		private void OnBuyVip(Request _request)
		{
			RequestMessage _msg = _request.Read<RequestMessage>();
			Account _account = _request.Account;
			VipRow _vip = m_data.m_vip.Find(v => v.m_id == _msg.weaponid);
			DBResponseMessage _reply = new DBResponseMessage();
			VipRow _current = _account == null ? null : m_data.m_vip.Find(v => v.m_id == RefreshTimed(_account));
			if (_account == null || _vip == null || (_current != null && _current.m_level > _vip.m_level))
				_reply.result = "error";
			else if (_account.m_diamonds < _vip.m_diamonds)
				_reply.result = "not";
			else
			{
				_account.m_diamonds -= _vip.m_diamonds;
				_account.m_vipLevel = _vip.m_id;
				_account.m_vipTime = _vip.m_seconds;
				_account.m_vipUntil = DateTime.Now.AddSeconds(_vip.m_seconds);
				_reply.result = "OK";
				_reply.baknum = _vip.m_seconds;
			}
			Log("buy vip {0}: {1}", _msg.weaponid, _reply.result);
			_request.Reply(DataTransfer.PK_SB_BUYVIP, _reply);
		}

		/// <summary>
		/// Drops an expired VIP level and expired rented units; the VIP level now ("N" for none),
		/// with m_vipTime the seconds left.
		/// </summary>
		public string RefreshTimed(Account _account)
		{
			if (_account.m_vipLevel != "N" && _account.m_vipUntil != default(DateTime))
			{
				if (_account.m_vipUntil <= DateTime.Now)
				{
					_account.m_vipLevel = "N";
					_account.m_vipTime = 0;
				}
				else
					_account.m_vipTime = (int)(_account.m_vipUntil - DateTime.Now).TotalSeconds;
			}
			foreach (string _unit in new System.Collections.Generic.List<string>(_account.m_unitUntil.Keys))
			{
				if (_account.m_unitUntil[_unit] <= DateTime.Now)
				{
					_account.m_unitUntil.Remove(_unit);
					_account.m_units.Remove(_unit);
				}
			}
			return _account.m_vipLevel;
		}

		/// <summary>
		/// Seconds left of a rented unit (userunit.unitnum), 0 for one the user has for good.
		/// </summary>
		public int UnitSecondsLeft(Account _account, string _unitID)
		{
			DateTime _until;
			return _account.m_unitUntil.TryGetValue(_unitID, out _until) ? Math.Max(0, (int)(_until - DateTime.Now).TotalSeconds) : 0;
		}

		/// <summary>
		/// The login reply's bought pay slots (allbuilding: buildingid = unit, levels = slot 7-12) and
		/// mounted technologies (clothinginfo: weaponid, slotcode 0-11, skillname).
		/// </summary>
		public void AddUnitExtras(Account _account, DBResponseMessage _reply)
		{
			foreach (string _slot in _account.m_paidSlots)
			{
				string[] _parts = _slot.Split(':');
				_reply.allbuilding.Add(new DBAllBuilding { buildingid = _parts[0], levels = int.Parse(_parts[1]) });
			}
			foreach (System.Collections.Generic.KeyValuePair<string, string> _m in _account.m_mounted)
			{
				string[] _parts = _m.Key.Split(':');
				if (HasUnit(_account, _parts[0]))
					_reply.clothinginfo.Add(new DBSkillInfo { weaponid = _parts[0], slotcode = int.Parse(_parts[1]), skillname = _m.Value });
			}
		}
	}
}
