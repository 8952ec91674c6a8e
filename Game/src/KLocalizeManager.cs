/*
 * Reads every row of the Localize table from the LocalDB resource, an SQLite database, into a map
 * keyed by message ID. It serves Chinese or English text from that map according to the current
 * language. The instance stores itself in a static field during Awake, and the static helpers go
 * through that field, so Awake must run before they are called. EMsgID member names double as the
 * table keys, sprite names get a language suffix, and switching language also sets the font's
 * horizontal spacing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class KLocalizeManager : MonoBehaviour {

    /// <summary>
    /// eCN has the same value as eChinese, 0, so it is an alias and matches every eChinese
    /// comparison and switch case.
    /// </summary>
    public enum ELanguage { eChinese = 0, eEnglish, eCN = eChinese };
    /// <summary>
    /// Members are found in the table through ToString, so a member yields text only if the table
    /// has an ID spelled exactly like its name. Values count up from eInvalidID = 0, so inserting a
    /// member shifts the number of every later one.
    /// </summary>
    public enum EMsgID    {
        eInvalidID = 0,
        eConnectToServerFailed,
        eConnectionInterrupt,
        eServerBusy,
        eLoginFailed,
        eRequireNewVersion,
        eLostConnectToHostServer,
        eWaitForLogin,
        eWaitForLoadScene,
        eWaitForSyncNetworkData,
        eWaitForUpdateRoomInfo,
        eReadSystemMessageError,
        eWaitForOtherPlayerLoadScene,

        eStartRoomFailure,

        eSendRequestFriendOK,
        eExistFriend,
        eSendRequestFriendError,

        eNullUserName,
        eUserNameWithSpace,
        eSameUserName,
        eNullPassword,
        ePasswordRequire6Char,
        eInconsistentPassword,
        eUserNameAlreadyExist,
        eModifyUserNameOK,

        eNotEnoughOre,
        eNotEnoughGold,

	    ePurchaseAmmoOK,
        ePurchaseAmmoFailure,

        ePurchaseOreOK,
        ePurchaseOreFailure,
        ePurchasePowerOK,
        ePurchasePowerFailure,
        eNoLeaderboardRecord,
	
        ePurchaseExp2OK,
        ePurchaseExp2Failure,
    
        ePurchaseSpCardOK,
        ePurchaseSpCardFailure,

        eRank_PVT,
        eRank_PFC,
        eRank_CPL,

        eRank_SGT,
        eRank_SSG,
        eRank_SFC,
        eRank_MSG,
        eRank_1SG,
        eRank_SGM,
        eRank_CSM,
        eRank_SMA,

        eRank_2LT,
        eRank_1LT,
        eRank_CPT,
        eRank_MAJ,
        eRank_LTC,
        eRank_COL,
        eRank_BG,

        eRank_MG,
        eRank_LTG,
        eRank_GEN,
        eRank_GA,

        eTech_ESA,
        eTech_CA,
        eTech_DUA,
        eTech_EMRA,
        eTech_LI,
        eTech_AF,
        eTech_AS,
        eTech_AE,
        eTech_AL,
        eTech_MS,
        eTech_LS,
        eTech_AR,
        eTech_PS,

        eTech_APFSDS,
        eTech_AATM,
        eTech_AAAM,
        eTech_AAGM,
        eTech_ATG,
        eTech_ALC,
        eTech_AEC,
        eTech_ATBM,

        eAmmo_AP12_7,
        eAmmo_AP25,
        eAmmo_AP30,
        eAmmo_APFSDS120,
        eAmmo_APFSDS125,
        eAmmo_Spike,
        eAmmo_TOW,
        eAmmo_9K113,
        eAmmo_9K119,
        eAmmo_MRM_KE,
        eAmmo_9M311,
        eAmmo_TBM,
        eAmmo_AIM_9X,
        eAmmo_AGM_114,
        eAmmo_AGM_65,

        eAmmo_HEAT25,
        eAmmo_HEAT30,
        eAmmo_HEG60,
        eAmmo_Rocket70,
        eAmmo_HEAT105,
        eAmmo_HEAT120,
        eAmmo_HEAT125,
        eAmmo_HEG155,
        eAmmo_ATG155,
        eAmmo_HER227,
        eAmmo_ATR227,
        eAmmo_Laser100,
        eAmmo_Laser150,
        eAmmo_Laser200,
        eAmmo_EMC,
        eAmmo_C4,

        // GameState
        // #building
        eID_LightFactory,
        eID_MediumFactory,
        eID_HeavyFactory,
        eID_HelicopterFactory,
        eID_JetFactory,
        eID_DefenseCannon,
        eID_HQ,
        eID_PowerPlant,
        eID_Refinery,
        eID_AmmoLab,
        eID_PowerLab,
        eID_DefenseLab,
        eID_BattleLab,
        eID_APFactory,
        eID_HEFactory,
        eID_MissileFactory,
        eID_EnergyFactory,
        eID_OilWell,
        eID_Government,
        eID_Church,
        eID_WareHouse,
        eID_RocketBase,
        eID_ControlCenter,
        eID_RocketControlCenter,
        eID_OilDepot,
        eID_SuperMarket,
        eID_Store,
        eID_Hospital,
        eID_ScrapYards,
        eID_Teahouse,
        eID_GasStation,

        // #resource
        eID_Ore,
        eID_Power,
        eID_Gold,
        eID_SpCard,
        eID_Exp2,

        // #bunker
        eID_BadBoy,
        eID_SwordsMG,
        eID_SwordsMortar,

        //#stuff
        eID_AssultRobot,
        eID_Stryker,
        eID_Bmp2,
        eID_T90,
        eID_M1A1,
        eID_2S6M,
        eID_PLZ05,
        eID_M270,
        eID_Destroyer,
        eID_Raider,
        eID_MQ8B,
        eID_AH64D,
        eID_FatBird,
        eID_F22,
        eID_AC130,
        eID_Cannon,
        eID_FieldHQ,

        eDesc_Idle,
        eDesc_UnderConstruction,
        eDesc_Upgrading,
        eDesc_Producing,        
        eDesc_Researching,
        eDesc_Empty,
        eDesc_None,
        eDesc_Install,

        eDesc_HQInfo,
        eDesc_RefineryInfo,
        eDesc_PowerPlantInfo,       
        eDesc_DefenseLabInfo,
        eDesc_PowerLabInfo,       
        eDesc_BattleLabInfo,
        eDesc_AmmoLabInfo,
        eDesc_APFactoryInfo,
        eDesc_HEFactoryInfo,
        eDesc_MissileFactoryInfo,
        eDesc_EnergyFactoryInfo,

        eDesc_HitBonus,
        eDesc_KillBonus,
        eDesc_CaptureBonus,

        eDesc_ResourceIncome,       

        eDesc_OutOfAmmo,
        eDesc_ChangeWeapon,

        eDesc_ChangeTarget,
        eDesc_LockTarget,

        eDesc_LostTarget,
        eDesc_BeenDestroyTarget,

        eDesc_ResearchInAmmoLab,
        eDesc_ResearchInPowerLab,
        eDesc_ResearchInDefenseLab,
        eDesc_ResearchInBattleLab,

	    eDesc_AnonymousUser,
        eDesc_Myself,
        eDesc_NotEnoughPlayer,

        eDesc_HQUnderAttack,

        eDesc_NewUser,
         eDesc_Host,    

         eDesc_HitTheChatButton,

         eDesc_LotteryFree,
         eDesc_LotteryPay,

         eDesc_LotteryFailed,
         eDesc_NotEnough2000Ore,
         eDesc_Count,

         eDesc_GainFreeLotteryPerDay,

         eDesc_LotteryAgain,

         eDesc_Level,
         eDesc_Round,

         eDesc_NoNeedPurchase,

         eDesc_BuyUnitSucceed,
         eDesc_BuyUnitFailed,

         eDesc_QuestBuyUnit,

         eDesc_QuestModifyAccount,

         eDesc_NotEnough50GoldToRename,
         eDesc_NotEnough50GoldToBuySlot,

         eDesc_QuestBuySlot,

         eDesc_QuestSpCombat1,
         eDesc_QuestSpCombat2,
         eDesc_QuestUseSpCard1,
         eDesc_QuestUseSpCard2,
         eDesc_QuestNotEnoughSpCard,

         eDesc_Present,

         eDesc_Friend,
         eDesc_RequestFriend,
         eDesc_AI,
        eDesc_QuestDelFriend,
        eDesc_DelFriendSuccess,
        eDesc_DelFriendFailure,
        eDesc_terminateFriendWithYou,

        eDesc_RequireEngageCountForMP,
        eDesc_RequireEngageCountForArena,

        eDesc_FinishTask1,
        eDesc_FinishTask2,
        eDesc_RemainingTime,
        eDesc_CongratulationFinishTask,

        eDesc_Member,

        eDesc_NotEnoughGold,

        eDesc_NotEnoughDiamond,

        eDesc_BuyVIP1,
        eDesc_BuyVIP2,

        eDesc_Day,
        eDesc_Hour,
        eDesc_Min,
        eDesc_Sec,

        eDesc_CannotWorkUnderOfflineMode,
        eDesc_SubmitOfflineExp,
        eDesc_CannotMoveUnderAIProxy,
        
        eDesc_Version,

        eGameMode_MultiPlayerAgainst,
        eGameMode_FriendAgainst,
        eGameMode_FriendCooperate,
        eGameMode_FriendChallenge,

        eGameMode_AgainstMode,
        eGameMode_CooperationMode,
        eGameMode_ChallengeMode,

        eMap_SquareIsland,
        eMap_FishingIsland,
        eMap_RocketIsland,
        eMap_OilIsland,
        eMap_OverlordIsland,

        eCreateCorp_EmptyLegionName,
        eCreateCorp_ContainSpace,
        eCreateCorp_OK,
        eCreateCorp_AlreadyJoinLegion,
        eCreateCorp_ExistLegionName,
        eCreateCorp_Error,

        eIssueRecruitNotify_AtLeast1RecruitNum,
        eIssueRecruitNotify_ExistNotify,
        eIssueRecruitNotify_NotEnoughGold,
        eIssueRecruitNotify_Error,
        eIssueRecruitNotify_OK,

        eRequestJoinLegion_OK,
        eSubmitHireDecision_OK,
        eSubmitHireDecision_RecruitOver,
        eSubmitHireDecision_AlreadyJoinOtherCorp,

        eDeleteLegionRecruitNotifyQuest,


        // Military Post
        eMilitaryPost_Soldier,
        eMilitaryPost_Staff,
        eMilitaryPost_Commander,

        eRebelLegion,

        eWelcomeAssaultCorps,

        eDifficultyLevel_0,
        eDifficultyLevel_1,
        eDifficultyLevel_2,
        eDifficultyLevel_3,
    };

    /// <summary>
    /// Read by every lookup. It is set in the inspector and changed only by OnChangeLanguage.
    /// </summary>
    public ELanguage    m_eLanguage;
    /// <summary>
    /// Assigned in Awake; holds null until an instance has woken.
    /// </summary>
    public static KLocalizeManager  m_localizeMgr;
    public UIFont       m_font1;

    /// <summary>
    /// Language identifiers: OnChangeLanguage matches incoming IDs against them, and
    /// GetCurrentLanguage returns them.
    /// </summary>
    public string       m_langID_CN;
    public string       m_langID_EN;

    // <ID, LocalizeTxt>
    Dictionary< string , KLocalizeTxt > m_mapMsg = new Dictionary< string, KLocalizeTxt >();

    /// <summary>
    /// Returns the stored instance and creates nothing.
    /// </summary>
    public static KLocalizeManager Get() {
        return m_localizeMgr;
    }

    /// <summary>
    /// Registers the instance first, then loads the whole table once and applies the font spacing
    /// for the starting language.
    /// </summary>
    void Awake() {
        
        m_localizeMgr = this;

        //create database
        SQLiteDB db = new SQLiteDB();

        //load from resources
        TextAsset dbData = Resources.Load("LocalDB") as TextAsset;
        // The TextAsset's bytes are wrapped in a MemoryStream so that the database opens from
        // memory.
        MemoryStream stream = new MemoryStream(dbData.bytes);
        db.OpenStream("LocalDB", stream);

        //search
        var sql = "SELECT * FROM Localize";
        SQLiteQuery qr = new SQLiteQuery(db, sql);
        // Step moves to the next row on each call and returns false after the last one, so each
        // row becomes one map entry.
        while (qr.Step())
        {
            KLocalizeTxt kLocalizeTxt = new KLocalizeTxt();

            kLocalizeTxt.m_msgID    = qr.GetString("ID");
            kLocalizeTxt.m_chn      = qr.GetString("CHN");
            kLocalizeTxt.m_en       = qr.GetString("ENG");

            // Dictionary.Add throws on a duplicate ID, which ends Awake early, before the font
            // spacing below is set.
            m_mapMsg.Add(kLocalizeTxt.m_msgID, kLocalizeTxt);
        }

        // Chinese gets spacing 3 and English gets 0, the same values OnChangeLanguage uses; any
        // other value leaves the font as it is.
        if ( m_eLanguage == ELanguage.eChinese ) {
            m_font1.horizontalSpacing = 3;
        }
        if ( m_eLanguage == ELanguage.eEnglish ) {
            m_font1.horizontalSpacing = 0;
        }
    }

    /// <summary>
    /// An ID matching neither field changes nothing. The method touches only the language and the
    /// font, so components showing text pick up the change when they are re-enabled or when their
    /// UpdateLanguageUI is called.
    /// </summary>
    public static void OnChangeLanguage( string _langID ) {

        if ( _langID == m_localizeMgr.m_langID_CN ) {

            m_localizeMgr.m_eLanguage   = ELanguage.eChinese;
            m_localizeMgr.m_font1.horizontalSpacing = 3;
        }
        else if ( _langID == m_localizeMgr.m_langID_EN ) {

            m_localizeMgr.m_eLanguage   = ELanguage.eEnglish;
            m_localizeMgr.m_font1.horizontalSpacing = 0;
        }
    }

    /// <summary>
    /// Reverse of OnChangeLanguage: returns the ID field for the current language, or an empty
    /// string if the value is outside the two cases.
    /// </summary>
    public static string GetCurrentLanguage() {

        string langID = string.Empty;
        switch( m_localizeMgr.m_eLanguage ) {

        case ELanguage.eChinese:
            langID = m_localizeMgr.m_langID_CN;
            break;
        case ELanguage.eEnglish:
            langID = m_localizeMgr.m_langID_EN;
            break;
        }
        return langID;
    }


    /// <summary>
    /// The enum name is the key: EMsgID.eServerBusy looks up "eServerBusy". Any language other than
    /// Chinese gets the English text, and a missing key returns a fixed placeholder string instead
    /// of null.
    /// </summary>
    public static string GetLocalizeText(EMsgID _eMsgID) {

        KLocalizeManager local = Get();

        KLocalizeTxt kLocalizeTxt;
        if (local.m_mapMsg.TryGetValue(_eMsgID.ToString(), out kLocalizeTxt)) {
            if (local.m_eLanguage == KLocalizeManager.ELanguage.eChinese) {
                return kLocalizeTxt.m_chn;
            }
            else {
                return kLocalizeTxt.m_en;
            }    
        }
        return "Invalid message ID !!!";

    }

    /// <summary>
    /// Same lookup and fallback, with the key given as a string, so IDs that have no EMsgID member
    /// can still be used.
    /// </summary>
    public static string GetLocalizeText(string _msg) {

        KLocalizeManager local = Get();

        KLocalizeTxt kLocalizeTxt;
        if ( local.m_mapMsg.TryGetValue(_msg, out kLocalizeTxt) ) {
            if ( local.m_eLanguage == KLocalizeManager.ELanguage.eChinese ) {
                return kLocalizeTxt.m_chn;
            }
            else {
                return kLocalizeTxt.m_en;
            }
        }
        return "Invalid message ID !!!";
    }

    /// <summary>
    /// Dashes and dots become underscores to match the enum-style keys: "AIM-9X" looks up
    /// "eAmmo_AIM_9X", and "AP12.7" looks up "eAmmo_AP12_7".
    /// </summary>
    public static string GetLocalizeAmmoText(string _ammoName) {

        string ammoName = _ammoName;
        ammoName = ammoName.Replace('-', '_');
        ammoName = ammoName.Replace('.', '_');

        return GetLocalizeText("eAmmo_" + ammoName);
    }

    /// <summary>
    /// Adds a language suffix: "title" becomes "title_cn" in Chinese and "title_en" in English; any
    /// other language value returns the ID unchanged.
    /// </summary>
    public static string GetLocalizeSprite(string _spriteID) {

        string localSpriteName = _spriteID;
        switch( m_localizeMgr.m_eLanguage ) {

        case ELanguage.eChinese:

            localSpriteName += "_cn";
            break;

        case ELanguage.eEnglish:

            localSpriteName += "_en";
            break;
        }

        return localSpriteName;
    }
}
