/*
 * Lists the user info's recruitment records in pages, one page being as many records as there are
 * rows in m_hireItemList, filtered by the search box text. Update watches the input, and the page
 * buttons and sort handlers all rebuild through UpdatePageContent. Sorting reorders the shared
 * list in KGameManager's user info in place, so the order outlasts this panel. Applying is message
 * driven: the request message sends the network call and shows a busy hint, and the response
 * message clears the hint and marks the selected row as applied.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGuiLegionJoinPanel : MonoBehaviour 
{
	/// <summary>
	/// Pages are one-based; 0 is used for both fields when the filtered list is empty.
	/// </summary>
	public int 					m_curPage = 1;
	public int 					m_maxPage = 1;
	public int					m_pageItemCnt;

	public KGuiLegionHireItem[] 	m_hireItemList;
	public UILabel 					m_pageLabel;
	public GameObject				m_noRecruitInfo;
	/// <summary>
	/// Row whose application is in flight; RequestApplyJoinLegion must set it before the response
	/// arrives, because the response handler redraws this row.
	/// </summary>
	public KGuiLegionHireItem		m_selHireItem;

	KMsgHandler1<int>				m_msgRequestApplyJoinLegion;
	KMsgHandler1<EServerResponse>	m_msgResponseApplyJoinLegion;

	/// <summary>
	/// Filtered view rebuilt on every page change, search change or sort; the source list is never
	/// changed by filtering.
	/// </summary>
	private List<KDBHireInfo> 		m_hireInfoList = new List<KDBHireInfo>();

	public UIInput					m_searchInput;
	private string					m_searchStr = string.Empty;

	void Awake() 
	{
		// Page size comes from the row array, so the array must hold at least one row:
		// UpdatePageContent divides by this count.
		m_pageItemCnt = m_hireItemList.Length;
		m_msgRequestApplyJoinLegion = new KMsgHandler1<int>(RequestApplyJoinLegion);
		// Handlers are bound by message name; OnDestroy drops both subscriptions.
		m_msgRequestApplyJoinLegion.SubscribeMsg("RequestApplyJoinLegion");
		m_msgResponseApplyJoinLegion = new KMsgHandler1<EServerResponse>(ResponseApplyJoinLegion);
		m_msgResponseApplyJoinLegion.SubscribeMsg("ResponseApplyJoinLegion");
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgRequestApplyJoinLegion);
		KMessageManager.UnSubscribeMsg(m_msgResponseApplyJoinLegion);
	}

	public void InitHireItemUI()
	{
		// Clearing the cached text rebuilds with every record; if the input still holds text,
		// Update sees the mismatch on the next frame and filters again.
		m_searchStr = string.Empty;
		UpdatePageContent();
	}

	void Update()
	{
		// Rebuilds only when the text actually changes, not on every frame.
		if (m_searchStr != m_searchInput.text)
		{
			m_searchStr = m_searchInput.text;
			UpdatePageContent();
		}
	}

	void UpdatePageContent()
	{
		m_hireInfoList.Clear();
		// An empty search keeps every record; otherwise a record is kept when its legion name
		// contains the text, with a case-sensitive ordinal match.
		if (m_searchStr.Length == 0)
		{
			m_hireInfoList.AddRange(KGameManager.Get().m_dbUserInfo.m_hireInfoList);
		}
		else
		{
			for (int i = 0; i != KGameManager.Get().m_dbUserInfo.m_hireInfoList.Count; ++i)
			{
				if (m_searchStr.Length != 0 && KGameManager.Get().m_dbUserInfo.m_hireInfoList[i].m_legionName.Contains(m_searchStr))
				{
					m_hireInfoList.Add(KGameManager.Get().m_dbUserInfo.m_hireInfoList[i]);
				}
			}
		}
		// The notice looks at the unfiltered list, so a search that matches nothing shows "0 / 0"
		// without the notice.
		if (KGameManager.Get().m_dbUserInfo.m_hireInfoList.Count == 0)
		{
			m_noRecruitInfo.SetActive(true);
		}
		else
		{
			m_noRecruitInfo.SetActive(false);
		}
		// Ceiling division: 13 records with 5 rows gives 13 / 5 = 2, remainder 3, so 3 pages.
		m_maxPage = m_hireInfoList.Count / m_pageItemCnt;
		int rem = m_hireInfoList.Count % m_pageItemCnt;
		if (rem != 0) m_maxPage++;
		// With no pages every row is hidden and the page becomes 0; the next rebuild that has
		// records raises it back to 1.
		if (m_maxPage == 0) 
		{
			m_curPage = 0;
			m_pageLabel.text = "0 / 0";
			for (int i = 0; i != m_hireItemList.Length; ++i)
			{
				m_hireItemList[i].gameObject.SetActive(false);
			}
			return;
		}
		else if (m_curPage > m_maxPage)
		{
			m_curPage = m_maxPage;
		}
		else if (m_curPage == 0)
		{
			m_curPage = 1;
		}

		m_pageLabel.text = m_curPage.ToString() + " / " + m_maxPage.ToString();
		// Page 3 with 5 rows starts at record 10; rows fill until the list ends or the page is
		// full.
		int listIdx = (m_curPage - 1)* m_pageItemCnt;
		int itemIdx = 0;
		while (listIdx != m_hireInfoList.Count)
		{
			if (itemIdx == m_pageItemCnt) break;
			
			m_hireItemList[itemIdx].gameObject.SetActive(true);
			m_hireItemList[itemIdx].UpdateHireItem(m_hireInfoList[listIdx]);

			++listIdx;
			++itemIdx;
		}

		// Rows past the last record are hidden: with 13 records, page 3 fills rows 0 to 2 and
		// hides rows 3 and 4.
		for (; itemIdx != m_pageItemCnt; ++itemIdx)
		{
			m_hireItemList[itemIdx].gameObject.SetActive(false);
		}
	}

	public void OnNextPage()
	{
		// Stops at the last page; UpdatePageContent then writes the label again and draws the
		// rows.
		if (m_maxPage == 0) return;
		
		if (++m_curPage > m_maxPage)
		{
			m_curPage = m_maxPage;
		}
		m_pageLabel.text = m_curPage.ToString() + " / " + m_maxPage.ToString();
		
		UpdatePageContent();
	}
	
	public void OnPrePage()
	{
		if (m_maxPage == 0) return;
		
		// Stops at page 1.
		if (--m_curPage == 0)
		{
			m_curPage++;
		}
		m_pageLabel.text = m_curPage.ToString() + " / " + m_maxPage.ToString();
		
		UpdatePageContent();
	}
	
	//-------------------------------------------------------------------------
	// 申请加入军团 - 客户端
	//-------------------------------------------------------------------------
	void RequestApplyJoinLegion(int _itemIdx)
	{
		// The index refers to an on-screen row, not to the list; the row's stored record supplies
		// the hire and legion IDs that are sent.
		m_selHireItem = m_hireItemList[_itemIdx];
		KDBHireInfo hireInfo = m_selHireItem.m_dbHireInfo;
		// The busy hint stays until ResponseApplyJoinLegion hides it.
		KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		GameClient.NetworkHelper.RequestHire(hireInfo.m_hireID, hireInfo.m_legionID);
	}
	//-------------------------------------------------------------------------
	// 申请加入军团 - 服务器响应
	//-------------------------------------------------------------------------
	void ResponseApplyJoinLegion(EServerResponse _eSR)
	{
		KGameManager.Get().m_hintService.ShowBusy(false);
		switch(_eSR)
		{
		// Success and already-applied are both treated as applied: the row's record is flagged and
		// redrawn, which switches it to the applied marker. Responses other than these three only
		// clear the busy hint.
		case EServerResponse.eApplyJoinLegion_OK:
		case EServerResponse.eApplyJoinLegion_Exist:
			m_selHireItem.m_dbHireInfo.m_alreadyApplyFor = true;
			m_selHireItem.UpdateHireItem(m_selHireItem.m_dbHireInfo);
			KGameManager.Get().m_hintService.ShowHUDHint(KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eRequestJoinLegion_OK), 
								Color.yellow, 1.0f);
			break;
		case EServerResponse.eApplyJoinLegion_Error:
			KGameManager.Get().m_hintService.ShowHUDHint(_eSR.ToString(), Color.red, 1f);
			break;
		}
	}
	
	/// <summary>
	/// Returning 1 when the first value is smaller puts larger values first: sizes 10 and 30 give
	/// 1, so 30 sorts before 10. List.Sort is unstable, so equal values may swap.
	/// </summary>
	private int CompareLegionSizeByDescending(KDBHireInfo _hi1, KDBHireInfo _hi2)
	{
		int legionSize1 = _hi1.m_legionSize;
		int legionSize2 = _hi2.m_legionSize;
		if(legionSize1 < legionSize2)
		{
			return 1;
		}
		else if(legionSize1 == legionSize2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	/// <summary>
	/// Sorts the shared source list, not the filtered view, then rebuilds so the current search
	/// applies to the new order; the page number is kept.
	/// </summary>
	void OnSortByLegionSize()
	{
		List<KDBHireInfo> infoList = KGameManager.Get().m_dbUserInfo.m_hireInfoList;
		infoList.Sort(CompareLegionSizeByDescending);
		UpdatePageContent();
	}
	
	/// <summary>
	/// Same descending order, keyed on region count.
	/// </summary>
	private int CompareTerritoryByDescending(KDBHireInfo _hi1, KDBHireInfo _hi2)
	{
		int territory1 = _hi1.m_regionCnt;
		int territory2 = _hi2.m_regionCnt;
		if(territory1 < territory2)
		{
			return 1;
		}
		else if(territory1 == territory2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByTerritory()
	{
		List<KDBHireInfo> infoList = KGameManager.Get().m_dbUserInfo.m_hireInfoList;
		infoList.Sort(CompareTerritoryByDescending);
		UpdatePageContent();
	}
	
	/// <summary>
	/// Same descending order, keyed on military power.
	/// </summary>
	private int CompareMilitaryPowerByDescending(KDBHireInfo _hi1, KDBHireInfo _hi2)
	{
		int militaryPower1 = _hi1.m_militaryPower;
		int militaryPower2 = _hi2.m_militaryPower;
		if(militaryPower1 < militaryPower2)
		{
			return 1;
		}
		else if(militaryPower1 == militaryPower2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByMilitaryPower()
	{
		List<KDBHireInfo> infoList = KGameManager.Get().m_dbUserInfo.m_hireInfoList;
		infoList.Sort(CompareMilitaryPowerByDescending);
		UpdatePageContent();
	}
	
	/// <summary>
	/// Same descending order, keyed on wealth.
	/// </summary>
	private int CompareWealthByDescending(KDBHireInfo _hi1, KDBHireInfo _hi2)
	{
		int wealth1 = _hi1.m_wealth;
		int wealth2 = _hi2.m_wealth;
		if(wealth1 < wealth2)
		{
			return 1;
		}
		else if(wealth1 == wealth2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByWealth()
	{
		List<KDBHireInfo> infoList = KGameManager.Get().m_dbUserInfo.m_hireInfoList;
		infoList.Sort(CompareWealthByDescending);
		UpdatePageContent();
	}
	
	/// <summary>
	/// Same descending order, keyed on score.
	/// </summary>
	private int CompareBattleScoreByDescending(KDBHireInfo _hi1, KDBHireInfo _hi2)
	{
		int battleScore1 = _hi1.m_score;
		int battleScore2 = _hi2.m_score;
		if(battleScore1 < battleScore2)
		{
			return 1;
		}
		else if(battleScore1 == battleScore2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByBattleScore()
	{
		List<KDBHireInfo> infoList = KGameManager.Get().m_dbUserInfo.m_hireInfoList;
		infoList.Sort(CompareBattleScoreByDescending);
		UpdatePageContent();
	}
	
	/// <summary>
	/// Same descending order, keyed on reputation.
	/// </summary>
	private int CompareReputationByDescending(KDBHireInfo _hi1, KDBHireInfo _hi2)
	{
		int reputation1 = _hi1.m_reputation;
		int reputation2 = _hi2.m_reputation;
		if(reputation1 < reputation2)
		{
			return 1;
		}
		else if(reputation1 == reputation2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByReputation()
	{
		List<KDBHireInfo> infoList = KGameManager.Get().m_dbUserInfo.m_hireInfoList;
		infoList.Sort(CompareReputationByDescending);
		UpdatePageContent();
	}

	/// <summary>
	/// Same descending order, keyed on required rank level, so the records hardest to join come
	/// first.
	/// </summary>
	private int CompareRequireRankByDescending(KDBHireInfo _hi1, KDBHireInfo _hi2)
	{
		int requireRank1 = _hi1.m_requireLevel;
		int requireRank2 = _hi2.m_requireLevel;
		if(requireRank1 < requireRank2)
		{
			return 1;
		}
		else if(requireRank1 == requireRank2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByRequireRank()
	{
		List<KDBHireInfo> infoList = KGameManager.Get().m_dbUserInfo.m_hireInfoList;
		infoList.Sort(CompareRequireRankByDescending);
		UpdatePageContent();
	}

	/// <summary>
	/// Same descending order, keyed on pay coins.
	/// </summary>
	private int CompareRecruitBonusByDescending(KDBHireInfo _hi1, KDBHireInfo _hi2)
	{
		int recruitBonus1 = _hi1.m_payCoins;
		int recruitBonus2 = _hi2.m_payCoins;
		if(recruitBonus1 < recruitBonus2)
		{
			return 1;
		}
		else if(recruitBonus1 == recruitBonus2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByRecruitBonus()
	{
		List<KDBHireInfo> infoList = KGameManager.Get().m_dbUserInfo.m_hireInfoList;
		infoList.Sort(CompareRecruitBonusByDescending);
		UpdatePageContent();
	}

}
