/*
 * Holds the signed-in player's client-side state on one MonoBehaviour: currencies, rank, unit,
 * ammo and technology tables, friends, chat, mail, tasks and tactical cards. It also keeps a local
 * SQLite file of settings, per-account records, cached mail and the server list. ReadUserInfo,
 * reached through InitDBUserInfo, must run first: it opens m_dbUserCfg and either builds the
 * schema or loads the server list, and every Config, UserInfo and Mail accessor queries that
 * handle. Once the rank, ammo and technology maps are filled, as OnOfflineLogin does, InitUserInfo
 * links technologies to ranks and builds the unit tables from m_initUnitList. Update advances
 * timers every frame and emits KMsg events when they run out. Clear empties the session tables and
 * writes mail back before dropping it, and OnApplicationQuit saves and closes the database.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class KDBUserInfo : MonoBehaviour
{
    /// <summary>
    /// Each member is a single bit, so several combine with | in m_tutorialState. CheckState tests
    /// them with &amp;, SetState turns them on and ClearState turns them off.
    /// </summary>
    public enum EUserState
    {
        eNone                    = 0x00000001,
        eUseAutoFire             = 0x00000002,
        eUserAIProxy             = 0x00000004,
        
        eGiveOre                 = 0x00000040,
        eGiveGold1               = 0x00000080,
        eFinishCombatTutorial    = 0x00000100,
        eFinishConstructTutorial = 0x00000200,
        eFinishEntryTutorial     = 0x00000400,
        eIntroOpPC               = 0x00000800,
        eIntroOpMobile           = 0x00001000,

        eFinishFirstBattle       = 0x00004000,
        eFirstUseBadBoy          = 0x00008000,
        eFirstUseSwordsMortar    = 0x00010000,
        eFirstUseStryker         = 0x00020000,
        eFirstUseT90             = 0x00040000,
        eFirstUse2S6M            = 0x00080000,
        eFirstUseM270            = 0x00100000,
        eFirstUseMQ8B            = 0x00200000,
        eFirstUseAH64D           = 0x00400000,
        eFirstUseFatbird         = 0x00800000,
        eFirstUseF22             = 0x01000000,
        eFirstUseAC130           = 0x02000000,
        eGiveGold2               = 0x08000000,
    }

    /// <summary>
    /// Static, so it is shared by every KDBUserInfo instance; Clear resets it to false.
    /// </summary>
    public static bool m_isSendingRequest = false;

    // Tutorial Status
    public int m_buySlotCost = 500;
    /// <summary>
    /// Bit mask of EUserState flags. The default 0x7FFFFFFF has all 31 low bits set, so CheckState
    /// reports true for every flag until this is replaced. SetState and ClearState send the whole
    /// mask to the server after each change.
    /// </summary>
    public int m_tutorialState = 0x7FFFFFFF;
    /// <summary>
    /// Turns whole-number percentages from m_dbOffline into fractions in OnOfflineLogin: a bonus of
    /// 15 becomes 15 * 0.01 = 0.15.
    /// </summary>
    public float m_percentScaleCoef = 0.01f;
    public float m_goldPerHour = 3600f;
    public int m_maxPlayer = 12;
    public int m_maxTeamSize = 8;
    public string m_userID = string.Empty;
    public string m_userName = "Guest";
    public string m_password = string.Empty;
    public string m_downloadAddr;
    public int m_headIconIdx = 1;
    public string m_rank = string.Empty;
    public int m_freeLotteryFlag;
    public string m_bbsURL;
    public bool m_hasName;
    public int m_exp;
    public int m_victoryCnt;
    public int m_defeatCnt;
    /// <summary>
    /// Period of 24 * 60 * 60 = 86400 seconds. SetLeaderboardTimer aligns its elapsed time with the
    /// time of day, and each time Update sees it fire, m_downLoadLeaderboard drops to false.
    /// </summary>
    private KTimer m_refreshLeaderboardTimer = new KTimer(24 * 60 * 60);
    public bool m_isLongWait;
    public bool m_downLoadLeaderboard;
    public int m_singleProgress;
    public int m_vipLevel;
    /// <summary>
    /// Update only advances this while m_vipLevel is above zero; when it fires, the level returns
    /// to 0 and a VipExpires message is emitted.
    /// </summary>
    public KTimer m_vipTimer;

    public KDBVip[] m_dbVIPList;

    public int m_curAvailableRespawnCnt;
    public int m_curAvailableTeleportCnt;
    public bool m_canSummitOfflineExp;
    public string m_adID;
    public int m_recordValue;
    public KDBLeaderBoardItem m_yesterdayLBI;
    public int m_buyRatio;
    public int m_aiCnt = 6;
    public int m_waitingTime = 20;
    public int m_power;
    public int m_freeSpNum;
    public int m_spCardNum;
    public int m_exp2Num;
    public KDBBuilding m_dbHQBuilding;
    public List<KInitUnitParam> m_initUnitList;

    public int m_newMailNum;
    public int m_newWorldChatNum;

    public int m_waitApproveNum;
    public int m_unReadChatNum;
    public int m_onlinePersonChatInfo;

    /// <summary>
    /// Currency values are read and written through EncryptVar; ModifyOre, ModifyGold and
    /// ModifyDiamond add signed deltas to them.
    /// </summary>
    public KEncryptInt m_ore = new KEncryptInt(0);
    public KEncryptInt m_gold = new KEncryptInt(0);
    public KEncryptInt m_diamond = new KEncryptInt(0);

    // User Personal Ability Ratio
    public int m_expVictoryRatio = 250;
    public int m_expFailureRatio = 500;
    public int m_oreRatio = 5;
    public int m_30dayRatio = 3;
    public int m_90dayRatio = 10;
    public int m_180dayRatio = 18;
    public int m_360dayRatio = 30;

    public Dictionary<string, KDBBuildingTemplate> m_mapBuildingTemplate = new Dictionary<string, KDBBuildingTemplate>();
    public List<KDBBuilding> m_buildingList = new List<KDBBuilding>();

    /// <summary>
    /// Two views of the same rank objects. m_mapRank is keyed by rank name, which is what m_rank
    /// holds, and m_mapRankLevel is keyed by rank level; OnOfflineLogin adds each rank to both.
    /// </summary>
    public Dictionary<string, KDBRank> m_mapRank = new Dictionary<string, KDBRank>();
    public Dictionary<int, KDBRank> m_mapRankLevel = new Dictionary<int, KDBRank>();
    public string[] m_rankSlot = new string[6];

    /// <summary>
    /// Ammo, technologies and units each live in a pair of maps, one keyed by name and one by ID,
    /// and both maps of a pair share the same objects.
    /// </summary>
    public Dictionary<string, KDBAmmo> m_mapAmmo = new Dictionary<string, KDBAmmo>();
    public Dictionary<string, KDBAmmo> m_mapAmmoID = new Dictionary<string, KDBAmmo>();
    public Dictionary<string, KDBTechnology> m_mapTech = new Dictionary<string, KDBTechnology>();
    public Dictionary<string, KDBTechnology> m_mapTechID = new Dictionary<string, KDBTechnology>();
    public Dictionary<string, KDBUnit> m_mapUnitName = new Dictionary<string, KDBUnit>();
    public Dictionary<string, KDBUnit> m_mapUnitID = new Dictionary<string, KDBUnit>();

    public List<KDBLeaderBoardItem> m_dbLeaderboardItemList = new List<KDBLeaderBoardItem>();

    public List<KDBMsg> m_dbMsgList = new List<KDBMsg>();

    public List<KDBGiftPack> m_dbGiftPack = new List<KDBGiftPack>();

    public int m_maxChatItem = 30;
    public List<KDBWorldChat> m_dbWorldChatList = new List<KDBWorldChat>();

    /// <summary>
    /// A friend sits in only one of these two lists; UnRegisterFriend picks the list from IsOnline
    /// at the moment of removal.
    /// </summary>
    public LinkedList<KDBPerson> m_dbOnlineFriendList = new LinkedList<KDBPerson>();
    public LinkedList<KDBPerson> m_dbOfflineFriendList = new LinkedList<KDBPerson>();
    /// <summary>
    /// Lookup maps filled by RegisterFriend and emptied together with the friend lists by
    /// UnRegisterFriend and Clear.
    /// </summary>
    private Dictionary<string, KDBPerson> m_mapFriendIDList = new Dictionary<string, KDBPerson>();
    private Dictionary<string, KDBPerson> m_mapFriendNameList = new Dictionary<string, KDBPerson>();

    public List<KDBRequestFriend> m_dbRequestFriendList = new List<KDBRequestFriend>();
    /// <summary>
    /// Holds friend names, not IDs; UnRegisterFriend removes the name from here as well.
    /// </summary>
    public HashSet<string> m_combatRequestFriendList = new HashSet<string>();

    /// <summary>
    /// Maps an ammo name to its required rank level; InitUserInfo builds it from m_ammoRequireList.
    /// </summary>
    public Dictionary<string, int> m_mapAmmoRequire = new Dictionary<string, int>();
    public KAmmoRequire[] m_ammoRequireList;

    public List<KDBRoom> m_roomList = new List<KDBRoom>();

    public List<KDBTask> m_taskList = new List<KDBTask>();

    public GameObject m_dbBuildingPrefab;
    public Transform m_dbBuildingGrp;

    /// <summary>
    /// Local SQLite settings database. ReadUserInfo opens it and OnApplicationQuit closes it, and
    /// every Config, UserInfo, Mail and ServerList query goes through it.
    /// </summary>
    private SQLiteDB m_dbUserCfg;

    public int m_tacticalCardNum;

    public bool m_isLegionMember;
    public KDBMyLegion m_myLegion;
    public List<KDBLegion> m_allLegionList = new List<KDBLegion>();

    public bool m_alreadyQueryHireInfoList = false;
    public List<KDBHireInfo> m_hireInfoList = new List<KDBHireInfo>();
    public KDBOffline m_dbOffline;

    // Update Variable
    public bool m_needShowUpgradePanel;
    public bool m_needUpdateServerList;
    public List<KDBServerItem> m_dbServerList = new List<KDBServerItem>();
    
    // 战术卡
    public int m_tacticalCardFragCnt;
    /// <summary>
    /// Filled once in Awake from child KDBTacticalCard components, keyed by the card type name
    /// followed by the level.
    /// </summary>
    public Dictionary<string, KDBTacticalCard> m_mapDBTacCards = new Dictionary<string, KDBTacticalCard>();

    public bool m_isActiveArena;
    public KTimer m_arenaActiveTimer;

    void Awake()
    {
        // The key joins the type's enum name and the level, so a card of type X at level 2 is
        // stored under X2. Two children with the same type and level make Add throw.
        foreach (KDBTacticalCard _card in base.gameObject.GetComponentsInChildren<KDBTacticalCard>())
        {
            this.m_mapDBTacCards.Add(_card.m_eCardType.ToString() + _card.m_cardLevel.ToString(), _card);
        }
    }

    /// <summary>
    /// Maps a one-letter VIP ID to a level from 1 to 5; any other ID, including G, gives 0.
    /// GetVipID is its inverse, so GetVipLevel(GetVipID(n)) returns n for 0 to 5 and 0 for any
    /// other n.
    /// </summary>
    public int GetVipLevel(string _id)
    {
        if (_id == "O")
            return 1;
        if (_id == "S")
            return 2;
        if (_id == "T")
            return 3;
        if (_id == "F")
            return 4;
        if (_id == "V")
            return 5;
        else
            return 0;
    }

    /// <summary>
    /// Levels outside 1 to 5, including 0 and negative values, map to G.
    /// </summary>
    public string GetVipID(int _vipLevel)
    {
        if (_vipLevel == 1)
            return "O";
        if (_vipLevel == 2)
            return "S";
        if (_vipLevel == 3)
            return "T";
        if (_vipLevel == 4)
            return "F";
        if (_vipLevel == 5)
            return "V";
        else
            return "G";
    }

    /// <summary>
    /// Linear search that returns the first task with the given type ID, or null when none matches.
    /// </summary>
    public KDBTask GetTask(string _taskTypeID)
    {
        for (int idx = 0; idx != this.m_taskList.Count; ++idx)
        {
            if(this.m_taskList[idx].m_taskTypeID == _taskTypeID)
            {
                return this.m_taskList[idx];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first active task in list order, or null when none is active.
    /// </summary>
    public KDBTask GetFirstActiveTask()
    {
        for (int idx = 0; idx != this.m_taskList.Count; ++idx)
        {
            if(this.m_taskList[idx].m_eState == KDBTask.EState.eActive)
            {
                return this.m_taskList[idx];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts tasks in the eActive state. Update moves a task to eDisable when its timer fires, so
    /// this count falls over time.
    /// </summary>
    public int GetAllActiveTask()
    {
        int cnt = 0;
        for (int idx = 0; idx != this.m_taskList.Count; ++idx)
        {
            if (this.m_taskList[idx].m_eState == KDBTask.EState.eActive)
            {
                ++cnt;
            }
        }

        return cnt;
    }

    /// <summary>
    /// Entry point for opening the local database. It must run before any of the SQLite accessors
    /// below, since they all use m_dbUserCfg.
    /// </summary>
    public void InitDBUserInfo()
    {
        ReadUserInfo();
    }

    public int GetTotalFriend()
    {
        return m_dbOnlineFriendList.Count + m_dbOfflineFriendList.Count;
    }

    /// <summary>
    /// Updates the flag in memory and writes it to the UserInfo row for the current server and
    /// user, creating that row first if needed.
    /// </summary>
    public void SetHasNameState(bool _hasName)
    {
        m_hasName = _hasName;
        SetUserConfigHasName(KGameManager.Get().m_curSelectServer, m_userID, m_hasName);
    }

	/// <summary>
	/// Takes a timestamp text, sets the leaderboard timer's elapsed time to the seconds already
	/// gone in that day, then clears m_downLoadLeaderboard.
	/// </summary>
	public void SetLeaderboardTimer(string _curTime)
    {
        Debug.Log(_curTime);
        // Reads fixed character positions: 11-12 as hours, 14-15 as minutes and 17-18 as seconds.
        // This fits a 10-character date, one space and then HH:mm:ss. A shorter string makes
        // Substring throw, and non-digits make int.Parse throw.
        string hours = _curTime.Substring(11, 2);
        string min = _curTime.Substring(14, 2);
        string sec = _curTime.Substring(17, 2);

        int iHours = int.Parse(hours);
        int iMin = int.Parse(min);
        int iSec = int.Parse(sec);

        Debug.Log(_curTime + "  >>  " + iHours.ToString() + ":" + iMin.ToString() + ":" + iSec.ToString());

        // For example, 13:45:10 gives 13*3600 + 45*60 + 10 = 49510 seconds.
        int toSubSec = iHours*3600 + iMin*60 + iSec;
        
        this.m_refreshLeaderboardTimer.m_fElps = toSubSec;
        this.m_downLoadLeaderboard = false;
    }

    /// <summary>
    /// Appends without checking for an existing room with the same GUID, so the list can hold
    /// repeats.
    /// </summary>
    public void AddFriendRoom(string _guid, string _name)
    {
        KDBRoom room = new KDBRoom();
        room.m_guid = _guid;
        room.m_name = _name;

        this.m_roomList.Add(room);
    }

    /// <summary>
    /// Removes only the first room with a matching GUID and reports whether one was found.
    /// </summary>
    public bool RemoveFriendRoom(string _guid)
    {
        for (int idx = 0; idx != this.m_roomList.Count; ++idx )
        {
            if(this.m_roomList[idx].m_guid == _guid)
            {
                this.m_roomList.RemoveAt(idx);
                return true;
            }
        }

        return false;
    }

    // 根据GUID获取friend的信息
    public KDBPerson GetDBPersonByGuid(string _guid)
    {
        // Looks the ID up in m_mapFriendIDList and returns null when it is not registered.
        KDBPerson dbPerson = null;

        if (this.m_mapFriendIDList.TryGetValue(_guid, out dbPerson))
        {
            return dbPerson;
        }

        return null;
    }

    // 根据玩家名称获取Person的信息
    public KDBPerson GetDBPersonByName(string _name)
    {
        // Looks the name up in m_mapFriendNameList; RegisterFriend keeps names unique there.
        KDBPerson dbPerson = null;
        
        if(this.m_mapFriendNameList.TryGetValue(_name, out dbPerson))
        {
            return dbPerson;
        }

        return null;
    }

    /// <summary>
    /// Clears the online chat counter and redraws the hint with unread chats plus pending
    /// approvals: 2 unread and 1 waiting shows 3.
    /// </summary>
    public void ResetPersonChatInfo()
    {
        this.m_onlinePersonChatInfo = 0;

        KGameManager.Get().m_entryState.m_personChatNumHint.ShowMsgHint(m_unReadChatNum + m_waitApproveNum);
    }

    public void ResetNewWorldChatNum()
    {
        this.m_newWorldChatNum = 0;

        KGameManager.Get().m_entryState.m_worldChatNumHint.ShowMsgHint(0);
    }
	
	/// <summary>
	/// Counts unread messages in m_dbMsgList, including mail that ReadUserMailInfo loaded from the
	/// local database.
	/// </summary>
	public int GetUnReadMailNum()
	{
		int _cnt = 0;
        for (int idx = 0; idx != m_dbMsgList.Count; ++idx)
        {
            if (false == m_dbMsgList[idx].m_isRead)
            {
                _cnt++;
            }
        }

		return _cnt;
	}

    /// <summary>
    /// True when the flag's bit is set in the mask. With the default 0x7FFFFFFF and eGiveGold2
    /// (0x08000000), the AND is nonzero, so it returns true.
    /// </summary>
    public bool CheckState(EUserState _eTutorial)
    {
        int _tutorial = (int) _eTutorial;

        if ((this.m_tutorialState & _tutorial) == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ORs the flag in, then sends the whole mask through NetworkHelper; setting a flag that is
    /// already set still sends.
    /// </summary>
    public void SetState(EUserState _eTutorial)
    {
        this.m_tutorialState |= (int)_eTutorial;

        GameClient.NetworkHelper.ModifyNewUserStatus(m_tutorialState);
    }

    public void ClearState(EUserState _eTutorial)
    {
        // Clearing eFinishFirstBattle (0x4000) from 0x7FFFFFFF gives 0x7FFFFFFF & ~0x4000 =
        // 0x7FFFBFFF.
        int _tutorial = ~(int)_eTutorial;
        this.m_tutorialState &= _tutorial;

        GameClient.NetworkHelper.ModifyNewUserStatus(m_tutorialState);
    }

    /// <summary>
    /// Adds a signed delta, so a negative value spends diamonds; no lower bound is applied here.
    /// </summary>
    public void ModifyDiamond(int _diamond)
    {
        this.m_diamond.EncryptVar += _diamond;
    }

    public void ModifyGold(int _gold)
    {
        this.m_gold.EncryptVar += _gold;
    }

    public void ModifyOre(int _ore)
    {
        this.m_ore.EncryptVar += _ore;
    }

    public void ModifyPower(int _power)
    {
        this.m_power += _power;
    }

    /// <summary>
    /// Walks m_mapRank in enumeration order, keeping the last rank whose m_requireExp is at most
    /// _exp and stopping at the first that needs more. With ranks enumerated as 0, 100 and 300
    /// required exp, _exp = 150 returns the 100 rank. An _exp below the first rank's requirement
    /// returns null. The result is the highest reachable rank only if ranks are enumerated in
    /// ascending required exp.
    /// </summary>
    public KDBRank GetRankByExp(int _exp)
    {
        KDBRank _match = null;

        foreach (KeyValuePair<string, KDBRank> pair in this.m_mapRank)
        {
            if (pair.Value.m_requireExp <= _exp)
            {
                _match = pair.Value;
            }
            else
            {
                break;
            }
        }

        return _match;
    }

    /// <summary>
    /// The indexers on these rank maps throw KeyNotFoundException for an unknown name or level.
    /// GetAmmo and the unit getters return null instead.
    /// </summary>
    public KDBRank GetRank(string _rank)
    {
        return m_mapRank[_rank];
    }

    public KDBRank GetUserRank()
    {
        return m_mapRank[m_rank];
    }

    public int GetRankLevel(string _rank)
    {
        return m_mapRank[_rank].m_rankLevel;
    }

    public int GetUserRankLevel()
    {
        return m_mapRank[m_rank].m_rankLevel;
    }

    /// <summary>
    /// Assumes levels run from 1 to m_mapRank.Count with no gaps. At the top level (level == Count)
    /// it returns null; otherwise it returns the rank one level higher, so level 3 of 6 gives level
    /// 4.
    /// </summary>
    public KDBRank GetUserNextRank()
    {
        int _curRankLevel = GetUserRankLevel();

        if (_curRankLevel == m_mapRank.Count)
        {
            return null;
        }

        KDBRank _nextRank = m_mapRankLevel[++_curRankLevel];

        return _nextRank;
    }

    public KDBRank GetRank(int _rankLevel)
    {
        return m_mapRankLevel[_rankLevel];
    }

    /// <summary>
    /// Builds the localization key eRank_ plus the rank name, taking the name from this user's
    /// m_rank, or from _pi's when one is passed.
    /// </summary>
    public string GetRankLocalizeID(KPlayerInfo _pi = null)
    {
        if (null == _pi)
        {
            return KLocalizeManager.GetLocalizeText("eRank_" + this.m_rank);
        }
        else
        {
            return KLocalizeManager.GetLocalizeText("eRank_" + _pi.m_rank);
        }
    }

    public string GetRankLocalizeID(int _rankLevel)
    {
        return KLocalizeManager.GetLocalizeText("eRank_" + GetRank(_rankLevel).m_rankName);
    }

    public string GetRankLocalizeID(string _rankName)
    {
        return KLocalizeManager.GetLocalizeText("eRank_" + _rankName);
    }

    /// <summary>
    /// Sprite names take the form rank&lt;level&gt;_&lt;name&gt;, so a rank named R at level 3
    /// gives rank3_R. The level is looked up from the name, so the name must be a key in m_mapRank.
    /// </summary>
    public string GetRankSpriteID(KPlayerInfo _pi = null)
    {
        if (null == _pi)
        {
            return "rank" + GetRank(m_rank).m_rankLevel.ToString() + "_" + m_rank;
        }
        else
        {
            return "rank" + GetRank(_pi.m_rank).m_rankLevel.ToString() + "_" + _pi.m_rank;
        }
        
    }

    public string GetRankSpriteID(string _rankName)
    {
        KDBRank rank = GetRank(_rankName);
        return "rank" + rank.m_rankLevel.ToString() + "_" + rank.m_rankName;
    }

    public string GetRankSpriteID(int _rankLevel)
    {
        KDBRank rank = GetRank(_rankLevel);
        return "rank" + rank.m_rankLevel.ToString() + "_" + rank.m_rankName;
    }

    public KDBBuildingTemplate GetBuildingTemplate(string _buildingName)
    {
        return m_mapBuildingTemplate[_buildingName];
    }

    /// <summary>
    /// Matches on the template's building name and returns the first hit in m_buildingList, or
    /// null.
    /// </summary>
    public KDBBuilding GetBuilding(string _buildingName)
    {
        for (int idx = 0; idx != m_buildingList.Count; ++idx)
        {
            if (m_buildingList[idx].m_dbBuildingTpl.m_buildingName == _buildingName)
            {
                return m_buildingList[idx];
            }
        }

        return null;
    }

    /// <summary>
    /// TryGetValue leaves ammo null on a miss, so an unknown name returns null rather than
    /// throwing. GetAmmoByID uses the indexer and throws instead.
    /// </summary>
    public KDBAmmo GetAmmo(string _ammoName)
    {
        KDBAmmo ammo = null;
        m_mapAmmo.TryGetValue(_ammoName, out ammo);
        return ammo;
    }

    public KDBAmmo GetAmmoByID(string _ammoID)
    {
        return m_mapAmmoID[_ammoID];
    }

    public KDBTechnology GetTechnology(string _techName)
    {
        return m_mapTech[_techName];
    }

    public KDBTechnology GetTechnologyByID(string _techID)
    {
        return m_mapTechID[_techID];
    }

    /// <summary>
    /// Both unit lookups use TryGetValue and return null for an unknown key.
    /// </summary>
    public KDBUnit GetUnitByName(string _unitName)
    {
        KDBUnit _unit = null;
        m_mapUnitName.TryGetValue(_unitName, out _unit);

        return _unit;
    }

    public KDBUnit GetUnitByID(string _unitID)
    {
        KDBUnit _unit = null;
        m_mapUnitID.TryGetValue(_unitID, out _unit);

        return _unit;
    }

    // friend management
    public bool RegisterFriend(KDBPerson _dbPerson)
    {
        // Duplicates are checked by name only. If a new name arrives with an ID that is already
        // registered, the ID map's Add throws. The online and offline lists are not touched here.
        if (false == this.m_mapFriendNameList.ContainsKey(_dbPerson.m_name))
        {
            this.m_mapFriendIDList.Add(_dbPerson.m_id, _dbPerson);
            this.m_mapFriendNameList.Add(_dbPerson.m_name, _dbPerson);
            return true;
        }

        Debug.Log("Exist Friend : " + _dbPerson.m_name);
        return false;
    }

    public KDBPerson UnRegisterFriend(string _guid)
    {
        KDBPerson _delPerson;

        // Removes the person from both lookup maps, from the combat request set and from whichever
        // list matches IsOnline now. Returns the removed person, or null when the ID is unknown.
        if (this.m_mapFriendIDList.TryGetValue(_guid, out _delPerson))
        {
            this.m_mapFriendIDList.Remove(_guid);
            this.m_mapFriendNameList.Remove(_delPerson.m_name);
            this.m_combatRequestFriendList.Remove(_delPerson.m_name);

            if (_delPerson.IsOnline)
            {
                this.m_dbOnlineFriendList.Remove(_delPerson);
            }
            else
            {
                this.m_dbOfflineFriendList.Remove(_delPerson);
            }

            return _delPerson;
        }

        return null;
    }

    /// <summary>
    /// Resets session data for a new login. It marks the arena active, hides its timer label and
    /// drops the VIP level. It also empties the rank, ammo, technology, unit, friend, task, legion,
    /// hire and room tables. Currencies, m_userID and m_rank are not reset here.
    /// </summary>
    public void Clear()
    {
        this.m_isActiveArena = true;
        KGameManager.Get().m_entryState.m_activeArenaTimerLabel.gameObject.SetActive(false);

        KDBUserInfo.m_isSendingRequest = false;
        m_vipLevel = 0;

        m_exp2Num = 0;
        m_mapBuildingTemplate.Clear();

        m_mapRank.Clear();
        m_mapRankLevel.Clear();

        m_mapAmmo.Clear();
        m_mapAmmoID.Clear();

        m_mapTech.Clear();
        m_mapTechID.Clear();

        m_mapUnitName.Clear();
        m_mapUnitID.Clear();

        //Save Mail once completely login
        if (KGameManager.Get().m_lastGameState != KGameManager.Get().m_loginState)
            SaveUserInfo();

        m_dbMsgList.Clear();
        m_dbGiftPack.Clear();

        m_mapAmmoRequire.Clear();

        // Building GameObjects are destroyed before the list is cleared; clearing alone would
        // leave them in the scene under m_dbBuildingGrp.
        for (int idx = 0; idx != m_buildingList.Count; ++idx)
        {
            GameObject.Destroy(m_buildingList[idx].gameObject);
        }

        m_buildingList.Clear();

        m_dbWorldChatList.Clear();
        m_dbOnlineFriendList.Clear();
        m_dbOfflineFriendList.Clear();
        m_mapFriendIDList.Clear();
        m_mapFriendNameList.Clear();

        m_dbRequestFriendList.Clear();
        m_combatRequestFriendList.Clear();

        m_waitApproveNum = 0;
        m_unReadChatNum = 0;

        m_taskList.Clear();

        m_myLegion = null;
        m_allLegionList.Clear();

        this.m_alreadyQueryHireInfoList = false;
        m_hireInfoList.Clear();

        m_roomList.Clear();
    }

    /// <summary>
    /// Recomputes every unit's final parameters from the current rank, so m_rank must be a key in
    /// m_mapRank. It also zeroes each ammo's pending consume count without returning it to
    /// m_quantity, unlike CancelAmmoConsume.
    /// </summary>
    public void UpdateAllUnitParameter()
    {
        KDBRank _curRank = m_mapRank[m_rank];
        foreach (KeyValuePair<string, KDBUnit> pair in m_mapUnitName)
        {
            KDBUnit _unit = pair.Value;
            _unit.UpdateFinalParameter(_curRank);
        }

        foreach (KeyValuePair<string, KDBAmmo> pair in m_mapAmmo)
        {
            pair.Value.m_consume = 0;
        }
    }

    /// <summary>
    /// Throws for an ammo name that m_ammoRequireList did not supply.
    /// </summary>
    public int GetAmmoRequireRankLevel(string _ammoName)
    {
        return m_mapAmmoRequire[_ammoName];
    }

    /// <summary>
    /// Returns the first unit, in m_mapUnitName enumeration order, whose required rank level equals
    /// _rankLevel, or null when none does. If several units share that level, only one is returned.
    /// </summary>
    public KDBUnit GetUnlockUnit(int _rankLevel)
    {
        KDBUnit _rst = null;
        foreach (KeyValuePair<string, KDBUnit> pair in m_mapUnitName)
        {
            if (pair.Value.m_requireRankLevel == _rankLevel)
            {
                _rst = pair.Value;
                break;
            }
        }

        return _rst;
    }

    /// <summary>
    /// Needs m_mapTech, the rank maps, m_mapAmmo, m_ammoRequireList and m_initUnitList filled, and
    /// the unit and ammo-requirement maps empty. Every Add below throws on a key already present,
    /// so it must not run twice without Clear in between.
    /// </summary>
    public void InitUserInfo(bool _isOffline = false)
    {
        // Adds each technology to the unlock list of the rank whose level equals its
        // m_requireLevel; a level missing from m_mapRankLevel throws.
        foreach (KeyValuePair<string, KDBTechnology> pair in m_mapTech)
        {
            KDBTechnology _tech = pair.Value;
            KDBRank _level = GetRank(_tech.m_requireLevel);
            _level.m_unlockTechList.Add(_tech);
        }

        for (int i = 0; i != m_ammoRequireList.Length; ++i)
        {
            m_mapAmmoRequire.Add(m_ammoRequireList[i].m_ammoName, m_ammoRequireList[i].m_requireRankLevel);
        }

        // Builds one KDBUnit per KInitUnitParam, copying the configured stats and ammo entries.
        for (int i = 0; i != m_initUnitList.Count; ++i)
        {
            KInitUnitParam _initParam = m_initUnitList[i];

            KDBUnit _unit = new KDBUnit();
            _unit.m_requireRankLevel = _initParam.m_requireRankLevel;
            _unit.m_costGold = _initParam.m_costGold;
            _unit.m_costPermanent = _initParam.m_costPermanent;
            _unit.m_unitID = _initParam.m_unitID;
            _unit.m_unitName = _initParam.m_unitName;
            _unit.m_factorySlot = _initParam.m_factorySlot;
            _unit.m_prefab = _initParam.m_prefab;
            _unit.m_price = _initParam.m_price;
            _unit.m_producePeroid = _initParam.m_producePeroid;
            _unit.m_health = _initParam.m_health;
            _unit.m_speed = _initParam.m_speed;
            _unit.m_detectRange = _initParam.m_detectRange;
            _unit.m_repairSpeed = _initParam.m_repairSpeed;
            _unit.m_unitDesc = _initParam.m_unitDesc;
            _unit.m_armorStarLevel = _initParam.m_armorStarLevel;
            _unit.m_speedStarLevel = _initParam.m_speedStarLevel;
            _unit.m_antiArmorStarLevel = _initParam.m_antiArmorStarLevel;
            _unit.m_antiAirStarLevel = _initParam.m_antiAirStarLevel;
            _unit.m_fireRangeStarLevel = _initParam.m_fireRangeStarLevel;
            _unit.m_originCountry = _initParam.m_originCountry;

            // Offline play unlocks every unit permanently. Online, only units that cost no gold
            // start unlocked; the rest keep their default lock type.
            if ( _isOffline || 0 == _unit.m_costGold )
            {
                _unit.m_eLockType = KDBUnit.ELockType.eUnlockForever;
            }

            for (int j = 0; j != _initParam.m_ammoList.Count; ++j)
            {
                KDBUnitAmmo _unitAmmo = new KDBUnitAmmo();

                // Entries flagged m_hasDBAmmo share the KDBAmmo object from m_mapAmmo, so quantity
                // and consume counts are common to every unit using that ammo. GetAmmo gives null
                // when the name is missing.
                if (_initParam.m_ammoList[j].m_hasDBAmmo)
                {
                    _unitAmmo.m_dbAmmo = GetAmmo(_initParam.m_ammoList[j].m_ammoName);
                }
                else
                {
                    _unitAmmo.m_dbAmmo = null;
                }

                _unitAmmo.m_ammoName = _initParam.m_ammoList[j].m_ammoName;
                _unitAmmo.m_minLoad = _initParam.m_ammoList[j].m_minLoad;
                _unitAmmo.m_damage = _initParam.m_ammoList[j].m_damage;
                _unitAmmo.m_reloadTime = _initParam.m_ammoList[j].m_reloadTime;
                _unitAmmo.m_eTargetType = _initParam.m_ammoList[j].m_eTargetType;
                _unitAmmo.m_scatterCoef = _initParam.m_ammoList[j].m_scatterCoef;
                _unitAmmo.m_targetSkyUnitScatterRatio = _initParam.m_ammoList[j].m_targetSkyUnitScatterRatio;

                _unit.m_unitAmmoList.Add(_unitAmmo);
            }

            // Units with an empty ID can only be found by name. Duplicate names or IDs make Add
            // throw.
            if (_initParam.m_unitID != string.Empty)
            {
                m_mapUnitID.Add(_unit.m_unitID, _unit);
            }
            m_mapUnitName.Add(_unit.m_unitName, _unit);
        }
    }

    /// <summary>
    /// Builds the batch request of spent ammo: one entry per ammo whose m_consume is above zero,
    /// pairing m_ammoID with the count. Ammo A with 3 spent and B with 0 spent give a one-entry
    /// array; with nothing spent the array is empty.
    /// </summary>
    public ElnoRa.BatchInfo[] GetFinalAmmoConsumeInfo()
    {
        List<ElnoRa.BatchInfo> _batchList = new List<ElnoRa.BatchInfo>();
        foreach (KeyValuePair<string, KDBAmmo> pair in m_mapAmmo)
        {
            if (pair.Value.m_consume > 0)
            {
                ElnoRa.BatchInfo _batch = new ElnoRa.BatchInfo();
                _batch.requestcode = pair.Value.m_ammoID;
                _batch.number = pair.Value.m_consume;
                _batchList.Add(_batch);
            }
        }

        return _batchList.ToArray();
    }

    /// <summary>
    /// Undoes pending consumption by adding each ammo's m_consume back to m_quantity and resetting
    /// it. Quantity 97 with 3 consumed returns to 100, with consume 0.
    /// </summary>
    public void CancelAmmoConsume()
    {
        Debug.Log("CancelAmmoConsume");
        foreach (KeyValuePair<string, KDBAmmo> pair in m_mapAmmo)
        {
            pair.Value.m_quantity.EncryptVar += pair.Value.m_consume;
            pair.Value.m_consume = 0;
        }
    }

    /// <summary>
    /// Saves mail and player settings unless the active state is the login state. It then closes
    /// the database and clears the handle, so any later save is skipped.
    /// </summary>
    void OnApplicationQuit()
    {
        if (KGameManager.Get().m_actGameState != KGameManager.Get().m_loginState)
            SaveUserInfo();

        if (null != m_dbUserCfg)
        {
            m_dbUserCfg.Close();
            m_dbUserCfg = null;
        }
    }

    /// <summary>
    /// Does nothing until ReadUserInfo has opened the database; once it is open, rewrites this
    /// account's mail and saves the player settings.
    /// </summary>
    private void SaveUserInfo()
    {
        if (null != m_dbUserCfg)
        {
            WriteUserMailInfo();
            KGameManager.GetGuiPlayerSetting().SavePlayerSetting();
            Debug.Log("SaveUserInfo");
        }
    }

    /// <summary>
    /// Instantiates the building prefab at the origin, names it, parents it under m_dbBuildingGrp
    /// and returns its KDBBuilding component, which is null if the prefab has none.
    /// </summary>
    public KDBBuilding CreateDBBuilding(string _buildingName)
    {
        GameObject _newBuilding = (GameObject)GameObject.Instantiate(m_dbBuildingPrefab, Vector3.zero, Quaternion.identity);
        _newBuilding.name = _buildingName;
        _newBuilding.transform.parent = m_dbBuildingGrp;
        return _newBuilding.GetComponent<KDBBuilding>();
    }

    /// <summary>
    /// A sender named admin is turned into a system message and not stored. Messages from other
    /// senders are appended with the local time as timestamp.
    /// </summary>
    public void AddWorldChat(string _userName, string _rank, string _text, int _vipLevel)
    {
        if ("admin" == _userName)
        {
            KMsg1 _kmsg = new KMsg1("ReceiveSystemMsg", _text);
            _kmsg.Emit(-1, true);
        }
        else
        {
            KDBWorldChat _worldChat = new KDBWorldChat();
            _worldChat.m_userName = _userName;
            _worldChat.m_vipLevel = _vipLevel;
            _worldChat.m_rank = _rank;
            _worldChat.m_text = _text;
            _worldChat.m_timeStamp = DateTime.Now.ToString();
            m_dbWorldChatList.Add(_worldChat);

            // Caps the history at m_maxChatItem by dropping the oldest entry. With 30 allowed, the
            // 31st message removes entry 0 and leaves 30.
            if (m_dbWorldChatList.Count > m_maxChatItem)
            {
                m_dbWorldChatList.RemoveAt(0);
            }

            KMsg _kMsg = new KMsg("UpdateWorldChatContent");
            _kMsg.Emit(-1, true);
        }
    }

    /// <summary>
    /// Per-frame timers: VIP expiry, relocking of time-limited units, leaderboard refresh, task
    /// expiry, the arena countdown while the arena is inactive, and the legion's own update.
    /// </summary>
    void Update()
    {
        // m_vipTimer is advanced only while a VIP level is held.
        if (m_vipLevel > 0 && m_vipTimer.Update())
        {
            this.m_vipLevel = 0;

            KMsg _kMsg = new KMsg("VipExpires");
            _kMsg.Emit(-1, true);
        }

        foreach (KeyValuePair<string, KDBUnit> pair in m_mapUnitName)
        {
            KDBUnit _unit = pair.Value;

            // Only units unlocked by time are ticked; when their timer fires, they return to
            // eLock.
            if (_unit.m_eLockType == KDBUnit.ELockType.eUnlockByTime && _unit.m_unlockTimer.Update())
            {
                _unit.m_eLockType = KDBUnit.ELockType.eLock;
            }
        }

        if (m_refreshLeaderboardTimer.Update())
        {
            m_downLoadLeaderboard = false;
        }

        for (int i = 0; i != m_taskList.Count; ++i)
        {
            // An active task whose timer runs out is disabled, and the task panel gets one refresh
            // message per such task.
            if( m_taskList[i].m_eState == KDBTask.EState.eActive && m_taskList[i].m_remainingTimer.Update() )
            {
                m_taskList[i].m_eState = KDBTask.EState.eDisable;
                KMsg _msg = new KMsg("UpdateTaskPanel");
                _msg.Emit(-1, true);
            }
        }

        if (false == this.m_isActiveArena)
        {
            this.m_arenaActiveTimer.Update();
        }

        if (null != m_myLegion)
        {
            m_myLegion.Update();
        }
    }

    /// <summary>
    /// On web players the database lives in a memory stream, so the schema and defaults are rebuilt
    /// every run and nothing is kept on disk. Elsewhere the file sits in persistentDataPath with a
    /// platform suffix. An existing file only reloads the server list; a missing one is opened and
    /// then given its schema and defaults.
    /// </summary>
    private void ReadUserInfo()
    {
        m_dbUserCfg = new SQLiteDB();

        if (Application.isWebPlayer)
        {
            MemoryStream _memStream = new MemoryStream();
            m_dbUserCfg.OpenStream("MemUserCfg4", _memStream);

            InitUserInfoDB();
        }
        else
        {
            string _dbPath = Application.persistentDataPath + "/UserCfg4" +
                KGameManager.Get().m_platform.m_userCfgSuffix;

            if (true == File.Exists(_dbPath))
            {
                m_dbUserCfg.Open(_dbPath);

                ReadServerList();
            }
            else
            {
                m_dbUserCfg.Open(_dbPath);
                InitUserInfoDB();
            }
        }
    }

    private void InitUserInfoDB()
    {
        // Config is meant to hold a single row: every Config setter runs UPDATE without WHERE, and
        // every getter reads only the first row.
        string _strQry = "CREATE TABLE \"Config\" (\"LastSelectServer\"  INTEGER NOT NULL DEFAULT 0, \"ServerListVer\"  INTEGER, \"LastLoginGUID\"  TEXT, \"Resolution\"  TEXT, \"Language\"  TEXT, \"UIIScale\"  REAL, \"BackgroundMusicVolume\"  REAL,\"SoundEffectVolume\"  REAL,\"SliderH\"  REAL,\"SliderV\"  REAL,\"IsDoubleTouch\"  INTEGER,PRIMARY KEY (\"LastSelectServer\" ASC));";
        this.OnTableCmd(m_dbUserCfg, _strQry);

        // Values follow the column order: LastSelectServer 0, ServerListVer 0, and empty
        // LastLoginGUID, Resolution and Language. UI scale, both volumes and both sliders get 1.0,
        // and IsDoubleTouch gets 0. So GetResolution returns an empty string on a new database,
        // not its 1024x768 fallback.
        _strQry = "INSERT INTO Config VALUES('0', '0', '', '', '', '1.0', '1.0', '1.0', '1.0', '1.0', '0');";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Step();
        _query.Release();

        // UserInfo rows are keyed by the server and the account joined as server#guid.
        _strQry = "CREATE TABLE \"UserInfo\" (\"GUID_IP\"  TEXT NOT NULL,\"Name\"  TEXT,\"Password\"  TEXT,\"HasName\"  INTEGER NOT NULL DEFAULT 0,\"OfflineExp\"  INTEGER NOT NULL DEFAULT 0,PRIMARY KEY (\"GUID_IP\" ASC));";
        this.OnTableCmd(m_dbUserCfg, _strQry);

        // WriteUserMailInfo reinserts the mail on every save, so AUTOINCREMENT gives each message
        // a new MailID each time. MailAttachment rows point back through MailID.
        _strQry = "CREATE TABLE \"Mail\" (\"MailID\"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,\"Guid_IP\"  TEXT,\"MsgType\"  TEXT,\"Sender\"  TEXT,\"SendDate\"  TEXT,\"Message\"  TEXT,\"IsRead\"  INTEGER);";
        this.OnTableCmd(m_dbUserCfg, _strQry);

        _strQry = "CREATE TABLE \"MailAttachment\" (\"MailAttachmentID\"  INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,\"MailID\"  INTEGER, \"Guid_IP\"  TEXT, \"AttachmentType\"  TEXT,\"AmmoName\"  TEXT,\"Desc\"  TEXT,\"Count\"  INTEGER);";
        this.OnTableCmd(m_dbUserCfg, _strQry);

        _strQry = "CREATE TABLE \"ServerList\" (\"ServerName\"  TEXT NOT NULL,\"IP\"  TEXT NOT NULL,\"Port\"  TEXT NOT NULL,\"Status\"  TEXT NOT NULL,PRIMARY KEY (\"ServerName\"));";
        this.OnTableCmd(m_dbUserCfg, _strQry);

        // 默认添加一个服务器
        KDBServerItem _serverItem = new KDBServerItem();
        // A new database starts with one server entry that uses the platform's default address and
        // port.
        _serverItem.m_name = "A";
        _serverItem.m_ip = KGameManager.Get().m_platform.m_defaultIP;
        _serverItem.m_port = KGameManager.Get().m_platform.m_defaultPort;
        _serverItem.m_status = "0";

        this.m_dbServerList.Clear();
        this.m_dbServerList.Add(_serverItem);

        // Add Debug Item
        if (KPlatform.EPlatform.ePlatformRelease == KGameManager.Get().m_platform.m_ePlatform)
        {
            // On the release platform, four further fixed entries follow the default one.
            _serverItem = new KDBServerItem();
            _serverItem.m_name = "EN";
            _serverItem.m_ip = "203.0.113.10";
            _serverItem.m_port = "12807";
            _serverItem.m_status = "0";
            this.m_dbServerList.Add(_serverItem);

            _serverItem = new KDBServerItem();
            _serverItem.m_name = "UC";
            _serverItem.m_ip = "203.0.113.11";
            _serverItem.m_port = "12807";
            _serverItem.m_status = "0";
            this.m_dbServerList.Add(_serverItem);

            _serverItem = new KDBServerItem();
            _serverItem.m_name = "ShenZhen DianXin";
            _serverItem.m_ip = "203.0.113.12";
            _serverItem.m_port = "12807";
            _serverItem.m_status = "0";
            this.m_dbServerList.Add(_serverItem);

            _serverItem = new KDBServerItem();
            _serverItem.m_name = "ChongQing YiDong";
            _serverItem.m_ip = "203.0.113.13";
            _serverItem.m_port = "12807";
            _serverItem.m_status = "0";
            this.m_dbServerList.Add(_serverItem);
        }

        // Raises m_needUpdateServerList, then WriteServerList replaces the ServerList table with
        // m_dbServerList.
        this.m_needUpdateServerList = true;
        this.WriteServerList();
    }

    /// <summary>
    /// Runs a statement that returns no rows: one Step, then Release.
    /// </summary>
    public void OnTableCmd(SQLiteDB _db, string _createTable)
    {
        SQLiteQuery _query = new SQLiteQuery(_db, _createTable);
        _query.Step();
        _query.Release();
    }

    /// <summary>
    /// Replaces m_dbServerList with every ServerList row, in the order the query returns them.
    /// </summary>
    public void ReadServerList()
    {
        string _strQry = "SELECT * FROM ServerList";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        this.m_dbServerList.Clear();
        while (_query.Step())
        {
            KDBServerItem _item = new KDBServerItem();
            _item.m_name = _query.GetString("ServerName");
            _item.m_ip = _query.GetString("IP");
            _item.m_port = _query.GetString("Port");
            _item.m_status = _query.GetString("Status");
            this.m_dbServerList.Add(_item);
        }
        _query.Release();
    }

    /// <summary>
    /// Drops and recreates the table, then inserts each item with bound parameters. Two items with
    /// the same name conflict with the ServerName primary key.
    /// </summary>
    public void WriteServerList()
    {
        string _strQry = "DROP TABLE IF EXISTS \"main\".\"ServerList\";";
        this.OnTableCmd(m_dbUserCfg, _strQry);

        _strQry = "CREATE TABLE \"ServerList\" (\"ServerName\"  TEXT NOT NULL,\"IP\"  TEXT NOT NULL,\"Port\"  TEXT NOT NULL,\"Status\"  TEXT NOT NULL,PRIMARY KEY (\"ServerName\"));";
        this.OnTableCmd(m_dbUserCfg, _strQry);

        for (int i = 0; i != this.m_dbServerList.Count; ++i)
        {
            _strQry = "INSERT INTO ServerList VALUES(?, ?, ?, ?)";
            SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
            _query.Bind(this.m_dbServerList[i].m_name);
            _query.Bind(this.m_dbServerList[i].m_ip);
            _query.Bind(this.m_dbServerList[i].m_port);
            _query.Bind(this.m_dbServerList[i].m_status);
            _query.Step();
            _query.Release();
        }
    }

    public void SetLastLoginGUID(string _guid)
    {
        string _strQry = "UPDATE Config SET LastLoginGUID = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_guid);
        _query.Step();
        _query.Release();
    }

    /// <summary>
    /// Reads the first Config row and returns the default below when there is none; the other
    /// Config getters follow the same pattern.
    /// </summary>
    public string GettLastLoginGUID()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        string _asset = string.Empty;
        if (_query.Step())
        {
            _asset = _query.GetString("LastLoginGUID");
        }

        _query.Release();
        return _asset;
    }

    public void SetLastSelectServer(int _severIdx)
    {
        string _strQry = "UPDATE Config SET LastSelectServer = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_severIdx);
        _query.Step();
        _query.Release();
    }

    public int GetLastSelectServer()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        int _asset = 0;
        if (_query.Step())
        {
            _asset = _query.GetInteger("LastSelectServer");
        }

        _query.Release();
        return _asset;
    }

    public void SetServerListVer(int _serverListVer)
    {
        string _strQry = "UPDATE Config SET ServerListVer = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_serverListVer);
        _query.Step();
        _query.Release();
    }

    public int GetServerListVer()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        int _asset = 0;
        if (_query.Step())
        {
            _asset = _query.GetInteger("ServerListVer");
        }

        _query.Release();
        return _asset;
    }

    public void SetResolution(string _reslution)
    {
        string _strQry = "UPDATE Config SET Resolution = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_reslution);
        _query.Step();
        _query.Release();
    }

    public string GetResolution()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        // Used only when Config has no row.
        string _asset = "1024x768";
        if (_query.Step())
        {
            _asset = _query.GetString("Resolution");
        }

        _query.Release();
        return _asset;
    }

    public void SetLanguage(string _langID)
    {
        string _strQry = "UPDATE Config SET Language = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_langID);
        _query.Step();
        _query.Release();
    }

    public string GetLanguage()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        string _asset = string.Empty;
        if (_query.Step())
        {
            _asset = _query.GetString("Language");
        }

        _query.Release();
        return _asset;
    }

    /// <summary>
    /// Floats are stored as REAL through a double bind and read back with GetDouble, cast to float.
    /// </summary>
    public void SetBackgroundMusicVolume(float _value)
    {
        string _strQry = "UPDATE Config SET BackgroundMusicVolume = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind((double)_value);
        _query.Step();
        _query.Release();
    }

    public float GetBackgroundMusicVolume()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        float _asset = 1f;
        if (_query.Step())
        {
            _asset = (float)_query.GetDouble("BackgroundMusicVolume");
        }

        _query.Release();
        return _asset;
    }

    public void SetSoundEffectVolume(float _value)
    {
        string _strQry = "UPDATE Config SET SoundEffectVolume = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind((double)_value);
        _query.Step();
        _query.Release();
    }

    public float GetSoundEffectVolume()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        float _asset = 1f;
        if (_query.Step())
        {
            _asset = (float)_query.GetDouble("SoundEffectVolume");
        }

        _query.Release();
        return _asset;
    }

    public void SetSliderH(float _value)
    {
        string _strQry = "UPDATE Config SET SliderH = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind((double)_value);
        _query.Step();
        _query.Release();
    }

    public float GetSliderH()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        float _asset = 1f;
        if (_query.Step())
        {
            _asset = (float)_query.GetDouble("SliderH");
        }

        _query.Release();
        return _asset;
    }

    public void SetSliderV(float _value)
    {
        string _strQry = "UPDATE Config SET SliderV = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind((double)_value);
        _query.Step();
        _query.Release();
    }

    public float GetSliderV()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        float _asset = 1f;
        if (_query.Step())
        {
            _asset = (float)_query.GetDouble("SliderV");
        }

        _query.Release();
        return _asset;
    }

    /// <summary>
    /// Stored as INTEGER 1 or 0; GetDoubleTouch treats any nonzero value as true.
    /// </summary>
    public void SetDoubleTouch(bool _isDoubleTouch)
    {
        int _state = 0;
        if (_isDoubleTouch)
        {
            _state = 1;
        }

        string _strQry = "UPDATE Config SET IsDoubleTouch = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_state);
        _query.Step();
        _query.Release();
    }

    public bool GetDoubleTouch()
    {
        string _strQry = "SELECT * FROM Config";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        bool _asset = false;
        if (_query.Step())
        {
            int _state = _query.GetInteger("IsDoubleTouch");
            if (_state != 0)
            {
                _asset = true;
            }
        }

        _query.Release();
        return _asset;
    }

    /// <summary>
    /// Looks for the row keyed server#guid and checks only whether it exists.
    /// </summary>
    public bool FindUserConfigItem(string _serverIP, string _guid)
    {
        string _strQry = "SELECT * FROM UserInfo where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_serverIP + "#" + _guid);

        bool _asset = false;
        if (_query.Step())
        {
            _asset = true;
        }

        _query.Release();
        return _asset;
    }

    /// <summary>
    /// Inserts a new row with the localized new-user name, an empty password, HasName 0 and
    /// OfflineExp 0.
    /// </summary>
    private void CreateUserConfigItem(string _serverIP, string _guid)
    {
        string _info = _serverIP + "#" + _guid;
        string _name = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_NewUser);
        string _pass = string.Empty;
        int _hasName = 0;
        int _offlineExp = 0;

        string _strQry = "INSERT INTO UserInfo VALUES(?, ?, ?, ?, ?)";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_info);
        _query.Bind(_name);
        _query.Bind(_pass);
        _query.Bind(_hasName);
        _query.Bind(_offlineExp);
        _query.Step();
        _query.Release();
    }

    /// <summary>
    /// Every UserInfo getter and setter calls this first. Even reading an unknown account inserts
    /// its default row, and the getter then returns those defaults.
    /// </summary>
    private void CheckExistAndCreate(string _serverIP, string _guid)
    {
        // 不存在则创建
        if (false == this.FindUserConfigItem(_serverIP, _guid))
        {
            this.CreateUserConfigItem(_serverIP, _guid);
        }
    }

    public void SetUserConfigName(string _serverIP, string _guid, string _name)
    {
        this.CheckExistAndCreate(_serverIP, _guid);

        string _strQry = "UPDATE UserInfo SET Name = ? where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        _query.Bind(_name);
        _query.Bind(_serverIP + "#" + _guid);

        _query.Step();
        _query.Release();
    }

    /// <summary>
    /// An account seen for the first time returns the localized new-user name.
    /// </summary>
    public string GetUserConfigName(string _serverIP, string _guid)
    {
        this.CheckExistAndCreate(_serverIP, _guid);

        string _strQry = "SELECT Name FROM UserInfo where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        _query.Bind(_serverIP + "#" + _guid);

        string _asset = string.Empty;
        if (_query.Step())
        {
            _asset = _query.GetString("Name");
        }

        _query.Release();
        return _asset;
    }

    public void SetUserConfigPassword(string _serverIP, string _guid, string _password)
    {
        this.CheckExistAndCreate(_serverIP, _guid);

        string _strQry = "UPDATE UserInfo SET Password = ? where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        _query.Bind(_password);
        _query.Bind(_serverIP + "#" + _guid);

        _query.Step();
        _query.Release();
    }

    public string GetUserConfigPassword(string _serverIP, string _guid)
    {
        this.CheckExistAndCreate(_serverIP, _guid);

        string _strQry = "SELECT Password FROM UserInfo where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        _query.Bind(_serverIP + "#" + _guid);

        string _asset = string.Empty;
        if (_query.Step())
        {
            _asset = _query.GetString("Password");
        }

        _query.Release();
        return _asset;
    }

    public void SetUserConfigHasName(string _serverIP, string _guid, bool _hasName)
    {
        this.CheckExistAndCreate(_serverIP, _guid);

        int _hasUserName = 0;
        if (_hasName)
        {
            _hasUserName = 1;
        }

        string _strQry = "UPDATE UserInfo SET HasName = ?  where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        _query.Bind(_hasUserName);
        _query.Bind(_serverIP + "#" + _guid);

        _query.Step();
        _query.Release();
    }

    /// <summary>
    /// HasName is stored as 0 or 1; any nonzero value reads as true.
    /// </summary>
    public bool GetUserConfigHasName(string _serverIP, string _guid)
    {
        this.CheckExistAndCreate(_serverIP, _guid);

        string _strQry = "SELECT HasName FROM UserInfo where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        _query.Bind(_serverIP + "#" + _guid);

        bool _asset = false;
        if (_query.Step())
        {
            int _hasName = _query.GetInteger("HasName");

            if (_hasName != 0)
            {
                _asset = true;
            }
        }

        _query.Release();
        return _asset;
    }

    public void SetUserConfigOfflineExp(string _serverIP, string _guid, int _offlineExp)
    {
        this.CheckExistAndCreate(_serverIP, _guid);

        string _strQry = "UPDATE UserInfo SET OfflineExp = ? where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        _query.Bind(_offlineExp);
        _query.Bind(_serverIP + "#" + _guid);

        _query.Step();
        _query.Release();
    }

    // 玩家未领取的离线经验值
    public int GetUserConfigOfflineExp(string _serverIP, string _guid)
    {
        // Returns 0 for a new account, because its row is created with OfflineExp 0.
        this.CheckExistAndCreate(_serverIP, _guid);

        string _strQry = "SELECT OfflineExp FROM UserInfo where GUID_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);

        _query.Bind(_serverIP + "#" + _guid);

        int _asset = 0;
        if (_query.Step())
        {
            _asset = _query.GetInteger("OfflineExp");
        }

        _query.Release();
        return _asset;
    }

    /// <summary>
    /// Returns the distinct names of rows with HasName = 1 across all servers; rows that still have
    /// HasName 0 are left out.
    /// </summary>
    public List<string> ReadUserList()
    {
        // User List
        // Add Name If Has Name
        List<string> _userNameList = new List<string>();
        string _strQry = "SELECT DISTINCT Name FROM UserInfo WHERE HasName = 1;";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        while (_query.Step())
        {
            _userNameList.Add(_query.GetString("Name"));
        }

        _query.Release();

        return _userNameList;
    }

    /// <summary>
    /// Loads this account's mail for the current server into m_dbMsgList, with each message's
    /// attachments. The list is not cleared first, so calling it twice without Clear duplicates the
    /// messages.
    /// </summary>
    public void ReadUserMailInfo()
    {
        string _guid_IP = KGameManager.Get().m_curSelectServer + "#" + this.m_userID;

        string _strQry = "SELECT * FROM Mail WHERE Guid_IP = ?";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_guid_IP);

        while (_query.Step())
        {
            KDBMsg _dbMsg = new KDBMsg();
            _dbMsg.m_msgType = _query.GetString("MsgType");
            _dbMsg.m_sender = _query.GetString("Sender");
            _dbMsg.m_sendDate = _query.GetString("SendDate");
            _dbMsg.m_message = _query.GetString("Message");
            int _isRead = _query.GetInteger("IsRead");
            if (_isRead == 0)
            {
                _dbMsg.m_isRead = false;
            }
            else
            {
                _dbMsg.m_isRead = true;
            }

            // Attachments are fetched per mail by MailID through a second query while the outer
            // query is still stepping.
            int _mailID = _query.GetInteger("MailID");

            _strQry = "SELECT * FROM MailAttachment WHERE MailID = ?;";
            SQLiteQuery _query2 = new SQLiteQuery(m_dbUserCfg, _strQry);
            _query2.Bind(_mailID);
            while (_query2.Step())
            {
                KDBAttachment _attachment = new KDBAttachment();
                _attachment.m_attachmentType = _query2.GetString("AttachmentType");
                _attachment.m_ammoName = _query2.GetString("AmmoName");
                _attachment.m_desc = _query2.GetString("Desc");
                _attachment.m_count = _query2.GetInteger("Count");

                _dbMsg.m_dbAttachmentList.Add(_attachment);
            }
            _query2.Release();

            this.m_dbMsgList.Add(_dbMsg);
        }

        _query.Release();
    }

    /// <summary>
    /// Deletes this account's Mail and MailAttachment rows, then inserts m_dbMsgList again; an
    /// empty list leaves no stored mail.
    /// </summary>
    public void WriteUserMailInfo()
    {
        // Clear and re-write
        string _guid_IP = KGameManager.Get().m_curSelectServer + "#" + this.m_userID;

        string _strQry = "DELETE FROM Mail WHERE Guid_IP = ?;";
        SQLiteQuery _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_guid_IP);
        _query.Step();
        _query.Release();

        _strQry = "DELETE FROM MailAttachment WHERE Guid_IP = ?;";
        _query = new SQLiteQuery(m_dbUserCfg, _strQry);
        _query.Bind(_guid_IP);
        _query.Step();
        _query.Release();

        foreach (KDBMsg _dbMsg in this.m_dbMsgList)
        {
            int _isRead = 0;
            if (_dbMsg.m_isRead)
            {
                _isRead = 1;
            }

            _strQry = "INSERT INTO Mail(Guid_IP, MsgType, Sender, SendDate, Message, IsRead) VALUES(?, ?, ?, ?, ?, ?)";
            _query = new SQLiteQuery(m_dbUserCfg, _strQry);
            _query.Bind(_guid_IP);
            _query.Bind(_dbMsg.m_msgType);
            _query.Bind(_dbMsg.m_sender);
            _query.Bind(_dbMsg.m_sendDate);
            _query.Bind(_dbMsg.m_message);
            _query.Bind(_isRead);
            _query.Step();
            _query.Release();

            // Read right after the Mail insert and before any attachment insert, so it is the new
            // mail's ID. Moving it below the attachment loop would pick up an attachment row's ID
            // instead.
            int _mailID = (int)this.m_dbUserCfg.LastInsertRowId();

            for (int i = 0; i != _dbMsg.m_dbAttachmentList.Count; ++i )
            {
                KDBAttachment _attachment = _dbMsg.m_dbAttachmentList[i];
                _strQry = "INSERT INTO MailAttachment(MailID, Guid_IP, AttachmentType, AmmoName, Desc, Count) VALUES(?, ?, ?, ?, ?, ?)";
                _query = new SQLiteQuery(m_dbUserCfg, _strQry);
                _query.Bind(_mailID);
                _query.Bind(_guid_IP);
                _query.Bind(_attachment.m_attachmentType);
                _query.Bind(_attachment.m_ammoName);
                _query.Bind(_attachment.m_desc);
                _query.Bind(_attachment.m_count);
                _query.Step();
                _query.Release();
            }
        }
    }

    /// <summary>
    /// Builds an offline session from m_dbOffline after Clear. Technologies, ranks and ammo come
    /// from the offline lists, with costs zeroed and percentage bonuses scaled by
    /// m_percentScaleCoef. InitUserInfo(true) then builds the units, all unlocked. Ranks and ammo
    /// must be filled before that call, since it looks up ranks by level and ammo by name.
    /// </summary>
    public void OnOfflineLogin()
    {
        Clear();

        foreach (KDBTechOffline _techOff in this.m_dbOffline.m_dbTechList)
        {
            KDBTechnology _dbTech = new KDBTechnology();
            _dbTech.m_techID = _techOff.m_techID;
            _dbTech.m_techTypeID = string.Empty;
            _dbTech.m_techName = _techOff.m_techName;
            _dbTech.m_requireLevel = _techOff.m_requireLevel;
            _dbTech.m_costOre = 0;
            _dbTech.m_costPower = 0;
            _dbTech.m_costTime = 0;
            _dbTech.m_eResearchState = KDBTechnology.EResearchState.eUnResearch;
            _dbTech.m_bonusArmor = _techOff.m_bonusArmor * m_percentScaleCoef;
            _dbTech.m_bonusSpeed = _techOff.m_bonusSpeed * m_percentScaleCoef;
            _dbTech.m_bonusReloadSpeed = _techOff.m_bonusReloadSpeed * m_percentScaleCoef;
            _dbTech.m_bonusHitRate = _techOff.m_bonusHitRate * m_percentScaleCoef;
            _dbTech.m_bonusDetectRange = _techOff.m_bonusDetectRange * m_percentScaleCoef;
            _dbTech.m_mountLaserSightCpt = _techOff.m_mountLaserSightCpt;
            _dbTech.m_mountLaserInterceptor = _techOff.m_mountLaserInterceptor;
            _dbTech.m_mountPlasmaStealthCpt = _techOff.m_mountPlasmaStealthCpt;

            this.m_mapTech.Add(_dbTech.m_techName, _dbTech);
            this.m_mapTechID.Add(_dbTech.m_techID, _dbTech);
        }

        foreach (KDBRankOffline _rankOff in this.m_dbOffline.m_dbRankList)
        {
            KDBRank _dbRank = new KDBRank();
            _dbRank.m_rankID = _rankOff.m_rankID;
            _dbRank.m_rankLevel = _rankOff.m_rankLevel;
            _dbRank.m_nextRankID = string.Empty;
            _dbRank.m_rankName = _rankOff.m_rankName;
            _dbRank.m_availableSlotNum = 0;
            // All required exp is 0 here, so GetRankByExp returns the last rank it enumerates for
            // any non-negative exp.
            _dbRank.m_requireExp = 0;
            _dbRank.m_bonusHitRate = _rankOff.m_bonusHitRate * m_percentScaleCoef;
            _dbRank.m_bonusReloadSpeed = _rankOff.m_bonusReloadSpeed * m_percentScaleCoef;
            _dbRank.m_bonusDetectRange = _rankOff.m_bonusDetectRange * m_percentScaleCoef;
            _dbRank.m_bonusRepairSpd = _rankOff.m_bonusRepairSpd * m_percentScaleCoef;
            _dbRank.m_bonusOre = 0;

            this.m_mapRank.Add(_dbRank.m_rankName, _dbRank);
            this.m_mapRankLevel.Add(_dbRank.m_rankLevel, _dbRank);
        }

        foreach (KDBAmmoOffline _ammoOff in this.m_dbOffline.m_dbAmmoList)
        {
            KDBAmmo _dbAmmo = new KDBAmmo();
            _dbAmmo.m_ammoID = _ammoOff.m_ammoID;
            _dbAmmo.m_ammoTypeID = _ammoOff.m_ammoTypeID;
            _dbAmmo.m_ammoName = _ammoOff.m_ammoName;
            _dbAmmo.m_damage = _ammoOff.m_damage;
            _dbAmmo.m_velSpd = 0.0f;
            _dbAmmo.m_rotSpd = 0.0f;
            _dbAmmo.m_costOre = 0;
            _dbAmmo.m_costPower = 0;
            _dbAmmo.m_costTime = 0;
            // Each offline ammo starts with 10000 rounds.
            _dbAmmo.m_quantity.EncryptVar = 10000;
            _dbAmmo.m_productRatio = 1;

            this.m_mapAmmo.Add(_dbAmmo.m_ammoName, _dbAmmo);
            this.m_mapAmmoID.Add(_dbAmmo.m_ammoID, _dbAmmo);
        }

        m_aiCnt = 6;
        m_maxPlayer = 12;
        m_gold.EncryptVar = 0;
        m_ore.EncryptVar = 0;
        m_headIconIdx = 1;

        InitUserInfo(true);
    }

    /// <summary>
    /// Sums m_amount over all cards of the level, while GetTacticalCardTypeNum counts the card
    /// types at that level. Two types holding 3 and 1 cards give 4 and 2.
    /// </summary>
    public int GetTacticalCardNum(int _level)
    {
        int _num = 0;
        foreach (KeyValuePair<string, KDBTacticalCard> _pair in this.m_mapDBTacCards)
        {
            if (_pair.Value.m_cardLevel == _level)
            {
                _num += _pair.Value.m_amount;
            }
        }
        return _num;
    }

    public int GetTacticalCardTypeNum(int _level)
    {
        int _num = 0;
        foreach (KeyValuePair<string, KDBTacticalCard> _pair in this.m_mapDBTacCards)
        {
            if (_pair.Value.m_cardLevel == _level)
            {
                ++_num;
            }
        }
        return _num;
    }

    /// <summary>
    /// Picks one card type of the given level uniformly. Random.Range with ints excludes the upper
    /// bound, so _rand lies in 0..typeNum-1. The walk counts only cards of that level, in
    /// dictionary order, until it reaches _rand. The chosen card's amount grows by one; with no
    /// card of that level, it returns null.
    /// </summary>
    public KDBTacticalCard SynthesisTacCard(int _synthesisLevel)
    {
        int _typeNum = GetTacticalCardTypeNum(_synthesisLevel);
        int _rand = UnityEngine.Random.Range(0, _typeNum);

        int _idx = 0;
        foreach (KeyValuePair<string, KDBTacticalCard> _pair in this.m_mapDBTacCards)
        {
            if (_pair.Value.m_cardLevel == _synthesisLevel)
            {
                if (_rand == _idx)
                {
                    _pair.Value.m_amount++;
                    return _pair.Value;
                }
                ++_idx;
            }
        }

        return null;
    }
}
