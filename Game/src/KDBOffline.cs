/*
 * Serializable rows of ammo, technology and rank values, held in arrays on a MonoBehaviour so
 * Unity can store them with the scene or prefab and show them in the inspector.
 */
using UnityEngine;
using System;

/// <summary>
/// [System.Serializable] lets Unity serialize these plain classes as elements of the arrays on
/// KDBOffline.
/// </summary>
[System.Serializable]
public class KDBAmmoOffline
{
	public string m_ammoID;
	public string m_ammoTypeID;
	public string m_ammoName;
	public int m_damage;
}

[System.Serializable]
public class KDBTechOffline
{
	public string m_techID;
	public string m_techName;
	public int m_requireLevel;
	public float m_bonusArmor;
	public float m_bonusSpeed;
	public float m_bonusReloadSpeed;
	public float m_bonusHitRate;
	public float m_bonusDetectRange;
	public int m_mountLaserSightCpt;
	public int m_mountLaserInterceptor;
	public int m_mountPlasmaStealthCpt;
}

[System.Serializable]
public class KDBRankOffline
{
	public string m_rankID;
	public int m_rankLevel;
	public string m_rankName;
	public float m_bonusHitRate;
	public float m_bonusReloadSpeed;
	public float m_bonusDetectRange;
	public float m_bonusRepairSpd;
}

public class KDBOffline : MonoBehaviour
{
	public KDBAmmoOffline[] m_dbAmmoList;
	public KDBTechOffline[] m_dbTechList;
	public KDBRankOffline[] m_dbRankList;
	
	
	void Start ()
	{
		
	}
	
	
}
