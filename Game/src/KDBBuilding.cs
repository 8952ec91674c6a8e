/*
 * Holds one building's saved data and advances its state machine each frame. Construction runs
 * through eUnderConstruction, eRemoveFrame and eRemoveWall to eIdle. Upgrade, ore, power, ammo and
 * research each run one timer, apply their result and return to eIdle. While a KBuilding view is
 * linked through m_building, each tick calls its On* method for progress and its OnEnd* method on
 * completion; with no view linked, the timers and results still advance. The Begin* methods on
 * KBuilding enter these states.
 */
using UnityEngine;


public class KDBBuilding : MonoBehaviour
{
	public KBuilding m_building;
	
	public long m_buildingID;
	public KDBBuildingTemplate m_dbBuildingTpl;
	public string m_userID;
	public Vector3 m_pos = Vector3.zero;
	public float m_angleY;
	public int m_totalPower;

	//状态机
	public enum EState
	{
		eUnderConstruction,    //建造中
		eRemoveFrame,          //移除立架
		eRemoveWall,		   //移除围墙		
		eIdle,			 //空闲状态
		eUpGrading,	     //升级中
		eProducingOre,       // 正在产矿
		eProducingPower,     // 正在产能量块
		eProducingAmmo,      // 正在产弹药
		eResearching,        // 正在技术研究
		eInitial,
	}
	/// <summary>
	/// Starts as eIdle; eInitial has no branch in Update, so a record in that state does nothing
	/// until its state is changed.
	/// </summary>
	public EState m_eState = EState.eIdle;

	//建造过程辅助计时
	public KTimer m_establishWallTimer = new KTimer(1.0f);
	public KTimer m_constructionTimer = new KTimer(10.0f);
	public KTimer m_removeFrameTimer = new KTimer(2.0f);
	public KTimer m_removeWallTimer = new KTimer(1.0f);
	//升级过程辅助计时
	public int m_curLevelIdx;
	public KTimer m_upgradeTimer = new KTimer(1.0f);
	//研究与生产过程计时
	public KTimer m_researchTimer = new KTimer(1.0f);
	public KTimer m_produceOreTimer = new KTimer(1.0f);
	public KTimer m_producePowerTimer = new KTimer(1.0f);
	public KTimer m_produceAmmoTimer = new KTimer(1.0f);
	public string m_productID;
	public int m_remainingTime;
	public int m_costTime;
	public KDBAmmo m_curDBAmmo;
	public KDBTechnology m_curDBTech;
	
	public void Update()
	{
		KGameManager actMgr = KGameManager.Get();
		KDBUserInfo userInfo = actMgr.m_dbUserInfo;

		switch(m_eState)
		{
			case EState.eUnderConstruction:
				// The wall animation runs alongside construction and stops once this timer reports
				// done, while the construction timer keeps counting.
				if(!m_establishWallTimer.UpdateNoReset())
				{
					if(m_building != null)
					{
						m_building.OnEstablishWall();
					}
				}
				if(m_constructionTimer.Update())
				{
					// Finished construction goes straight into frame removal; the view hides its
					// bar here, before the frame and wall animations run.
					m_eState = EState.eRemoveFrame;

					if(m_building != null)
					{
						m_building.OnEndConstruction();
					}
				}
				else
				{
					if(m_building != null)
					{
						m_building.OnConstruction();
					}
				}
				break;
			case EState.eRemoveFrame:
				if(m_removeFrameTimer.Update())
				{
					m_eState = EState.eRemoveWall;
				}
				else
				{
					if(m_building != null)
					{
						m_building.OnRemoveFrame();
					}
				}
				break;
			case EState.eRemoveWall:
				if(m_removeWallTimer.Update())
				{
					m_eState = EState.eIdle;
				}
				else
				{
					if(m_building != null)
					{
						m_building.OnRemoveWall();
					}
				}
				break;
			case EState.eIdle:
				break;
			case EState.eUpGrading:
				if(m_upgradeTimer.Update())
				{
					m_eState = EState.eIdle;
					// The index rises before OnEndUpGrading, so the label it rebuilds already
					// shows the new level.
					m_curLevelIdx++;
					
					if(m_building != null)
					{
						m_building.OnEndUpGrading();
					}
				}
				else
				{
					if(m_building != null)
					{
						m_building.OnUpGrading();
					}
				}
				break;
			case EState.eProducingOre:
				if(m_produceOreTimer.Update())
				{
					m_eState = EState.eIdle;
					// The yield is the current level's m_efficiency, credited to the user's ore;
					// power below is credited the same way.
					int oreCnt = this.GetCurrentLevel().m_efficiency;
					userInfo.ModifyOre(oreCnt);

					if(m_building != null)
					{
						m_building.OnEndProducingOre();
					}
				}
				else
				{
					if(m_building != null)
					{
						m_building.OnProducingOre();
					}
				}
				break;
			case EState.eProducingPower:
				if(m_producePowerTimer.Update())
				{
					m_eState = EState.eIdle;
					int power = this.GetCurrentLevel().m_efficiency;
					userInfo.ModifyPower(power);

					if(m_building != null)
					{
						m_building.OnEndProductingPower();
					}
				}
				else
				{
					if(m_building != null)
					{
						m_building.OnProductingPower();
					}
				}
				break;
			case EState.eProducingAmmo:
				if(m_produceAmmoTimer.Update())
				{
					m_eState = EState.eIdle;
					
					// The yield is level efficiency times the ammo's product ratio: efficiency 5
					// and ratio 3 add 15 to m_quantity.
					int ammoEfficency = m_dbBuildingTpl.m_mapLevel[m_curLevelIdx].m_efficiency * 
							m_curDBAmmo.m_productRatio;
					m_curDBAmmo.m_quantity.EncryptVar += ammoEfficency;

					if(m_building != null)
					{
						m_building.OnEndProducingAmmo();
					}
					
					//更新弹药库界面
					if(actMgr.m_actGameState == KGameManager.Get().m_entryState)
					{
						actMgr.m_entryState.m_guiAmmoList.RefreshUnitAmmoListUI();
					}
					else if(actMgr.m_actGameState == KGameManager.Get().m_combatState
						&& actMgr.m_combatState.m_localPI.m_unit != null)
					{
						actMgr.m_combatState.m_localPI.m_unit.m_fireCtlSysCpt.AddAmmo(
							m_curDBAmmo.m_ammoName, ammoEfficency);
						KGameManager.GetGuiCombatUser().UpdateAmmoCount();
					}
				}
				else
				{
					if(m_building != null)
					{
						m_building.OnProducingAmmo();
					}
				}
				break;
			case EState.eResearching:
				if(m_researchTimer.Update())
				{
					m_eState = EState.eIdle;
					m_curDBTech.m_eResearchState = KDBTechnology.EResearchState.eAlreadyResearch;

					if(m_building != null)
					{
						m_building.OnEndResearching();
					}
				}
				else
				{
					if(m_building != null)
					{
						m_building.OnResearching();
					}
				}
				break;
			default:
				break;
		}
	}

	public KDBLevel GetCurrentLevel()
	{
		KDBLevel dbLevel = null;
		// TryGetValue leaves dbLevel null when the index has no entry, so both lookups return null
		// rather than throw, for example when m_curLevelIdx + 1 is not in the map.
		m_dbBuildingTpl.m_mapLevel.TryGetValue(m_curLevelIdx, out dbLevel);
		return dbLevel;
	}

	public KDBLevel GetNextLevel()
	{
		KDBLevel dbLevel = null;
		m_dbBuildingTpl.m_mapLevel.TryGetValue(m_curLevelIdx + 1, out dbLevel);
		return dbLevel;
	}

	public string GetBuildingTemplateID()
	{
		return m_dbBuildingTpl.m_buildingTemplateID;
	}

	public int GetNextLevelIndex()
	{
		return m_curLevelIdx + 1;
	}
}
