// Stand-in for the game server: accounts, kept in memory only (they are gone when it stops).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// A building the user has placed.
	/// </summary>
	public class OwnedBuilding
	{
		public long m_kid;
		public string m_name;
		public int m_level;
		public float m_x, m_y, m_z, m_angle;
		public string m_status = "I";
		public string m_productID = "";
	}

	public class Account
	{
		public string m_guid;
		public string m_name = "";
		public bool m_hasName;
		public string m_passwordMd5 = "";
		public int m_coins, m_ore, m_diamonds, m_power, m_exp, m_victories, m_defeats;
		public int m_freeSp, m_boughtSp, m_exp2, m_newStatus, m_whiteCard, m_vipTime, m_renames;
		public string m_vipLevel = "N";
		public string m_headIcon = "N";
		public string m_registerTime;
		/// <summary>Unlocked units: unit id to "Y" (for good) or "T" (for a time).</summary>
		public Dictionary<string, string> m_units = new Dictionary<string, string>();
		/// <summary>Ammunition in store: ammo code to count.</summary>
		public Dictionary<string, int> m_ammo = new Dictionary<string, int>();
		public List<OwnedBuilding> m_buildings = new List<OwnedBuilding>();
		public HashSet<string> m_researched = new HashSet<string>();
		/// <summary>End of each unit rented for a time ("T").</summary>
		public Dictionary<string, DateTime> m_unitUntil = new Dictionary<string, DateTime>();
		/// <summary>Bought pay slots, as "unit id:slot" (slot 7-12, as BuySlot sends it).</summary>
		public HashSet<string> m_paidSlots = new HashSet<string>();
		/// <summary>Mounted technologies: "unit id:slot" (slot 0-11) to the technology's name.</summary>
		public Dictionary<string, string> m_mounted = new Dictionary<string, string>();
		/// <summary>End of the VIP level bought; the level drops to "N" after it.</summary>
		public DateTime m_vipUntil;
		/// <summary>The connection this account is logged in on, or null.</summary>
		public Session m_session;

		/// <summary>
		/// The name shown for the user; guests get one made from their guid.
		/// </summary>
		public string DisplayName
		{
			get { return m_hasName ? m_name : "Guest" + m_guid.Substring(0, Math.Min(6, m_guid.Length)); }
		}
	}

	public class AccountStore
	{
		private readonly GameData m_data;
		private readonly Dictionary<string, Account> m_byGuid = new Dictionary<string, Account>();
		private readonly Dictionary<string, Account> m_byName = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		private long m_nextKid = 1000;

		public AccountStore(GameData _data)
		{
			m_data = _data;
			foreach (KeyValuePair<string, string> _seed in _data.m_accounts)
			{
				Account _account = Create(null);
				SetName(_account, _seed.Key, GameClient.MD5.GetMd5Str(_seed.Value));
				SeedRow _extra;
				if (_data.m_seeds.TryGetValue(_seed.Key, out _extra))
				{
					if (_extra.m_coins >= 0) _account.m_coins = _extra.m_coins;
					if (_extra.m_diamonds >= 0) _account.m_diamonds = _extra.m_diamonds;
					if (_extra.m_exp >= 0) _account.m_exp = _extra.m_exp;
					if (_extra.m_newStatus >= 0) _account.m_newStatus = _extra.m_newStatus;
					_account.m_researched.UnionWith(_extra.m_researched);
				}
			}
		}

		public Account ByGuid(string _guid)
		{
			Account _account;
			m_byGuid.TryGetValue(_guid ?? "", out _account);
			return _account;
		}

		/// <summary>
		/// Every account, in no order.
		/// </summary>
		public IEnumerable<Account> All
		{
			get { return m_byGuid.Values; }
		}

		public Account ByName(string _name)
		{
			Account _account;
			m_byName.TryGetValue(_name ?? "", out _account);
			return _account;
		}

		/// <summary>
		/// A new account with the new-user values of the data file; a new guid when none is given.
		/// </summary>
		public Account Create(string _guid)
		{
			NewUserRow _new = m_data.m_newUser;
			Account _account = new Account();
			_account.m_guid = string.IsNullOrEmpty(_guid) ? Guid.NewGuid().ToString("N") : _guid;
			_account.m_coins = _new.m_coins;
			_account.m_ore = _new.m_ore;
			_account.m_diamonds = _new.m_diamonds;
			_account.m_power = _new.m_power;
			_account.m_freeSp = _new.m_freeSp;
			_account.m_newStatus = _new.m_newStatus;
			_account.m_whiteCard = _new.m_whiteCard;
			_account.m_exp2 = _new.m_exp2;
			_account.m_exp = _new.m_exp;
			_account.m_researched.UnionWith(_new.m_researched);
			_account.m_vipLevel = _new.m_vipLevel;
			_account.m_headIcon = _new.m_headIcon;
			_account.m_registerTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			foreach (string _unit in _new.m_units)
				_account.m_units[_unit] = "Y";
			foreach (KeyValuePair<string, int> _ammo in _new.m_ammo)
				_account.m_ammo[_ammo.Key] = _ammo.Value;
			foreach (PlacedBuilding _b in _new.m_buildings)
			{
				_account.m_buildings.Add(new OwnedBuilding { m_kid = NewKid(), m_name = _b.m_name, m_level = _b.m_level,
					m_x = _b.m_x, m_y = _b.m_y, m_z = _b.m_z, m_angle = _b.m_angle });
			}
			m_byGuid.Add(_account.m_guid, _account);
			return _account;
		}

		public long NewKid()
		{
			return m_nextKid++;
		}

		/// <summary>
		/// Gives the account a name and password; false when another account has the name.
		/// </summary>
		public bool SetName(Account _account, string _name, string _passwordMd5)
		{
			Account _other = ByName(_name);
			if (_other != null && _other != _account)
			{
				return false;
			}
			if (_account.m_hasName)
			{
				m_byName.Remove(_account.m_name);
			}
			_account.m_name = _name;
			_account.m_hasName = true;
			_account.m_passwordMd5 = _passwordMd5;
			m_byName[_name] = _account;
			return true;
		}

		public static bool PasswordMatches(Account _account, string _passwordMd5)
		{
			return string.Equals(_account.m_passwordMd5, _passwordMd5 ?? "", StringComparison.OrdinalIgnoreCase);
		}
	}
}
