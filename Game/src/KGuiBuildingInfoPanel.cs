/*
 * Builds a lookup from building type name to display entry out of the inspector-filled m_gbi
 * array, then fills the panel's labels for one building and follows the progress of its current
 * task each frame. InitPanel has to run before BindingBuildingInfo, because the binding reads the
 * lookup by the template's building name. BindingBuildingInfo picks one of the building's timers
 * according to its state and stores it with the building. Update polls that timer while one is
 * set, and once the building reports idle it resets the status display and drops the timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建筑信息面板相关建筑信息
/// </summary>
[Serializable]
public class KGuiBuildingInfo
{
    // 类型名
    [HideInInspector]
    public string       m_buildingTypeName;

    // 建筑名称
    public string       m_buildingName;

    // 建筑图标名称
    public string       m_buildingIconName;

    // 建筑描述
    public string       m_buildingDesc;
}

/// <summary>
/// 建筑信息面板UI
/// </summary>
public class KGuiBuildingInfoPanel : MonoBehaviour
{
    // 建筑信息
    public KGuiBuildingInfo[] m_gbi;

    // 当前建筑
    public KBuilding m_building = null;

    // 建筑名称UI
    public UILabel m_buildingName;
    // 建筑图标UI
    public UISprite m_buildingIcon;
    // 建筑描述UI
    public UILabel m_buildingDesc;

    // 总等级
    public UILabel m_totalGrade;
    // 当前等级
    public UILabel m_curGrade;
    // 任务状态
    public UILabel m_taskStatus;
    // 剩余时间
    public UILabel m_remainingTime;
    // 进度条
    public UISlider m_slider;

    // 时间进度器
    private KTimer m_timer;

    // 表
    private Dictionary<string, KGuiBuildingInfo> m_mapGBI = new Dictionary<string, KGuiBuildingInfo>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitPanel()
    {
        // The map is never cleared, and Dictionary.Add throws ArgumentException on a repeated key,
        // so a duplicate m_buildingTypeName in the array, or a second call with a non-empty array,
        // throws.
        foreach ( var buildingInfo in m_gbi )
        {
            m_mapGBI.Add( buildingInfo.m_buildingTypeName, buildingInfo );
        }
    }

    /// <summary>
    /// 绑定建筑信息
    /// </summary>
    public void BindingBuildingInfo( KBuilding _building )
    {
        KDBBuilding dbBuilding = _building.m_dbBuilding;

        // The template's m_buildingName must match some entry's m_buildingTypeName, or the indexer
        // throws KeyNotFoundException.
        KGuiBuildingInfo bi = m_mapGBI[dbBuilding.m_dbBuildingTpl.m_buildingName];

        // 名称
        m_buildingName.text = KLocalizeManager.GetLocalizeText( bi.m_buildingName );
        // 建筑图标
        m_buildingIcon.spriteName = bi.m_buildingIconName;
        // 建筑描述
        m_buildingDesc.text = KLocalizeManager.GetLocalizeText( bi.m_buildingDesc );

        // 总等级
        m_totalGrade.text = dbBuilding.m_dbBuildingTpl.m_totalLevels.ToString();
        // 当前等级
        m_curGrade.text = dbBuilding.m_curLevelIdx.ToString();

        // Kept so that Update can poll this building's state while its timer runs.
        m_building = _building;

        // The idle case fills every progress widget at once and clears the timer, so Update does
        // nothing more. The busy cases set only the status text and the timer, and Update fills
        // the remaining time and slider from the next frame.
        switch ( _building.m_dbBuilding.m_eState )
        {
        case KDBBuilding.EState.eIdle:
            m_taskStatus.text = KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Idle );
            m_remainingTime.text = "00:00:00";
            m_slider.sliderValue = 0.0f;
            m_timer = null;
            break;
        case KDBBuilding.EState.eProducingOre:
            m_taskStatus.text = KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Producing ) 
                              + KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eID_Ore );
            m_timer = _building.m_dbBuilding.m_produceOreTimer;
            break;
        case KDBBuilding.EState.eProducingPower:
            m_taskStatus.text = KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Producing )
                              + KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eID_Power );
            m_timer = _building.m_dbBuilding.m_producePowerTimer;
            break;
        case KDBBuilding.EState.eProducingAmmo:
            m_taskStatus.text = KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Producing )
                              + _building.m_dbBuilding.m_curDBAmmo.GetLocalizeText();
            m_timer = _building.m_dbBuilding.m_produceAmmoTimer;
            break;
        case KDBBuilding.EState.eResearching:
            // The tech's localization key is built by prefixing "eTech_" to its tech name.
            m_taskStatus.text = KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Researching )
                              + KLocalizeManager.GetLocalizeText( "eTech_" + _building.m_dbBuilding.m_curDBTech.m_techName );
            m_timer = _building.m_dbBuilding.m_researchTimer;
            break;
        case KDBBuilding.EState.eUnderConstruction:
            m_taskStatus.text = KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_UnderConstruction ) + "......";
            m_timer = _building.m_dbBuilding.m_constructionTimer;
            break;
        case KDBBuilding.EState.eUpGrading:
            m_taskStatus.text = KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Upgrading ) + "......";
            m_timer = _building.m_dbBuilding.m_upgradeTimer;
            break;
        }
    }

    void Update()
    {
        // A null timer means the building was idle when bound or has finished since, so nothing is
        // refreshed.
        if ( m_timer != null )
        {
            // The level label is set only in BindingBuildingInfo and here, so it is re-read when
            // the task ends.
            if ( m_building.m_dbBuilding.m_eState == KDBBuilding.EState.eIdle )
            {
                m_curGrade.text = m_building.m_dbBuilding.m_curLevelIdx.ToString();
                m_taskStatus.text = KLocalizeManager.GetLocalizeText( KLocalizeManager.EMsgID.eDesc_Idle );
                m_remainingTime.text = "00:00:00";
                m_slider.sliderValue = 0.0f;
                m_timer = null;
            }
            else
            {
                // The cast truncates, so a remaining time of 65.7 is passed to FormatSeconds as
                // 65.
                m_remainingTime.text = KAuxLib.FormatSeconds( (int)m_timer.GetRemainingTime(), false );
                // The timer's rate is passed directly as the slider value.
                m_slider.sliderValue = m_timer.GetRate();
            }
        }
    }
}
