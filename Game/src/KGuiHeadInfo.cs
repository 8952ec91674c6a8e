/*
 * Drives the floating head display above a unit: name, rank and VIP icons, a lock marker, a health
 * bar, and floating text messages. SetOwnerUnit binds the display to its unit and picks friend or
 * enemy styling. For enemy units, names and icons stay hidden unless the strategy view is on or
 * the unit can be locked. SetLockState moves between three lock states, and a static field keeps
 * at most one display locked at a time. OnLateUpdate runs the timers that hide the health bar and
 * the change-weapon label, and scales the widget by camera distance.
 */
using UnityEngine;

public class KGuiHeadInfo : KGui3DFollowTarget
{
    public enum EState
    {
        eCanNotBeLocked,
        eCanLock,
        eIsLocked
    }

    public Transform m_scaleUI;
    public bool m_shouldShutdown;
    public Color m_friendClr;
    public Color m_enmeyClr;
    public UISprite m_lockSprite;
    public UISprite m_vipSprite;
    public GameObject m_bloodBar;
    public UISlider m_bloodSlider;
    public UILabel m_nameLabel;
    public UISprite m_rankSprite;
    public bool m_showRankIcon = true;

    /// <summary>
    /// Sets how long ShowBloodBar keeps the bar visible when the unit is not locked.
    /// </summary>
    KTimer m_showBloodBarTimer = new KTimer(3.0f);
    private KUnit m_ownerUnit;
    public LayerMask m_targetLayerMask;

    //lock
    private static KGuiHeadInfo m_lastActGHI = null;
    public HUDText m_hudText;
    public Color m_decHealthClr;
    public Color m_bonusMoneyClr;
    public Color m_hintClr;
    public Color m_warningClr;
    public Color m_errorClr;

    private bool m_needShowBloodBar = false;
    public UILabel m_changeWeaponLabel;
    /// <summary>
    /// Shared by every message shown on m_changeWeaponLabel; each hint resets it to its own
    /// duration, so the most recent hint sets both the text and how long it stays.
    /// </summary>
    KTimer m_showChangeWeaponTimer = new KTimer(1.0f);
    private bool m_needShowChangeWeaponInfo = false;
    bool m_isStrategyView = false;

    public EState m_eLockState;

    private KMsgHandler1<bool> m_msgOnStrategyView;

    // Use this for initialization
    protected override void OnAwake()
    {
        base.OnAwake();
        // The lock sprite starts in the friend colour; SetLockState later recolours it yellow for
        // lockable or red for locked.
        m_lockSprite.color = m_friendClr;

        m_msgOnStrategyView = new KMsgHandler1<bool>(OnStrategyView);
        m_msgOnStrategyView.SubscribeMsg("OnStrategyView");
    }

    private void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_msgOnStrategyView);
    }

    /// <summary>
    /// Must be called once after the widget is spawned. It also writes itself into
    /// _unit.m_uiHeadInfo, so the unit's own calls reach this widget. A unit counts as friendly
    /// when its GameObject layer equals the local player's faction layer.
    /// </summary>
    public void SetOwnerUnit(KUnit _unit)
    {
        if (_unit.m_pi.m_vipLevel > 0)
        {
            m_vipSprite.enabled = true;
            // For example, a VIP level of 2 selects the sprite named "vip2".
            m_vipSprite.spriteName = "vip" + _unit.m_pi.m_vipLevel.ToString();
        }
        else
        {
            m_vipSprite.enabled = false;
        }

        m_ownerUnit = _unit;
        if (KGameManager.Get().m_combatState.m_localPI.m_facLayer == m_ownerUnit.gameObject.layer)
        {
            m_nameLabel.color = m_friendClr;
        }
        else
        {
            m_nameLabel.color = m_enmeyClr;

            // Enemy name, rank and VIP icons start hidden; SetLockState and OnStrategyView decide
            // when to show them again.
            m_nameLabel.enabled = false;
            m_rankSprite.enabled = false;
            m_vipSprite.gameObject.SetActive(false);
            
        }

        m_followTargetTrans = _unit.m_lockTrans;
        _unit.m_uiHeadInfo = this;

        m_nameLabel.text = _unit.m_playerName;
        // Only units in the ePlayer role get a rank icon. m_showRankIcon records this so later
        // state changes never re-enable the icon for other roles.
        if (_unit.m_pi.m_ePlayerRole == KPlayerInfo.EPlayerRole.ePlayer)
        {
            m_rankSprite.spriteName = KGameManager.Get().m_dbUserInfo.GetRankSpriteID(_unit.m_pi);
            m_showRankIcon = true;
        }
        else
        {
            m_rankSprite.enabled = false;
            m_showRankIcon = false;
        }
    }

    /// <summary>
    /// While the strategy view is on, name, rank and VIP visibility is left to OnStrategyView, and
    /// only the lock sprite and health bar change here.
    /// </summary>
    public void SetLockState(EState _eLockState)
    {
        switch (_eLockState)
        {
            case EState.eCanNotBeLocked:
                // Leaving eIsLocked clears the static slot only if this display owns it, so
                // another display's lock is not affected.
                if (m_lastActGHI == this)
                {
                    m_lastActGHI = null;
                }
                m_bloodBar.SetActive(false);
                m_lockSprite.enabled = false;
                if (!m_isStrategyView)
                {
                    m_nameLabel.enabled = false;
                    m_rankSprite.enabled = false;
                    m_vipSprite.gameObject.SetActive(false);
                }

                break;
            case EState.eCanLock:
                if(m_lastActGHI == this)
                {
                    m_lastActGHI = null;

                }
                if (!m_isStrategyView)
                {
                    m_nameLabel.enabled = true;
                    if (m_showRankIcon)
                    {
                        m_rankSprite.enabled = true;
                    }
                    m_vipSprite.gameObject.SetActive(true);
                }
                m_lockSprite.enabled = true;
                m_lockSprite.color = Color.yellow;
                m_bloodBar.SetActive(false);

                break;
            case EState.eIsLocked:
                // Already the locked display: the early return skips the re-show and the demotion
                // step below.
                if (m_lastActGHI == this)
                {
                    return;
                }

                if (!m_isStrategyView)
                {
                    m_nameLabel.enabled = true;
                    if (m_showRankIcon)
                    {
                        m_rankSprite.enabled = true;
                    }
                    m_vipSprite.gameObject.SetActive(true);
                }
                m_lockSprite.enabled = true;
                m_lockSprite.color = Color.red;
                m_bloodBar.SetActive(true);
                // Demotes the previously locked display to eCanLock before claiming the static
                // slot, so only one display stays red with its bar shown.
                if (m_lastActGHI != null)
                {
                    m_lastActGHI.DisableLockState();
                }
                m_lastActGHI = this;

                break;
        }

        m_eLockState = _eLockState;
    }

    /// <summary>
    /// Called only on the previously locked display. The check keeps a display that is not in
    /// eIsLocked from being pushed into eCanLock.
    /// </summary>
    protected void DisableLockState()
    {
        if (m_eLockState == EState.eIsLocked)
        {
            SetLockState(EState.eCanLock);
        }
    }

    /// <summary>
    /// Shows the health bar for the timer's duration; OnLateUpdate hides it afterwards unless the
    /// unit is locked by then.
    /// </summary>
    public void ShowBloodBar()
    {
        m_bloodBar.SetActive(true);
        m_showBloodBarTimer.Reset();
        m_needShowBloodBar = true;

        m_lockSprite.enabled = true;
    }

    protected override void OnLateUpdate()
    {
        // Deactivation takes effect after this frame, so the rest of this method still runs once.
        if (m_shouldShutdown)
        {
            gameObject.SetActive(false);
        }

        base.OnLateUpdate();

        if (m_needShowBloodBar)
        {
            if (m_showBloodBarTimer.Update())
            {
                m_needShowBloodBar = false;
                // A locked unit keeps its bar. Otherwise the bar hides, and the lock sprite stays
                // visible only if the unit is still lockable.
                if (m_eLockState != EState.eIsLocked)
                {
                    m_bloodBar.SetActive(false);
                    m_lockSprite.enabled = m_eLockState == EState.eCanLock;
                }
            }
        }

        if (m_needShowChangeWeaponInfo)
        {
            if (m_showChangeWeaponTimer.Update())
            {
                m_changeWeaponLabel.gameObject.SetActive(false);
                m_needShowChangeWeaponInfo = false;
            }
        }

        if (m_ownerUnit != null)
        {
            // In top view the widget uses unit scale. Otherwise distance to the camera is mapped
            // linearly from 1.5 at distance 0 down to 0.5 at 500 or more, since Mathf.Lerp clamps
            // t to 0..1. For example, a distance of 250 gives t = 0.5 and a scale of 1.0.
            if (KGameManager.Get().m_combatState.m_guiMiniMap.m_isTopView)
            {
                m_scaleUI.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
            else
            {
                float distance = (m_ownerUnit.m_selfTrans.position - KGameManager.Get().m_combatState.m_rtsCam.m_camTrans.position).magnitude;
                float scale = distance / 500.0f;
                float uiScale = Mathf.Lerp(1.5f, 0.5f, scale);
                m_scaleUI.localScale = new Vector3(uiScale, uiScale, 1.0f);
            }
            
        }
    }

    public void DecHealth(int _decHealth)
    {
        // For example, a loss of 25 floats "HP: -25" in the damage colour.
        m_hudText.Add("HP: -" + _decHealth.ToString(), m_decHealthClr, 0.0f);
    }

    public void CaptureResourceBuildingBonus(int _money)
    {
        m_hudText.Add(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_CaptureBonus) + ": +$" + _money.ToString(), m_bonusMoneyClr, 0.0f);
    }

    public void ResourceBuildingIncome(int _money)
    {
        m_hudText.Add(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_ResourceIncome) + ": +$" + _money.ToString(), m_bonusMoneyClr, 0.0f);
    }

    public void AddHitUnitBonus(int _money)
    {
        m_hudText.Add(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_HitBonus) + ": +$" + _money.ToString(), m_bonusMoneyClr, 0.0f);
    }

    /// <summary>
    /// Fills the localized template's %1, %2 and %3 placeholders with rank, name and money, then
    /// sends the result to the hint service. For example, the template "%1 %2 +$%3" with rank R,
    /// name N and money 50 becomes "R N +$50".
    /// </summary>
    public void AddKillUnitBonus(int _money, string _rank, string _name)
    {
        string hintString = KLocalizeManager.GetLocalizeText("eDesc_KillBonus");
        hintString = hintString.Replace("%1", _rank);
        hintString = hintString.Replace("%2", _name);
        hintString = hintString.Replace("%3",  _money.ToString());
        KGameManager.Get().m_hintService.ShowHUDHint2(hintString);
    }

    /// <summary>
    /// Builds the same text as AddKillUnitBonus but shows it as floating HUD text over this unit.
    /// </summary>
    public void AddKillUnitBonusOther(int _money, string _rank, string _name)
    {
        string hintString = KLocalizeManager.GetLocalizeText("eDesc_KillBonus");
        hintString = hintString.Replace("%1", _rank);
        hintString = hintString.Replace("%2", _name);
        hintString = hintString.Replace("%3", _money.ToString());
        m_hudText.Add(hintString, m_bonusMoneyClr, 0.0f);
    }

    public void HintOutOfAmmo()
    {
        m_hudText.Add(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_OutOfAmmo), m_errorClr, 0.0f);
    }

    public void HintChangeWeapon(string _ammo)
    {
        m_needShowChangeWeaponInfo = true;
        m_showChangeWeaponTimer.Reset(1.0f);
        m_changeWeaponLabel.gameObject.SetActive(true);
        m_changeWeaponLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_ChangeWeapon) + ": " + KLocalizeManager.GetLocalizeAmmoText(_ammo);
    }

    /// <summary>
    /// Label reads the localized lock text, the target's player name and its prefab name in
    /// brackets, and stays for 2 seconds.
    /// </summary>
    public void HintLockTarget(KUnit _unit)
    {
        m_needShowChangeWeaponInfo = true;
        m_showChangeWeaponTimer.Reset(2.0f);
        m_changeWeaponLabel.gameObject.SetActive(true);
        m_changeWeaponLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_LockTarget) + ": " + _unit.m_pi.name  + "  [" + _unit.m_prefabName + "]";
    }

    public void HintLostTarget()
    {
        m_needShowChangeWeaponInfo = true;
        m_showChangeWeaponTimer.Reset(2.0f);
        m_changeWeaponLabel.gameObject.SetActive(true);
        m_changeWeaponLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_LostTarget) + "!";
    }

    public void HintDestroyTarget(KUnit _unit)
    {
        m_needShowChangeWeaponInfo = true;
        m_showChangeWeaponTimer.Reset(2.0f);
        m_changeWeaponLabel.gameObject.SetActive(true);
        m_changeWeaponLabel.text = _unit.m_pi.name + "  [" + _unit.m_prefabName + "] " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_BeenDestroyTarget) + "!";
    }

    public void HintHQUnderAttack(int _HPLevel)
    {
        // The HP level is appended as a percentage, for example 40 gives "HP: 40%".
        m_hudText.Add(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_HQUnderAttack) + "HP: " + _HPLevel + "%", m_errorClr, 0.0f);
    }

    /// <summary>
    /// Only enemy displays change here. Names and icons show exactly while the strategy view is on,
    /// then SetLockState reapplies the current state so the lock-dependent parts are recomputed
    /// with the new flag.
    /// </summary>
    void OnStrategyView(bool _isStrategyView)
    {
        m_isStrategyView = _isStrategyView;

        if (m_ownerUnit != null && KGameManager.Get().m_combatState.m_localPI.m_facLayer != m_ownerUnit.gameObject.layer)
        {
            m_nameLabel.enabled = _isStrategyView;
            m_rankSprite.enabled = _isStrategyView;
            m_vipSprite.gameObject.SetActive(_isStrategyView);
            SetLockState(m_eLockState);

        }
    }
}
