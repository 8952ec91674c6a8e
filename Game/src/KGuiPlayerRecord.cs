/*
 * Holds inspector-assigned widget references for one player record row; it has no logic of its
 * own.
 */
using UnityEngine;

public class KGuiPlayerRecord : MonoBehaviour
{
    public UILabel m_rank;
    public UISprite m_rankIcon;
    public UISprite m_vipIcon;
    public UISprite m_headIcon;
    public UILabel m_name;
    public UILabel m_score;
    public UILabel m_killCnt;
    public UILabel m_deadCnt;
    public UISprite m_highLightBK;

    public GameObject m_addFriendBtn;
    public UILabel m_friendDesc;

    public KGuiInt m_guiInt;
}
