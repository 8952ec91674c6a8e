/*
 * Describes building templates from table data: KDBBuildingTemplate keys its KDBLevel rows by
 * level index in m_mapLevel, and each KDBLevel points to the next by m_nextLevelID. The
 * constructor leaves the map empty, so it has to be filled before GetStartLevel is called.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 资源（建筑物）模板数据，服务器是个参考值
/// </summary>
public class KDBLevel {

    public int m_levelID;
    public int m_nextLevelID;
    public int m_levelIdx;
    public int m_efficiency;
    public int m_costOre;
    public int m_costPower;
    public int m_costTime;
    public int m_productTime; // 产时
}


/// <summary>
///资源（建筑物）数据
/// </summary>
public class KDBBuildingTemplate {

    public enum EBuildingType {
        eCoreType = 0,           /// 核心类型
        eResourceType,           /// 资源类型
        eResearchType,           /// 研究类型
        eProductionType          /// 生产类型
    }

    public string m_buildingTemplateID;         /// 建筑物模板ID
    public EBuildingType m_eBuildingType;       /// 建筑物的类型
    public string m_buildingName;             /// 模板名称
    public int m_startLevelIdx;                 /// 启始等级计数
    public int m_totalLevels;					/// 总等级数量

    // 建筑的某一个等级，在服务器中表现为t_buildlevel的一行数据
	public Dictionary<int, KDBLevel> m_mapLevel;	/// <等级计数键,等级对象值>
	
	public KDBBuildingTemplate(){
		m_mapLevel = new Dictionary<int, KDBLevel>();
	}
	
	public KDBLevel GetStartLevel(){
		// Throws KeyNotFoundException when m_startLevelIdx has no entry in the map.
		return m_mapLevel[m_startLevelIdx];
	}
}
