/*
 * Keeps a fixed list of recent kill events and mirrors it onto row widgets each frame. ShowInfo
 * appends an entry, and when all 5 slots are full the oldest is rotated out first. Update ages
 * each entry's 5-second timer, drops expired entries from the front, then activates one row per
 * valid slot. The valid entries always occupy indices 0 to m_killInfoCnt - 1.
 */
using UnityEngine;

public class KKillInfoItem
{
    public bool m_isValid = false;
    public string m_killerName;
    public string m_ammo;
    public string m_deadName;
    public bool m_killerIsFriend;
    public KTimer m_showTimer = new KTimer(5.0f);
}

public class KGuiKillInfoPanel : MonoBehaviour
{
    public int m_killInfoCnt = 0;
    /// <summary>
    /// Fixed at 5 entries. The row widget array must be no longer than this, because Update indexes
    /// m_kiList with each row index.
    /// </summary>
    public KKillInfoItem[] m_kiList = new KKillInfoItem[5];
    public KGuiKillInfoItem[] m_guiKillInfoItemList;
    public Color m_friendClr;
    public Color m_enemyClr;

    private void Awake()
    {
        for (int i = 0; i != m_kiList.Length; ++i)
        {
            m_kiList[i] = new KKillInfoItem();
        }

        for (int i = 0; i != m_guiKillInfoItemList.Length; ++i)
        {
            m_guiKillInfoItemList[i].m_guiKillInfoPanel = this;
        }
    }

    public void ShowInfo(KPlayerInfo _killerPI, string _ammo, KPlayerInfo _deadPI)
    {
        KPlayerInfo selfPI = KGameManager.Get().m_combatState.m_localPI;

        // The local player's head display shows a destroyed-target hint for its own kills.
        if(_killerPI == selfPI && selfPI.m_unit != null)
        {
            selfPI.m_unit.m_uiHeadInfo.HintDestroyTarget(_deadPI.m_unit);
        }

        // When full, the oldest entry is rotated out first so the new one goes in the last slot.
        if(m_killInfoCnt == m_kiList.Length)
        {
            UpwardKillInfoItem();
        }
        KKillInfoItem kii = m_kiList[m_killInfoCnt];
        kii.m_isValid = true;
        kii.m_killerName = _killerPI.name;
        kii.m_ammo = _ammo;
        kii.m_deadName = _deadPI.name;
        
        if(_killerPI.m_facLayer == KGameManager.Get().m_combatState.m_localPI.m_facLayer)
        {
            kii.m_killerIsFriend = true;
        }
        else
        {
            kii.m_killerIsFriend = false;
        }

        m_killInfoCnt++;

        // Kills by the local player also trigger OnLotteryAmmo on the combat state.
        if (KGameManager.Get().m_combatState.m_localPI == _killerPI)
        {
            KGameManager.Get().m_combatState.OnLotteryAmmo(_killerPI);
        }
    }

    /// <summary>
    /// Shifts entries down one slot and moves the former first entry object to the end, marked
    /// invalid, so no entry object is ever reallocated.
    /// </summary>
    void UpwardKillInfoItem()
    {
        KKillInfoItem oldestItem = m_kiList[0];
        for (int i = 1; i != m_kiList.Length; ++i)
        {
            m_kiList[i - 1] = m_kiList[i];
        }

        m_kiList[m_kiList.Length - 1] = oldestItem;
        oldestItem.m_isValid = false;
        m_killInfoCnt--;
    }

    void Update()
    {
        if(m_killInfoCnt == 0)
        {
            return;
        }

        // Expired entries are counted first and then removed from the front, because each removal
        // shifts every later index.
        int upwardItemCnt = 0;
        for(int i = 0; i != m_killInfoCnt; ++i)
        {
            if(m_kiList[i].m_showTimer.Update())
            {
                upwardItemCnt++;
            }
        }

        for(int i = 0; i != upwardItemCnt; ++i)
        {
            UpwardKillInfoItem();
        }

        for(int i = 0; i != m_guiKillInfoItemList.Length; ++i)
        {
            if(m_kiList[i].m_isValid)
            {
                m_guiKillInfoItemList[i].gameObject.SetActive(true);
                m_guiKillInfoItemList[i].ShowInfo(m_kiList[i]);
            }
            else
            {
                m_guiKillInfoItemList[i].gameObject.SetActive(false);
            }
            
        }
    }
}
