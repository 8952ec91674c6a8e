// Stand-in for the game server: the game tables, read from one small JSON file (GameData.json).
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
	public class BuildingRow { public string m_id, m_name, m_memo, m_model; public int m_type, m_initLevel, m_totalLevels; }
	public class LevelRow { public string m_building; public int m_treeID, m_level, m_next, m_efficiency, m_ore, m_power, m_costTime, m_productTime; }
	public class TechRow { public string m_id, m_typeID, m_name, m_units; public int m_rank, m_ore, m_power, m_costTime, m_armor, m_speed, m_reload, m_hitRate, m_detect, m_laserSight, m_interceptor, m_stealth; }
	public class RankRow { public string m_id, m_name, m_next; public int m_level, m_slots, m_exp, m_hitRate, m_reload, m_detect, m_repair, m_ore; }
	public class AmmoRow { public string m_code, m_typeCode, m_name; public int m_damage, m_flySpeed, m_rotSpeed, m_ore, m_power, m_costTime, m_ratio; }
	public class UnitRow { public string m_id, m_name; public int m_price, m_rank; }
	public class AttachmentRow { public string m_type, m_code, m_desc; public int m_num; }
	public class TaskRow { public string m_id, m_name, m_memo; public int m_total, m_validDays; public bool m_limited; public List<AttachmentRow> m_attachments = new List<AttachmentRow>(); }
	public class GiftPackRow { public string m_id, m_title, m_desc; public List<AttachmentRow> m_attachments = new List<AttachmentRow>(); }
	public class VipRow { public string m_id; public int m_level, m_diamonds, m_seconds; }
	/// <summary>What a seeded account has beyond the new-user values (-1: the new-user value).</summary>
	public class SeedRow { public int m_coins = -1, m_diamonds = -1, m_exp = -1, m_newStatus = -1; public List<string> m_researched = new List<string>(); }
	public class PlacedBuilding { public string m_name; public int m_level; public float m_x, m_y, m_z, m_angle; }

	/// <summary>
	/// What a new account starts with.
	/// </summary>
	public class NewUserRow
	{
		public int m_coins, m_ore, m_diamonds, m_power, m_freeSp, m_newStatus, m_whiteCard, m_exp2, m_exp;
		public List<string> m_researched = new List<string>();
		public string m_vipLevel = "N", m_headIcon = "N";
		public List<string> m_units = new List<string>();
		public Dictionary<string, int> m_ammo = new Dictionary<string, int>();
		public List<PlacedBuilding> m_buildings = new List<PlacedBuilding>();
	}

	public class GameData
	{
		public string m_title = "", m_context = "", m_lastUrl = "";
		// Where the upgrade panel downloads a newer client, by platform.
		public string m_urlMac = "", m_urlWin = "", m_urlAndroid = "", m_urlIos = "";
		public int m_version = 1, m_buyRatio = 100, m_aiNums, m_maxPlayers = 8, m_waitingTime;
		public NewUserRow m_newUser = new NewUserRow();
		public List<KeyValuePair<string, string>> m_accounts = new List<KeyValuePair<string, string>>();
		public List<BuildingRow> m_buildings = new List<BuildingRow>();
		public List<LevelRow> m_levels = new List<LevelRow>();
		public List<TechRow> m_techs = new List<TechRow>();
		public List<RankRow> m_ranks = new List<RankRow>();
		public List<AmmoRow> m_ammo = new List<AmmoRow>();
		public List<UnitRow> m_units = new List<UnitRow>();
		public List<TaskRow> m_tasks = new List<TaskRow>();
		public List<GiftPackRow> m_giftPacks = new List<GiftPackRow>();
		/// <summary>The whole file, for the sections a part of the server reads itself.</summary>
		public JsonData m_root;
		public List<VipRow> m_vip = new List<VipRow>();
		public Dictionary<string, SeedRow> m_seeds = new Dictionary<string, SeedRow>();

		public const string DEFAULT_FILE = "GameData.json";

		/// <summary>
		/// Reads the file given, or GameData.json beside this program (the application folder, so
		/// that it is found also when the assembly is shadow-copied, as test runners do).
		/// </summary>
		public static GameData Load(string _file)
		{
			if (string.IsNullOrEmpty(_file))
			{
				_file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DEFAULT_FILE);
			}
			return Parse(File.ReadAllText(_file));
		}

		public static GameData Parse(string _json)
		{
			JsonData _root = JsonMapper.ToObject(_json);
			GameData _data = new GameData();
			_data.m_root = _root;

			JsonData _info = _root["info"];
			_data.m_title = Str(_info, "title");
			_data.m_context = Str(_info, "context");
			_data.m_lastUrl = Str(_info, "lasturl");
			_data.m_version = Int(_info, "version", 1);
			_data.m_urlMac = Str(_info, "urlmac");
			_data.m_urlWin = Str(_info, "urlwin");
			_data.m_urlAndroid = Str(_info, "urlandroid");
			_data.m_urlIos = Str(_info, "urlios");

			JsonData _rules = _root["rules"];
			_data.m_buyRatio = Int(_rules, "buyratio", 100);
			_data.m_aiNums = Int(_rules, "ainums");
			_data.m_maxPlayers = Int(_rules, "maxplayers", 8);
			_data.m_waitingTime = Int(_rules, "waitingtime");

			JsonData _nu = _root["newuser"];
			NewUserRow _newUser = _data.m_newUser;
			_newUser.m_coins = Int(_nu, "coins");
			_newUser.m_ore = Int(_nu, "ore");
			_newUser.m_diamonds = Int(_nu, "diamonds");
			_newUser.m_power = Int(_nu, "power");
			_newUser.m_freeSp = Int(_nu, "freesp");
			_newUser.m_newStatus = Int(_nu, "newstatus");
			_newUser.m_whiteCard = Int(_nu, "whitecard");
			_newUser.m_exp2 = Int(_nu, "exp2");
			_newUser.m_exp = Int(_nu, "exp");
			foreach (JsonData _t in Rows(_nu, "researched"))
				_newUser.m_researched.Add(_t.ToString());
			_newUser.m_vipLevel = Str(_nu, "viplevel", "N");
			_newUser.m_headIcon = Str(_nu, "headicon", "N");
			foreach (JsonData _u in Rows(_nu, "units"))
				_newUser.m_units.Add(_u.ToString());
			foreach (JsonData _a in Rows(_nu, "ammo"))
				_newUser.m_ammo[Str(_a, "code")] = Int(_a, "num");
			foreach (JsonData _b in Rows(_nu, "buildings"))
				_newUser.m_buildings.Add(new PlacedBuilding { m_name = Str(_b, "name"), m_level = Int(_b, "level", 1),
					m_x = Float(_b, "x"), m_y = Float(_b, "y"), m_z = Float(_b, "z"), m_angle = Float(_b, "angle") });

			foreach (JsonData _a in Rows(_root, "accounts"))
			{
				_data.m_accounts.Add(new KeyValuePair<string, string>(Str(_a, "name"), Str(_a, "password")));
				SeedRow _seed = new SeedRow { m_coins = Int(_a, "coins", -1), m_diamonds = Int(_a, "diamonds", -1), m_exp = Int(_a, "exp", -1), m_newStatus = Int(_a, "newstatus", -1) };
				foreach (JsonData _t in Rows(_a, "researched"))
					_seed.m_researched.Add(_t.ToString());
				_data.m_seeds[Str(_a, "name")] = _seed;
			}
			foreach (JsonData _r in Rows(_root, "vip"))
				_data.m_vip.Add(new VipRow { m_id = Str(_r, "id"), m_level = Int(_r, "level"), m_diamonds = Int(_r, "diamonds"), m_seconds = Int(_r, "seconds") });
			foreach (JsonData _r in Rows(_root, "buildings"))
				_data.m_buildings.Add(new BuildingRow { m_id = Str(_r, "id"), m_name = Str(_r, "name"), m_memo = Str(_r, "memo"),
					m_model = Str(_r, "model"), m_type = Int(_r, "type"), m_initLevel = Int(_r, "initlevel", 1), m_totalLevels = Int(_r, "levels", 1) });
			foreach (JsonData _r in Rows(_root, "levels"))
				_data.m_levels.Add(new LevelRow { m_treeID = Int(_r, "id"), m_building = Str(_r, "building"), m_level = Int(_r, "level"),
					m_next = Int(_r, "next"), m_efficiency = Int(_r, "efficiency"), m_ore = Int(_r, "ore"), m_power = Int(_r, "power"),
					m_costTime = Int(_r, "costtime"), m_productTime = Int(_r, "producttime") });
			foreach (JsonData _r in Rows(_root, "techs"))
				_data.m_techs.Add(new TechRow { m_id = Str(_r, "id"), m_typeID = Str(_r, "type"), m_name = Str(_r, "name"), m_units = Str(_r, "units"),
					m_rank = Int(_r, "rank", 1), m_ore = Int(_r, "ore"), m_power = Int(_r, "power"), m_costTime = Int(_r, "costtime"),
					m_armor = Int(_r, "armor"), m_speed = Int(_r, "speed"), m_reload = Int(_r, "reload"), m_hitRate = Int(_r, "hitrate"),
					m_detect = Int(_r, "detect"), m_laserSight = Int(_r, "lasersight"), m_interceptor = Int(_r, "interceptor"), m_stealth = Int(_r, "stealth") });
			foreach (JsonData _r in Rows(_root, "ranks"))
				_data.m_ranks.Add(new RankRow { m_id = Str(_r, "id"), m_name = Str(_r, "name"), m_next = Str(_r, "next"), m_level = Int(_r, "level"),
					m_slots = Int(_r, "slots"), m_exp = Int(_r, "exp"), m_hitRate = Int(_r, "hitrate"), m_reload = Int(_r, "reload"),
					m_detect = Int(_r, "detect"), m_repair = Int(_r, "repair"), m_ore = Int(_r, "ore") });
			foreach (JsonData _r in Rows(_root, "ammo"))
				_data.m_ammo.Add(new AmmoRow { m_code = Str(_r, "code"), m_typeCode = Str(_r, "type"), m_name = Str(_r, "name"),
					m_damage = Int(_r, "damage"), m_flySpeed = Int(_r, "flyspeed"), m_rotSpeed = Int(_r, "rotspeed"), m_ore = Int(_r, "ore"),
					m_power = Int(_r, "power"), m_costTime = Int(_r, "costtime"), m_ratio = Int(_r, "ratio") });
			foreach (JsonData _r in Rows(_root, "units"))
				_data.m_units.Add(new UnitRow { m_id = Str(_r, "id"), m_name = Str(_r, "name"), m_price = Int(_r, "price"), m_rank = Int(_r, "rank") });
			foreach (JsonData _r in Rows(_root, "tasks"))
			{
				TaskRow _task = new TaskRow { m_id = Str(_r, "id"), m_name = Str(_r, "name"), m_memo = Str(_r, "memo"),
					m_total = Int(_r, "total", 1), m_validDays = Int(_r, "validdays", 1), m_limited = Str(_r, "limited") == "Y" };
				ReadAttachments(_r, _task.m_attachments);
				_data.m_tasks.Add(_task);
			}
			foreach (JsonData _r in Rows(_root, "giftpacks"))
			{
				GiftPackRow _pack = new GiftPackRow { m_id = Str(_r, "id"), m_title = Str(_r, "title"), m_desc = Str(_r, "desc") };
				ReadAttachments(_r, _pack.m_attachments);
				_data.m_giftPacks.Add(_pack);
			}
			return _data;
		}

		public BuildingRow Building(string _name) { return m_buildings.Find(b => b.m_name == _name); }
		public LevelRow Level(string _building, int _level) { return m_levels.Find(l => l.m_building == _building && l.m_level == _level); }

		/// <summary>
		/// The highest rank whose experience requirement is met.
		/// </summary>
		public RankRow RankByExp(int _exp)
		{
			RankRow _match = null;
			foreach (RankRow _rank in m_ranks)
			{
				if (_rank.m_exp <= _exp && (_match == null || _rank.m_level > _match.m_level))
					_match = _rank;
			}
			return _match;
		}

		private static void ReadAttachments(JsonData _row, List<AttachmentRow> _list)
		{
			foreach (JsonData _a in Rows(_row, "attachments"))
				_list.Add(new AttachmentRow { m_type = Str(_a, "type"), m_code = Str(_a, "code"), m_desc = Str(_a, "desc"), m_num = Int(_a, "num") });
		}

		private static bool Has(JsonData _j, string _key)
		{
			return _j != null && _j.IsObject && ((System.Collections.IDictionary)_j).Contains(_key) && _j[_key] != null;
		}

		private static IEnumerable<JsonData> Rows(JsonData _j, string _key)
		{
			if (!Has(_j, _key) || !_j[_key].IsArray)
				yield break;
			for (int i = 0; i != _j[_key].Count; ++i)
				yield return _j[_key][i];
		}

		private static string Str(JsonData _j, string _key, string _default = "")
		{
			return Has(_j, _key) ? _j[_key].ToString() : _default;
		}

		private static int Int(JsonData _j, string _key, int _default = 0)
		{
			if (!Has(_j, _key))
				return _default;
			JsonData _v = _j[_key];
			if (_v.IsInt) return (int)_v;
			if (_v.IsLong) return (int)(long)_v;
			if (_v.IsDouble) return (int)(double)_v;
			return int.Parse(_v.ToString());
		}

		private static float Float(JsonData _j, string _key)
		{
			if (!Has(_j, _key))
				return 0f;
			JsonData _v = _j[_key];
			if (_v.IsDouble) return (float)(double)_v;
			if (_v.IsInt) return (int)_v;
			return float.Parse(_v.ToString(), System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
