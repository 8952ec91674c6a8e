/*
 * Describes one unit type and the player's setup of it: stats, lock state, its ammo list and
 * twelve technology slots. Putting technology on or taking it off writes a slot and then
 * recomputes the component bonuses and mount bit flags from all slots. UpdateFinalParameter runs
 * that recomputation and adds the rank's bonuses on top to give the totals. Equipment lookups go
 * through the user data held by KGameManager.
 */
using UnityEngine;
using System.Collections.Generic;

// t_unit表
[System.Serializable]
public class KDBUnit {
	
	public enum ELockType
	{
		eLock = 0,			// 无法解锁
		eUnlockForever,	 	// 解锁，购买后永久使用
		eUnlockByTime,		// 解锁，购买后在一定时间内使用
		/// <summary>
		/// OSS and eNone are aliases of eLock, so all three have value 0.
		/// </summary>
		OSS = eLock,
		eNone = eLock,
	}

    public ELockType m_eLockType;
    public int m_requireRankLevel;	// 解锁所需要的官衔等级
    public int m_costGold;			// 购买永久使用者,消耗的钻石
    public int m_costPermanent;		// 购买时限使用,消耗的钻石
    public string m_unitName;		// 单位名称
    public string m_unitID;			// 单位ID
    public int m_factorySlot;		// 占用的单位活动量数量
    public GameObject m_prefab;		// 单位预制
    public int m_price;				// 价格
    public float m_producePeroid;	// 生产时间
    public int m_health;			// 耐久度
    public float m_speed;			// 速度
    public int m_detectRange;		// 侦查范围
    public int m_repairSpeed;		// 维修速度
    public float m_cptBonusArmor;			// 对装甲保护的影响
    public float m_cptBonusSpeed;			// 对速度的影响
    public float m_cptBonusReloadSpeed;		// 对技能的影响
    public float m_cptBonusHitRate;			// 对命中率的影响
    public float m_cptBonusDetectRange;		// 对侦查范围的影响
    public int m_mountFlag;					// 激活的挂载标记
    public KTimer m_unlockTimer = new KTimer(0.0f);	// 时限使用倒计时

    //每个单位有一个弹药列表
    public List<KDBUnitAmmo> m_unitAmmoList = new List<KDBUnitAmmo>();

    /// 单位拥有的槽,池子里存储的是装备的科技，如果没有装备，就是null
    public KDBTechnology[] m_slots = new KDBTechnology[12];
    public int[] m_paySlot = new int[6];
    public float m_totalBonusArmor; 		/// 总的装甲研究点累加
    public float m_totalBonusSpeed;			/// 总的速度研究点累加
    public float m_totalBonusReloadSpeed;	/// 总的技能研究点累加
    public float m_totalBonusHitRate;		/// 总的命中研究点累加
    public float m_totalBonusDetectRange;	/// 总的侦查研究点累加
    public float m_totalRepairSpeed;		/// 维修速度
    public string m_unitDesc;				/// 单位的文字简介
    public float m_armorStarLevel; 	    	/// 装甲星级	
    public float m_speedStarLevel; 	    	/// 速度星级	
    public float m_antiArmorStarLevel; 		/// 反装甲星级	
    public float m_antiAirStarLevel; 		/// 反航空器星级	
    public float m_fireRangeStarLevel; 		/// 火力星级
    public string m_originCountry;			/// 单位的生产地
    
    #region 工具函数
    /// <summary>
    /// Returns true as soon as an entry has no linked KDBAmmo or has stock above zero. It returns
    /// false when every linked ammo is at zero or below, and also for an empty list.
    /// </summary>
    public bool HasEnoughAmmo()
    {
        for(int i=0;i!=m_unitAmmoList.Count;++i)
        {
            if(m_unitAmmoList[i].m_dbAmmo == null)
            {
                return true;
            }

            if (m_unitAmmoList[i].m_dbAmmo.m_quantity.EncryptVar > 0)
            {
                return true;
            }
        }
        return false;
    }
	
	/// 是否拥有该装备
	public bool HasEquipment(string _equipName)
	{
        // Reports whether the user's technology of that name is researched; eDone is the same
        // value as eAlreadyResearch.
        KDBTechnology tech = KGameManager.Get().m_dbUserInfo.GetTechnology(_equipName);
        if (tech.m_eResearchState == KDBTechnology.EResearchState.eAlreadyResearch) {
            return true;
        }

        return false;
	}
	
	 /// 获取装备對象的 PutOnSlotID
	public int GetPutOnSlotID(string _equipName)
	{
        // Returns the first slot whose technology name matches, or -1 when none does. Empty slots
        // are skipped.
        for (int i = 0; i != m_slots.Length; ++i) {
            KDBTechnology dbTech = m_slots[i];
            if (dbTech == null) {
                continue;
            }
            if (dbTech.m_techName == _equipName) {
                return i;
            }
        }

        return -1;
	}
	
	//时限卡使用的单位需要这个装备上布局变量（槽）,如果使用赦免卡,则调用下面接口就可修改
	public void PutOnEquipment(string _equipName, int _slotID)
	{
        // _slotID must be within 0 to 11, the slot array's range. The slot is overwritten whatever
        // it held, and the sums are rebuilt at once. The same technology in two slots counts its
        // bonuses twice.
        m_slots[_slotID] = KGameManager.Get().m_dbUserInfo.GetTechnology(_equipName);
        UpdateEquipmentParameter();
	}
	
	public void TakeOffEquipment(string _equipName, int _slotID)
	{
        m_slots[_slotID] = null;
        UpdateEquipmentParameter();
	}
	
	public void UpdateEquipmentParameter()
	{
        // Everything is zeroed first so that the sums come from the current slots alone and no
        // removed item's bonus lingers.
        m_cptBonusArmor = 0;
        m_cptBonusSpeed = 0;
        m_cptBonusReloadSpeed = 0;
        m_cptBonusHitRate = 0;
        m_cptBonusDetectRange = 0;
        m_mountFlag = 0;

        KDBUserInfo dbUser = KGameManager.Get().m_dbUserInfo;
		
        for (int i = 0; i != m_slots.Length; ++i) {
            KDBTechnology dbTech = m_slots[i];
            if (dbTech == null) {
                continue;
            }

            m_cptBonusArmor += dbTech.m_bonusArmor;
            m_cptBonusSpeed += dbTech.m_bonusSpeed;
            m_cptBonusReloadSpeed += dbTech.m_bonusReloadSpeed;
            m_cptBonusHitRate += dbTech.m_bonusHitRate;
            m_cptBonusDetectRange += dbTech.m_bonusDetectRange;

            // Only a value of exactly 1 sets a flag. For example, a laser sight and a stealth
            // device in two slots give 1 | 4 = 5.
            if (dbTech.m_mountLaserSightCpt == 1) {
                m_mountFlag |= (int)EMountFlag.eMountLaserSightCpt;
            }
            if (dbTech.m_mountLaserInterceptor == 1) {
                m_mountFlag |= (int)EMountFlag.eMoustLaserInterceptorCpt;
            }
            if (dbTech.m_mountPlasmaStealthCpt == 1) {
                m_mountFlag |= (int)EMountFlag.eMountPlasmaStealthCpt;
            }
        }
	}
	
    /// <summary>
    /// Each value is a single bit, so several can be combined in m_mountFlag.
    /// </summary>
    public enum EMountFlag {
        eMountLaserSightCpt = (1 << 0),	/// 激光瞄准仪标志
        eMoustLaserInterceptorCpt = (1 << 1),	/// 激光拦截器标志
        eMountPlasmaStealthCpt = (1 << 2),		/// 等离子隐身仪标志
    }

    // Bit indices of the EMountFlag values.
    public enum EMount { eLaserSight = 0, eLaserInterceptor = 1, ePlasmaStealth = 2 }
	
	/// <summary>
	/// _rank must not be null. Armor and speed come from equipment alone. Reload, hit rate and
	/// detect range add the rank's bonus, and repair speed is the rank's value alone. For example,
	/// 0.1 hit rate from slots plus 0.05 from the rank gives 0.15.
	/// </summary>
	public void UpdateFinalParameter(KDBRank _rank)
	{
        UpdateEquipmentParameter();

		m_totalBonusArmor = m_cptBonusArmor;
		m_totalBonusSpeed = m_cptBonusSpeed;
		m_totalBonusReloadSpeed = m_cptBonusReloadSpeed + _rank.m_bonusReloadSpeed;
		m_totalBonusHitRate = m_cptBonusHitRate + _rank.m_bonusHitRate;
		m_totalBonusDetectRange = m_cptBonusDetectRange + _rank.m_bonusDetectRange;	

        m_totalRepairSpeed = _rank.m_bonusRepairSpd;
	}
	
	// 取得弹药类
	public KDBUnitAmmo GetUnitAmmo(string _ammoName)
	{
		// Returns the first entry whose own name matches, or null when none does. The match is on
		// the KDBUnitAmmo name, not on the linked KDBAmmo's name.
		for (int i=0; i!=m_unitAmmoList.Count; ++i )
		{
			KDBUnitAmmo unitAmmo = m_unitAmmoList[i];
			if (unitAmmo.m_ammoName == _ammoName) {
				return unitAmmo;
			}
			
		}
		
		return null;
	}
    #endregion
}
