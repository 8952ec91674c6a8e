/*
 * Acts as the persistent hub of the game: a single instance, reachable through the static Get and
 * the static panel accessors, survives scene loads and indexes the prefabs, sound libraries, GUI
 * prefabs and game states it finds on its children or in its inspector arrays during Awake. Name
 * lookups then go through these dictionaries, and state switches go through ChangeGameState, which
 * ends the active state before beginning the next. Each GUI panel is created lazily on first
 * request, parented under its configured transform, initialised once and cached in a private
 * field. Every static accessor reads m_self, so none of them may run before Awake has set it.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGameManager : MonoBehaviour
{
    /// <summary>
    /// Initialised first in Awake, before the user info and before everything else that Awake
    /// builds.
    /// </summary>
    public KPlatform m_platform;

    // Navigation flag of the player's direct move commands (KNavigationCpt.SetDestination).
    public static int s_unitNavNormalMode = (int)KWaypoint.EFlag.eCanOverride;

    /// <summary>
    /// Singleton reference set in Awake; a later instance waking would overwrite it, and every
    /// static member below dereferences it without a null check.
    /// </summary>
    private static KGameManager m_self;

    public Camera m_uiCam;

    public string m_curSelectServer;
    public int m_serverPort = 12809;

    public bool m_isNewUser = false;

    /// <summary>
    /// Overwritten in Awake by the first KNetworkService found on this object or its children, so
    /// any value set in the inspector is replaced, with null if none is found.
    /// </summary>
    public KNetworkService m_networkService;

    public KGameStatistic m_gameStatistic;

    // The relations between factions
    public KDiplomaticRelations[] m_diplomaticRelations;

    // For navigation on Hex map specifically
    public LayerMask m_navLayerMask;

    // The unit/structure hit test
    public LayerMask m_hitLayerMask;

    public int m_factionStartID = 8;

    public KPrefabLibrary m_ammoPrefabLibrary;

    // Most time-less prefabs will be stored here
    private Dictionary<string, KPrefabLibrary> m_mapPrefabLib = new Dictionary<string, KPrefabLibrary>();
    /// <summary>
    /// Flat index of every prefab of every library by GameObject name, so names must be unique
    /// across all libraries or Awake throws on the duplicate Add.
    /// </summary>
    private Dictionary<string, GameObject> m_mapPrefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Sound libraries keyed by their m_sndLibName; QuerySoundLibrary picks a random clip from the
    /// matching one.
    /// </summary>
    private Dictionary<string, KSoundLib> m_mapSoundLib = new Dictionary<string, KSoundLib>();

    /// <summary>
    /// Inspector list of states; Awake indexes each by its m_eGameState and calls InitState on it
    /// in list order.
    /// </summary>
    public KGameState[] m_gameStateList;
    /// <summary>
    /// One state per enum value; ChangeGameState reads it through the indexer, which throws for a
    /// value that was never registered.
    /// </summary>
    private Dictionary<KGameState.EGameState, KGameState> m_mapGameState = new Dictionary<KGameState.EGameState, KGameState>();
    /// <summary>
    /// Written by ChangeGameState just before each switch, so it holds the state that was active
    /// until the latest change.
    /// </summary>
    public KGameState m_lastGameState;
    /// <summary>
    /// Must reference a state before Awake runs, since Awake enables it and calls BeginState on it
    /// without a check; afterwards it is the state that the next ChangeGameState ends.
    /// </summary>
    public KGameState m_actGameState;

    public KLoginState m_loginState;
    public KEntryState m_entryState;
    public KCombatState m_combatState;
    public KConstructState m_constructState;

    /// <summary>
    /// ClearTutorialPanel removes the objects of destroyed tutorial panels from this list.
    /// </summary>
    public List<GameObject> m_sharedUIList = new List<GameObject>();

    /// <summary>
    /// GUI prefabs keyed by the name of their m_prefab GameObject; InstantiateUI accepts only these
    /// names.
    /// </summary>
    private Dictionary<string, KGuiPrefab> m_mapGuiPrefab = new Dictionary<string,KGuiPrefab>();

    /// <summary>
    /// Lazily created panel instances: each stays null until its Get accessor first runs, and
    /// ClearTutorialPanel resets the four tutorial ones to null so they are rebuilt on the next
    /// request.
    /// </summary>
    private KGuiStore m_guiStorePanel;
    private KGuiPlayerSetting m_guiPlayerSetting;
    private KGuiHelp m_guiHelpPanel;
    private KGuiMailPanel m_guiMailPanel;
    private KGuiUnitPurchasePanel m_guiUnitPurchasePanel;
    private KGuiTutorialPanel m_combatTutorialPanel;
    private KGuiTutorialPanel m_firstBattleTutorialPanel;
    private KGuiTutorialPanel m_constructTutorialPanel;
    private KGuiTutorialPanel m_entryTutorialPanel;
    private KGuiEquipmentPanel m_guiEquipmentPanel;
    private KGuiLeaderboardPanel m_guiLeaderboardPanel;
    private KGuiRelationPanel m_guiRelationPanel;
    private KGuiWorldChatPanel m_guiWorldChatPanel;
    private KGuiTaskPanel m_guiTaskPanel;
    private KGuiLotteryPanel m_guiLotteryPanel;
    private KGuiMultiPlayerPanel m_guiMultiPlayerPanel;
    private KGuiFriendCombatPanel m_guiFriendCombatPanel;
    private KGuiLegionPanel m_guiLegionPanel;
    private KGuiBuildingInfoPanel m_buildingInfoPanel;
    private KGuiBuildingUpgradePanel m_buildingUpgradePanel;
    private KGuiBuildingResearchPanel m_buildingResearchPanel;
    private KGuiBuildingProductionPanel m_buildingProductionPanel;
    private KGuiBuildingPanel m_buildingPanel;
    private KGuiCombatUser m_guiCombatUser;
    private KGuiStatementPanel m_guiStatementPanel;
    private KGuiRecordManager m_guiRecordManager;

    public KHitMarker m_hitMarker;

    public KDebugDetectTarget m_debugDetectTarget;

    /// <summary>
    /// Each entry pairs a prefab with the parent transform that its clones are attached to; Awake
    /// indexes the entries by prefab name.
    /// </summary>
    public KGuiPrefab[] m_guiPrefabList;

    public KHintService m_hintService;

    public Transform m_playerListTrans;

    public KDBUserInfo m_dbUserInfo;

    /// <summary>
    /// Returns the instance stored by Awake, or null if no KGameManager has woken yet.
    /// </summary>
    public static KGameManager Get()
    {
        return m_self;
    }

    /// <summary>
    /// Order matters: m_self is set first so that code called further down can already use Get, and
    /// the platform and user info are initialised before the lookup tables. The starting state
    /// begins only after every state has been registered and initialised, so its BeginState can use
    /// prefabs, sounds, GUI prefabs and other states.
    /// </summary>
    void Awake()
    {        
        m_self = this;
        m_platform.InitPlatform();

        m_dbUserInfo.InitDBUserInfo();

        // A target this high leaves the frame rate limited mainly by vSync or by the platform
        // rather than by this setting.
        Application.targetFrameRate = 1000;

        // Keeps this object and its children, including the libraries and states indexed here,
        // alive across scene loads.
        GameObject.DontDestroyOnLoad(gameObject);

        m_networkService = this.GetComponentInChildren<KNetworkService>();

        // GetComponentsInChildren also returns components on this object itself; each library name
        // becomes a key and must be unique, because Dictionary.Add throws on a repeated key.
        KPrefabLibrary[] libraryArray = this.GetComponentsInChildren<KPrefabLibrary>();
        foreach (KPrefabLibrary lib in libraryArray)
        {
            m_mapPrefabLib.Add(lib.m_prefabLibraryName, lib);

            foreach (GameObject prefab in lib.m_prefabs)
            {
                // A prefab name repeated within one library or across libraries throws here and
                // stops the rest of Awake.
                m_mapPrefabs.Add(prefab.name, prefab);
            }
        }
         
        KSoundLib[] libs = this.GetComponentsInChildren<KSoundLib>();
        foreach (KSoundLib lib in libs)
        {
            // Same uniqueness rule: two sound libraries sharing one m_sndLibName make Add throw.
            m_mapSoundLib.Add(lib.m_sndLibName, lib);
        }

        for (int i = 0; i != m_guiPrefabList.Length; i++)
        {
            // Keyed by the prefab's GameObject name, which is the string that InstantiateUI and
            // the panel accessors pass in.
            m_mapGuiPrefab.Add(m_guiPrefabList[i].m_prefab.name, m_guiPrefabList[i]);
        }

        for (int i = 0; i != m_gameStateList.Length; i++)
        {
            m_mapGameState.Add(m_gameStateList[i].m_eGameState, m_gameStateList[i]);

            // InitState runs right after its own state is registered, so a state whose InitState
            // looks up a later entry of the list will not find it in m_mapGameState yet.
            m_gameStateList[i].InitState();
        }

        // The starting state is whichever one the inspector assigned, not necessarily the first
        // entry of m_gameStateList.
        m_actGameState.enabled = true;
        m_actGameState.BeginState();
    }

    /// <summary>
    /// Returns a prefab picked by KPrefabLibrary.GetRandomPrefab from the named library, or null
    /// when no library has that name.
    /// </summary>
    public GameObject QueryPrefabLibrary(string _prefabLibraryName)
    {
        KPrefabLibrary lib = null;
        if (m_mapPrefabLib.TryGetValue(_prefabLibraryName, out lib) == false)
        {
            return null;
        }

        return lib.GetRandomPrefab();
    }

    /// <summary>
    /// Same lookup, but asks the library for the prefab at _idx; handling of an out-of-range index
    /// is left to GetSpecificPrefab.
    /// </summary>
    public GameObject QueryPrefabLibrary(string _prefabLibraryName, int _idx)
    {
        KPrefabLibrary lib = null;
        if (m_mapPrefabLib.TryGetValue(_prefabLibraryName, out lib) == false)
        {
            return null;
        }

        return lib.GetSpecificPrefab(_idx);
    }

    /// <summary>
    /// Looks a prefab up across all libraries by GameObject name; unlike the library queries, a
    /// miss logs a warning before returning null.
    /// </summary>
    public GameObject QueryPrefab(string _prefabName)
    {
        GameObject prefab = null;
        if (m_mapPrefabs.TryGetValue(_prefabName, out prefab) == false)
        {
            Debug.LogWarning("KGameManager() - QueryPrefab() - " + _prefabName + "  failure!!!");
            return null;
        }

        return prefab;
    }

    /// <summary>
    /// Returns a random clip from the named sound library, or null with no warning when the name is
    /// unknown.
    /// </summary>
    public AudioClip QuerySoundLibrary(string _sndLibName)
    {
        KSoundLib lib = null;
        if (m_mapSoundLib.TryGetValue(_sndLibName, out lib) == false)
        {
            return null;
        }

        return lib.GetRandomSound();
    }

    /// <summary>
    /// The target is looked up first, so an unknown enum value throws KeyNotFoundException before
    /// anything changes. Only then is the current state remembered as m_lastGameState, ended,
    /// replaced and begun. Passing the active state's own value ends and then restarts that same
    /// state, and also sets m_lastGameState to it.
    /// </summary>
    public void ChangeGameState(KGameState.EGameState _eGameState)
    {
        KGameState newState = m_mapGameState[_eGameState];
        m_lastGameState = m_actGameState;
        m_actGameState.EndState();
        m_actGameState = newState;
        m_actGameState.BeginState();
    }

    /// <summary>
    /// Clones a registered GUI prefab under its configured parent; an unknown name throws
    /// KeyNotFoundException from the dictionary indexer.
    /// </summary>
    private GameObject InstantiateUI(string _prefabName)
    {       
        KGuiPrefab ui = m_mapGuiPrefab[_prefabName];

        GameObject newObj = (GameObject)GameObject.Instantiate(ui.m_prefab);

        // Setting transform.parent keeps the clone's world position, so its local position,
        // rotation and scale shift; the three lines below restore the prefab's own local values
        // relative to the new parent.
        newObj.transform.parent = ui.m_parentTrans;

        newObj.transform.localPosition = ui.m_prefab.transform.localPosition;
        newObj.transform.localRotation = ui.m_prefab.transform.localRotation;
        newObj.transform.localScale = ui.m_prefab.transform.localScale;

        return newObj;
    }

    /// <summary>
    /// Maps a tutorial id to its lazily created panel. Comparisons are exact and case-sensitive,
    /// and any other id, including null, returns null without creating anything.
    /// </summary>
    public static KGuiTutorialPanel QueryGuiTutorialPanel(string _id)
    {
        if (_id == "CombatTutorial")
        {
            return GetGuiCombatTutorialPanel();
        }
        else if (_id == "FirstBattleTutorial"){
            return GetGuiFirstBattleTutorialPanel();
        }
        else if (_id == "ConstructTutorial")
        {
            return GetGuiConstructTutorialPanel();
        }
        else if (_id == "EntryTutorial")
        {
            return GetGuiEntryTutorialPanel();
        }

        return null;
    }

    /// <summary>
    /// Lazy pattern shared by every panel getter below: the first call clones the registered
    /// prefab, takes the component from the clone's root and runs InitPanel once, and later calls
    /// return the cached component. Unity's overloaded null comparison also treats a destroyed
    /// panel as null, so the next call rebuilds it. Example: calling this twice creates one
    /// CombatTutorialPanel and runs InitPanel once.
    /// </summary>
    public static KGuiTutorialPanel GetGuiCombatTutorialPanel()
    {
        if (m_self.m_combatTutorialPanel == null)
        {
            m_self.m_combatTutorialPanel = m_self.InstantiateUI("CombatTutorialPanel").GetComponent<KGuiTutorialPanel>();
            m_self.m_combatTutorialPanel.InitPanel();
        }

        return m_self.m_combatTutorialPanel;
    }

    /// <summary>
    /// Builds the FirstBattleTutorialPanel prefab on first use; it is cached apart from the combat
    /// tutorial even though both are KGuiTutorialPanel.
    /// </summary>
    public static KGuiTutorialPanel GetGuiFirstBattleTutorialPanel()
    {
        if (m_self.m_firstBattleTutorialPanel == null)
        {
            m_self.m_firstBattleTutorialPanel = m_self.InstantiateUI("FirstBattleTutorialPanel").GetComponent<KGuiTutorialPanel>();
            m_self.m_firstBattleTutorialPanel.InitPanel();
        }

        return m_self.m_firstBattleTutorialPanel;
    }

    /// <summary>
    /// Lazily builds ConstructTutorialPanel.
    /// </summary>
    public static KGuiTutorialPanel GetGuiConstructTutorialPanel()
    {
        if (m_self.m_constructTutorialPanel == null)
        {
            m_self.m_constructTutorialPanel = m_self.InstantiateUI("ConstructTutorialPanel").GetComponent<KGuiTutorialPanel>();
            m_self.m_constructTutorialPanel.InitPanel();
        }

        return m_self.m_constructTutorialPanel;
    }

    /// <summary>
    /// Lazily builds EntryTutorialPanel.
    /// </summary>
    public static KGuiTutorialPanel GetGuiEntryTutorialPanel()
    {
        if (m_self.m_entryTutorialPanel == null)
        {
            m_self.m_entryTutorialPanel = m_self.InstantiateUI("EntryTutorialPanel").GetComponent<KGuiTutorialPanel>();
            m_self.m_entryTutorialPanel.InitPanel();
        }

        return m_self.m_entryTutorialPanel;
    }

    /// <summary>
    /// Destroys whichever tutorial panels exist and nulls their fields so the getters build fresh
    /// copies next time; panels that were never created are skipped.
    /// </summary>
    public static void ClearTutorialPanel()
    {
        if (m_self.m_combatTutorialPanel != null)
        {
            GameObject.Destroy(m_self.m_combatTutorialPanel.gameObject);
            // Destroy is deferred to the end of the frame, so gameObject can still be read here
            // for the removal; List.Remove does nothing if the object was never added.
            m_self.m_sharedUIList.Remove(m_self.m_combatTutorialPanel.gameObject);
            m_self.m_combatTutorialPanel = null;
        }

        if (m_self.m_firstBattleTutorialPanel != null)
        {
            GameObject.Destroy(m_self.m_firstBattleTutorialPanel.gameObject);
            m_self.m_sharedUIList.Remove(m_self.m_firstBattleTutorialPanel.gameObject);
            m_self.m_firstBattleTutorialPanel = null;
        }

        if (m_self.m_constructTutorialPanel != null)
        {
            GameObject.Destroy(m_self.m_constructTutorialPanel.gameObject);
            m_self.m_sharedUIList.Remove(m_self.m_constructTutorialPanel.gameObject);
            m_self.m_constructTutorialPanel = null;
        }

        if (m_self.m_entryTutorialPanel != null)
        {
            GameObject.Destroy(m_self.m_entryTutorialPanel.gameObject);
            m_self.m_sharedUIList.Remove( m_self.m_entryTutorialPanel.gameObject );
            m_self.m_entryTutorialPanel = null;
        }
    }

    /// <summary>
    /// Builds the store panel from the prefab registered as 1StorePanel on first use.
    /// </summary>
    public static KGuiStore GetGuiStorePanel()
    {
        if (m_self.m_guiStorePanel == null)
        {
            m_self.m_guiStorePanel = m_self.InstantiateUI("1StorePanel").GetComponent<KGuiStore>();
            m_self.m_guiStorePanel.InitPanel();
        }

        return m_self.m_guiStorePanel;
    }

    /// <summary>
    /// Lazily builds the HelpPanel prefab.
    /// </summary>
    public static KGuiHelp GetGuiHelpPanel()
    {
        if (m_self.m_guiHelpPanel == null)
        {
            m_self.m_guiHelpPanel = m_self.InstantiateUI("HelpPanel").GetComponent<KGuiHelp>();
            m_self.m_guiHelpPanel.InitPanel();
        }

        return m_self.m_guiHelpPanel;
    }

    /// <summary>
    /// Show/hide rule shared by the Set methods below: showing creates the panel if needed and
    /// activates it, while hiding only deactivates a panel that already exists and never creates
    /// one just to hide it.
    /// </summary>
    public static void SetGuiHelpPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiHelpPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_guiHelpPanel == null)
            {
                return;
            }

            m_self.m_guiHelpPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds the MailPanel prefab.
    /// </summary>
    public static KGuiMailPanel GetGuiMailPanel()
    {
        if (m_self.m_guiMailPanel == null)
        {
            m_self.m_guiMailPanel = m_self.InstantiateUI("MailPanel").GetComponent<KGuiMailPanel>();
            m_self.m_guiMailPanel.InitPanel();
        }

        return m_self.m_guiMailPanel;
    }

    /// <summary>
    /// Instance wrapper that builds and initialises the mail panel ahead of time, without calling
    /// SetActive on it and without returning it.
    /// </summary>
    public void MakeGuiMailPanelAlive()
    {
        GetGuiMailPanel();
    }

    /// <summary>
    /// Same show/hide rule, applied to the mail panel.
    /// </summary>
    public static void SetGuiMailPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiMailPanel().gameObject.SetActive( true);
        }
        else
        {
            if (m_self.m_guiMailPanel == null)
            {
                return;
            }

            m_self.m_guiMailPanel.gameObject.SetActive( false ) ;
        }
    }

    /// <summary>
    /// Lazily builds UnitPurchasePanel; this class has no Set method for it, so showing and hiding
    /// are left to the caller.
    /// </summary>
    public static KGuiUnitPurchasePanel GetGuiUnitPurchasePanel()
    {
        if (m_self.m_guiUnitPurchasePanel == null)
        {
            m_self.m_guiUnitPurchasePanel = m_self.InstantiateUI("UnitPurchasePanel").GetComponent<KGuiUnitPurchasePanel>();
            m_self.m_guiUnitPurchasePanel.InitPanel();
        }

        return m_self.m_guiUnitPurchasePanel;
    }

    /// <summary>
    /// Lazily builds the PlayerSetting prefab; this class has no Set method for it either.
    /// </summary>
    public static KGuiPlayerSetting GetGuiPlayerSetting()
    {
        if (m_self.m_guiPlayerSetting == null)
        {
            m_self.m_guiPlayerSetting = m_self.InstantiateUI("PlayerSetting").GetComponent<KGuiPlayerSetting>();
            m_self.m_guiPlayerSetting.InitPanel();
        }

        return m_self.m_guiPlayerSetting;
    }

    /// <summary>
    /// Lazily builds the UI_Combat_User prefab.
    /// </summary>
    public static KGuiCombatUser GetGuiCombatUser()
    {
        if (m_self.m_guiCombatUser == null)
        {
            m_self.m_guiCombatUser = m_self.InstantiateUI("UI_Combat_User").GetComponent<KGuiCombatUser>();
            m_self.m_guiCombatUser.InitPanel();
        }

        return m_self.m_guiCombatUser;
    }

    /// <summary>
    /// Show/hide rule for the combat user UI.
    /// </summary>
    public static void SetGuiCombatUser(bool _enable)
    {
        if (_enable)
        {
            GetGuiCombatUser().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_guiCombatUser == null)
            {
                return;
            }

            m_self.m_guiCombatUser.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds the UI_Record prefab; this class only creates it and never toggles it.
    /// </summary>
    public static KGuiRecordManager GetGuiRecordManager()
    {
        if (m_self.m_guiRecordManager == null)
        {
            m_self.m_guiRecordManager = m_self.InstantiateUI("UI_Record").GetComponent<KGuiRecordManager>();
            m_self.m_guiRecordManager.InitPanel();
        }

        return m_self.m_guiRecordManager;
    }

    /// <summary>
    /// Lazily builds UI_StatementPanel.
    /// </summary>
    public static KGuiStatementPanel GetGuiStatementPanel()
    {
        if (m_self.m_guiStatementPanel == null)
        {
            m_self.m_guiStatementPanel = m_self.InstantiateUI("UI_StatementPanel").GetComponent<KGuiStatementPanel>();
            m_self.m_guiStatementPanel.InitPanel();
        }

        return m_self.m_guiStatementPanel;
    }

    /// <summary>
    /// Show/hide rule for the statement panel.
    /// </summary>
    public static void SetGuiStatementPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiStatementPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_guiStatementPanel == null)
            {
                return;
            }

            m_self.m_guiStatementPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds BuildingInfoPanel.
    /// </summary>
    public static KGuiBuildingInfoPanel GetGuiBuildingInfoPanel()
    {
        if (m_self.m_buildingInfoPanel == null)
        {
            m_self.m_buildingInfoPanel = m_self.InstantiateUI("BuildingInfoPanel").GetComponent<KGuiBuildingInfoPanel>();
            m_self.m_buildingInfoPanel.InitPanel();
        }

        return m_self.m_buildingInfoPanel;
    }

    /// <summary>
    /// Show/hide rule for the building info panel.
    /// </summary>
    public static void SetGuiBuildingInfoPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiBuildingInfoPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_buildingInfoPanel == null)
            {
                return;
            }

            m_self.m_buildingInfoPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds BuildingUpgradePanel.
    /// </summary>
    public static KGuiBuildingUpgradePanel GetGuiBuildingUpgradePanel()
    {
        if (m_self.m_buildingUpgradePanel == null)
        {
            m_self.m_buildingUpgradePanel = m_self.InstantiateUI("BuildingUpgradePanel").GetComponent<KGuiBuildingUpgradePanel>();
            m_self.m_buildingUpgradePanel.InitPanel();
        }

        return m_self.m_buildingUpgradePanel;
    }

    /// <summary>
    /// Show/hide rule for the building upgrade panel.
    /// </summary>
    public static void SetGuiBuildingUpgradePanel( bool _enable )
    {
        if (_enable)
        {
            GetGuiBuildingUpgradePanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_buildingUpgradePanel == null)
            {
                return;
            }

            m_self.m_buildingUpgradePanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds BuildingResearchPanel.
    /// </summary>
    public static KGuiBuildingResearchPanel GetGuiBuildingResearchPanel()
    {
        if (m_self.m_buildingResearchPanel == null)
        {
            m_self.m_buildingResearchPanel = m_self.InstantiateUI("BuildingResearchPanel").GetComponent<KGuiBuildingResearchPanel>();
            m_self.m_buildingResearchPanel.InitPanel();
        }

        return m_self.m_buildingResearchPanel;
    }

    /// <summary>
    /// Show/hide rule for the building research panel.
    /// </summary>
    public static void SetGuiBuildingResearchPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiBuildingResearchPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_buildingResearchPanel == null)
            {
                return;
            }

            m_self.m_buildingResearchPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds BuildingProductionPanel.
    /// </summary>
    public static KGuiBuildingProductionPanel GetGuiBuildingProductionPanel()
    {
        if (m_self.m_buildingProductionPanel == null)
        {
            m_self.m_buildingProductionPanel = m_self.InstantiateUI("BuildingProductionPanel").GetComponent<KGuiBuildingProductionPanel>();
            m_self.m_buildingProductionPanel.InitPanel();
        }

        return m_self.m_buildingProductionPanel;
    }

    /// <summary>
    /// Show/hide rule for the building production panel.
    /// </summary>
    public static void SetGuiBuildingProductionPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiBuildingProductionPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_buildingProductionPanel == null)
            {
                return;
            }

            m_self.m_buildingProductionPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds BuildingPanel.
    /// </summary>
    public static KGuiBuildingPanel GetGuiBuildingPanel()
    {
        if (m_self.m_buildingPanel == null)
        {
            m_self.m_buildingPanel = m_self.InstantiateUI("BuildingPanel").GetComponent<KGuiBuildingPanel>();
            m_self.m_buildingPanel.InitPanel();
        }

        return m_self.m_buildingPanel;
    }

    /// <summary>
    /// Show/hide rule for the building panel.
    /// </summary>
    public static void SetGuiBuildingPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiBuildingPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_buildingPanel == null)
            {
                return;
            }

            m_self.m_buildingPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds EquipmentPanel.
    /// </summary>
    public static KGuiEquipmentPanel GetGuiEquipmentPanel()
    {
        if (m_self.m_guiEquipmentPanel == null)
        {
            m_self.m_guiEquipmentPanel = m_self.InstantiateUI("EquipmentPanel").GetComponent<KGuiEquipmentPanel>();
            m_self.m_guiEquipmentPanel.InitPanel();
        }

        return m_self.m_guiEquipmentPanel;
    }

    /// <summary>
    /// Show/hide rule for the equipment panel.
    /// </summary>
    public static void SetGuiEquipmentPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiEquipmentPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_guiEquipmentPanel == null)
            {
                return;
            }

            m_self.m_guiEquipmentPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds the prefab registered as Leaderboard.
    /// </summary>
    public static KGuiLeaderboardPanel GetGuiLeaderboardPanel()
    {
        if (m_self.m_guiLeaderboardPanel == null)
        {
            m_self.m_guiLeaderboardPanel = m_self.InstantiateUI("Leaderboard").GetComponent<KGuiLeaderboardPanel>();
            m_self.m_guiLeaderboardPanel.InitPanel();
        }

        return m_self.m_guiLeaderboardPanel;
    }

    /// <summary>
    /// Show/hide rule for the leaderboard.
    /// </summary>
    public static void SetGuiLeaderboardPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiLeaderboardPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_guiLeaderboardPanel == null)
            {
                return;
            }

            m_self.m_guiLeaderboardPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds RelationPanel.
    /// </summary>
    public static KGuiRelationPanel GetGuiRelationPanel()
    {
        if (m_self.m_guiRelationPanel == null)
        {
            m_self.m_guiRelationPanel = m_self.InstantiateUI("RelationPanel").GetComponent<KGuiRelationPanel>();
            m_self.m_guiRelationPanel.InitPanel();
        }

        return m_self.m_guiRelationPanel;
    }

    /// <summary>
    /// Instance wrapper that only forces the relation panel to exist and be initialised, without
    /// calling SetActive on it.
    /// </summary>
    public void MakeGetGuiRelationPanelAlive()
    {
        GetGuiRelationPanel();
    }

    /// <summary>
    /// Lazily builds WorldChatPanel.
    /// </summary>
    public static KGuiWorldChatPanel GetGuiWorldChatPanel()
    {
        if (m_self.m_guiWorldChatPanel == null)
        {
            m_self.m_guiWorldChatPanel = m_self.InstantiateUI("WorldChatPanel").GetComponent<KGuiWorldChatPanel>();
            m_self.m_guiWorldChatPanel.InitPanel();
        }

        return m_self.m_guiWorldChatPanel;
    }

    /// <summary>
    /// Instance wrapper that only forces the world chat panel to exist and be initialised.
    /// </summary>
    public void MakeGuiWorldChatPanelAlive()
    {
        GetGuiWorldChatPanel();
    }


    /// <summary>
    /// Lazily builds TaskPanel.
    /// </summary>
    public static KGuiTaskPanel GetGuiTaskPanel()
    {
        if (m_self.m_guiTaskPanel == null)
        {
            m_self.m_guiTaskPanel = m_self.InstantiateUI("TaskPanel").GetComponent<KGuiTaskPanel>();
            m_self.m_guiTaskPanel.InitPanel();
        }

        return m_self.m_guiTaskPanel;
    }

    /// <summary>
    /// Instance wrapper that only forces the task panel to exist and be initialised.
    /// </summary>
    public void MakeGetGuiTaskPanelAlive()
    {
        GetGuiTaskPanel();
    }

    /// <summary>
    /// Lazily builds LotteryPanel; this class has no Set method for it.
    /// </summary>
    public static KGuiLotteryPanel GetGuiLotteryPanel()
    {
        if (m_self.m_guiLotteryPanel == null)
        {
            m_self.m_guiLotteryPanel = m_self.InstantiateUI("LotteryPanel").GetComponent<KGuiLotteryPanel>();
            m_self.m_guiLotteryPanel.InitPanel();
        }

        return m_self.m_guiLotteryPanel;
    }

    /// <summary>
    /// Lazily builds MultiPlayerPanel.
    /// </summary>
    public static KGuiMultiPlayerPanel GetGuiMultiPlayerPanel()
    {
        if (m_self.m_guiMultiPlayerPanel == null)
        {
            m_self.m_guiMultiPlayerPanel = m_self.InstantiateUI("MultiPlayerPanel").GetComponent<KGuiMultiPlayerPanel>();
            m_self.m_guiMultiPlayerPanel.InitPanel();
        }

        return m_self.m_guiMultiPlayerPanel;
    }

    /// <summary>
    /// Show/hide rule for the multiplayer panel.
    /// </summary>
    public static void SetGuiMultiPlayerPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiMultiPlayerPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_guiMultiPlayerPanel == null)
            {
                return;
            }

            m_self.m_guiMultiPlayerPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds FriendCombatPanel.
    /// </summary>
    public static KGuiFriendCombatPanel GetGuiFriendCombatPanel()
    {
        if (m_self.m_guiFriendCombatPanel == null)
        {
            m_self.m_guiFriendCombatPanel = m_self.InstantiateUI("FriendCombatPanel").GetComponent<KGuiFriendCombatPanel>();
            m_self.m_guiFriendCombatPanel.InitPanel();
        }

        return m_self.m_guiFriendCombatPanel;
    }

    /// <summary>
    /// Show/hide rule for the friend combat panel.
    /// </summary>
    public static void SetGuiFriendCombatPanel(bool _enable)
    {
        if (_enable)
        {
            GetGuiFriendCombatPanel().gameObject.SetActive(true);
        }
        else
        {
            if (m_self.m_guiFriendCombatPanel == null)
            {
                return;
            }

            m_self.m_guiFriendCombatPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lazily builds LegionPanel.
    /// </summary>
    public static KGuiLegionPanel GetGuiLegionPanel()
    {
        if (m_self.m_guiLegionPanel == null)
        {
            m_self.m_guiLegionPanel = m_self.InstantiateUI("LegionPanel").GetComponent<KGuiLegionPanel>();
            m_self.m_guiLegionPanel.InitPanel();
        }

        return m_self.m_guiLegionPanel;
    }

    /// <summary>
    /// Instance wrapper that only forces the legion panel to exist and be initialised.
    /// </summary>
    public void MakeGuiLegionPanelAlive()
    {
        GetGuiLegionPanel();
    }
}
