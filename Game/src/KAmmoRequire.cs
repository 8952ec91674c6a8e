/*
 * Pairs an ammo name with the rank level needed to use it.
 */
using UnityEngine;


/// <summary>
/// 弹药需求
/// </summary>
[System.Serializable]
public class KAmmoRequire {
    public string m_ammoName;
    public int m_requireRankLevel;
}
