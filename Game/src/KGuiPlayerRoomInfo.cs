/*
 * Holds the widgets of one roster row in the multiplayer room panel.
 */
using UnityEngine;

public class KGuiPlayerRoomInfo : MonoBehaviour
{
    public UISprite m_headIcon;
    public UISprite m_rankIcon;
    public UILabel m_name;
    public UILabel m_rank;
    public UILabel m_aiDesc;
    public UISprite m_vipIcon;
}
