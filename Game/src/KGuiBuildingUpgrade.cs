/*
 * Plain data row of three building strings; [Serializable] lets Unity save its public fields when
 * it is used as a component field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class KGuiBuildingUpgrade
{
    public String m_buildingTypeName;
    public String m_buildingName;
    public String m_buildingIconName;
}
