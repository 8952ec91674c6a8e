/*
 * Fills an attachment display from a KDBAttachment: BindDBAttachment first clears every icon and
 * label, then turns on one icon and sets the localized name for the attachment type string, and
 * finally writes the count.
 */
using UnityEngine;

public class KGuiAttachment : MonoBehaviour
{
    public UISprite m_oreIcon;
    public UISprite m_goldIcon;
    public UISprite m_ammoIcon;
    public UISprite m_spCardIcon;
    public UISprite m_exp2Icon;

    public UILabel  m_typeNameLabel;
    public UILabel  m_typeCntLabel;

    public void BindDBAttachment(KDBAttachment _dbAM)
    {
        // Clearing first means a view reused for a different attachment shows only the new type's
        // icon.
        Reset();

        if (_dbAM.m_attachmentType == "ore")
        {
            m_typeNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore);
            m_oreIcon.enabled = true;
        }
        else if (_dbAM.m_attachmentType == "gold")
        {
            m_typeNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold);
            m_goldIcon.enabled = true;

        }
        else if (_dbAM.m_attachmentType == "ammo")
        {
            m_typeNameLabel.text = KLocalizeManager.GetLocalizeAmmoText(_dbAM.m_ammoName);
            m_ammoIcon.enabled = true;
            // The ammo icon's sprite is picked by name, so ammo name "X" gives sprite "ammo_X".
            m_ammoIcon.spriteName = "ammo_" + _dbAM.m_ammoName;
        }
        else if (_dbAM.m_attachmentType == "exp2")
        {
            m_typeNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Exp2);
            m_exp2Icon.enabled = true;
        }
        else if (_dbAM.m_attachmentType == "spCard")
        {
            m_typeNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_SpCard);
            m_spCardIcon.enabled = true;
        }
        // An unrecognized type leaves all icons off and the name empty, but the count is still
        // shown.
        m_typeCntLabel.text = _dbAM.m_count.ToString();
    }

    /// <summary>
    /// Unity's editor also calls a method named Reset when the component is first added or reset
    /// from its menu.
    /// </summary>
    void Reset()
    {
        m_oreIcon.enabled = false;
        m_goldIcon.enabled = false;
        m_ammoIcon.enabled = false;
        m_spCardIcon.enabled = false;
        m_exp2Icon.enabled = false;

        m_typeCntLabel.text = string.Empty;
        m_typeNameLabel.text = string.Empty;
    }
}
