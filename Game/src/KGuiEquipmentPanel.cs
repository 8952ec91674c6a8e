/*
 * Holds the equipment entries and indexes them by m_equipName so other GUI code can look them up
 * by technology name.
 */
using UnityEngine;
using System.Collections.Generic;

public class KGuiEquipmentPanel : MonoBehaviour
{
    public KGuiDynamicPanel m_guiDynPanel;
    public KGuiEquipment[] m_guiEquipments;
    public KGuiUnitBonus m_guiUnitBonus;
    public Dictionary<string, KGuiEquipment> m_mapGuiEquipment = new Dictionary<string, KGuiEquipment>();

	public void InitPanel()
	{
		m_guiDynPanel.InitDynamicPanel();
		
		// initialize equipment map
        for (int i = 0; i != m_guiEquipments.Length; ++i)
        {
            // Dictionary.Add throws on a repeated name, so names must be unique and InitPanel must
            // run once, since the map is never cleared.
            m_mapGuiEquipment.Add(m_guiEquipments[i].m_equipName, m_guiEquipments[i]);
        }
	}

	public Dictionary<string, KGuiEquipment> GetMapGuiEquipment()
	{
		return m_mapGuiEquipment;
	}
	
	public KGuiEquipment GetGuiEquipment(string _equipName)
	{
		return m_mapGuiEquipment[_equipName];
	}
}
