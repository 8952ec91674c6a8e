/*
 * Runs a capturable resource point over the network. On the server, Update steps a state machine
 * using the units that the trigger callbacks keep in m_triggerUnitList: a zone held by one side
 * alone for the capture timer changes owner, which is applied locally, sent to the peers by RPC
 * and rewarded with FirstCaptureBonus, and an owned zone then emits ProductionBonus to its faction
 * on each production tick. Clients create their UI on their first update and ask the server for
 * the current owner. SetOwnerFaction also moves this point's per-minute output between the two
 * faction totals in the combat state.
 */
using UnityEngine;
using System.Linq;
using GameClient;
using System.Collections.Generic;
using Network = GameClient.Network;
using NetworkView = GameClient.NetworkView;
using NetworkPlayer = GameClient.NetworkPlayer;
using NetworkPeerType = GameClient.NetworkPeerType;
using RPCMode = GameClient.RPCMode;

public class KResourceBuilding : MonoBehaviour 
{
    /// <summary>
    /// eUnInit lasts only until the first Update, which creates the UI.
    /// </summary>
    public enum EState
    { 
        eUnInit = 0,
        eUnCapture,
        eBeingCapture,
        eCaptured,
    }
    public string m_name;
    public Transform m_uiTrans;
    public Transform m_defensiveCannonTrans;
    public Transform m_captureTrans;
    public KGuiResourceBuilding m_uiRB;
    public int m_firstCaptureBonus = 0;
    public int m_productionBonus = 0;

    /// <summary>
    /// -1 means unowned; otherwise a faction layer, and only layers 8 and 9 count toward the
    /// faction totals.
    /// </summary>
    public int m_ownFacLayer = -1;
    public int m_requireFacID = -1;


    /// <summary>
    /// Intervals: production 30, capture 1 until Start sets it from the bonus, reinforcement 60.
    /// </summary>
    public KTimer m_productionTimer = new KTimer(30);
    public KTimer m_captureTimer = new KTimer(1);
    KTimer m_reinforceTimer = new KTimer(60);

    /// <summary>
    /// Keeps ShowCaptureProgressBar from being sent on every frame of a capture.
    /// </summary>
    bool m_isShowCaptureProgress = false;

    NetworkView m_nv;

    /// <summary>
    /// Units currently inside the capture trigger; a unit appears once for each of its colliders
    /// that entered.
    /// </summary>
    List<KUnit> m_triggerUnitList = new List<KUnit>();

    KMsgHandler1<GameClient.NetworkPlayer> m_rpcRequestInitResourceBuilding;
    KMsgHandler0 m_rpcShowCaptureProgressBar;
    KMsgHandler0 m_rpcHideCaptureProgressBar;
    KMsgHandler1<int> m_rpcSetOwnerFaction;
    public EState m_eState = EState.eUnInit;


    public float m_efficiency = 0;
    public KPlayerInfo m_defensivePI = null;

    public Transform m_teleportTrans = null;
    void Start () 
    {        
        m_nv = GetComponent<NetworkView>();
        
        m_rpcRequestInitResourceBuilding = new KMsgHandler1<GameClient.NetworkPlayer>(RequestInitResourceBuilding);
        m_rpcRequestInitResourceBuilding.SubscribeMsg("RequestInitResourceBuilding", gameObject);
        
        m_rpcShowCaptureProgressBar = new KMsgHandler0(ShowCaptureProgressBar);
        m_rpcShowCaptureProgressBar.SubscribeMsg("ShowCaptureProgressBar", gameObject);
        
        m_rpcHideCaptureProgressBar = new KMsgHandler0(HideCaptureProgressBar);
        m_rpcHideCaptureProgressBar.SubscribeMsg("HideCaptureProgressBar", gameObject);

        m_rpcSetOwnerFaction = new KMsgHandler1<int>(SetOwnerFaction);
        m_rpcSetOwnerFaction.SubscribeMsg("SetOwnerFaction", gameObject);

        // Example: a first-capture bonus of 2000 gives a production bonus of 4000 and a capture
        // interval of 20; any value other than the four listed keeps the default interval.
        m_productionBonus = m_firstCaptureBonus * 2;
        switch (m_firstCaptureBonus)
        { 
            case 1000:
                m_captureTimer.m_fInterval = 15;
                break;
            case 2000:
                m_captureTimer.m_fInterval = 20;
                break;
            case 3000:
                m_captureTimer.m_fInterval = 25;
                break;
            case 4000:
                m_captureTimer.m_fInterval = 30;
                break;
        }

        // Output per minute: with production bonus 4000 and interval 30, 4000 * (60 / 30) = 8000;
        // each building adds its output to the map total once at start.
        m_efficiency = m_productionBonus * (60.0f / (float)m_productionTimer.m_fInterval);
        KGameManager.Get().m_combatState.m_totalProduct += m_efficiency;
	}
    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_rpcRequestInitResourceBuilding);
        KMessageManager.UnSubscribeMsg(m_rpcShowCaptureProgressBar);
        KMessageManager.UnSubscribeMsg(m_rpcHideCaptureProgressBar);
        KMessageManager.UnSubscribeMsg(m_rpcSetOwnerFaction);
    }
    bool IsInvalidUnit(KUnit _unit)
    {
        // Null units and units counting down to destruction are dropped before counting, so they
        // neither hold nor contest the zone.
        if (_unit == null || _unit.m_eUnitState == KUnit.EUnitState.eCountdownDestory)
        {
            return true;
        }

        return false;
    }
    void Update () 
    {
        if (KGameManager.Get().m_combatState.m_startCombat == false)
            return;

        // The UI shows to the owning faction always and to others only when their unit is within
        // 100 units (squared distance 10000) of the capture point; with no local unit the
        // visibility is left as it was.
        if (m_uiRB != null && KGameManager.Get().m_combatState.m_localPI.m_unit != null)
        {
            if (m_ownFacLayer == KGameManager.Get().m_combatState.m_localPI.m_facLayer)
            {
                m_uiRB.gameObject.SetActive(true);
            }
            else
            {
                Vector3 localUnitOffset = KGameManager.Get().m_combatState.m_localPI.m_unit.m_selfTrans.position - m_captureTrans.position;
                if (localUnitOffset.sqrMagnitude <= 10000.0f)
                {
                    m_uiRB.gameObject.SetActive(true);
                }
                else
                {
                    m_uiRB.gameObject.SetActive(false);
                }
            }
        }

        if (Network.peerType == NetworkPeerType.Server)
        {
            // Pruning first means every state below counts only live units.
            m_triggerUnitList.RemoveAll(IsInvalidUnit);
            switch (m_eState)
            {
                case EState.eUnInit:
                    // The server creates its UI once and moves straight to waiting for units.
                    m_eState = EState.eUnCapture;
                    KMsg1 msg1 = new KMsg1("OnCreateResourceBuildingUI", this);
                    msg1.Emit();
                    break;
                case EState.eUnCapture:            
                    if (m_triggerUnitList.Count != 0)
                    {
                        m_eState = EState.eBeingCapture;
                    }
                    break;
                case EState.eBeingCapture:
                    //-- cancel capture checking
                    {
                        // An empty zone aborts the capture: it returns to uncaptured if there is
                        // no owner or captured otherwise, hides the bar and restarts the capture
                        // timer.
                        if (m_triggerUnitList.Count == 0)
                        {
                            if (m_ownFacLayer == -1)
                                m_eState = EState.eUnCapture;
                            else
                                m_eState = EState.eCaptured;
                            m_nv.RPC("HideCaptureProgressBar", RPCMode.AllBuffered);
                            m_isShowCaptureProgress = false;
                            m_captureTimer.Reset();
                            return;
                        }
                    }
                    //-- capture checking
                    {
                        // Units are split by whether they share the local player's faction layer,
                        // so both counts are nonzero only when two sides are present.
                        int facAUnit = 0;
                        int facBUnit = 0;
                        foreach (KUnit unit in m_triggerUnitList)
                        {
                            if (unit.gameObject.layer == KGameManager.Get().m_combatState.m_localPI.m_facLayer)
                                facAUnit++;
                            else
                                facBUnit++;
                        }
                        if (facAUnit == 0 || facBUnit == 0)
                        {
                            // The timer runs only while a single side holds the zone; a contested
                            // zone resets it below, so progress starts over.
                            if (m_captureTimer.Update())
                            {
                                //-- get resource successfully
                                m_nv.RPC("HideCaptureProgressBar", RPCMode.AllBuffered);
                                m_isShowCaptureProgress = false;

                                // The new owner is the layer of the first listed unit, which with
                                // one side present is that side's layer; it is applied here and
                                // then sent to the peers.
                                SetOwnerFaction(m_triggerUnitList[0].gameObject.layer);
                                m_nv.RPC("SetOwnerFaction", RPCMode.All, m_ownFacLayer);
                                
                                m_eState = EState.eCaptured;
                                
                                // The first-capture bonus goes to the capturing unit's player
                                // object.
                                KMsg2 msg = new KMsg2("FirstCaptureBonus", m_firstCaptureBonus, true);
                                msg.Emit(m_triggerUnitList[0].m_pi.gameObject);
                                
                            }
                            else
                            {
                                // While the countdown runs, the progress bar is requested once.
                                if (m_isShowCaptureProgress == false)
                                {
                                    m_nv.RPC("ShowCaptureProgressBar", RPCMode.AllBuffered);
                                    m_isShowCaptureProgress = true;
                                }
                            }
                        }
                        else
                        {
                            m_nv.RPC("HideCaptureProgressBar", RPCMode.AllBuffered);
                            m_isShowCaptureProgress = false;
                            m_captureTimer.Reset();
                            return;
                        }
                    }
                    break;
                case EState.eCaptured:
                    //-- output production bonus
                    if (m_productionTimer.Update())
                    {
                        KMsg2 msg = new KMsg2("ProductionBonus", m_productionBonus, false);
                        msg.Emit(m_ownFacLayer);
                    }
                    //-- cancel capture checking
                    {
                        int countOwnFac = 0;
                        int countOtherFac = 0;
                        foreach (KUnit unit in m_triggerUnitList)
                        {
                            if (unit.gameObject.layer == m_ownFacLayer)
                                countOwnFac++;
                            else
                                countOtherFac++;
                        }

                        // An owned zone turns contested only when none of the owner's units remain
                        // and some other unit is inside; mixed presence keeps it captured.
                        if (countOwnFac == 0 && countOtherFac != 0)
                        {
                            m_eState = EState.eBeingCapture;
                        }
                    }
                    // In tower defense each reinforce tick calls SetupDefenseCannon, which builds
                    // its cannon only once.
                    if (KGameManager.Get().m_combatState.m_isTowerDefense && m_reinforceTimer.Update())
                    {
                        SetupDefenseCannon();
                    }
                    break;
            }
        }

        if (Network.peerType == NetworkPeerType.Client)
        {
            // Clients do not run the state machine, so they start their UI here and ask the server
            // for the owner.
            if (m_eState == EState.eUnInit)
            {
                m_eState = EState.eUnCapture;
                KMsg1 msg1 = new KMsg1("OnCreateResourceBuildingUI", this);
                msg1.Emit();

                m_nv.RPC("RequestInitResourceBuilding", RPCMode.Server, Network.player);
            }
        
        }
    }

    private void SetupDefenseCannon()
    {
        // One defensive player and cannon per building.
        if (m_defensivePI != null)
            return;

        KCombatState combatState =  KGameManager.Get().m_combatState;
        string rank = KGameManager.Get().m_dbUserInfo.GetRank(1).m_rankName;
        // Faction index is the layer minus 8, mapping layers 8 and 9 to factions 0 and 1; the rank
        // name comes from rank 1.
        m_defensivePI = combatState.CreatePlayerInfo(Network.player, rank, m_ownFacLayer - 8, true, KPlayerInfo.EPlayerRole.eDefensiveUnit);
        m_defensivePI.m_canBuyUnit = false;
        m_defensivePI.m_canProduceUnit = false;
        m_defensivePI.m_isReinforce = true;
        KUnit unit = combatState.CreateAIUnit(m_defensivePI, "Cannon", m_defensiveCannonTrans);
    }
    private void ReinforceUnit()
    { 
        // Picks a random reinforcement type by this building's first-capture bonus and spawns it
        // for a new AI player of the owning faction with no spawn transform.
        string name = KGameManager.Get().m_combatState.GetRandomReinforce(m_firstCaptureBonus);
        KPlayerInfo pi = KGameManager.Get().m_combatState.CreateAIPlayerInfo(m_ownFacLayer - 8, "PVT");
        pi.m_canBuyUnit = false;
        pi.m_isReinforce = true;
        KUnit unit = KGameManager.Get().m_combatState.CreateAIUnit(pi, name, null);
    }
    [RPC]
    void RequestInitResourceBuilding(NetworkPlayer _np)
    {
        // Replies only to the asking player with the current owner, which may be -1.
        m_nv.RPC("SetOwnerFaction", _np, m_ownFacLayer);
    }

    [RPC]
    void ShowCaptureProgressBar()
    {
        m_uiRB.ShowCaptureProgressBar();
    }

    [RPC]
    void HideCaptureProgressBar()
    {
        m_uiRB.HideCaptureProgressBar();
    }

    [RPC]
    void SetOwnerFaction(int _facLayer)
    {
        // Moves m_efficiency from the old owner's total to the new owner's; passing the current
        // owner subtracts and adds the same amount, so totals don't drift, and -1 on either side
        // changes nothing.
        if (m_ownFacLayer == 8)
        {
            KGameManager.Get().m_combatState.m_fac0OwnProduct -= m_efficiency;
        }
        if (m_ownFacLayer == 9)
        {
            KGameManager.Get().m_combatState.m_fac1OwnProduct -= m_efficiency;
        }

        if (_facLayer == 8)
        {
            KGameManager.Get().m_combatState.m_fac0OwnProduct += m_efficiency;
        }
        if (_facLayer == 9)
        {
            KGameManager.Get().m_combatState.m_fac1OwnProduct += m_efficiency;
        }

        m_ownFacLayer = _facLayer;
        // An unowned point keeps its UI color unchanged.
        if (m_ownFacLayer == -1)
            return;

        if (m_ownFacLayer == KGameManager.Get().m_combatState.m_localPI.m_facLayer)
        {
            // true marks the point as held by the local player's faction.
            m_uiRB.ChangeColor(true);
        }
        else
        {
            m_uiRB.ChangeColor(false);
        }
    }
    void OnNotifyTriggerEnter(Collider _otherCollider)
    {
        // Only colliders carrying a KUnitCollider that has a unit are tracked.
        KUnitCollider collider = _otherCollider.GetComponent<KUnitCollider>();
        if (collider == null || collider.m_unit == null)
            return;
        m_triggerUnitList.Add(collider.m_unit);
    }

    void OnNotifyTriggerExit(Collider _otherCollider)
    {
        KUnitCollider collider = _otherCollider.GetComponent<KUnitCollider>();
        if (collider == null || collider.m_unit == null)
            return;
        // List.Remove takes out a single matching entry, pairing each exit with one earlier enter.
        m_triggerUnitList.Remove(collider.m_unit);
    }
}
