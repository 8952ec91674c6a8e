/*
 * Holds the inspector references for one row's rank icon, rank label and hire button.
 */
using UnityEngine;

public class KGuiGuardAIItem : MonoBehaviour 
{
	public UISprite m_rankIcon;
	public UILabel m_rankLabel;
	public UIButton m_hireAIBtn;
}
