/*
 * On Awake, broadcasts one "AcceptClick" message per entry, carrying the entry's building ID and
 * whether clicks on it are accepted.
 */
using UnityEngine;

[System.Serializable]
public class KMsgAcceptClick
{
	public string m_buildingID = string.Empty;
	/// <summary>
	/// Clicks are accepted by default.
	/// </summary>
	public bool m_acceptClick = true;
}

public class KTutorialSetAcceptClick : MonoBehaviour
{
	public KMsgAcceptClick[] m_msg2List;
	
	void Awake()
	{
		for(int i=0; i!=this.m_msg2List.Length; ++i)
		{
			KMsg2 msg = new KMsg2("AcceptClick", this.m_msg2List[i].m_buildingID, this.m_msg2List[i].m_acceptClick);
			msg.Emit(-1, true);
		}
	}
}
