/*
 * Inspector references for one slot widget, with no logic of its own.
 */
using UnityEngine;

public class KGuiSlot : MonoBehaviour
{
    public enum ESlotType
    {
        eFreeSlot,
        ePaySlot,
        /// <summary>
        /// eRankSlot takes eFreeSlot's value, so the two compare equal.
        /// </summary>
        eRankSlot = eFreeSlot,
    }

    public ESlotType m_eSlotType;

    public Collider m_btnCollider;
    public string m_spriteLock;
    public string m_spriteUnlock;
    public UISprite m_slotSprite;

    public GameObject m_mountDescGO;
    public UILabel m_rankDesc;
    public UILabel m_rankLabel;
    public UISprite m_rankSprite;
    public UILabel m_slotDescLabel;

    public GameObject m_buySlotBtn;
}
