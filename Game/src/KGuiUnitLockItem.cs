/*
 * Shows the lock state of the unit named m_unitName. There are four views: a rank requirement, a
 * locked view with a gold price, a timed-unlock countdown, or nothing when the unit is unlocked
 * forever. OnEnable looks the unit up and picks a view. Update keeps the countdown text current
 * each frame and switches to the locked view whenever the lock type reads eLock. The three
 * Show/Hide helpers leave at most one of the three state objects active.
 */
using UnityEngine;

public class KGuiUnitLockItem : MonoBehaviour
{
	public string	m_unitName;
	public UILabel	m_costGold;
	public UILabel	m_unlockTimerLabel;
	public UILabel	m_rankLabel;
	public GameObject	m_requireGO;
	public GameObject	m_lockUIGO;
	public GameObject	m_unlockByTimeGO;

	public KDBUnit		m_dbUnit;

	public void HideGuiLockItem()
	{
		m_lockUIGO.SetActive(false);
		m_unlockByTimeGO.SetActive(false);
		m_requireGO.SetActive(false);
	}

	public void ShowLockUI()
	{
		m_lockUIGO.SetActive(true);
		m_unlockByTimeGO.SetActive(false);
		m_requireGO.SetActive(false);
	}

	public void ShowUnlockTimer()
	{
		m_lockUIGO.SetActive(false);
		m_unlockByTimeGO.SetActive(true);
		m_requireGO.SetActive(false);
	}

	void OnEnable()
	{
		KDBUserInfo	dbUserInfo = KGameManager.Get().m_dbUserInfo;

		// If no unit has this name, m_dbUnit is null, the objects keep whatever state they last
		// had, and Update does nothing.
		m_dbUnit = dbUserInfo.GetUnitByName(m_unitName);
		if (m_dbUnit != null)
		{
			// Has requirement
			if (m_dbUnit.m_requireRankLevel > dbUserInfo.GetRankLevel(dbUserInfo.m_rank))
			{
				// When the rank is too low, only the requirement object shows, with the required
				// rank's text, whatever the lock type.
				m_requireGO.SetActive(true);

				m_lockUIGO.SetActive(false);
				m_unlockByTimeGO.SetActive(false);

				m_rankLabel.text = dbUserInfo.GetRankLocalizeID(m_dbUnit.m_requireRankLevel);
			}
			// Can unlock
			else
			{
				// A lock type outside these three cases changes no objects.
				switch (m_dbUnit.m_eLockType)
				{
					case KDBUnit.ELockType.eLock:
						ShowLockUI();
						// The price is the base gold cost times the user's 30-day ratio, the same
						// formula as the purchase panel's 30-day option. For example, cost 100
						// with ratio 3 shows 300.
						m_costGold.text = (m_dbUnit.m_costGold * KGameManager.Get().m_dbUserInfo.m_30dayRatio).ToString();
						break;
					case KDBUnit.ELockType.eUnlockForever:
						HideGuiLockItem();
						break;
					case KDBUnit.ELockType.eUnlockByTime:
						ShowUnlockTimer();
						break;
				}
			}
		}
	}

	public void Update()
	{
		if (m_dbUnit != null)
		{
			KDBUserInfo	dbUserInfo = KGameManager.Get().m_dbUserInfo;

			// Can unlock
			if (m_dbUnit.m_requireRankLevel <= dbUserInfo.GetRankLevel(dbUserInfo.m_rank))
			{
				// Unlock by time
				if (m_dbUnit.m_eLockType == KDBUnit.ELockType.eUnlockByTime)
				{
					// Remaining time is truncated to whole seconds before formatting.
					m_unlockTimerLabel.text = KAuxLib.FormatSeconds((int)m_dbUnit.m_unlockTimer.GetRemainingTime(), false);
				}
				// Lock
				else if (m_dbUnit.m_eLockType == KDBUnit.ELockType.eLock)
				{
					// Re-applied every frame while the unit is locked, so a unit that becomes
					// eLock after OnEnable switches to the locked view. The price label is only
					// set in OnEnable.
					ShowLockUI();
				}
			}
		}
	}
}
