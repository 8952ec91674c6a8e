/*
 * Drives the scene view of one building. While it is being placed, it tints its base green or red
 * by counting the trigger overlaps reported through OnNotifyTriggerEnter and OnNotifyTriggerExit.
 * Once placed, it mirrors a KDBBuilding record. The Begin* methods set that record's state and
 * timer interval and open the progress bar; KDBBuilding.Update then calls the matching On* method
 * each frame, which reads the timer's rate to slide the wall, frame or building group between two
 * local Y values and to fill the bar. The OnEnd* methods hide the bar and restore the name label,
 * and InitState rebuilds the view from an existing record. BindConstructionBar must run before any
 * method that touches the bar, since it is the only place m_constructionBar is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class KBuilding: MonoBehaviour
{
	/// <summary>
	/// Created in Awake and removed in OnDestroy; it routes "AcceptClick" messages to AcceptClick.
	/// </summary>
	private KMsgHandler2<string, bool> m_msgAcceptClick;
	/// <summary>
	/// Changed only by AcceptClick.
	/// </summary>
	public bool m_acceptClick = true;
	

	public enum EBuildingType
	{
		eCoreType,
		eResourceType,
		eResearchType,
		eProductionType,
	}
	
	
	public KDBUserInfo m_dbUserInfo;
	public KDBBuilding m_dbBuilding;
	public KConstructState m_constructState;
	public Renderer m_baseRdr;
	/// <summary>
	/// Colliders currently overlapping this building's triggers. OnPlacing treats a non-empty list
	/// as an invalid spot, and OnCancelBuild walks it to clear the neighbours' tint.
	/// </summary>
	public List<Collider> m_colliders;
	public Transform m_selfTrans;
	public Transform m_wallTrans;
	public Transform m_frameTrans;
	public Transform m_buildGrpTrans;
	/// <summary>
	/// Each start/end pair is a local Y range that the matching On* method interpolates between by
	/// a timer's rate; only Y moves, and X and Z keep the transform's current values.
	/// </summary>
	public float m_wallStartY;
	public float m_wallEndY;
	public float m_constructionStartY;
	public float m_constructionEndY;
	public float m_frameStartY;
	public float m_frameEndY;
	KGuiConstructionBar m_constructionBar;
	public Transform m_flagTrans;
	public Transform m_observeTrans;
	public EBuildingType m_eBuildingType;
	/// <summary>
	/// Alpha 0.5 keeps the base tint half transparent; both colors are written to the material's
	/// "_Color" property.
	/// </summary>
	public Color m_validClr = new Color(0.0f, 1.0f, 0.0f, 0.5f);
	public Color m_invalidClr = new Color(1.0f, 0.0f, 0.0f, 0.5f);
	/// <summary>
	/// True from spawn until InitState. While it is true, Update recolors the base each frame and
	/// ShowOverlapColor and HideBaseColor return at once.
	/// </summary>
	public bool m_isPlacing = true;

	void Awake()
	{
		m_selfTrans = transform;
		m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
		m_constructState = KGameManager.Get().m_constructState;
		// Registered under the GameObject name; a later building of the same name (a placement
		// cancelled and made again) takes the entry over. AcceptClick also matches on the name.
		m_constructState.m_mapBaseBuilding[name] = this;
		m_msgAcceptClick = new KMsgHandler2<string, bool>(AcceptClick);
		m_msgAcceptClick.SubscribeMsg("AcceptClick", -1); 
	}

	void OnDestroy()
	{
		// Pairs with the subscription in Awake, so a destroyed building stops receiving
		// "AcceptClick".
		KMessageManager.UnSubscribeMsg(m_msgAcceptClick);
	}

	void Update()
	{
		if(m_isPlacing)
		{
			OnPlacing();
		}
	}

	public void OnPlacing()
	{
		// A single overlapping collider is enough to mark the spot invalid: Count 1 gives
		// m_invalidClr, Count 0 gives m_validClr. Reading .material gives this renderer its own
		// material instance, so only this building is tinted.
		if(m_colliders.Count != 0)
		{
			m_baseRdr.material.SetColor("_Color", m_invalidClr);
		}
		else
		{
			m_baseRdr.material.SetColor("_Color", m_validClr);
		}
	}

	//建造围墙
	public void OnEstablishWall()
	{
		Vector3 wallStartPos = new Vector3(
			m_wallTrans.localPosition.x, m_wallStartY, m_wallTrans.localPosition.z);
		Vector3 wallEndPos = new Vector3(
			m_wallTrans.localPosition.x, m_wallEndY, m_wallTrans.localPosition.z);
		// Vector3.Lerp clamps the rate to 0..1; with m_wallStartY 0, m_wallEndY 2 and a rate of
		// 0.25, the wall sits at local Y 0.5. KDBBuilding.Update calls this only while the wall
		// timer has not finished.
		Vector3 newPos = Vector3.Lerp(wallStartPos, wallEndPos, 
			m_dbBuilding.m_establishWallTimer.GetRate());
		m_wallTrans.localPosition = newPos;
	}

	public void OnEndConstruction()
	{
		// Called once when the construction timer fires, before frame and wall removal; the label
		// returns to the plain or level name.
		m_constructionBar.m_progressGO.SetActive(false);
		ResetConstructionBarBuildingName();
	}

	//建造中
	public void OnConstruction()
	{
		Vector3 startPos = new Vector3(
			m_buildGrpTrans.localPosition.x, m_constructionStartY, m_buildGrpTrans.localPosition.z);
		Vector3 endPos = new Vector3(
			m_buildGrpTrans.localPosition.x, m_constructionEndY, m_buildGrpTrans.localPosition.z);
		// The building group and the bar use the same rate, so they show equal progress: rate 0.4
		// fills 40% of the bar and lifts the group 40% of the way from m_constructionStartY to
		// m_constructionEndY.
		Vector3 newPos = 
			Vector3.Lerp(startPos, endPos, m_dbBuilding.m_constructionTimer.GetRate());
		m_buildGrpTrans.localPosition = newPos;

		m_constructionBar.m_progressSlider.sliderValue = m_dbBuilding.m_constructionTimer.GetRate();
		// The (int) cast truncates, so 9.8 seconds left shows as 9.
		m_constructionBar.m_progressBarLabel.text = 
			KAuxLib.FormatSeconds((int)m_dbBuilding.m_constructionTimer.GetRemainingTime(), false);
	}

	public void OnRemoveFrame()
	{
		Vector3 frameStartPos = new Vector3(
			m_frameTrans.localPosition.x, m_frameStartY, m_frameTrans.localPosition.z);
		Vector3 frameEndPos = new Vector3(
			m_frameTrans.localPosition.x, m_frameEndY, m_frameTrans.localPosition.z);
		Vector3 newPos = Vector3.Lerp(frameStartPos, frameEndPos, 
			m_dbBuilding.m_removeFrameTimer.GetRate());
		m_frameTrans.localPosition = newPos;
	}

	public void OnRemoveWall()
	{
		Vector3 wallEndPos = new Vector3(
			m_wallTrans.localPosition.x, m_wallEndY, m_wallTrans.localPosition.z);
		Vector3 wallStartPos = new Vector3(
			m_wallTrans.localPosition.x, m_wallStartY, m_wallTrans.localPosition.z);
		// Uses the same Y pair as OnEstablishWall with the ends swapped, so the wall sinks from
		// m_wallEndY back to m_wallStartY as the rate goes from 0 to 1.
		Vector3 newPos = Vector3.Lerp(wallEndPos, wallStartPos, m_dbBuilding.m_removeWallTimer.GetRate());
		m_wallTrans.localPosition = newPos;
	}

	//升级中
	public void OnUpGrading()
	{
		// Upgrade, production and research progress only update the bar and label; no transform
		// moves.
		m_constructionBar.m_progressSlider.sliderValue = m_dbBuilding.m_upgradeTimer.GetRate();
		m_constructionBar.m_progressBarLabel.text =
			KAuxLib.FormatSeconds((int)m_dbBuilding.m_upgradeTimer.GetRemainingTime(), false);
	}

	public void OnEndUpGrading()
	{
		// The level index has already been incremented by KDBBuilding.Update before this runs, so
		// the rebuilt label shows the new level.
		ResetConstructionBarBuildingName();
		m_constructionBar.m_progressGO.SetActive(false);
	}

	//生产矿石
	public void OnProducingOre()
	{
		m_constructionBar.m_progressSlider.sliderValue = m_dbBuilding.m_produceOreTimer.GetRate();
		m_constructionBar.m_progressBarLabel.text =
			KAuxLib.FormatSeconds((int)m_dbBuilding.m_produceOreTimer.GetRemainingTime(), false);
	}

	public void OnEndProducingOre()
	{
		ResetConstructionBarBuildingName();
		m_constructionBar.m_progressGO.SetActive(false);
	}

	//生产能量块
	public void OnProductingPower()
	{
		m_constructionBar.m_progressSlider.sliderValue = m_dbBuilding.m_producePowerTimer.GetRate();
		m_constructionBar.m_progressBarLabel.text =
			KAuxLib.FormatSeconds((int)m_dbBuilding.m_producePowerTimer.GetRemainingTime(), false);
	}

	public void OnEndProductingPower()
	{
		ResetConstructionBarBuildingName();
		m_constructionBar.m_progressGO.SetActive(false);
	}

	//生产弹药
	public void OnProducingAmmo()
	{
		m_constructionBar.m_progressSlider.sliderValue = m_dbBuilding.m_produceAmmoTimer.GetRate();
		m_constructionBar.m_progressBarLabel.text =
			KAuxLib.FormatSeconds((int)m_dbBuilding.m_produceAmmoTimer.GetRemainingTime(), false);
	}

	public void OnEndProducingAmmo()
	{
		ResetConstructionBarBuildingName();
		m_constructionBar.m_progressGO.SetActive(false);
	}

	//技术研究中
	public void OnResearching()
	{
		m_constructionBar.m_progressSlider.sliderValue = m_dbBuilding.m_researchTimer.GetRate();
		m_constructionBar.m_progressBarLabel.text =
			KAuxLib.FormatSeconds((int)m_dbBuilding.m_researchTimer.GetRemainingTime(), false);
	}

	public void OnEndResearching()
	{
		ResetConstructionBarBuildingName();
		m_constructionBar.m_progressGO.SetActive(false);
	}

	//外部设置该建筑对应的建造进度条
	public void BindConstructionBar(KGuiConstructionBar _bar)
	{
		this.m_constructionBar = _bar;
		// Makes the bar track the flag transform rather than the building root.
		m_constructionBar.m_followTargetTrans = m_flagTrans;
	}

	public void Rotation(float _angle)
	{
		// This Transform.Rotate overload turns about the local up axis by an angle in degrees.
		m_selfTrans.Rotate(Vector3.up, _angle);
	}

	public void ShowOverlapColor()
	{
		// During placement OnPlacing owns the base color, so overlap tints requested by other
		// buildings are ignored.
		if (m_isPlacing)
		{
			return;
		}
		// A placed building keeps its base renderer hidden except while a building being placed
		// overlaps it; HideBaseColor hides it again.
		m_baseRdr.enabled = true;
		m_baseRdr.material.SetColor("_Color", m_invalidClr);
	}

	public void HideBaseColor()
	{
		if (m_isPlacing)
		{
			return;
		}
		m_baseRdr.enabled = false;
	}
		
	void OnNotifyTriggerEnter(Collider _otherCollider)
	{
        // The KBuilding is looked up on the collider's parent; a collider with no parent, or a
        // parent without KBuilding, still gets counted below.
        var otherTrans = _otherCollider.transform.parent;
		if (otherTrans != null)
		{
            var otherBuilding = otherTrans.GetComponent<KBuilding>();
			if (otherBuilding != null)
            {
                otherBuilding.ShowOverlapColor();
			}
		}

		// Every overlapping collider counts, building or not, so any of them makes the spot
		// invalid; a collider entering twice is stored twice.
		m_colliders.Add(_otherCollider);
	}

	void OnNotifyTriggerExit(Collider _otherCollider)
	{
        var otherTrans = _otherCollider.transform.parent;
		if (otherTrans != null)
		{
            var otherBuild = otherTrans.GetComponent<KBuilding>();
			if (otherBuild != null)
            {
                otherBuild.HideBaseColor();
			}
		}
		
		// List.Remove drops one matching entry and leaves the list unchanged for a collider that
		// was never added.
		m_colliders.Remove(_otherCollider);
	}

	//开始建造
	public void BeginConstruction(float _constructPeriod)
	{
		// Sets only the data state; KDBBuilding.Update then runs the wall and construction timers
		// on the following frames.
		m_dbBuilding.m_eState = KDBBuilding.EState.eUnderConstruction;
		
		// Hides the placement tint and shows the frame and wall that the construction animations
		// move.
		m_baseRdr.enabled = false;
		m_frameTrans.gameObject.SetActive(true);
		m_wallTrans.gameObject.SetActive(true);
		
		// Only the construction timer's interval is set here; the wall, frame and wall-removal
		// timers keep the intervals they already have.
		m_dbBuilding.m_constructionTimer.m_fInterval = _constructPeriod;
		
		m_constructionBar.m_progressGO.SetActive(true);
		
		// The label is the localized "eID_" + building name followed by the under-construction
		// text in brackets; InitState builds the same string when restoring this state.
		m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText("eID_" + m_dbBuilding.m_dbBuildingTpl.m_buildingName)
			+ "   [" + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_UnderConstruction) + "]";
	}

	//开始升级
	public void BeginUpgrade(float _upgradePeriod)
	{
		m_dbBuilding.m_eState = KDBBuilding.EState.eUpGrading;
		
		m_dbBuilding.m_upgradeTimer.m_fInterval = _upgradePeriod;
		m_constructionBar.m_progressGO.SetActive(true);
		m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText("eID_" + m_dbBuilding.m_dbBuildingTpl.m_buildingName)
			+ "   [" + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Upgrading) + "]";
	}

	//开始研究
	public void BeginResearch(float _researchPeroid, KDBTechnology _curDBTech)
	{
		m_dbBuilding.m_researchTimer.m_fInterval = _researchPeroid;
		// The tech is stored on the record because KDBBuilding.Update marks it eAlreadyResearch
		// through m_curDBTech when the timer fires, and InitState reads its name when restoring.
		m_dbBuilding.m_curDBTech = _curDBTech;
		m_dbBuilding.m_curDBTech.m_eResearchState = KDBTechnology.EResearchState.eResearching;
		m_dbBuilding.m_eState = KDBBuilding.EState.eResearching;
		
		m_constructionBar.m_progressGO.SetActive(true);
		m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Researching)
			 + ": " + KLocalizeManager.GetLocalizeText("eTech_" + m_dbBuilding.m_curDBTech.m_techName);
	}

	//开始生产矿石
	public void BeginProduceOre(float _producePeriod)
	{
		m_dbBuilding.m_produceOreTimer.m_fInterval = _producePeriod;
		m_dbBuilding.m_eState = KDBBuilding.EState.eProducingOre;
		
		m_constructionBar.m_progressGO.SetActive(true);
		m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Producing)
			 + ": " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore);
	}
	
	//开始生产电池
	public void BeginProducePower(float _producePeriod)
	{
		m_dbBuilding.m_producePowerTimer.m_fInterval = _producePeriod;
		m_dbBuilding.m_eState = KDBBuilding.EState.eProducingPower;
		
		m_constructionBar.m_progressGO.SetActive(true);
		m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Producing)
			+ ": " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Power);
	}

	//开始生产弹药
	public void BeginProduceAmmo(float _producePeriod, KDBAmmo _curDBAmmo)
	{
		m_dbBuilding.m_produceAmmoTimer.m_fInterval = _producePeriod;
		// The ammo is kept on the record because KDBBuilding.Update multiplies in its
		// m_productRatio and adds the yield to its quantity.
		m_dbBuilding.m_curDBAmmo = _curDBAmmo;
		m_dbBuilding.m_eState = KDBBuilding.EState.eProducingAmmo;
		
		m_constructionBar.m_progressGO.SetActive(true);
		m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Producing)
			+ ": " + m_dbBuilding.m_curDBAmmo.GetLocalizeText();
	}

	void ResetConstructionBarBuildingName()
	{
		// A single-level template shows only the name. Otherwise the level index is appended; with
		// index 2 the label is name + " [" + level text + "2]".
		if(m_dbBuilding.m_dbBuildingTpl.m_totalLevels == 1)
		{
			m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText("eID_" + m_dbBuilding.m_dbBuildingTpl.m_buildingName);
		}
		else
		{
			m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText("eID_" + m_dbBuilding.m_dbBuildingTpl.m_buildingName) 
				+ " [" + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Level) + m_dbBuilding.m_curLevelIdx.ToString() + "]";
		}
	}

	public void InitState(KDBBuilding _dbBuilding)
	{
		// Links record and view both ways so KDBBuilding.Update can call back into this component,
		// and leaves placement mode so Update stops recoloring.
		m_dbBuilding = _dbBuilding;
		m_dbBuilding.m_building = this;
		m_isPlacing = false;

		// Each case restores the bar and label that the matching Begin* or OnEnd* method would
		// have left. HideBaseColor takes effect here because m_isPlacing is already false.
		// eInitial has no case, so the view stays as it was.
		switch(m_dbBuilding.m_eState)
		{
			case KDBBuilding.EState.eUnderConstruction:
				HideBaseColor();
				m_frameTrans.gameObject.SetActive(true);
				m_wallTrans.gameObject.SetActive(true);

				m_constructionBar.m_progressGO.SetActive(true);
				m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText("eID_" + m_dbBuilding.m_dbBuildingTpl.m_buildingName)
					+ "   [" + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_UnderConstruction) + "]";
				break;
			// Frame and wall removal show the finished name with the bar hidden, as after
			// OnEndConstruction.
			case KDBBuilding.EState.eRemoveFrame:
			case KDBBuilding.EState.eRemoveWall:
				HideBaseColor();
				m_constructionBar.m_progressGO.SetActive(false);
				ResetConstructionBarBuildingName();
				break;
			case KDBBuilding.EState.eIdle:
				HideBaseColor();
				m_constructionBar.m_progressGO.SetActive(false);
				ResetConstructionBarBuildingName();
				break;
			case KDBBuilding.EState.eUpGrading:
				HideBaseColor();
				m_constructionBar.m_progressGO.SetActive(true);
				m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText("eID_" + m_dbBuilding.m_dbBuildingTpl.m_buildingName)
					+ "   [" + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Upgrading) + "]";
				break;
			case KDBBuilding.EState.eResearching:
				HideBaseColor();
				m_constructionBar.m_progressGO.SetActive(true);
				m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Researching)
					 + ": " + KLocalizeManager.GetLocalizeText("eTech_" + m_dbBuilding.m_curDBTech.m_techName);
				break;
			case KDBBuilding.EState.eProducingOre:
				HideBaseColor();
				m_constructionBar.m_progressGO.SetActive(true);
				m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Producing)
					 + ": " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore);
				break;
			case KDBBuilding.EState.eProducingPower:
				HideBaseColor();
				m_constructionBar.m_progressGO.SetActive(true);
				m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Producing)
					 + ": " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Power);
				break;
			case KDBBuilding.EState.eProducingAmmo:
				HideBaseColor();
				m_constructionBar.m_progressGO.SetActive(true);
				m_constructionBar.m_buildingNameLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Producing)
					+ ": " + m_dbBuilding.m_curDBAmmo.GetLocalizeText();
				break;
		}
	}

	//取消建造（依赖颜色图层）
	public void OnCancelBuild()
	{
		// Clears the red tint from every building still in the overlap list; the list itself is
		// not emptied.
		for(int i = 0; i != m_colliders.Count; i++)
		{
			var otherTrans = m_colliders[i].transform.parent;
			if( otherTrans != null )
			{
				var otherBuilding = otherTrans.GetComponent<KBuilding>();
				if( otherBuilding != null )
				{
					otherBuilding.HideBaseColor();
				}
			}
		}
	}

	public void AcceptClick(string _buildingID, bool _isAccept)
	{
		// An empty ID sets the flag on any building that receives the message; otherwise only the
		// building whose GameObject name matches changes it.
		if (_buildingID == string.Empty)
		{
			m_acceptClick = _isAccept; 
		}
		else if(name == _buildingID)
		{
			m_acceptClick = _isAccept; 
		}
	}

}
