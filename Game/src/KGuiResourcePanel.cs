/*
 * Copies the user's ore and gold totals into two labels every frame, reading them through their
 * EncryptVar accessors.
 */
using UnityEngine;

public class KGuiResourcePanel : MonoBehaviour
{
    public UILabel m_oreLabel;
    public UILabel m_goldLabel;

    void Update()
    {
        KDBUserInfo dbUserInfo = KGameManager.Get().m_dbUserInfo;
        m_oreLabel.text = dbUserInfo.m_ore.EncryptVar.ToString();  
        m_goldLabel.text = dbUserInfo.m_gold.EncryptVar.ToString();
    }
}
