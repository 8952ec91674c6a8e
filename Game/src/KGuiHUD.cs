/*
 * Builds world-anchored HUD widgets in response to two broadcast messages: a head-info widget plus
 * a minimap mark for each new unit, and a capture widget, optionally with a teleport widget, for
 * each resource building. Awake subscribes both handlers and OnDestroy unsubscribes them. Each
 * spawned widget is parented under one of three inspector-assigned container transforms.
 */
using UnityEngine;

public class KGuiHUD : MonoBehaviour
{
    public GameObject m_flagFac0Prefab;
    public GameObject m_flagFac1Prefab;
    public GameObject m_headInfoPrefab;
    public GameObject m_reloadPrefab;
    public GameObject m_resourceBuildingInfoPrefab;
    public GameObject m_teleportPrefab;

    public Transform m_uiUnitTrans;
    public Transform m_uiResourceBuildingTrans;
    public Transform m_uiTeleportTrans;

    private Transform m_selfTrans;

    /// <summary>
    /// Handler objects are kept in fields so OnDestroy can pass the same instances back to
    /// KMessageManager when unsubscribing.
    /// </summary>
    private KMsgHandler2<int, KUnit> m_msgOnAddFactionFlag;
    private KMsgHandler1<KResourceBuilding> m_msgOnCreateResourceBuildingUI;

    private void Awake()
    {
        m_selfTrans = transform;
        m_msgOnAddFactionFlag = new KMsgHandler2<int, KUnit>(OnAddFactionFlag);
        m_msgOnAddFactionFlag.SubscribeMsg("OnAddFactionFlag");
        m_msgOnCreateResourceBuildingUI = new KMsgHandler1<KResourceBuilding>(OnCreateResourceBuildingUI);
        m_msgOnCreateResourceBuildingUI.SubscribeMsg("OnCreateResourceBuildingUI");
    }

    private void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnAddFactionFlag);
        KMessageManager.UnSubscribeMsg(m_msgOnCreateResourceBuildingUI);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Spawns a head-info widget and binds it to the unit, which points the widget at the unit's
    /// lock transform, then asks the minimap for a mark that tracks the same unit.
    /// </summary>
    private void OnAddFactionFlag(int _facID, KUnit _unit)
    {
        GameObject headInfoGO = (GameObject)Object.Instantiate(m_headInfoPrefab);
        KGuiHeadInfo headInfo = headInfoGO.GetComponentInChildren<KGuiHeadInfo>();
        Transform trans = headInfoGO.transform;
        // Assigning Transform.parent keeps the world position, so local position and scale are
        // reset afterwards to put the widget at the container's origin with its authored size.
        trans.parent = m_uiUnitTrans;
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
        headInfo.SetOwnerUnit(_unit);

        KGameManager.Get().m_combatState.m_guiMiniMap.ShowUnitMark(_unit);
    }

    /// <summary>
    /// Creates the capture widget and links both ways: the widget follows the building's UI
    /// transform, and the building keeps the widget in m_uiRB.
    /// </summary>
    private void OnCreateResourceBuildingUI(KResourceBuilding _rb)
    {
        GameObject widgetGO = (GameObject)Object.Instantiate(m_resourceBuildingInfoPrefab);
        KGuiResourceBuilding guiRB = widgetGO.GetComponent<KGuiResourceBuilding>();
        guiRB.m_resBuildingName.text = KLocalizeManager.GetLocalizeText(_rb.m_name);
        // For example, a production bonus of 15 is shown as "+$15".
        guiRB.m_resProduction.text = "+$" + _rb.m_productionBonus.ToString();
        guiRB.m_followTargetTrans = _rb.m_uiTrans;
        // The widget's capture timer gets the same interval as the building's own capture timer.
        guiRB.m_captureTimer.m_fInterval = _rb.m_captureTimer.m_fInterval;
        _rb.m_uiRB = guiRB;
        Transform trans = widgetGO.transform;
        trans.parent = m_uiResourceBuildingTrans;
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;

        // A teleport widget is made only for buildings that have a teleport transform. A required
        // faction ID of -1 means any faction may use it; otherwise it must match the local
        // player's faction.
        if (_rb.m_teleportTrans != null)
        {
            bool createTeleportUI = false;
            if (_rb.m_requireFacID == -1)
            {
                createTeleportUI = true;
            }
            else if (_rb.m_requireFacID == KGameManager.Get().m_combatState.m_localPI.m_facID)
            {
                createTeleportUI = true;
            }

            if (createTeleportUI)
            {
				widgetGO = (GameObject)Object.Instantiate(m_teleportPrefab);
                KGuiTeleport guiTeleport = widgetGO.GetComponent<KGuiTeleport>();
                guiTeleport.m_followTargetTrans = _rb.m_teleportTrans;
                trans = widgetGO.transform;
				trans.parent = m_uiTeleportTrans;
				trans.localPosition = Vector3.zero;
				trans.localScale = Vector3.one;
            }
        }
    }
}
