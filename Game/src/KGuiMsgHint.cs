/*
 * Shows an unread count badge that is hidden when the count is zero or while m_watchGO is active;
 * counts above m_limit show as the limit with a plus, so a limit of 99 and a count of 150 show
 * "99+".
 */
using UnityEngine;

public class KGuiMsgHint : MonoBehaviour {

	public UILabel m_hintNumLabel;
	
	public int m_limit = ushort.MaxValue;
	
	public GameObject m_watchGO;
	
	public Animation m_anim;
	
	public void ShowMsgHint(int _num)
	{
		if(_num <= m_limit)
			m_hintNumLabel.text = _num.ToString();
		else
			m_hintNumLabel.text = m_limit.ToString() + "+";
		if(_num == 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			if((m_watchGO!=null)&&(m_watchGO.activeSelf))
			{
				gameObject.SetActive(false);
			}
			else
				gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Replays the badge animation each time the badge becomes active.
	/// </summary>
	void OnEnable()
	{
		m_anim.Play();
	}
}
