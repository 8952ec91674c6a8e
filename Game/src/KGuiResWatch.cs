/*
 * Each frame copies the user's ore, gold and diamond amounts from the game manager's user info
 * into whichever of the three labels are assigned; unassigned labels are skipped.
 */
using UnityEngine;

public class KGuiResWatch : MonoBehaviour {

    public UILabel m_oreLabel;
    public UILabel m_goldLabel;
    public UILabel m_diamondLabel;

	// Update is called once per frame
	void Update () {
        KDBUserInfo userInfo = KGameManager.Get().m_dbUserInfo;
        if (m_oreLabel != null)
        {
            m_oreLabel.text = userInfo.m_ore.EncryptVar.ToString();
        }
        if (m_goldLabel != null)
        {
            m_goldLabel.text = userInfo.m_gold.EncryptVar.ToString();
        }

        if (m_diamondLabel != null)
        {
            m_diamondLabel.text = userInfo.m_diamond.EncryptVar.ToString();
        }
	}
}
