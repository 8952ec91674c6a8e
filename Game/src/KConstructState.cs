/*
 * Runs the base-building screen. It shows the HUD, lets the player place new buildings and select
 * existing ones, and opens the info, upgrade, research, production, store and help panels.
 * InitState subscribes one named message handler per action and OnDestroy removes them. Actions
 * that need the server send a request through GameClient.NetworkHelper, show a busy hint, and
 * finish in the matching "...Invoke" handler, which updates the local user data and labels.
 * m_curPlaceBuilding holds the building being positioned and m_curSelectBuilding the one the menu
 * and panels act on. The static KDBUserInfo.m_isSendingRequest blocks a second request until a
 * reply clears it. Level data missing from a template is fetched on demand, and
 * m_queryLevelCallBack holds the step to resume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElnoRa;

public class KConstructState : KGameState
{
  /// <summary>
  /// Step to run after OnFindBuildingInfobyNextLevelInvoke has added a fetched level to the
  /// template. It takes no arguments because each target reads m_curSelectBuilding directly.
  /// </summary>
  private delegate void QueryLevelCallBack();

  public KStrategyCam m_strategyCam;
  public UISprite m_rankIcon;
  public UILabel m_rankLabel;
  public UILabel m_oreLabel;
  public UILabel m_goldLabel;
  /// <summary>
  /// Building instance being positioned after OnPrepareForBuild. While non-null, OnClick moves it
  /// instead of selecting, and Update rotates it with the scroll wheel. It is cleared by a
  /// successful put reply or by OnCancelBuild.
  /// </summary>
  public KBuilding m_curPlaceBuilding;
  /// <summary>
  /// Building picked by the last accepted click. The upgrade, research, production and speed-up
  /// handlers dereference it without a null check, so they rely on a selection existing and not
  /// changing while a reply is pending.
  /// </summary>
  public KBuilding m_curSelectBuilding;
  /// <summary>
  /// Set while the info, upgrade, research or production panel is open, so clicks on those panels
  /// do not reach OnClick. The close handlers and BeginState clear it.
  /// </summary>
  public bool m_ignoreClickFlag;
  /// <summary>
  /// Scene buildings keyed by template building name. OnSceneLoaded initialises only records whose
  /// name has an entry here; records without a match are skipped.
  /// </summary>
  public Dictionary<string, KBuilding> m_mapBaseBuilding = new Dictionary<string, KBuilding>();
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnEnterEntry;
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnOpenBuildingPanel;
  private KMsgHandler1<string> m_msgOnSelectBuildingItem;
  private KMsgHandler0 m_msgOnPrepareForBuild;
  /// <summary>
  /// Template picked in OnSelectBuildingItem. OnPrepareForBuild reads its building name to choose
  /// the prefab to spawn.
  /// </summary>
  private KDBBuildingTemplate m_curDBBuildingTpl;
  private KMsgHandler2<DBBuildingCore, bool> m_msgOnRequestPutBuildingInfoInvoke;

  public GameObject m_centerPanel;
  public GameObject m_bottomLeftPanel;
  public GameObject m_bottomRightPanel;
  public GameObject m_topLeftPanel;
  public GameObject m_hudPanel;
  public GameObject m_bottomPanel;
  public GameObject m_leftPanel;
  public GameObject m_rightPanel;
  public GameObject m_constructionBarPrefab;
  public Transform m_constructionBarParentTrans;
  public KGuiBuildingMenu m_buildingMenu;
  /// <summary>
  /// Copied into every matched building's m_acceptClick in OnSceneLoaded and then set back to true,
  /// so a false value affects only the next scene load.
  /// </summary>
  public bool m_initBuildingAcceptClick = true;
  /// <summary>
  /// Mask for the selection raycast in OnClick. The collider that is hit is expected to sit under a
  /// parent that carries KBuilding.
  /// </summary>
  public LayerMask m_buildingTriggerLayerMask;
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnConfirmBuild;
  private KMsgHandler0 m_msgOnCancelBuild;
  private KMsgHandler0 m_msgOnCCWBuild;
  private KMsgHandler0 m_msgOnCWBuild;

  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnOpenBuildingInfoPanel;
  private KMsgHandler0 m_msgOnCloseBuildingInfoPanel;
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnOpenBuildingUpgradePanel;
  private KMsgHandler0 m_msgOnCloseBuildingUpgradePanel;
  private KMsgHandler2<DBGradeTree, bool> m_msgOnFindBuildingInfobyNextLevelInvoke;
  private KMsgHandler0 m_msgOnUpgradeBuilding;
  private KMsgHandler1<bool> m_msgOnUpdateNextLevelInvoke;
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnOpenBuildingResearchPanel;
  private KMsgHandler0 m_msgOnCloseBuildingResearchPanel;
  /// <summary>
  /// Tech picked in OnSelectTech, cleared when the research panel opens. Both the research request
  /// and its reply read it.
  /// </summary>
  private KDBTechnology m_curSelectTech;

  private KMsgHandler1<string> m_msgOnSelectTech;
  private KMsgHandler0 m_msgOnResearchTech;
  private KMsgHandler2<List<DBSkillInfo>, bool> m_msgFindProductSkillInvoke;
  private KMsgHandler1<bool> m_msgOnProductSkillInvoke;
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnOpenBuildingProductionPanel;
  private KMsgHandler0 m_msgOnCloseBuildingProductionPanel;
  /// <summary>
  /// Ammo picked in OnSelectProduct, cleared when the production panel opens. Both the ammo request
  /// and its reply read it.
  /// </summary>
  private KDBAmmo m_curSelectAmmo;

  private KMsgHandler1<string> m_msgOnSelectProduct;
    private KMsgHandler0 m_msgOnProduceOreOrPower;
  private KMsgHandler2<bool, bool> m_msgOnProduceOreOrPowerInvoke;
  private KMsgHandler2<List<DBAmmoInfo>, bool> m_msgFindProductAmmoInvoke;
  private KMsgHandler0 m_msgOnProduceAmmo;
  private KMsgHandler1<bool> m_msgOnProductAmmoInvoke;
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnOpenStorePanel;
  private KMsgHandler0 m_msgOnCloseStorePanel;
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgOnOpenHelpPanel;
  private KMsgHandler0 m_msgOnCloseHelpPanel;
  /* ------------------- --------------- ------------------- */
  private KMsgHandler0 m_msgUpdateResource;

  private KMsgHandler1<string> m_msgMoveToBuilding;

  public GameObject m_hintClickBuildingTutorial;
  public GameObject m_hintClickBuildingTutorialMobile;
  /// <summary>
  /// Continuation stored by the upgrade and production openers when a level must be fetched first.
  /// It is invoked once per successful level reply.
  /// </summary>
  private QueryLevelCallBack m_queryLevelCallBack;
  private KMsgHandler0 m_msgFinishUpgrade;
  private KMsgHandler0 m_msgFinishResearch;
  private KMsgHandler0 m_msgFinishProduce;
  private KMsgHandler1<bool> m_msgSpeedUpInvoke;

  /// <summary>
  /// Recorded by FinishUpgrade, FinishResearch or FinishProduce when a paid speed-up is sent.
  /// SpeedUpInvoke uses it to pick which timer to advance. The reply does not reset it.
  /// </summary>
  public ESpeedUpType m_eSpeedupType = ESpeedUpType.eSpeedupNone;
  /// <summary>
  /// Gold price of a speed-up, set from outside this class. The Finish* methods compare gold
  /// against it and send it with the request, and SpeedUpInvoke deducts it on success.
  /// </summary>
  public int m_speedupCostGold = 0;

  public KGuiTabManager m_factoryTabMgr;
  /// <summary>
  /// Tab that BeginState activates in m_factoryTabMgr each time the state begins.
  /// </summary>
  public KGuiTab m_hqTab;
  /// <summary>
  /// Records which store variant is open, so OnCloseStorePanel restores the matching panels. The
  /// gold page hides only m_centerPanel, while the normal store hides the whole HUD set.
  /// </summary>
  bool m_isOpenStoreWithGoldPage = false;

  public enum ESpeedUpType
  {
    eSpeedupNone,
    eSpeedupResearch,
    eSpeedupUpgrade,
    eSpeedupProduction,
  };

  /// <summary>
  /// Handlers stay subscribed from here until OnDestroy. Each message name matches its handler's
  /// name, except UpdateResourceUI, which listens on "UpdateResource". Only the entry-transition
  /// handler has its connection switched with the component's enabled state; the store and help
  /// handlers check enabled themselves instead.
  /// </summary>
  public override void InitState()
  {
    /* ------------------- --------------- ------------------- */
    base.InitState();
    /* ------------------- --------------- ------------------- */
    m_msgOnEnterEntry = new KMsgHandler0(OnEnterEntry);
    m_msgOnEnterEntry.SubscribeMsg("OnEnterEntry");
    // Matches OnEnable/OnDisable for the case where the component is already disabled when
    // InitState runs, so "OnEnterEntry" is ignored until it is enabled.
    if (!enabled) {
      m_msgOnEnterEntry.SetConnectFlag(false);
    }
    /* ------------------- --------------- ------------------- */
    m_msgOnOpenBuildingPanel = new KMsgHandler0(OnOpenBuildingPanel);
    m_msgOnOpenBuildingPanel.SubscribeMsg("OnOpenBuildingPanel");
 
    m_msgOnSelectBuildingItem = new KMsgHandler1<string>(OnSelectBuildingItem);
    m_msgOnSelectBuildingItem.SubscribeMsg("OnSelectBuildingItem");
 
    m_msgOnPrepareForBuild = new KMsgHandler0(OnPrepareForBuild);
    m_msgOnPrepareForBuild.SubscribeMsg("OnPrepareForBuild");
 
    m_msgOnConfirmBuild = new KMsgHandler0(OnConfirmBuild);
    m_msgOnConfirmBuild.SubscribeMsg("OnConfirmBuild");
 
    m_msgOnCancelBuild = new KMsgHandler0(OnCancelBuild);
    m_msgOnCancelBuild.SubscribeMsg("OnCancelBuild");
   
    m_msgOnCCWBuild= new KMsgHandler0(OnCCWBuild);
    m_msgOnCCWBuild.SubscribeMsg("OnCCWBuild");
   
    m_msgOnCWBuild = new KMsgHandler0(OnCWBuild);
    m_msgOnCWBuild.SubscribeMsg("OnCWBuild");
   
    m_msgOnRequestPutBuildingInfoInvoke = new KMsgHandler2<DBBuildingCore, bool>(OnRequestPutBuildingInfoInvoke);
    m_msgOnRequestPutBuildingInfoInvoke.SubscribeMsg("OnRequestPutBuildingInfoInvoke");
    /* ------------------- --------------- ------------------- */
    m_msgOnOpenBuildingInfoPanel = new KMsgHandler0(OnOpenBuildingInfoPanel);
    m_msgOnOpenBuildingInfoPanel.SubscribeMsg("OnOpenBuildingInfoPanel");
   
    m_msgOnCloseBuildingInfoPanel = new KMsgHandler0(OnCloseBuildingInfoPanel);
    m_msgOnCloseBuildingInfoPanel.SubscribeMsg("OnCloseBuildingInfoPanel");
    /* ------------------- --------------- ------------------- */
    m_msgOnOpenBuildingUpgradePanel = new KMsgHandler0(OnOpenBuildingUpgradePanel);
    m_msgOnOpenBuildingUpgradePanel.SubscribeMsg("OnOpenBuildingUpgradePanel");
   
    m_msgOnCloseBuildingUpgradePanel = new KMsgHandler0(OnCloseBuildingUpgradePanel);
    m_msgOnCloseBuildingUpgradePanel.SubscribeMsg("OnCloseBuildingUpgradePanel");
   
    m_msgOnFindBuildingInfobyNextLevelInvoke = new KMsgHandler2<DBGradeTree, bool>(OnFindBuildingInfobyNextLevelInvoke);
    m_msgOnFindBuildingInfobyNextLevelInvoke.SubscribeMsg("OnFindBuildingInfobyNextLevelInvoke");
   
    m_msgOnUpgradeBuilding = new KMsgHandler0(OnUpgradeBuilding);
    m_msgOnUpgradeBuilding.SubscribeMsg("OnUpgradeBuilding");
    
    m_msgOnUpdateNextLevelInvoke = new KMsgHandler1<bool>(OnUpdateNextLevelInvoke);
    m_msgOnUpdateNextLevelInvoke.SubscribeMsg("OnUpdateNextLevelInvoke");
    /* ------------------- --------------- ------------------- */
    m_msgOnOpenBuildingResearchPanel = new KMsgHandler0(OnOpenBuildingResearchPanel);
    m_msgOnOpenBuildingResearchPanel.SubscribeMsg("OnOpenBuildingResearchPanel");
 
    m_msgOnCloseBuildingResearchPanel = new KMsgHandler0(OnCloseBuildingResearchPanel);
    m_msgOnCloseBuildingResearchPanel.SubscribeMsg("OnCloseBuildingResearchPanel");
 
    m_msgOnSelectTech = new KMsgHandler1<string>(OnSelectTech);
    m_msgOnSelectTech.SubscribeMsg("OnSelectTech");
   
    m_msgOnResearchTech = new KMsgHandler0(OnResearchTech);
    m_msgOnResearchTech.SubscribeMsg("OnResearchTech");
   
    m_msgFindProductSkillInvoke = new KMsgHandler2<List<DBSkillInfo>, bool>(OnFindProductSkillInvoke);
    m_msgFindProductSkillInvoke.SubscribeMsg("OnFindProductSkillInvoke");
   
    m_msgOnProductSkillInvoke = new KMsgHandler1<bool>(OnProductSkillInvoke);
    m_msgOnProductSkillInvoke.SubscribeMsg("OnProductSkillInvoke");
    /* ------------------- --------------- ------------------- */
    m_msgOnOpenBuildingProductionPanel = new KMsgHandler0(OnOpenBuildingProductionPanel);
    m_msgOnOpenBuildingProductionPanel.SubscribeMsg("OnOpenBuildingProductionPanel");
    
    m_msgOnCloseBuildingProductionPanel = new KMsgHandler0(OnCloseBuildingProductionPanel);
    m_msgOnCloseBuildingProductionPanel.SubscribeMsg("OnCloseBuildingProductionPanel");
 
    m_msgOnProduceOreOrPower = new KMsgHandler0(OnProduceOreOrPower);
    m_msgOnProduceOreOrPower.SubscribeMsg("OnProduceOreOrPower");
 
    m_msgOnProduceOreOrPowerInvoke = new KMsgHandler2<bool, bool>(OnProduceOreOrPowerInvoke);
    m_msgOnProduceOreOrPowerInvoke.SubscribeMsg("OnProduceOreOrPowerInvoke");
 
    m_msgOnSelectProduct = new KMsgHandler1<string>(OnSelectProduct);
    m_msgOnSelectProduct.SubscribeMsg("OnSelectProduct");
   
    m_msgFindProductAmmoInvoke = new KMsgHandler2<List<DBAmmoInfo>, bool>(OnFindProductAmmoInvoke);
    m_msgFindProductAmmoInvoke.SubscribeMsg("OnFindProductAmmoInvoke");
   
    m_msgOnProduceAmmo = new KMsgHandler0(OnProduceAmmo);
    m_msgOnProduceAmmo.SubscribeMsg("OnProduceAmmo");
   
    m_msgOnProductAmmoInvoke = new KMsgHandler1<bool>(OnProductAmmoInvoke);
    m_msgOnProductAmmoInvoke.SubscribeMsg("OnProductAmmoInvoke");
    /* ------------------- --------------- ------------------- */
    m_msgOnOpenStorePanel = new KMsgHandler0(OnOpenStorePanel);
    m_msgOnOpenStorePanel.SubscribeMsg("OnOpenStorePanel");
   
    m_msgOnCloseStorePanel = new KMsgHandler0(OnCloseStorePanel);
    m_msgOnCloseStorePanel.SubscribeMsg("OnCloseStorePanel");
    /* ------------------- --------------- ------------------- */
    m_msgOnOpenHelpPanel = new KMsgHandler0(OnOpenHelpPanel);
    m_msgOnOpenHelpPanel.SubscribeMsg("OnOpenHelpPanel");
    
    m_msgOnCloseHelpPanel = new KMsgHandler0(OnCloseHelpPanel);
    m_msgOnCloseHelpPanel.SubscribeMsg("OnCloseHelpPanel");
    /* ------------------- --------------- ------------------- */
    m_msgUpdateResource = new KMsgHandler0(UpdateResourceUI);
    m_msgUpdateResource.SubscribeMsg("UpdateResource");
    
    m_msgMoveToBuilding = new KMsgHandler1<string>(MoveToBuilding);
    m_msgMoveToBuilding.SubscribeMsg("MoveToBuilding");

    m_msgSpeedUpInvoke = new KMsgHandler1<bool>(SpeedUpInvoke);
    m_msgSpeedUpInvoke.SubscribeMsg("SpeedUpInvoke");

    m_msgFinishUpgrade = new KMsgHandler0(FinishUpgrade);
    m_msgFinishUpgrade.SubscribeMsg("FinishUpgrade");

    m_msgFinishResearch = new KMsgHandler0(FinishResearch);
    m_msgFinishResearch.SubscribeMsg("FinishResearch");

    m_msgFinishProduce = new KMsgHandler0(FinishProduce);
    m_msgFinishProduce.SubscribeMsg("FinishProduce");
  }

  /// <summary>
  /// Unsubscribes every handler that InitState created, in the same groups, so no message can reach
  /// this object after it is destroyed.
  /// </summary>
  protected override void OnDestroy()
  {
    base.OnDestroy();
    KMessageManager.UnSubscribeMsg(m_msgOnEnterEntry);
    /* ------------------- --------------- ------------------- */
    KMessageManager.UnSubscribeMsg(m_msgOnOpenBuildingPanel);
    KMessageManager.UnSubscribeMsg(m_msgOnSelectBuildingItem);
    KMessageManager.UnSubscribeMsg(m_msgOnPrepareForBuild);
    KMessageManager.UnSubscribeMsg(m_msgOnConfirmBuild);
    KMessageManager.UnSubscribeMsg(m_msgOnCancelBuild);
    KMessageManager.UnSubscribeMsg(m_msgOnCCWBuild);
    KMessageManager.UnSubscribeMsg(m_msgOnCWBuild);
    KMessageManager.UnSubscribeMsg(m_msgOnRequestPutBuildingInfoInvoke);
    /* ------------------- --------------- ------------------- */
    KMessageManager.UnSubscribeMsg(m_msgOnOpenBuildingInfoPanel);
    KMessageManager.UnSubscribeMsg(m_msgOnCloseBuildingInfoPanel);
    /* ------------------- --------------- ------------------- */
    KMessageManager.UnSubscribeMsg(m_msgOnOpenBuildingUpgradePanel);
    KMessageManager.UnSubscribeMsg(m_msgOnCloseBuildingUpgradePanel);
    KMessageManager.UnSubscribeMsg(m_msgOnFindBuildingInfobyNextLevelInvoke);
    KMessageManager.UnSubscribeMsg(m_msgOnUpgradeBuilding);
    KMessageManager.UnSubscribeMsg(m_msgOnUpdateNextLevelInvoke);
    /* ------------------- --------------- ------------------- */
    KMessageManager.UnSubscribeMsg(m_msgOnOpenBuildingResearchPanel);
    KMessageManager.UnSubscribeMsg(m_msgOnCloseBuildingResearchPanel);
    KMessageManager.UnSubscribeMsg(m_msgOnSelectTech);
    KMessageManager.UnSubscribeMsg(m_msgOnResearchTech);
    KMessageManager.UnSubscribeMsg(m_msgFindProductSkillInvoke);
    KMessageManager.UnSubscribeMsg(m_msgOnProductSkillInvoke);
    /* ------------------- --------------- ------------------- */
    KMessageManager.UnSubscribeMsg(m_msgOnOpenBuildingProductionPanel);
    KMessageManager.UnSubscribeMsg(m_msgOnCloseBuildingProductionPanel);
    KMessageManager.UnSubscribeMsg(m_msgOnProduceOreOrPower);
    KMessageManager.UnSubscribeMsg(m_msgOnProduceOreOrPowerInvoke);
    KMessageManager.UnSubscribeMsg(m_msgOnSelectProduct);
    KMessageManager.UnSubscribeMsg(m_msgFindProductAmmoInvoke);
    KMessageManager.UnSubscribeMsg(m_msgOnProduceAmmo);
    KMessageManager.UnSubscribeMsg(m_msgOnProductAmmoInvoke);
    /* ------------------- --------------- ------------------- */
    KMessageManager.UnSubscribeMsg(m_msgOnOpenStorePanel);
    KMessageManager.UnSubscribeMsg(m_msgOnCloseStorePanel);
    /* ------------------- --------------- ------------------- */
    KMessageManager.UnSubscribeMsg(m_msgOnOpenHelpPanel);
    KMessageManager.UnSubscribeMsg(m_msgOnCloseHelpPanel);
    /* ------------------- --------------- ------------------- */
    KMessageManager.UnSubscribeMsg(m_msgUpdateResource);
    KMessageManager.UnSubscribeMsg(m_msgMoveToBuilding);
    KMessageManager.UnSubscribeMsg(m_msgSpeedUpInvoke);
    KMessageManager.UnSubscribeMsg(m_msgFinishUpgrade);
    KMessageManager.UnSubscribeMsg(m_msgFinishResearch);
    KMessageManager.UnSubscribeMsg(m_msgFinishProduce);
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    // Reconnects only the entry-transition handler; all other handlers stay connected whatever the
    // enabled state.
    m_msgOnEnterEntry.SetConnectFlag(true);
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    m_msgOnEnterEntry.SetConnectFlag(false);
  }

  protected override void Update()
  {
    base.Update();
    
    // Scroll rotation applies only to mouse input with a building being placed. Touch input relies
    // on the fixed-step OnCCWBuild and OnCWBuild instead.
    if (KGameManager.GetGuiPlayerSetting().m_useTouch == false &&
        m_curPlaceBuilding != null) {
      float scroll = Input.GetAxis("Mouse ScrollWheel");
      // The scroll axis reads 0 when the wheel is idle, so Rotation is called only on frames with
      // real wheel movement, and the signed value sets the direction.
      if (scroll != 0.0f) {
        m_curPlaceBuilding.Rotation(scroll);
      }
    }
  }

  /// <summary>
  /// Click handling has two modes. While a building is being placed, the click moves it to the
  /// ground point under the cursor, and a miss leaves it where it was. Otherwise the click selects
  /// a building on the trigger layer, or clears the menu and selection when nothing is hit.
  /// Rejected hits return early and leave the previous selection unchanged.
  /// </summary>
  protected override void OnClick()
  {
    if (m_ignoreClickFlag)
      return;

    // The ray starts from the strategy camera at the last touch or click position that UICamera
    // recorded, so mouse and touch share one path.
    Ray ray = m_strategyCam.m_cam.ScreenPointToRay(
      new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0) );

    if (m_curPlaceBuilding != null) {
      RaycastHit hitInfo = new RaycastHit();
      bool bHit = Physics.Raycast(ray, out hitInfo, Mathf.Infinity, (int)m_gameMgr.m_hitLayerMask);
      if (bHit) {
        m_curPlaceBuilding.m_selfTrans.position = hitInfo.point;
      }
    } else {
      RaycastHit hitInfo = new RaycastHit();
      bool bHit = Physics.Raycast(ray, out hitInfo, Mathf.Infinity, m_buildingTriggerLayerMask.value);
      if (bHit) {
        // Trigger colliders sit on a child object, so the KBuilding is looked up on the collider's
        // parent. A collider with no parent is ignored.
        Transform hitTrans = hitInfo.collider.transform.parent;
        if(hitTrans == null){
          return;
        }
        KBuilding hitBuilding = hitTrans.GetComponent<KBuilding>();
        // Buildings with m_acceptClick off, or with a record still in eInitial state, cannot be
        // selected.
        if (hitBuilding == null ||
            hitBuilding.m_acceptClick == false ||
            hitBuilding.m_dbBuilding.m_eState == KDBBuilding.EState.eInitial) {
          return;
        }
        m_curSelectBuilding = hitBuilding;
        m_buildingMenu.SetBuilding(m_curSelectBuilding);
      } else {
        m_buildingMenu.Reset();
        m_curSelectBuilding = null;
      }
    }
  }

  /// <summary>
  /// Refreshes the rank text and icon, then the ore and gold labels. It is used where the rank
  /// display should also be refreshed, while UpdateResourceUI alone is used after research and ammo
  /// costs.
  /// </summary>
  public void SyncDatabaseUserInfo()
  {
    m_rankLabel.text = m_dbUserInfo.GetRankLocalizeID();
    m_rankIcon.spriteName = m_dbUserInfo.GetRankSpriteID();
    UpdateResourceUI();
  }

  /// <summary>
  /// Shows ore and gold only, read through their EncryptVar properties. Power changes elsewhere are
  /// not shown by these two labels.
  /// </summary>
  public void UpdateResourceUI()
  {
    m_oreLabel.text = m_dbUserInfo.m_ore.EncryptVar.ToString();
    m_goldLabel.text = m_dbUserInfo.m_gold.EncryptVar.ToString();
  }

  /// <summary>
  /// Restores the default construction layout on every entry into this state. It shows all HUD
  /// panels, hides help and the four building panels, refreshes the labels, clears the menu and
  /// resets both click blocking and the store-variant flag. m_centerPanel is not changed here.
  /// </summary>
  public override void BeginState()
  {
    base.BeginState();
    m_hudPanel.SetActive(true);
    m_buildingMenu.gameObject.SetActive(true);
    m_bottomPanel.SetActive(true);
    m_leftPanel.SetActive(true);
    m_rightPanel.SetActive(true);
    m_bottomLeftPanel.SetActive(true);
    m_bottomRightPanel.SetActive(true);
    KGameManager.GetGuiHelpPanel().gameObject.SetActive(false);
    m_topLeftPanel.SetActive(true);
    KGameManager.SetGuiBuildingInfoPanel(false);
    KGameManager.SetGuiBuildingProductionPanel(false);
    KGameManager.SetGuiBuildingResearchPanel(false);
    KGameManager.SetGuiBuildingUpgradePanel(false);
    SyncDatabaseUserInfo();
    m_buildingMenu.Reset();
    m_ignoreClickFlag = false;
     m_isOpenStoreWithGoldPage = false;
    m_factoryTabMgr.ActiveTab(m_hqTab);
  }

  public override void EndState()
  {
    base.EndState();
    m_buildingMenu.Reset();
  }

  /// <summary>
  /// After the scene loads, switches the game to the construct state and clears the busy hint. It
  /// then pairs each building record in the user data with its scene object by template building
  /// name. Each matched building gets a new construction bar under the shared parent, bound before
  /// InitState receives its record.
  /// </summary>
  public void OnSceneLoaded()
  {
    m_gameMgr.ChangeGameState(KGameState.EGameState.eConstructState);
    m_hintService.ShowBusy(false);
    foreach (KDBBuilding dbBuilding in m_dbUserInfo.m_buildingList) {
      KBuilding building = null;
      if(m_mapBaseBuilding.TryGetValue(dbBuilding.m_dbBuildingTpl.m_buildingName, out building)){
        GameObject conBarObj =
            (GameObject)GameObject.Instantiate(m_constructionBarPrefab, Vector3.zero, Quaternion.identity);
        conBarObj.transform.parent = m_constructionBarParentTrans;
        building.BindConstructionBar(conBarObj.GetComponent<KGuiConstructionBar>());
        building.InitState(dbBuilding);
        building.m_acceptClick = m_initBuildingAcceptClick;
      }
    }
    // Reset after the loop so a false value set before this load does not carry over to later
    // loads.
    m_initBuildingAcceptClick = true;
  }

  /// <summary>
  /// Handles the scene load that OnEnterEntry starts. When the component is disabled, the event is
  /// ignored. Otherwise it hides the busy hint and moves to the entry state.
  /// </summary>
  protected override void OnTargetSceneLoaded()
  {
    if (!enabled) {
      return;
    }
    m_hintService.ShowBusy(false);
    m_gameMgr.ChangeGameState(KGameState.EGameState.eEntryState);
  }

  private void OnEnterEntry()
  {
    // Starts the asynchronous load and shows a busy hint. OnTargetSceneLoaded hides the hint when
    // the load completes.
    Application.LoadLevelAsync("1mainScene");
    m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);
  }

  /// <summary>
  /// Clears the selection and hides every HUD panel before showing the building list. The HUD comes
  /// back through OnConfirmBuild (when the placement is accepted) or OnCancelBuild.
  /// </summary>
  private void OnOpenBuildingPanel()
  {
    m_buildingMenu.Reset();
    m_curSelectBuilding = null;
    m_bottomPanel.SetActive(false);
    m_leftPanel.SetActive(false);
    m_rightPanel.SetActive(false);
    m_bottomLeftPanel.SetActive(false);
    m_bottomRightPanel.SetActive(false);
    m_hudPanel.SetActive(false);
    m_topLeftPanel.SetActive(false);
    KGameManager.GetGuiBuildingPanel().gameObject.SetActive(true);
  }

  private void OnSelectBuildingItem(string _buildingName)
  {
    // Stores the template so a later OnPrepareForBuild knows which prefab to spawn.
    m_curDBBuildingTpl = m_dbUserInfo.GetBuildingTemplate(_buildingName);
    KGameManager.GetGuiBuildingPanel().ShowBuildingInfo(m_curDBBuildingTpl);
  }

  /// <summary>
  /// Spawns the chosen prefab where a ray through the middle of the screen meets the ground layer;
  /// a 1280x720 screen casts from (640, 360). Camera movement is locked until the put reply or a
  /// cancel. HideBuildPanel runs whether or not the ray hit.
  /// </summary>
  private void OnPrepareForBuild()
  {
    RaycastHit hitInfo = new RaycastHit();
    Ray ray = Camera.main.ScreenPointToRay(
      new Vector3(Screen.width / 2, Screen.height / 2, 0));
    bool bHit = Physics.Raycast(ray, out hitInfo, Mathf.Infinity, (int)m_gameMgr.m_hitLayerMask);
    if (bHit) {
      GameObject curGO = m_gameMgr.QueryPrefab(m_curDBBuildingTpl.m_buildingName);
      GameObject clonedGO = (GameObject)GameObject.Instantiate(curGO, hitInfo.point, Quaternion.identity);
      // Instantiate names a clone after its prefab with "(Clone)" appended. Copying the prefab
      // name back makes later lookups by m_curPlaceBuilding.name in OnConfirmBuild and the put
      // reply use the plain name.
      clonedGO.name = curGO.name;
      m_curPlaceBuilding = clonedGO.GetComponent<KBuilding>();
      m_strategyCam.SetMoveFlag(false);
    }

    HideBuildPanel();
  }

  /// <summary>
  /// Shows the construction bar container again and hides the building list. The HUD panels are not
  /// restored here.
  /// </summary>
  private void HideBuildPanel()
  {
    m_constructionBarParentTrans.gameObject.SetActive(true);
    KGameManager.GetGuiBuildingPanel().gameObject.SetActive(false);
  }

  private void OnConfirmBuild()
  {
    // The placement is sent only when the building's m_colliders list is empty. Otherwise nothing
    // happens and placement mode stays active, so the player can move or rotate the building and
    // confirm again.
    if (m_curPlaceBuilding.m_colliders.Count == 0) {
      /* ------------------- --------------- ------------------- */
      KDBBuildingTemplate buildingTpl = m_dbUserInfo.m_mapBuildingTemplate[m_curPlaceBuilding.name];
      int startLevelID = buildingTpl.GetStartLevel().m_levelID;
      Vector3 pos = m_curPlaceBuilding.m_selfTrans.position;
      // Sends the building's position, its Y rotation and the template's start level ID. Ore and
      // power are not deducted until the reply confirms the placement.
      GameClient.NetworkHelper.PutBuildingInfo(pos.x,
                                               pos.y,
                                               pos.z,
                                               m_curPlaceBuilding.m_selfTrans.localEulerAngles.y,
                                               startLevelID);
      m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
      /* ------------------- --------------- ------------------- */
      m_bottomPanel.SetActive(true);
      m_leftPanel.SetActive(true);
      m_rightPanel.SetActive(true);
      m_bottomLeftPanel.SetActive(true);
      m_bottomRightPanel.SetActive(true);
      m_topLeftPanel.SetActive(true);
      m_hudPanel.SetActive(true);
    }
  }

  /// <summary>
  /// Handles the server reply to a placement. The camera is unlocked for both outcomes. On success
  /// it builds the local building record, links it with the scene building and starts construction.
  /// On failure it shows an error, and m_curPlaceBuilding stays set.
  /// </summary>
  private void OnRequestPutBuildingInfoInvoke(DBBuildingCore _bc, bool _isOK)
  {
    m_hintService.ShowBusy(false);
    m_strategyCam.SetMoveFlag(true);

    if (_isOK) {
      // update user info
      KDBBuildingTemplate curTpl = m_dbUserInfo.GetBuildingTemplate(m_curPlaceBuilding.name);
      // The record takes its ID, product ID, total power and user ID from the server reply.
      // Position and angle come from the placed instance, and the level index comes from the
      // template's start level.
      KDBBuilding newBuilding = m_dbUserInfo.CreateDBBuilding(curTpl.m_buildingName);
      {
        newBuilding.m_dbBuildingTpl = curTpl;
        newBuilding.m_pos = m_curPlaceBuilding.m_selfTrans.localPosition;
        newBuilding.m_angleY = m_curPlaceBuilding.m_selfTrans.localEulerAngles.y;
        newBuilding.m_buildingID = _bc.kid;
        newBuilding.m_curLevelIdx = curTpl.m_startLevelIdx;
        newBuilding.m_eState = KDBBuilding.EState.eUnderConstruction;
        newBuilding.m_productID = _bc.productid;
        newBuilding.m_totalPower = _bc.powerall;
        newBuilding.m_userID = _bc.userid;     
      }
      /* ------------------- --------------- ------------------- */
      m_curPlaceBuilding.m_dbBuilding = newBuilding;
      newBuilding.m_building = m_curPlaceBuilding;
      // A building whose template name is "HQ" is also stored as the user's HQ record.
      if (newBuilding.m_dbBuildingTpl.m_buildingName == "HQ") {
        m_dbUserInfo.m_dbHQBuilding = newBuilding;
      }
      m_dbUserInfo.m_buildingList.Add(newBuilding);
      /* ------------------- --------------- ------------------- */
      GameObject conBarObj =
        (GameObject)GameObject.Instantiate(m_constructionBarPrefab, Vector3.zero, Quaternion.identity);
      conBarObj.transform.parent = m_constructionBarParentTrans;
      m_curPlaceBuilding.BindConstructionBar(conBarObj.GetComponent<KGuiConstructionBar>());
      // Construction time is the start level's m_costTime.
      m_curPlaceBuilding.BeginConstruction(curTpl.GetStartLevel().m_costTime);
      // Placement mode ends here. The remaining lines read only curTpl, so clearing the field
      // first is harmless.
      m_curPlaceBuilding = null;
      // Deducts the start level's cost; with 1000 ore and a start cost of 200, ore becomes 800.
      // SyncDatabaseUserInfo then refreshes the rank and labels.
      m_dbUserInfo.m_ore.EncryptVar -= curTpl.GetStartLevel().m_costOre;
      m_dbUserInfo.m_power -= curTpl.GetStartLevel().m_costPower;
      SyncDatabaseUserInfo();
    } else {
      m_hintService.ShowError("OnRequestPutBuildingInfoInvoke() - error");
    }
  }

  /// <summary>
  /// Lets the building run its own cancel handling before its GameObject is destroyed. It then
  /// unlocks the camera and restores the HUD that OnOpenBuildingPanel hid. It assumes a building is
  /// being placed.
  /// </summary>
  private void OnCancelBuild()
  {
    m_curPlaceBuilding.OnCancelBuild();
    UnityEngine.Object.Destroy(m_curPlaceBuilding.gameObject);
    m_curPlaceBuilding = null;
    m_strategyCam.SetMoveFlag(true);
    m_bottomPanel.SetActive(true);
    m_leftPanel.SetActive(true);
    m_rightPanel.SetActive(true);
    m_bottomLeftPanel.SetActive(true);
    m_bottomRightPanel.SetActive(true);
    m_topLeftPanel.SetActive(true);
    m_hudPanel.SetActive(true);
  }

  private void OnCCWBuild()
  {
    // The buttons rotate in fixed steps of 5 with opposite signs. Update passes the scroll-wheel
    // value instead.
    m_curPlaceBuilding.Rotation(-5);
  }

  private void OnCWBuild()
  {
    m_curPlaceBuilding.Rotation(5);
  }

  /// <summary>
  /// On a lost connection, clears pending hints, shows the interruption error, loads the "Empty"
  /// scene and returns to the login state.
  /// </summary>
  protected override void OnDisconnectedFromNetwork()
  {
    m_hintService.Reset();
    m_hintService.ShowError(KLocalizeManager.EMsgID.eConnectionInterrupt);
    Application.LoadLevelAsync("Empty");
    m_gameMgr.ChangeGameState(KGameState.EGameState.eLoginState);
  }

  /// <summary>
  /// Blocks scene clicks, binds the selected building to the info panel, hides the HUD and clears
  /// the menu. OnCloseBuildingInfoPanel reverses each step.
  /// </summary>
  private void OnOpenBuildingInfoPanel()
  {
    m_ignoreClickFlag = true;
    KGameManager.GetGuiBuildingInfoPanel().gameObject.SetActive(true);
    KGameManager.GetGuiBuildingInfoPanel().BindingBuildingInfo(m_curSelectBuilding);
    m_bottomRightPanel.SetActive(false);
    m_bottomPanel.SetActive(false);
    m_leftPanel.SetActive(false);
    m_rightPanel.SetActive(false);
    m_bottomLeftPanel.SetActive(false);
    m_topLeftPanel.SetActive(false);
    m_hudPanel.SetActive(false);
    m_buildingMenu.Reset();
  }

  private void OnCloseBuildingInfoPanel()
  {
    m_ignoreClickFlag = false;
    m_bottomRightPanel.SetActive(true);
    m_bottomPanel.SetActive(true);
    m_leftPanel.SetActive(true);
    m_rightPanel.SetActive(true);
    m_bottomLeftPanel.SetActive(true);
    m_topLeftPanel.SetActive(true);
    m_hudPanel.SetActive(true);
    KGameManager.GetGuiBuildingInfoPanel().gameObject.SetActive(false);
  }

  /// <summary>
  /// Opens the upgrade panel, fetching level data first when needed. The current level, and then
  /// the next level (unless the building is at max level), must exist in the template's level map.
  /// Each missing level costs one FindBuildingInfobyNextLevel round trip with a busy hint, so
  /// opening takes at most two requests. Clicks are blocked from the start, including while
  /// waiting.
  /// </summary>
  public void OnOpenBuildingUpgradePanel()
  {
    m_ignoreClickFlag = true;

    if (m_curSelectBuilding.m_dbBuilding.GetCurrentLevel() == null) {
      GameClient.NetworkHelper.FindBuildingInfobyNextLevel(
         m_curSelectBuilding.m_dbBuilding.GetBuildingTemplateID(), m_curSelectBuilding.m_dbBuilding.m_curLevelIdx); 
      m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
      m_queryLevelCallBack = OnOpenBuildingUpgradePanelQueryCurrentLevelReady;
    } else {
      OnOpenBuildingUpgradePanelQueryCurrentLevelReady();
    }
  }

  void OnOpenBuildingUpgradePanelQueryCurrentLevelReady()
  {
    // At max level there is no next level to fetch; with m_totalLevels 5 and m_curLevelIdx 5 the
    // panel opens directly. With index 2 and no cached next level, a query for GetNextLevelIndex()
    // is sent and the panel opens from the reply.
    if (m_curSelectBuilding.m_dbBuilding.m_curLevelIdx != m_curSelectBuilding.m_dbBuilding.m_dbBuildingTpl.m_totalLevels) {
      if(m_curSelectBuilding.m_dbBuilding.GetNextLevel() != null) {
        OnOpenBuildingUpgradePanelQueryNextLevelReady();
      } else {
        GameClient.NetworkHelper.FindBuildingInfobyNextLevel(
           m_curSelectBuilding.m_dbBuilding.GetBuildingTemplateID(),
           m_curSelectBuilding.m_dbBuilding.GetNextLevelIndex());
        m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
        m_queryLevelCallBack = OnOpenBuildingUpgradePanelQueryNextLevelReady;
      }
    } else {
      OnOpenBuildingUpgradePanelQueryNextLevelReady();
    }
  }

  /// <summary>
  /// Final step of the upgrade-panel chain, reached directly or through m_queryLevelCallBack. It
  /// binds the selected building, hides the HUD and clears the menu.
  /// </summary>
  void OnOpenBuildingUpgradePanelQueryNextLevelReady()
  {
    KGameManager.GetGuiBuildingUpgradePanel().gameObject.SetActive(true);
    KGameManager.GetGuiBuildingUpgradePanel().BindingBuildingInfo(m_curSelectBuilding);
    m_bottomRightPanel.SetActive(false);
    m_bottomPanel.SetActive(false);
    m_leftPanel.SetActive(false);
    m_rightPanel.SetActive(false);
    m_bottomLeftPanel.SetActive(false);
    m_topLeftPanel.SetActive(false);
    m_hudPanel.SetActive(false);
    m_buildingMenu.Reset();
  }

  /// <summary>
  /// Reverses the upgrade panel opening: unblocks clicks, restores the HUD and hides the panel.
  /// </summary>
  private void OnCloseBuildingUpgradePanel()
  {
    m_ignoreClickFlag = false;
    m_bottomRightPanel.SetActive(true);
    m_bottomPanel.SetActive(true);
    m_leftPanel.SetActive(true);
    m_rightPanel.SetActive(true);
    m_bottomLeftPanel.SetActive(true);
    m_topLeftPanel.SetActive(true);
    m_hudPanel.SetActive(true);
    KGameManager.GetGuiBuildingUpgradePanel().gameObject.SetActive(false);
  }

  /// <summary>
  /// Handles the level-query reply. It builds a KDBLevel from the server's grade-tree fields and
  /// adds it to the selected building's template, keyed by level index. The mapping is treeid→ID,
  /// parentid→next ID, levels→index, mineral→ore cost, power→power cost, costtime→upgrade time,
  /// experience→product time. It then resumes whichever step was stored. It relies on
  /// m_curSelectBuilding still pointing at the building the query was for.
  /// </summary>
  private void OnFindBuildingInfobyNextLevelInvoke(DBGradeTree _gt, bool _isOK)
  {
    m_hintService.ShowBusy(false);

    if (_isOK) {
      // update building template
      KDBLevel lvl = new KDBLevel();
      lvl.m_levelID = _gt.treeid;
      lvl.m_nextLevelID = _gt.parentid;
      lvl.m_levelIdx = _gt.levels;
      lvl.m_efficiency = _gt.efficiency;
      lvl.m_costOre = _gt.mineral;
      lvl.m_costPower = _gt.power;
      lvl.m_costTime = _gt.costtime;
      lvl.m_productTime = _gt.experience;
      m_curSelectBuilding.m_dbBuilding.m_dbBuildingTpl.m_mapLevel.Add(lvl.m_levelIdx, lvl);
      m_queryLevelCallBack();
    } else {
      m_hintService.ShowError("OnFindBuildingInfobyNextLevelInvoke() - error");
    }
  }

  /// <summary>
  /// Checks the pending-request flag and then ore and power against the next level's costs. If
  /// either is short, it only logs. With 500 ore and 30 power against costs of 400 and 40, power
  /// fails and nothing is sent. The flag is set before sending, so repeated clicks are dropped
  /// until the reply.
  /// </summary>
  private void OnUpgradeBuilding()
  {
    if (KDBUserInfo.m_isSendingRequest == true) {
      return;
    }

    KDBLevel nextLvl = m_curSelectBuilding.m_dbBuilding.GetNextLevel();
    if (m_dbUserInfo.m_ore.EncryptVar >= nextLvl.m_costOre &&
        m_dbUserInfo.m_power >= nextLvl.m_costPower) {
      KDBUserInfo.m_isSendingRequest = true;
      GameClient.NetworkHelper.UpdateNextLevel(m_curSelectBuilding.m_dbBuilding.m_buildingID, nextLvl.m_levelID);
    } else {
      Debug.Log("OnUpgradeBuilding() ------not enough resource!!!");
    }
  }

  private void OnUpdateNextLevelInvoke(bool _isOK)
  {
    // The flag is cleared before checking the result, so a failed reply also unblocks later
    // requests.
    KDBUserInfo.m_isSendingRequest = false;
    if (_isOK) {
      //deduct one-time cost
      KDBLevel nextLvl = m_curSelectBuilding.m_dbBuilding.GetNextLevel();
      m_dbUserInfo.m_ore.EncryptVar -= nextLvl.m_costOre;
      m_dbUserInfo.m_power -= nextLvl.m_costPower;
      SyncDatabaseUserInfo();
      m_curSelectBuilding.BeginUpgrade(nextLvl.m_costTime);
      KGameManager.GetGuiBuildingUpgradePanel().UpdateBindingBuildingInfo();
    } else {
      m_hintService.ShowError("OnUpdateNextLevelInvoke() - error");
    }
  }

  private void OnOpenBuildingResearchPanel()
  {
    // Clears the previous tech choice so a research request cannot reuse a selection from another
    // building.
    m_curSelectTech = null;

    m_ignoreClickFlag = true;
    KGameManager.GetGuiBuildingResearchPanel().gameObject.SetActive(true);
    KGameManager.GetGuiBuildingResearchPanel().BindingBuildingInfo(m_curSelectBuilding);
    m_bottomRightPanel.SetActive(false);
    m_bottomPanel.SetActive(false);
    m_leftPanel.SetActive(false);
    m_rightPanel.SetActive(false);
    m_bottomLeftPanel.SetActive(false);
    m_topLeftPanel.SetActive(false);
    m_hudPanel.SetActive(false);
    m_buildingMenu.Reset();
  }

  private void OnCloseBuildingResearchPanel()
  {
    m_ignoreClickFlag = false;
    m_bottomRightPanel.SetActive(true);
    m_bottomPanel.SetActive(true);
    m_leftPanel.SetActive(true);
    m_rightPanel.SetActive(true);
    m_bottomLeftPanel.SetActive(true);
    m_topLeftPanel.SetActive(true);
    m_hudPanel.SetActive(true);
    KGameManager.GetGuiBuildingResearchPanel().gameObject.SetActive(false);
  }

  private void OnFindProductSkillInvoke(List<DBSkillInfo> _dbSkillInfoList, bool _isOK)
  {
  }

  private void OnSelectTech(string _techName)
  {
    // Stores the tech for OnResearchTech and the reply, and shows its details in the research
    // panel.
    m_curSelectTech = m_dbUserInfo.GetTechnology(_techName);
    KGameManager.GetGuiBuildingResearchPanel().ShowTechInfo(m_curSelectTech);
  }

  /// <summary>
  /// Unlike OnUpgradeBuilding, no local resource check is made; the server reply decides. A tech
  /// must have been picked through OnSelectTech first.
  /// </summary>
  private void OnResearchTech()
  {
    if (KDBUserInfo.m_isSendingRequest == true) {
      return;
    }
    KDBUserInfo.m_isSendingRequest = true;
    m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    GameClient.NetworkHelper.ProductSkill(m_curSelectTech.m_techID, m_curSelectBuilding.m_dbBuilding.m_buildingID);
  }

  /// <summary>
  /// Handles the research reply. On success it starts the research timer with the tech's
  /// m_costTime, deducts the tech's flat ore and power cost and refreshes only the resource labels.
  /// The request flag and busy hint are cleared for both outcomes.
  /// </summary>
  private void OnProductSkillInvoke(bool _isOK)
  {
    KDBUserInfo.m_isSendingRequest = false;
    m_hintService.ShowBusy(false);
    if (_isOK) {
      m_curSelectBuilding.BeginResearch(m_curSelectTech.m_costTime, m_curSelectTech);
      KGameManager.GetGuiBuildingResearchPanel().UpdateLastTechInfo();
      m_dbUserInfo.m_ore.EncryptVar -= m_curSelectTech.m_costOre;
      m_dbUserInfo.m_power -= m_curSelectTech.m_costPower;
      UpdateResourceUI();
    } else {
      m_hintService.ShowError("OnProductSkillInvoke() - error");
    }
  }

  /// <summary>
  /// Production needs the current level, for product time and efficiency, so only that level is
  /// fetched when missing. Clicks are blocked only in the ready step, so they still work while the
  /// query is pending.
  /// </summary>
  private void OnOpenBuildingProductionPanel()
  {
    m_curSelectAmmo = null;

    if (m_curSelectBuilding.m_dbBuilding.GetCurrentLevel() == null) {
      GameClient.NetworkHelper.FindBuildingInfobyNextLevel(
         m_curSelectBuilding.m_dbBuilding.GetBuildingTemplateID(), m_curSelectBuilding.m_dbBuilding.m_curLevelIdx); 
      m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
      m_queryLevelCallBack = OnQueryCurrentLevelReady;
    } else {
      OnQueryCurrentLevelReady();
    }
  }

  /// <summary>
  /// Final step for the production panel, reached directly or through m_queryLevelCallBack after a
  /// level fetch.
  /// </summary>
  void OnQueryCurrentLevelReady()
  {
    m_ignoreClickFlag = true;
    KGameManager.GetGuiBuildingProductionPanel().gameObject.SetActive(true);
    KGameManager.GetGuiBuildingProductionPanel().BindingBuildingInfo(m_curSelectBuilding);
    m_bottomRightPanel.SetActive(false);
    m_bottomPanel.SetActive(false);
    m_leftPanel.SetActive(false);
    m_rightPanel.SetActive(false);
    m_bottomLeftPanel.SetActive(false);
    m_topLeftPanel.SetActive(false);
    m_hudPanel.SetActive(false);
    m_buildingMenu.Reset();
  }

  /// <summary>
  /// Reverses OnQueryCurrentLevelReady: unblocks clicks, restores the HUD and hides the production
  /// panel.
  /// </summary>
  private void OnCloseBuildingProductionPanel()
  {
    m_ignoreClickFlag = false;
    m_bottomRightPanel.SetActive(true);
    m_bottomPanel.SetActive(true);
    m_leftPanel.SetActive(true);
    m_rightPanel.SetActive(true);
    m_bottomLeftPanel.SetActive(true);
    m_topLeftPanel.SetActive(true);
    m_hudPanel.SetActive(true);
    KGameManager.GetGuiBuildingProductionPanel().gameObject.SetActive(false);
  }

  private void OnSelectProduct(string _productName)
  {
    // Stores the ammo for OnProduceAmmo and its reply, and shows its details.
    m_curSelectAmmo = m_dbUserInfo.GetAmmo(_productName);
    KGameManager.GetGuiBuildingProductionPanel().ShowProductInfo(m_curSelectAmmo);
  }

  private void OnFindProductAmmoInvoke(List<DBAmmoInfo> _dbAmmoInfoList, bool _isOK)
  {
  }

  /// <summary>
  /// Sends the building ID and template ID. The reply's first argument says whether ore or power
  /// production started. Nothing is deducted locally for this kind of production.
  /// </summary>
  private void OnProduceOreOrPower()
  {
    if (KDBUserInfo.m_isSendingRequest == true) {
      return;
    }
    KDBUserInfo.m_isSendingRequest = true;

    long buildingID = m_curSelectBuilding.m_dbBuilding.m_buildingID;
    string buildingTemplateID = m_curSelectBuilding.m_dbBuilding.m_dbBuildingTpl.m_buildingTemplateID;
    GameClient.NetworkHelper.ProductOreOrPower(buildingID, buildingTemplateID);
    m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
  }

  /// <summary>
  /// On success, production runs for the current level's m_productTime. _isOre chooses between the
  /// ore timer with the refinery sub-panel and the power timer with the power plant sub-panel.
  /// </summary>
  private void OnProduceOreOrPowerInvoke(bool _isOre, bool _isOK)
  {
    KDBUserInfo.m_isSendingRequest = false;
    m_hintService.ShowBusy(false);

    if (_isOK) {
      KDBLevel currLvl = m_curSelectBuilding.m_dbBuilding.GetCurrentLevel();
      if (_isOre) {
        m_curSelectBuilding.BeginProduceOre(currLvl.m_productTime);
        KGameManager.GetGuiBuildingProductionPanel().m_guiRefineryPanel.UpdateRefineryPanel(m_curSelectBuilding.m_dbBuilding);
      } else {
        m_curSelectBuilding.BeginProducePower(currLvl.m_productTime);
        KGameManager.GetGuiBuildingProductionPanel().m_guiPowerPlantPanel.UpdatePowerPlantPanel(m_curSelectBuilding.m_dbBuilding);
      }
    } else {
      m_hintService.ShowError("OnProduceOreOrPowerInvoke() - error");
    }
  }

  /// <summary>
  /// Needs an ammo picked through OnSelectProduct. As with research, no local resource check is
  /// made.
  /// </summary>
  private void OnProduceAmmo()
  {
    if (KDBUserInfo.m_isSendingRequest == true) {
      return;
    }
    KDBUserInfo.m_isSendingRequest = true;
    m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
    GameClient.NetworkHelper.ProductAmmo(m_curSelectAmmo.m_ammoID, m_curSelectBuilding.m_dbBuilding.m_buildingID);
  }

  /// <summary>
  /// Handles the ammo reply. On success, the production time is the ammo's own m_costTime, but its
  /// costs are multiplied by the current level's efficiency. An ammo costing 10 ore and 2 power at
  /// efficiency 3 deducts 30 ore and 6 power.
  /// </summary>
  private void OnProductAmmoInvoke(bool _isOK)
  {
    KDBUserInfo.m_isSendingRequest = false;
    m_hintService.ShowBusy(false);

    if (_isOK) {
      m_curSelectBuilding.BeginProduceAmmo(
        m_curSelectAmmo.m_costTime, m_curSelectAmmo);
      KGameManager.GetGuiBuildingProductionPanel().UpdateLastProductInfo();
      // deduct costs
      int eff = m_curSelectBuilding.m_dbBuilding.GetCurrentLevel().m_efficiency;
      m_dbUserInfo.m_ore.EncryptVar -= (m_curSelectAmmo.m_costOre*eff);
      m_dbUserInfo.m_power -= (m_curSelectAmmo.m_costPower*eff);
      UpdateResourceUI();
    } else {
      m_hintService.ShowError("OnProductAmmoInvoke() - error");
    }
  }

  /// <summary>
  /// Returns early when the component is disabled, so store messages have no effect while this
  /// state is inactive. It hides the full HUD set and marks the normal store variant for
  /// OnCloseStorePanel.
  /// </summary>
  private void OnOpenStorePanel()
  {
    if (!enabled) {
      return;
    }

    m_buildingMenu.Reset();
    m_curSelectBuilding = null;
    //open Store Panel
    KGameManager.GetGuiStorePanel().gameObject.SetActive(true);
    KGameManager.GetGuiStorePanel().InitGuiStore();
    //close bottom panel
    m_bottomPanel.SetActive(false);
    m_leftPanel.SetActive(false);
    m_rightPanel.SetActive(false);
    m_bottomLeftPanel.SetActive(false);
    m_bottomRightPanel.SetActive(false);
    m_hudPanel.SetActive(false);
    m_topLeftPanel.SetActive(false);
    
    m_isOpenStoreWithGoldPage = false;
  }

  /// <summary>
  /// Reached from the Finish* methods when gold is short. It opens the store on its gold page and
  /// hides only m_centerPanel, leaving the other HUD panels as they were.
  /// </summary>
  private void OpenStoreWithGoldPage()
  {
    if (!enabled) {
      return;
    }

    m_buildingMenu.Reset();
    m_curSelectBuilding = null;
    // Open StorePanel with GoldPage
    KGameManager.GetGuiStorePanel().gameObject.SetActive(true);
    KGameManager.GetGuiStorePanel().InitGuiStoreWithGoldPage();
    m_centerPanel.SetActive(false);
    
    m_isOpenStoreWithGoldPage = true;
  }

  private void OnCloseStorePanel()
  {
    if (!enabled) {
      return;
    }

    KGameManager.GetGuiStorePanel().gameObject.SetActive(false);

    // Restores only what the matching open hid: m_centerPanel for the gold-page variant, or the
    // full HUD set otherwise.
    if (m_isOpenStoreWithGoldPage) {
      m_centerPanel.SetActive(true);
    } else {
      m_bottomPanel.SetActive(true);
      m_leftPanel.SetActive(true);
      m_rightPanel.SetActive(true);
      m_bottomLeftPanel.SetActive(true);
      m_bottomRightPanel.SetActive(true);
      m_hudPanel.SetActive(true);
      m_topLeftPanel.SetActive(true);
    }
  }

  /// <summary>
  /// Ignored while the component is disabled. It clears the menu and selection, shows the help
  /// panel and hides the HUD. OnCloseHelpPanel reverses these steps.
  /// </summary>
  private void OnOpenHelpPanel()
  {
    if (!enabled) {
      return;
    }

    m_buildingMenu.Reset();
    m_curSelectBuilding = null;
    KGameManager.GetGuiHelpPanel().gameObject.SetActive(true);
    
    m_bottomPanel.SetActive(false);
    m_leftPanel.SetActive(false);
    m_rightPanel.SetActive(false);
    m_bottomLeftPanel.SetActive(false);
    m_bottomRightPanel.SetActive(false);
    m_topLeftPanel.SetActive(false);
    m_hudPanel.SetActive(false);
  }

  private void OnCloseHelpPanel()
  {
    if (!enabled) {
      return;
    }

    KGameManager.GetGuiHelpPanel().gameObject.SetActive(false);

    m_bottomPanel.SetActive(true);
    m_leftPanel.SetActive(true);
    m_rightPanel.SetActive(true);
    m_bottomLeftPanel.SetActive(true);
    m_bottomRightPanel.SetActive(true);
    m_topLeftPanel.SetActive(true);
    m_hudPanel.SetActive(true);
  }

  //---------------------
  // move camera and centralize the building with the specified building template name to the center
  public void MoveToBuilding(string _buildingName)
  {
    // Clears the menu and selection before handing the name to the strategy camera.
    m_buildingMenu.Reset();
    m_curSelectBuilding = null;
    m_strategyCam.MoveToBuilding(_buildingName);
  }

  /// <summary>
  /// Handles the paid speed-up reply. The request flag and busy hint are cleared for both outcomes.
  /// On success, m_eSpeedupType picks which timer to advance, and the gold is deducted through
  /// ModifyGold.
  /// </summary>
  private void SpeedUpInvoke(bool _isOK)
  {
    KDBUserInfo.m_isSendingRequest = false;
    m_hintService.ShowBusy(false);
    if(_isOK){	
	  switch(m_eSpeedupType){
	    case ESpeedUpType.eSpeedupProduction:
          m_dbUserInfo.ModifyGold(-m_speedupCostGold);
	      // For production, the building's current state decides which production timer is
	      // advanced.
	      switch(m_curSelectBuilding.m_dbBuilding.m_eState){
		    case KDBBuilding.EState.eProducingAmmo:
		      // Sets elapsed time to 0.1 short of the interval instead of marking the timer
		      // complete. With an interval of 600, elapsed becomes 599.9, so the timer's own
		      // completion runs on a following tick.
		      m_curSelectBuilding.m_dbBuilding.m_produceAmmoTimer.m_fElps = m_curSelectBuilding.m_dbBuilding.m_produceAmmoTimer.m_fInterval - 0.1f;
			  break;
			case KDBBuilding.EState.eProducingOre:
			  m_curSelectBuilding.m_dbBuilding.m_produceOreTimer.m_fElps = m_curSelectBuilding.m_dbBuilding.m_produceOreTimer.m_fInterval - 0.1f;
			  break;
		  }
		break;
		case ESpeedUpType.eSpeedupResearch:
          m_dbUserInfo.ModifyGold(-m_speedupCostGold);
		  m_curSelectBuilding.m_dbBuilding.m_researchTimer.m_fElps = m_curSelectBuilding.m_dbBuilding.m_researchTimer.m_fInterval - 0.1f;
		break;
		case ESpeedUpType.eSpeedupUpgrade:
          m_dbUserInfo.ModifyGold(-m_speedupCostGold);
		  m_curSelectBuilding.m_dbBuilding.m_upgradeTimer.m_fElps = m_curSelectBuilding.m_dbBuilding.m_upgradeTimer.m_fInterval - 0.1f;
		break;
	  }
	}
  }

  /// <summary>
  /// Starts a paid upgrade speed-up. The check is strict less-than, so exactly enough gold passes:
  /// with 80 gold and a cost of 80 the request is sent, while 50 gold shows a red not-enough-gold
  /// message and opens the store's gold page. m_eSpeedupType tells SpeedUpInvoke which timer to
  /// finish.
  /// </summary>
  public void FinishUpgrade()
  {
    if (KDBUserInfo.m_isSendingRequest == true) {
      return;
    }
    if (m_dbUserInfo.m_gold.EncryptVar < m_speedupCostGold) {
      string tempStr = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_NotEnoughGold);
      // The message is added to the store panel's HUD text, which OpenStoreWithGoldPage then makes
      // visible.
      KGameManager.GetGuiStorePanel().m_hudText.Add(tempStr, Color.red, 1f);

      OpenStoreWithGoldPage();
    } else {
      KDBUserInfo.m_isSendingRequest = true;
      GameClient.NetworkHelper.SpeedUpPaid(m_curSelectBuilding.m_dbBuilding.m_buildingID, m_speedupCostGold);
      m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
      m_eSpeedupType = ESpeedUpType.eSpeedupUpgrade;
    }
  }

  /// <summary>
  /// Same flow as FinishUpgrade, but records a research speed-up so SpeedUpInvoke advances the
  /// research timer.
  /// </summary>
  public void FinishResearch()
  {
    if (KDBUserInfo.m_isSendingRequest == true) {
      return;
    }
    if (m_dbUserInfo.m_gold.EncryptVar < m_speedupCostGold) {
      string tempStr = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_NotEnoughGold);
      KGameManager.GetGuiStorePanel().m_hudText.Add(tempStr, Color.red, 1f);

      OpenStoreWithGoldPage();
    } else {
      KDBUserInfo.m_isSendingRequest = true;
      GameClient.NetworkHelper.SpeedUpPaid(m_curSelectBuilding.m_dbBuilding.m_buildingID, m_speedupCostGold);
      m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
      m_eSpeedupType = ESpeedUpType.eSpeedupResearch;
    }
  }

  /// <summary>
  /// Same flow as FinishUpgrade, but records a production speed-up, so SpeedUpInvoke chooses a
  /// production timer from the building's state.
  /// </summary>
  public void FinishProduce()
  {
    if (KDBUserInfo.m_isSendingRequest == true) {
      return;
    }
    if (m_dbUserInfo.m_gold.EncryptVar < m_speedupCostGold) {
      string tempStr = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_NotEnoughGold);
      KGameManager.GetGuiStorePanel().m_hudText.Add(tempStr, Color.red, 1f);

      OpenStoreWithGoldPage();
    } else {
      KDBUserInfo.m_isSendingRequest = true;
      GameClient.NetworkHelper.SpeedUpPaid(m_curSelectBuilding.m_dbBuilding.m_buildingID, m_speedupCostGold);
      m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
      m_eSpeedupType = ESpeedUpType.eSpeedupProduction;
    }
  }
}
