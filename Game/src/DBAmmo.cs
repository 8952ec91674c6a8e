/*
 * Holds ammo data in two parts. KDBAmmo keeps one ammo type's stats, production costs and an
 * encrypted stock count. KDBUnitAmmo ties a unit's weapon entry to a KDBAmmo and adds its firing
 * parameters. AddConsume keeps the session tally and the stock in step.
 */
using UnityEngine;
using System;

/// <summary>
/// 弹药类
/// </summary>
public class KDBAmmo {
	
    public string m_ammoID = null;
    public string m_ammoTypeID = null;
    public string m_ammoName = null;

    public int m_damage;		// 伤害
    public float m_velSpd;		// 速度
    public float m_rotSpd;		// 自转

    public int m_costOre;		// 消耗矿石
    public int m_costPower;		// 消耗能量
    public int m_costTime;		// 消耗时间(秒)
	
    public bool m_enable;		// 是否可用
	
	public KEncryptInt m_quantity;		// 弹药存量
	
	public int m_consume = 0;			// 本次消耗数量
	
	public int m_productRatio = 0;	// 产量比例
	
	/// <summary>
	/// Adds the amount to the session tally and takes the same amount from the encrypted stock, so
	/// the two change together.
	/// </summary>
	public void AddConsume(int _consume)
	{
		m_consume += _consume;
		m_quantity.EncryptVar -= _consume;
	}
	
	public string GetLocalizeText()
	{		
		string str = m_ammoName;
		// Both '-' and '.' become '_' before the prefix is added, e.g. name "AP-1.5" looks up key
		// "eAmmo_AP_1_5".
		str = str.Replace('-','_');
		str = str.Replace('.','_');
		return KLocalizeManager.GetLocalizeText("eAmmo_"+str);
	}
}

/// <summary>
///  combat模块的DBAmmo类, t_ammo表
/// </summary>
public class KDBUnitAmmo{

	public  KDBAmmo 	m_dbAmmo;                 //当前的弹药指针
	public	ETargetType	m_eTargetType = ETargetType.eTargetAll;            //作用个体的种类。陆地或者空中。
	public  int 	    m_minLoad;                //一次性发射的最少数量
	public  string 	    m_ammoName = null;        //弹药的名称
	public  float		m_reloadTime;             //装填的时间
    public  int         m_damage;                 //伤害数量

    public float        m_scatterCoef;              //发散系数
    public float        m_targetSkyUnitScatterRatio; //因为目标飞行器引起的散从指数倍增加
}
