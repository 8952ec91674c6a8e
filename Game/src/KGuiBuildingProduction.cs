using System;
using UnityEngine;
using GameClient;

/// <summary>
/// 建筑生产相关建筑信息
/// </summary>
[Serializable]
public class KGuiBuildingProduction
{
    // 类型名
    [HideInInspector]
    public string       m_buildingTypeName;

    // 建筑名称
    public string       m_buildingName;

    // 生产GO
    public GameObject   m_productionGO;
};
