/*
 * Root component of a networked combat unit. Awake subscribes three message handlers. InitUnit
 * then sets up mounts, bonuses, player and faction data, runs two init passes over every child
 * KUnitComponent and hands the bonuses to the core components. While alive, Update derives the
 * has-target and strike-range flags from the detection and fire-control components. DeactiveUnit
 * unregisters the unit and tells every peer to hide it and start a countdown to destruction;
 * registration with the faction's AI commander goes through RPCs run on the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class KUnit : MonoBehaviour
{
  //interface
  public enum EUnitState
  {
    eAlive,
    eCountdownDestory,
    /// <summary>
    /// eIdle and eUS_Alive share eAlive's value, so they select the same case in Update.
    /// </summary>
    eIdle = eAlive,
    eUS_Alive = eAlive,
  }

  public EUnitType m_eUnitType = EUnitType.eSurfaceUnit;
  public KDBUnit m_dbUnit;
  public GameClient.NetworkView m_nv;
  public bool m_isAI = false;
  public bool m_isSucideUnit = false;
  public KPlayerInfo m_pi;
  public bool m_canEngage = true;
  public Transform m_flagTrans;
  public Transform m_lockTrans;
  public KGuiHeadInfo m_uiHeadInfo;

  public string m_prefabName;
  public string m_playerName;
  public LayerMask m_allyFaction;
  public LayerMask m_enemyFaction;

  public KDetectCpt m_detectCpt = null;
  public KNavigationCpt m_navCpt = null;
  public KFireControlCpt m_fireCtlSysCpt = null;
  public KHealthCpt m_healthCpt = null;
  public KAITaskMgrCpt m_taskMgrCpt = null;

  public KPlasmaStealth m_plasmaStealthCpt = null;
  public KLaserInterceptor m_laserInterceptorCpt = null;
  public List<KLaserSight> m_lasersightCpts = new List<KLaserSight>();

  public bool m_lastHasTarget;
  public bool m_curHasTarget;
  public bool m_lastIsInStrikeRange;
  public bool m_curIsInStrikeRange;
  public bool m_isNewTarget;
  public Transform m_selfTrans;
  public bool m_isFixedUnit = false;

  public EUnitState m_eUnitState;

  public bool m_mountLaserSight;
  public bool m_mountLaserInterceptor;
  public bool m_mountPlasmaSteath;
  public float m_totalBonusArmor;
  public float m_totalBonusSpeed;
  public float m_totalBonusReloadSpeed;
  public float m_totalBonusHitRate;
  public float m_totalBonusDetectRange;
  public float m_totalBonusRepairSpeed;

  /// <summary>
  /// After deactivation the unit is destroyed once this timer, built with 30.0f, reports done.
  /// </summary>
  private KTimer m_countdownTimer = new KTimer(30.0f);
  private KMsgHandler0 m_rpcSyncDeactiveUnit = null;
  private KMsgHandler0 m_rpcSyncRegisterUnit = null;
  private KMsgHandler0 m_rpcSyncUnRegisterUnit = null;

  // Use this for initialization
  void Awake()
  {
    m_selfTrans = transform;
    m_nv = GetComponent<GameClient.NetworkView>();
    // Each handler wraps the RPC method of the same name and is subscribed under that name for
    // this GameObject.
    m_rpcSyncDeactiveUnit = new KMsgHandler0(SyncDeactiveUnit);
    m_rpcSyncDeactiveUnit.SubscribeMsg("SyncDeactiveUnit", gameObject);
    m_rpcSyncRegisterUnit = new KMsgHandler0(SyncRegisterUnit);
    m_rpcSyncRegisterUnit.SubscribeMsg("SyncRegisterUnit", gameObject);
    m_rpcSyncUnRegisterUnit = new KMsgHandler0(SyncUnRegisterUnit);
    m_rpcSyncUnRegisterUnit.SubscribeMsg("SyncUnRegisterUnit", gameObject);
  }

  private void OnDestroy()
  {
    KMessageManager.UnSubscribeMsg(m_rpcSyncDeactiveUnit);
  }

  public void InitUnit(
    GameClient.NetworkViewID _nvi,
    string _prefabName,
    bool _isAI,
    int _mountFlag = 0,
    float _totalBonusArmor = 0, 
    float _totalBonusSpeed = 0,
    float _totalBonusReloadSpeed = 0, 
    float _totalBonusHitRate = 0,
    float _totalBonusDetectRange = 0,
    float _totalBonusRepairSpeed = 0)
  {
    // Each mount bit is tested on its own and can only set its field, never clear it; a flag with
    // both the laser sight and stealth bits sets both fields.
    if ((_mountFlag & (int)KDBUnit.EMountFlag.eMountLaserSightCpt) != 0)
    {
      m_mountLaserSight = true;
    }
    if ((_mountFlag & (int)KDBUnit.EMountFlag.eMoustLaserInterceptorCpt) != 0)
    {
      m_mountLaserInterceptor = true;
    }
    if ((_mountFlag & (int)KDBUnit.EMountFlag.eMountPlasmaStealthCpt) != 0)
    {
      m_mountPlasmaSteath = true;
    }
    m_totalBonusArmor = _totalBonusArmor;
    m_totalBonusSpeed = _totalBonusSpeed;
    m_totalBonusReloadSpeed = _totalBonusReloadSpeed;
    m_totalBonusHitRate = _totalBonusHitRate;
    m_totalBonusDetectRange = _totalBonusDetectRange;
    m_totalBonusRepairSpeed = _totalBonusRepairSpeed;
    m_dbUnit = KGameManager.Get().m_dbUserInfo.GetUnitByName(_prefabName);

    // Only the owning peer runs Update after init; SyncDeactiveUnit re-enables the component so
    // the countdown runs on every peer.
    enabled = m_nv.isMine;

    KPlayerInfo pi = KPlayerInfo.CovertFromNetworkViewID(_nvi);
    m_pi = pi;
    m_pi.m_unit = this;
    KGameManager kGameManager = KGameManager.Get();
    // The layer and the ally and enemy masks are copied from the diplomatic relations entry at the
    // player's faction ID.
    gameObject.layer = kGameManager.m_diplomaticRelations[m_pi.m_facID].gameObject.layer;
    m_allyFaction = kGameManager.m_diplomaticRelations[m_pi.m_facID].m_allyFaction;
    m_enemyFaction = kGameManager.m_diplomaticRelations[m_pi.m_facID].m_enemyFaction;
    m_prefabName = _prefabName;
    m_playerName = pi.name;

    // For example, prefab X on faction 2 is named X_fac2.
    name = m_prefabName + "_fac" + m_pi.m_facID;

    m_isAI = _isAI;

    new KMsg2("OnAddFactionFlag", m_pi.m_facID, this).Emit(-1, true);

    // Every component gets OnInitUnitComponent before any gets OnLateInitUnitComponent, so late
    // init can use what the first pass set on all of them; the first pass also sets the flag that
    // lets KUnitComponent's Update and LateUpdate run.
    KUnitComponent[] allComponents = GetComponentsInChildren<KUnitComponent>();
    for (int ix = 0; ix != allComponents.Length; ++ix)
    {
      allComponents[ix].OnInitUnitComponent(this);
    }

    for (int ix = 0; ix != allComponents.Length; ++ix)
    {
      allComponents[ix].OnLateInitUnitComponent();
    }

    // Bonuses go only to core components that are set by this point, using the same values stored
    // above.
    if (m_healthCpt != null)
    {
      m_healthCpt.OnBonusHealth(_totalBonusArmor, _totalBonusRepairSpeed);
    }
    if (m_navCpt != null)
    {
      m_navCpt.OnBonusManeuverability(_totalBonusSpeed);
    }
    if (m_detectCpt != null)
    {
      m_detectCpt.OnBonusDetect(_totalBonusDetectRange);
    }
    if (m_fireCtlSysCpt != null)
    {
      m_fireCtlSysCpt.OnBonusFire(_totalBonusReloadSpeed, _totalBonusHitRate);
    }
  }

  public void NotifyInitUnit(GameClient.NetworkPlayer _np)
  {
    Debug.Log("KUnit::NotifyInitUnit =============need more param, FIX IT!!!");
  }

  /// <summary>
  /// Forwards the network player to every KUnitComponent on this object and its children.
  /// </summary>
  public void NotifyInitUnitComponent(GameClient.NetworkPlayer _np)
  {
    //find all KUnitComponent to nofify
    KUnitComponent[] allComponents = GetComponentsInChildren<KUnitComponent>();
    foreach (KUnitComponent _component in allComponents)
    {
      _component.NotifyInitUnitComponent(_np);
    }
  }

  // Use this for initialization
  void Start()
  {
    OnStart();
  }

  // Update is called once per frame
  void Update()
  {
    switch(m_eUnitState)
    {
      case EUnitState.eAlive:
        // If any core component is missing, the target and range flags keep their last values.
        if (m_detectCpt == null || m_navCpt == null || m_fireCtlSysCpt == null)
        {
          return;
        }

        if (m_detectCpt.m_targetInfo.m_targetGO != null)
        {
          m_curHasTarget = true;

          // Only AI and suicide units ask fire control for the range; other units keep their
          // previous range flag while they have a target, unless the rule below applies.
          if (m_isAI || m_isSucideUnit)
          {
            if (m_fireCtlSysCpt.IsInStrikeRange())
            {
              m_curIsInStrikeRange = true;
            }
            else
            {
              m_curIsInStrikeRange = false;
            }
          }

          // For the local player's own unit with auto-fire on, the range flag is forced true,
          // overriding the check above; suicide units are excluded.
          if (KGameManager.Get().m_combatState.m_localPI == m_pi && 
            KGameManager.GetGuiPlayerSetting().m_useAutoFire &&
            !m_isSucideUnit)
          {
            m_curIsInStrikeRange = true;
          }
        }
        else
        {
          m_curHasTarget = false;
          m_curIsInStrikeRange = false;
        }
        break;

      case EUnitState.eCountdownDestory:
        OnCountdownDestory();
        break;
    }
  }

  protected virtual void OnStart()
  {

  }

  /// <summary>
  /// Unregisters on the server before the deactivation RPC goes to all peers.
  /// </summary>
  public void DeactiveUnit()
  {
    //kill
    if (m_pi == KGameManager.Get().m_combatState.m_localPI)
    {
      KGameManager.GetGuiCombatUser().m_guiEnemyUnitParam.gameObject.SetActive(false);
    }

    UnRegisterUnit();
    m_nv.RPC("SyncDeactiveUnit", GameClient.RPCMode.All);
  }

  [RPC]
  private void SyncDeactiveUnit()
  {
    // The unit list is updated only on the server.
    if (GameClient.Network.isServer)
    {
      KGameManager.Get().m_combatState.m_unitList.Remove(this);
    }

    //....set relative flag
    enabled = true;
    m_eUnitState = EUnitState.eCountdownDestory;
    if (m_uiHeadInfo != null)
    {
      m_uiHeadInfo.m_shouldShutdown = true;
    }

    //....disable display
    if (m_pi == KGameManager.Get().m_combatState.m_localPI)
    {
      KGameManager.GetGuiCombatUser().m_guiReload.gameObject.SetActive(false);
    }

    // The broadcast reaches this object and its children. KUnitComponent.OnDeactive disables each
    // component, KUnitCollider also moves its collider to the disableCollider layer, and
    // KTerrainFollow disables itself. Renderers and audio are then turned off, while the
    // GameObject lives on until the countdown ends.
    BroadcastMessage("OnDeactive", SendMessageOptions.DontRequireReceiver);
    Renderer[] rendererList = GetComponentsInChildren<Renderer>();
    for (int index = 0; index != rendererList.Length; ++index)
    {
      rendererList[index].enabled = false;
    }
    AudioSource[] audioSources = GetComponentsInChildren<AudioSource>();
    for (int index = 0; index != audioSources.Length; ++index)
    {
      audioSources[index].enabled = false;
    }
  }

  private void OnCountdownDestory()
  {
    // Reached only in the countdown state; destroys the whole unit GameObject once the timer
    // reports done.
    if (m_countdownTimer.Update())
    {
      Destroy(gameObject);
    }
  }

  /// <summary>
  /// Each laser-sight call is applied to every entry in m_lasersightCpts; an empty list does
  /// nothing.
  /// </summary>
  public void EnableLaserSights()
  {
    for (int ix = 0; ix != m_lasersightCpts.Count; ++ix)
    {
      m_lasersightCpts[ix].EnableLaserSight();
    }
  }

  public void DisableLaserSights()
  {
    for (int ix = 0; ix != m_lasersightCpts.Count; ++ix)
    {
      m_lasersightCpts[ix].DisableLaserSight();
    }
  }

  public void LightenLaserSight()
  {
    for (int ix = 0; ix != m_lasersightCpts.Count; ++ix)
    {
      m_lasersightCpts[ix].LightenLaserSight();
    }
  }

  public void DimLaserSight()
  {
    for (int ix = 0; ix != m_lasersightCpts.Count; ++ix)
    {
      m_lasersightCpts[ix].DimLaserSight();
    }
  }

  /// <summary>
  /// The interceptor and stealth calls do nothing when the unit has no such component.
  /// </summary>
  public void OpenLaserInterceptor()
  {
    if (m_laserInterceptorCpt != null)
    {
      m_laserInterceptorCpt.EnableLaserInterceptor();
    }
  }

  public void CloseLaserInterceptor()
  {
    if (m_laserInterceptorCpt != null)
    {
      m_laserInterceptorCpt.DisableLaserInterceptor();
    }
  }

  public void StartStealth()
  {
    if (m_plasmaStealthCpt == null)
    {
      return;
    }

    m_plasmaStealthCpt.StartStealth();
  }

  public void ShutdownStealth()
  {
    if (m_plasmaStealthCpt == null)
    {
      return;
    }

    m_plasmaStealthCpt.ShutdownStealth();
  }

  public void RegisterUnit()
  {
    // RPC mode Server runs the handler only on the server, which adds the unit to the AI commander
    // at its faction ID.
    m_nv.RPC("SyncRegisterUnit", GameClient.RPCMode.Server);
    // ^trigger SyncRegisterUnit()
  }

  [RPC]
  private void SyncRegisterUnit()
  {
    KAICommanderGroup.Get().m_cmders[m_pi.m_facID].RegisterUnit(this);
  }

  public void UnRegisterUnit()
  {
    m_nv.RPC("SyncUnRegisterUnit", GameClient.RPCMode.Server);
    // ^trigger SyncUnRegisterUnit()
  }

  [RPC]
  private void SyncUnRegisterUnit()
  {
    KAICommanderGroup.Get().m_cmders[m_pi.m_facID].UnRegisterUnit(this);
  }
}
