/*
 * Holds one map entry's display state (finished, unlocked or locked) and its setup data, with one
 * Show method per state that records the state and swaps the sign sprite, frame sprites and lock
 * overlay.
 */
using UnityEngine;

/// <summary>
/// Serializable so that arrays of it can be edited on each map item in the Unity inspector.
/// </summary>
[System.Serializable]
public class KAIInfo
{
	public int m_num;
	public int m_startRankIdx;
	public int m_endRankIdx;
}

public class KGuiMapItem : MonoBehaviour {
	
	public GameObject m_lockGO;
	
	public UISprite[] m_frameGrp;
	public UISprite m_signSprite;
	public UISprite m_mapSprite;
	
	public UILabel m_mapNameLabel;
	public UILabel m_difficultyLabel;
	
	public int m_mapID = 0;
	public int m_difficulty;
	
	public KAIInfo[] m_friendAIInfoList;
	public KAIInfo[] m_enemyAIInfoList;
	
	public bool m_isTowerDefense = false;
	
	public enum EState
	{
		eFinished = 0,
		eUnlock,
		eLock,
		/// <summary>
		/// eFinish is an alias with the same value, 0, as eFinished.
		/// </summary>
		eFinish = eFinished,
	}
	
	public EState m_eState = EState.eLock;
	
	public void ShowFinishedUI()
	{
		m_eState = EState.eFinished;
		
		m_signSprite.spriteName = "sign3";
		
		m_lockGO.SetActive(false);
		for(int i = 0; i != m_frameGrp.Length; ++i)
		{
			m_frameGrp[i].spriteName = "unitBK2";
		}
	}
	public void ShowUnLockUI()
	{
		m_eState = EState.eUnlock;
		
		m_signSprite.spriteName = "sign1";
		
		m_lockGO.SetActive(false);
		for(int i = 0; i != m_frameGrp.Length; ++i)
		{
			// Only the unlocked state uses the unitBK3 frame; finished and locked share unitBK2.
			m_frameGrp[i].spriteName = "unitBK3";
		}
	}
	public void ShowLockUI()
	{
		m_eState = EState.eLock;
		
		m_signSprite.spriteName = "sign1";
		
		m_lockGO.SetActive(true);
		for(int i = 0; i != m_frameGrp.Length; ++i)
		{
			m_frameGrp[i].spriteName = "unitBK2";
		}
	}
}
