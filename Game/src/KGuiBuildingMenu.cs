/*
 * Lays out a radial menu of buttons around the selected building and animates them outward from
 * the centre. SetBuilding resets the menu, makes the building the follow target, enables the
 * buttons that fit its type, collects them in m_transList in a fixed order, and switches to
 * eUpdate. While in eUpdate, Update moves each button from the centre toward its place on a
 * circle, scaled by the update timer's rate. When the timer fires, Update snaps the buttons into
 * place and moves to eShow. Reset returns to eHide, emptying the list and hiding and centring
 * every button.
 */
using System.Collections.Generic;
using UnityEngine;
using GameClient;

/// <summary>
/// 建筑菜单UI
/// </summary>
public class KGuiBuildingMenu : KGui3DFollowTarget
{
    /// <summary>
    /// eHide means no menu, eUpdate means the buttons are expanding, and eShow means they sit at
    /// their final positions.
    /// </summary>
    public enum EState
    {
        eHide,
        eUpdate,
        eShow,
    }

    // 按钮
    public Transform m_btnInfoTrans;
    public Transform m_btnUpgradeTrans;
    public Transform m_btnResearchTrans;
    public Transform m_btnProductTrans;
    /// <summary>
    /// SetBuilding never enables this button, but Reset still hides and centres it like the others.
    /// </summary>
    public Transform m_btnDestroyTrans;

    // 建筑
    public KBuilding m_building = null;

    // 按钮列表
    private List<Transform> m_transList = new List<Transform>();

    // 状态
    public EState m_eState;

    // 更新定时器
    private KTimer m_updateTimer = new KTimer( 0.1f );

    // 半径
    private float m_radius = 120.0f;

    /// <summary>
    /// 设置建筑
    /// </summary>
    public void SetBuilding( KBuilding _building )
    {
        // Empties the previous building's button list, so buttons do not pile up when the
        // selection moves from one building to another.
        Reset();

        m_building = _building;
        m_followTargetTrans = m_building.m_selfTrans;

        // A building type with no case here leaves the list empty. 360 / 0 then gives infinity,
        // but both layout loops run zero times.
        switch ( _building.m_eBuildingType )
        {
        case KBuilding.EBuildingType.eCoreType:
            {
                m_btnInfoTrans.gameObject.SetActive( true );
                m_transList.Add( m_btnInfoTrans );
                m_btnUpgradeTrans.gameObject.SetActive( true );
				m_transList.Add( m_btnUpgradeTrans );
            }
            break;
        case KBuilding.EBuildingType.eResourceType:
            {
                m_btnInfoTrans.gameObject.SetActive( true );
                m_transList.Add( m_btnInfoTrans );
                m_btnUpgradeTrans.gameObject.SetActive( true );
				m_transList.Add( m_btnUpgradeTrans );
                m_btnProductTrans.gameObject.SetActive( true );
				m_transList.Add( m_btnProductTrans );
            }
            break;
        case KBuilding.EBuildingType.eResearchType:
            {
                m_btnInfoTrans.gameObject.SetActive( true );
                m_transList.Add( m_btnInfoTrans );
                m_btnResearchTrans.gameObject.SetActive( true );
				m_transList.Add( m_btnResearchTrans );
            }
            break;
        case KBuilding.EBuildingType.eProductionType:
            {
                m_btnInfoTrans.gameObject.SetActive( true );
                m_transList.Add( m_btnInfoTrans );
                m_btnUpgradeTrans.gameObject.SetActive( true );
				m_transList.Add( m_btnUpgradeTrans );
                m_btnProductTrans.gameObject.SetActive( true );
				m_transList.Add( m_btnProductTrans );
            }
            break;
        }

        m_eState = EState.eUpdate;
    }

    void Update()
    {
        switch ( m_eState )
        {
        case EState.eHide:
            break;
        case EState.eUpdate:
            {
                if ( m_updateTimer.Update() )
                {
                    // Buttons are spaced evenly and placed clockwise, starting at the top. With 3
                    // buttons the step is 120°, so button 0 sits at (0, 120) and button 1 at
                    // (103.9, -60).
                    float angle = 360.0f / m_transList.Count;
                    for ( int i = 0; i != m_transList.Count; ++i )
                    {
                        Vector3 finalPos = Vector3.zero;
                        finalPos.x = m_radius * Mathf.Sin( angle * i * Mathf.PI / 180 );
                        finalPos.y = m_radius * Mathf.Cos( angle * i * Mathf.PI / 180 );
                        m_transList[i].localPosition = finalPos; 
                    }

                    m_eState = EState.eShow;
                }
                else
                {
                    // Same circle positions as above, each scaled from the centre by the timer's
                    // rate.
                    float angle = 360.0f / m_transList.Count;
                    for ( int i = 0; i != m_transList.Count; ++i )
                    {
                        Vector3 finalPos = Vector3.zero;
                        finalPos.x = m_radius * Mathf.Sin( angle * i * Mathf.PI / 180 );
                        finalPos.y = m_radius * Mathf.Cos( angle * i * Mathf.PI / 180 );

                        Vector3 curPos = Vector3.Lerp( Vector3.zero, finalPos, m_updateTimer.GetRate() );
                        m_transList[i].localPosition = curPos;
                    }
                }
            }
            break;
        case EState.eShow:
            break;
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // If the menu is already hidden, the buttons and list are left as they are.
        if ( m_eState == EState.eHide )
        {
            return;
        }

        m_followTargetTrans = null;
        m_building = null;
        m_transList.Clear();

        m_eState = EState.eHide;
        m_updateTimer.Reset();

        m_btnInfoTrans.gameObject.SetActive( false );
        m_btnInfoTrans.localPosition = Vector3.zero;
        m_btnUpgradeTrans.gameObject.SetActive( false );
		m_btnUpgradeTrans.localPosition = Vector3.zero;
        m_btnResearchTrans.gameObject.SetActive( false );
		m_btnResearchTrans.localPosition = Vector3.zero;
        m_btnProductTrans.gameObject.SetActive( false );
		m_btnProductTrans.localPosition = Vector3.zero;
        m_btnDestroyTrans.gameObject.SetActive( false );
		m_btnDestroyTrans.localPosition = Vector3.zero;
    }
}
