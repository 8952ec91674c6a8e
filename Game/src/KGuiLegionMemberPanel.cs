/*
 * Builds a filtered, paged view of the player's own guild members. InitMemberPanel subscribes the
 * message handlers once and takes the guild reference, so it has to run before UpdatePageContent.
 * UpdatePageContent reads that reference. Search text, page buttons, sorting and newly added
 * members all lead back to UpdatePageContent. It copies matching members from the guild's list
 * into m_memberList and fills the fixed item slots from it. Sorting reorders the guild's own list
 * before the copy, while paging and item numbering work only on the filtered copy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Member list for the player's own guild, with search, paging and sorting.
/// </summary>
public class KGuiLegionMemberPanel : MonoBehaviour 
{
	/// <summary>
	/// Parent panel: its member-count label is updated when a member is added, and it opens the
	/// manage dialog for a slot's member.
	/// </summary>
	public  KGuiLegionPanel m_guiLegionPanel;
	private KDBMyLegion		m_myLegion;

	public KGuiLegionMemberItem[]	m_guiMemberItemList;
	public UILabel					m_pageLabel;

	bool							m_isRegisterMsg = false;
	KMsgHandler1<KDBLegionMember>	m_msgOnlineAddNewMember;
	KMsgHandler1<int>				m_msgOnManageMember;

	/// <summary>
	/// Set by the comparers below; only the military-post flag starts as true.
	/// </summary>
	private bool		m_sortMilitaryPostByAscending = true;
	private bool		m_sortBattleScoreByAscending;
	private bool		m_sortDenoteScoreByAscending;
	private bool		m_sortVictoryCntByAscending;
	private bool		m_sortFailureCntByAscending;

	/// <summary>
	/// Rebuilt from the guild's list on every refresh; page indexes and item numbers refer to this
	/// list, not the guild's.
	/// </summary>
	private List<KDBLegionMember> m_memberList = new List<KDBLegionMember>();

	public UIInput		m_searchInput;
	private string		m_searchStr = string.Empty;
	
	/// <summary>
	/// 1-based while there are entries; UpdatePageContent sets it to 0 only when the filtered list
	/// is empty.
	/// </summary>
	public int	m_curPage = 1;
	public int	m_maxPage = 1;

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgOnlineAddNewMember);
		KMessageManager.UnSubscribeMsg(m_msgOnManageMember);
	}
		
	public void InitMemberPanel()
	{
		// The flag keeps reopening the panel from subscribing the handlers twice.
		if (!m_isRegisterMsg)
		{
			m_msgOnlineAddNewMember = new KMsgHandler1<KDBLegionMember>(OnlineAddNewMember);
			m_msgOnlineAddNewMember.SubscribeMsg("OnlineAddNewMember");
			m_msgOnManageMember = new KMsgHandler1<int>(OnManageMember);
			m_msgOnManageMember.SubscribeMsg("OnManageMember");
			m_isRegisterMsg = true;
		}
		m_searchStr = string.Empty;
		// Refreshes the legion reference each time the panel opens.
		m_myLegion = KGameManager.Get().m_dbUserInfo.m_myLegion;
		UpdatePageContent();
	}
	
	void Update()
	{
		// Only a change of search text rebuilds here; paging, sorting and added members call
		// UpdatePageContent themselves.
		if (m_searchStr != m_searchInput.text)
		{
			m_searchStr = m_searchInput.text;
			UpdatePageContent();
		}
	}

	void UpdatePageContent()
	{
		// The page size is the number of item slots.
		int itemCnt = m_guiMemberItemList.Length;
		m_memberList.Clear();
		if (m_searchStr.Length == 0)
		{
			m_memberList.AddRange(m_myLegion.m_memberList);
		}
		else
		{
			for (int i = 0; i != m_myLegion.m_memberList.Count; ++i)
			{
				// Case-sensitive substring match on member name.
				if (m_searchStr.Length != 0 && m_myLegion.m_memberList[i].m_name.Contains(m_searchStr))
				{
					m_memberList.Add(m_myLegion.m_memberList[i]);
				}
			}
		}
		
		// Ceiling division, e.g. 7 members with 5 slots gives 2 pages; zero slots would divide by
		// zero.
		m_maxPage = m_memberList.Count / itemCnt;
		int rem = m_memberList.Count % itemCnt;
		if (rem != 0) m_maxPage++;
		// An empty result hides every slot and returns before any index is computed.
		if (m_maxPage == 0) 
		{
			m_curPage = 0;
			m_pageLabel.text = "0 / 0";
			for (int i = 0; i != m_guiMemberItemList.Length; ++i)
			{
				m_guiMemberItemList[i].gameObject.SetActive(false);
			}
			return;
		}
		else if (m_curPage > m_maxPage)
		{
			// Keeps the page valid when a search shrinks the list, e.g. on page 3 a filter leaving
			// 2 pages shows page 2.
			m_curPage = m_maxPage;
		}
		else if (m_curPage == 0)
		{
			// Brings the page back from the empty-list value 0 once matches reappear.
			m_curPage = 1;
		}

		m_pageLabel.text = m_curPage.ToString() + " / " + m_maxPage.ToString();
		// Start index of the page, e.g. page 2 with 5 slots starts at 5.
		int listIdx = (m_curPage - 1)* itemCnt;
		if (listIdx < 0) listIdx = 0;


		int itemIdx = 0;
		// Stops at the end of the list or when every slot is filled, e.g. 7 members on page 2 with
		// 5 slots fill slots 0 and 1.
		while (listIdx != m_memberList.Count)
		{
			if (itemIdx == itemCnt) break;

			m_guiMemberItemList[itemIdx].gameObject.SetActive(true);
			// Passes the index within the filtered list, so numbering follows search and sort
			// order.
			m_guiMemberItemList[itemIdx].UpdateMemberItem(listIdx, m_memberList[listIdx]);
			
			++listIdx;
			++itemIdx;
		}

		// Continues from the first unused slot, so the slots past the last shown member on a short
		// page are hidden.
		for (; itemIdx != itemCnt; ++itemIdx)
		{
			m_guiMemberItemList[itemIdx].gameObject.SetActive(false);
		}
	}

	public void OnNextPage()
	{
		// With no entries there is no page to move to, so the current value 0 is kept.
		if (m_maxPage == 0) return;
	    
		// Stops at the last page, e.g. on page 2 of 2 it stays on 2.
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
	    
		// Stops at page 1, e.g. on page 1 it goes to 0 and back to 1.
		if (--m_curPage == 0)
		{
			m_curPage++;
		}
		m_pageLabel.text = m_curPage.ToString() + " / " + m_maxPage.ToString();
		
		UpdatePageContent();
	}
	
	void OnlineAddNewMember(KDBLegionMember _member)
	{
		// Adds to the shared member list so the new member stays through later filtering, and
		// updates the count label.
		m_myLegion.m_memberList.Add(_member);
		m_guiLegionPanel.m_memberCntLabel.text = m_myLegion.m_memberList.Count.ToString();

		UpdatePageContent();
	}



	/// <summary>
	/// Each comparer sets its direction flag on every comparison it makes.
	/// </summary>
	private int CompareMilitaryPostByAscending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortMilitaryPostByAscending = false;
		// Compares the identity enum by its numeric value, e.g. values 1 and 3 return -1, so 1
		// comes first.
		int militaryPost1 = (int)_mem1.m_eIdentity;
		int militaryPost2 = (int)_mem2.m_eIdentity;
		if(militaryPost1 < militaryPost2)
		{
			return -1;
		}
		else if(militaryPost1 == militaryPost2)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}

	
	private int CompareMilitaryPostByDescending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortMilitaryPostByAscending = true;
		// The mirror of the ascending comparer, e.g. values 1 and 3 return 1, so 3 comes first.
		int militaryPost1 = (int)_mem1.m_eIdentity;
		int militaryPost2 = (int)_mem2.m_eIdentity;
		if(militaryPost1 < militaryPost2)
		{
			return 1;
		}
		else if(militaryPost1 == militaryPost2)
		{
			return 0;
		}
		else
			return -1;
	}

	/// <summary>
	/// Always sorts descending; the direction flags are written but not read here.
	/// </summary>
	void OnSortByMilitaryPost()
	{
		// Sorts the legion's own list in place, so the order lasts after the panel closes.
		m_myLegion.m_memberList.Sort(CompareMilitaryPostByDescending);
		UpdatePageContent();
	}
	
	private int CompareBattleScoreByAscending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortBattleScoreByAscending = false;
		int battleScore1 = _mem1.m_score;
		int battleScore2 = _mem2.m_score;
		if(battleScore1 < battleScore2)
		{
			return -1;
		}
		else if(battleScore1 == battleScore2)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}
	
	
	private int CompareBattleScoreByDescending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortBattleScoreByAscending = true;
		int battleScore1 = _mem1.m_score;
		int battleScore2 = _mem2.m_score;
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
		// List.Sort is not stable, so members with equal scores may change their relative order on
		// each sort.
		m_myLegion.m_memberList.Sort(CompareBattleScoreByDescending);
		UpdatePageContent();
	}

	private int CompareDenoteScoreByAscending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortDenoteScoreByAscending = false;
		int contributeScore1 = _mem1.m_denote;
		int contributeScore2 = _mem2.m_denote;
		if(contributeScore1 < contributeScore2)
		{
			return -1;
		}
		else if(contributeScore1 == contributeScore2)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}
	
	
	private int CompareDenoteScoreByDescending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortDenoteScoreByAscending = true;
		int contributeScore1 = _mem1.m_denote;
		int contributeScore2 = _mem2.m_denote;
		if(contributeScore1 < contributeScore2)
		{
			return 1;
		}
		else if(contributeScore1 == contributeScore2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByDenoteScore()
	{
		// Descending on the denote value, so the largest value is shown as item 1 on page 1.
		m_myLegion.m_memberList.Sort(CompareDenoteScoreByDescending);
		UpdatePageContent();
	}

	private int CompareVictoryByAscending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortVictoryCntByAscending = false;
		int victory1 = _mem1.m_victory;
		int victory2 = _mem2.m_victory;
		if(victory1 < victory2)
		{
			return -1;
		}
		else if(victory1 == victory2)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}
	
	
	private int CompareVictoryByDescending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortVictoryCntByAscending = true;
		int victory1 = _mem1.m_victory;
		int victory2 = _mem2.m_victory;
		if(victory1 < victory2)
		{
			return 1;
		}
		else if(victory1 == victory2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByVictory()
	{
		// Descending on victories; after sorting, UpdatePageContent reapplies the current search
		// text, and numbering follows the new order.
		m_myLegion.m_memberList.Sort(CompareVictoryByDescending);
		UpdatePageContent();
	}

	private int CompareFailureByAscending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortFailureCntByAscending = false;
		int failure1 = _mem1.m_failure;
		int failure2 = _mem2.m_failure;
		if(failure1 < failure2)
		{
			return -1;
		}
		else if(failure1 == failure2)
		{
			return 0;
		}
		else
		{
			return 1;
		}
	}
	
	
	private int CompareFailureByDescending(KDBLegionMember _mem1, KDBLegionMember _mem2)
	{
		m_sortFailureCntByAscending = true;
		int failure1 = _mem1.m_failure;
		int failure2 = _mem2.m_failure;
		if(failure1 < failure2)
		{
			return 1;
		}
		else if(failure1 == failure2)
		{
			return 0;
		}
		else
			return -1;
	}
	
	void OnSortByFailure()
	{
		// Descending on failures, so members with the most failures come first.
		m_myLegion.m_memberList.Sort(CompareFailureByDescending);
		UpdatePageContent();
	}
	
	
	//-------------------------------------------------------------------------
	// 在线管理成员
	//-------------------------------------------------------------------------
	void OnManageMember(int _idx)
	{
		// The index is a slot on the current page; the member shown there is opened in the manage
		// dialog.
		m_guiLegionPanel.OnOpenManagePanel(m_guiMemberItemList[_idx].m_member);
	}
}
