/*
 * Shows a hint the first time the player uses a unit. InitFirstUseUnitPanel indexes the child
 * KGuiFirstUseUnitItem objects by unit name. ShowFirstUseHint hides the previous item and looks up
 * the one for the new unit. At difficulty level 0 it shows the platform's camera-rotation hint,
 * once until Clear is called. At other levels it shows the unit's item only when the user database
 * does not yet hold that item's state, and then sets the state so the item is shown only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class KGuiFirstUseUnitPanel : MonoBehaviour
{
	public GameObject m_hintRotCamPC;
	public GameObject m_hintRotCamMobile;
	public GameObject m_hintScaleCamPC;
	public GameObject m_hintScaleCamMobile;
	public GameObject m_hintUseAIProxy;
	KGuiFirstUseUnitItem[] m_firstUseUnitItemList;
	KGuiFirstUseUnitItem m_curFirstUseUnitItem;
	public bool m_hasShowRotCam;

	/// <summary>
	/// Keyed by m_unitName, and Add throws on a duplicate key, so child items need distinct names.
	/// InitFirstUseUnitPanel should run only once, because the map is never emptied.
	/// </summary>
	Dictionary<string, KGuiFirstUseUnitItem> m_mapFirstUse = new Dictionary<string, KGuiFirstUseUnitItem>();

	public void InitFirstUseUnitPanel()
	{
		this.m_firstUseUnitItemList = GetComponentsInChildren<KGuiFirstUseUnitItem>(true);
		for (int i = 0; i != this.m_firstUseUnitItemList.Length; i++)
		{
			this.m_mapFirstUse.Add(this.m_firstUseUnitItemList[i].m_unitName, this.m_firstUseUnitItemList[i]);
		}
	}

	public void Clear()
	{
		this.m_hasShowRotCam = false;
	}

	public void ShowFirstUseHint(string _unitName)
	{
		// Nothing is shown while the play mode equals the enum's default value.
		if (KGameManager.Get().m_combatState.m_ePlayMode == default(KCombatState.EPlayMode))
		{
			return;
		}


		if (this.m_curFirstUseUnitItem != null)
		{
			this.m_curFirstUseUnitItem.gameObject.SetActive(false);
			this.m_curFirstUseUnitItem = null;
		}

		// TryGetValue leaves m_curFirstUseUnitItem null when the unit has no item, and
		// ShowUnitHint then closes the panel.
		this.m_mapFirstUse.TryGetValue(_unitName, out this.m_curFirstUseUnitItem);

		if (KGameManager.Get().m_combatState.m_difficultyLevel == 0)
		{
			this.ShowCamRot();
		}
		else
		{
			this.ShowUnitHint();
		}
	}

	void CloseFirstUsePanel()
	{
		base.gameObject.SetActive(false);
	}

	void ShowCamRot()
	{
		if (this.m_hasShowRotCam == false)
		{
			this.gameObject.SetActive(true);
			this.m_hintRotCamPC.SetActive(false);
			this.m_hintRotCamMobile.SetActive(false);
			this.m_hintScaleCamPC.SetActive(false);
			this.m_hintScaleCamMobile.SetActive(false);
			this.m_hintUseAIProxy.SetActive(false);
			if (KGameManager.GetGuiPlayerSetting().m_isMobile)
			{
				this.m_hintRotCamMobile.SetActive(true);
			}
			else
			{
				this.m_hintRotCamPC.SetActive(true);
			}
			this.m_hasShowRotCam = true;
		}
		else
		{
			// Once the rotation hint has been shown, later calls at this difficulty go to
			// ShowCamScale instead.
			this.ShowCamScale();
		}
	}

	void ShowCamScale()
	{
	}

	void ShowAIProxy()
	{

	}

	void ShowUnitHint()
	{
		this.m_hintRotCamPC.SetActive(false);
		this.m_hintRotCamMobile.SetActive(false);
		this.m_hintScaleCamPC.SetActive(false);
		this.m_hintScaleCamMobile.SetActive(false);
		this.m_hintUseAIProxy.SetActive(false);
		if (this.m_curFirstUseUnitItem != null && !(KGameManager.Get().m_dbUserInfo.CheckState(this.m_curFirstUseUnitItem.m_eFirstUseUnit)))
		{
			this.m_curFirstUseUnitItem.gameObject.SetActive(true);
			this.gameObject.SetActive(true);
			KGameManager.Get().m_dbUserInfo.SetState(this.m_curFirstUseUnitItem.m_eFirstUseUnit);
		}
		else
		{
			this.CloseFirstUsePanel();
		}
	}

}
