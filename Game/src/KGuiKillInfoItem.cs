/*
 * Displays one kill-feed entry: killer name, weapon icon and victim name. The labels are coloured
 * by side, and the icon and killer label are laid out to the left of the victim name.
 */
using UnityEngine;

public class KGuiKillInfoItem : MonoBehaviour
{
    public KGuiKillInfoPanel m_guiKillInfoPanel;
    public UILabel m_killerLabel;
    public UISprite m_ammoIcon;
    public UILabel m_deadLabel;

    private float m_ammoIconScale;
    private float m_fontScale;
	private Vector3 m_originAmmoIconPos;
    private Vector3 m_originKillerLabelPos;

    private void Awake()
    {
        // Remembers the authored scale and positions once, so each ShowInfo call lays out from the
        // same baseline instead of accumulating shifts.
        m_fontScale = m_deadLabel.transform.localScale.x;
        m_ammoIconScale = m_ammoIcon.transform.localScale.x;
	    m_originAmmoIconPos = m_ammoIcon.transform.localPosition;
	    m_originKillerLabelPos = m_killerLabel.transform.localPosition;
    }

    public void ShowInfo(KKillInfoItem _kit)
    {
        m_killerLabel.text = _kit.m_killerName;
        m_ammoIcon.spriteName = "ammo_" + _kit.m_ammo;
        m_deadLabel.text = _kit.m_deadName;

        // The killer gets the friend colour when it is on the local side and the victim the
        // opposite colour, and the reverse when the killer is an enemy.
        if(_kit.m_killerIsFriend)
        {
            m_killerLabel.color = m_guiKillInfoPanel.m_friendClr;
            m_deadLabel.color = m_guiKillInfoPanel.m_enemyClr;
        }
        else
        {
            m_killerLabel.color = m_guiKillInfoPanel.m_enemyClr;
            m_deadLabel.color = m_guiKillInfoPanel.m_friendClr;
        }

        // Each row is right-aligned on the victim name. The icon moves left by the name's printed
        // width, and the killer label moves further by the icon scale plus a 20-unit gap. For
        // example, a width of 80 and an icon scale of 32 move the killer label 132 units left.
        float deadLabelWidth = m_deadLabel.font.CalculatePrintedSize(_kit.m_deadName, false, UIFont.SymbolStyle.Colored).x * m_fontScale;
        Vector3 pos = m_originAmmoIconPos;
        pos.x -= deadLabelWidth;
        m_ammoIcon.transform.localPosition = pos;
        pos = m_originKillerLabelPos;
        pos.x = pos.x - deadLabelWidth - m_ammoIconScale - 20.0f;
        m_killerLabel.transform.localPosition = pos;
    }

}
