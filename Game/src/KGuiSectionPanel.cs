/*
 * Manages a row of map-section icons. One icon at a time shows its focus sprite, and MoveToSection
 * messages subscribed in Awake move that focus. UpateWithHQGrade enables the first sections up to
 * the HQ level and greys out the rest. Section 0 starts focused because m_curSectionID defaults to
 * zero.
 */
using System;
using UnityEngine;

[Serializable]
public class KGuiSection
{
	public Collider m_clder;
	public UISprite m_iconSprite;

	public string m_normalSpriteName;
	public string m_focusSpriteName;
}


public class KGuiSectionPanel : MonoBehaviour
{
	public Color m_disableClr;
	public KGuiSection[] m_guiSectionList;

	int m_curSectionID;

	KMsgHandler1< int > m_msgMoveToSection;

	void Awake()
	{
		m_msgMoveToSection = new KMsgHandler1<int>( MoveToSection );
		m_msgMoveToSection.SubscribeMsg( "MoveToSection", -1 );

		m_guiSectionList[m_curSectionID].m_iconSprite.spriteName = m_guiSectionList[m_curSectionID].m_focusSpriteName;
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg( m_msgMoveToSection );
	}

	// 用于控制地图区域显示
	public void UpateWithHQGrade( int _level )
	{
		int i = 0;
		// _level is a count, so level 3 enables indexes 0, 1 and 2 and disables the rest.
		for( ; i != _level; ++ i )
		{
			m_guiSectionList[i].m_clder.enabled = true;
			m_guiSectionList[i].m_iconSprite.color = Color.white;
		}

		for( ; i != m_guiSectionList.Length; ++ i )
		{
			m_guiSectionList[i].m_clder.enabled = false;
			m_guiSectionList[i].m_iconSprite.color = m_disableClr;
		}
	}

	// switch on button state
	void MoveToSection( int _secID )
	{
		// The previous icon reverts before the new one is focused, so selecting the current
		// section again leaves it focused.
		m_guiSectionList[m_curSectionID].m_iconSprite.spriteName = m_guiSectionList[m_curSectionID].m_normalSpriteName;
		m_guiSectionList[_secID].m_iconSprite.spriteName = m_guiSectionList[_secID].m_focusSpriteName;

		m_curSectionID = _secID;
	}
}
