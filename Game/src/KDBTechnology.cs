using UnityEngine;


/// <summary>
///  t_technology表
/// </summary>
public class KDBTechnology {

    /// 研究状态
    public enum EResearchState {
        /// <summary>
        /// Only eAlreadyResearch makes a technology count as owned in KDBUnit.HasEquipment.
        /// </summary>
        eUnResearch = 0,	/// 未研究
        eResearching,		/// 研究中
        eAlreadyResearch,	/// 已研究
        eDone = eAlreadyResearch,
    }

    // 以下属性是从数据库表中读出来的,表示静态属性
    public string m_techID;							/// 科技ID
    public string m_techTypeID;						/// 科技类型ID
    public string m_techName;						/// 科技名称
    public EResearchState m_eResearchState;		/// 是否研究

    /// 装备研究的科技
    public int m_requireLevel;		/// 需要的官衔等级
    public int m_costOre;			/// 消耗的矿石
    public int m_costPower;			/// 消耗的能源
    public int m_costTime;			/// 消耗的研究时间

    /// 增加某一属性时对基本属性的影响, 如果没有除此之外,相应属性改变为0
    public float m_bonusArmor;          /// 对装甲保护的影响
    public float m_bonusSpeed;          /// 对速度的影响
    public float m_bonusReloadSpeed;    /// 对技能的影响
    public float m_bonusHitRate;        /// 对命中率的影响
    public float m_bonusDetectRange;    /// 对侦查范围的影响
    /// <summary>
    /// Mount fields count only when they equal exactly 1; any other value leaves the flag bit
    /// clear.
    /// </summary>
    public int m_mountLaserSightCpt;	/// 是否为激光瞄准组件
    public int m_mountLaserInterceptor;	/// 是否为激光拦截
    public int m_mountPlasmaStealthCpt;	/// 是否为等离子隐身仪

    // 以下属性是科技的动态属性
    public string[] m_applicableUnitList;	// 科技的应用单位Id

	/// 该科技能不能装备该单位
	public bool CanMatchUnit(string _unitID)
	{
		// Exact, case-sensitive match on the unit ID; throws if the list was never assigned.
		for (int i=0; i != m_applicableUnitList.Length; ++i)
		{
			if (m_applicableUnitList[i] == _unitID) {
				return true;
			}
		}
		return false;
	}
}
