/*
 * Runs a tutorial built from named steps. InitPanel maps the KGuiTutorialStep children of the
 * mobile or PC root by object name, and subscribes ShowTutorial to the "ShowTutorial" message on
 * m_tutorialChannel. Each later enable hides every step and restarts at m_firstStepName. Widgets
 * that steps disable are tracked through WatchWidget and re-enabled when the panel is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class KGuiTutorialPanel : MonoBehaviour
{
	public bool m_isInit;
	public GameObject m_stepPC;
	public GameObject m_stepMobile;
	/// <summary>
	/// Keyed by GameObject name, so step objects under the chosen root need distinct names; a
	/// duplicate makes Add throw.
	/// </summary>
	Dictionary<string, KGuiTutorialStep> m_mapStep = new Dictionary<string, KGuiTutorialStep>();
	public string m_tutorialChannel;
	public List<KMsgGO_UI> m_widgetGOList = new List<KMsgGO_UI>();
	public List<UIButton> m_btnList = new List<UIButton>();
	public List<UIImageButton> m_imgBtnList = new List<UIImageButton>();
	public string m_firstStepName;
	public string m_lastStepName;
	public KDBUserInfo.EUserState m_eFinishTutorial = KDBUserInfo.EUserState.eNone;
	KMsgHandler1<string> m_msgShowTutorial;

	public void InitPanel()
	{
		KGameManager.Get().m_sharedUIList.Add(this.gameObject);
		this.m_msgShowTutorial = new KMsgHandler1<string>(this.ShowTutorial);
		this.m_msgShowTutorial.SubscribeMsg("ShowTutorial", this.m_tutorialChannel);
		this.m_mapStep.Clear();
		if (KGameManager.GetGuiPlayerSetting().m_isMobile)
		{
			KGuiTutorialStep[] steps = this.m_stepMobile.GetComponentsInChildren<KGuiTutorialStep>(true);
			for (int i = 0; i != steps.Length; i++)
			{
				this.m_mapStep.Add(steps[i].gameObject.name, steps[i]);
				Debug.Log(steps[i].gameObject.name);
			}
		}
		else
		{
			KGuiTutorialStep[] steps = this.m_stepPC.GetComponentsInChildren<KGuiTutorialStep>(true);
			for (int i = 0; i != steps.Length; i++)
			{
				this.m_mapStep.Add(steps[i].gameObject.name, steps[i]);
			}
		}
		this.m_isInit = true;
	}

	void OnDestroy()
	{
		KGameManager.Get().m_sharedUIList.Remove(this.gameObject);
		KMessageManager.UnSubscribeMsg(this.m_msgShowTutorial);
	}

	void OnEnable()
	{
		if (this.m_isInit == true)
		{
			// Clearing m_lastStepName first stops Reset's ShowTutorial call from ending a step
			// left over from the previous run.
			this.m_lastStepName = string.Empty;
			this.Reset();
		}
	}

	public void Reset()
	{
		foreach (var pair in this.m_mapStep)
		{
			pair.Value.gameObject.SetActive(false);
		}
		this.ShowTutorial(this.m_firstStepName);
	}

	public void ShowTutorial(string _stepName)
	{
		if (this.m_lastStepName != string.Empty)
		{
			// If the recorded name is missing from the map, such as "-1" after the tutorial has
			// finished, the call returns without changing steps.
			if (!this.m_mapStep.ContainsKey(m_lastStepName))
			{
				return;
			}
			this.m_mapStep[m_lastStepName].OnEndTutorial();
		}
		this.m_lastStepName = _stepName;
		// An empty name ends the current step without starting another.
		if (this.m_lastStepName == string.Empty)
		{
			return;
		}
		// Step "-1" finishes the tutorial: the finish state is saved unless it is eNone, and the
		// panel hides itself.
		if (this.m_lastStepName == "-1")
		{
			if (this.m_eFinishTutorial != KDBUserInfo.EUserState.eNone)
			{
				KGameManager.Get().m_dbUserInfo.SetState(this.m_eFinishTutorial);
			}

			this.gameObject.SetActive(false);
			return;
		}
		this.m_mapStep[m_lastStepName].OnStartTutorial();
	}

	#region watch widget
	/// <summary>
	/// Each overload records a widget that is disabled at the time of the call and removes one that
	/// is enabled again, so only widgets that are still disabled get restored.
	/// </summary>
	public void WatchWidget(KMsgGO_UI _widgetGO)
	{
		if (_widgetGO.m_isEnable == false)
		{
			this.m_widgetGOList.Add(_widgetGO);
		}
		else
		{
			this.m_widgetGOList.Remove(_widgetGO);
		}
	}

	public void WatchWidget(UIButton _btn)
	{
		if (_btn.isEnabled == false)
		{
			this.m_btnList.Add(_btn);
		}
		else
		{
			this.m_btnList.Remove(_btn);
		}
	}

	public void WatchWidget(UIImageButton _imgBtn)
	{
		if (_imgBtn.isEnabled == false)
		{
			this.m_imgBtnList.Add(_imgBtn);
		}
		else
		{
			this.m_imgBtnList.Remove(_imgBtn);
		}
	}
	#endregion

	void OnDisable()
	{
		this.ClearWatchWidget();
	}

	/// <summary>
	/// Re-enables every tracked widget, sending the KMsgGO_UI messages so the change takes effect,
	/// and then empties the lists.
	/// </summary>
	void ClearWatchWidget()
	{
		for (int i = 0; i != this.m_widgetGOList.Count; i++)
		{
			this.m_widgetGOList[i].m_isEnable = true;
			this.m_widgetGOList[i].SendMsg();
		}
		this.m_widgetGOList.Clear();

		for (int i = 0; i != this.m_btnList.Count; i++)
		{
			this.m_btnList[i].isEnabled = true;
		}
		this.m_btnList.Clear();

		for (int i = 0; i != this.m_imgBtnList.Count; i++)
		{
			this.m_imgBtnList[i].isEnabled = true;
		}
		this.m_imgBtnList.Clear();
	}
}
