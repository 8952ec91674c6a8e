using UnityEngine;

/// <summary>
///  Hint: 战术卡
/// </summary>
public class KDBTacticalCard : MonoBehaviour{

	/// <summary>
	/// Values are explicit and not in declaration order: the speed card is 2 and the accuracy card
	/// is 3, so cast by number, not by position.
	/// </summary>
	public enum ECardType
	{
		eTacticalCardFrag = 0,  // 战术卡碎片
		
		//2D战术卡
		eReloadingCard	= 1,	//装卸战术卡
		eAccuracyCard	= 3,	//精度战术卡
		eSpeedCard		= 2,	//速度战术卡
		eDetectCard		= 4,	//侦察战术卡
		eRepairCard 	= 5,	//全面维修战术卡
		eStealthCard	= 6,	//隐身战术卡
		eInterceptCard	= 7,	//激光拦截战术卡
		
		//3D战术卡
		eCriticalStrikeCard = 8,  //暴击战术卡
		eTelesportCard		= 9,  //瞬移战术卡
		eArtillerySupportCard = 10, //亚空间轰炸战术卡
	}
	//战术卡的实例

	public  ECardType	m_eCardType;		//卡的类型
	/// <summary>
	/// Together with m_coef, this describes one card instance; m_amount and m_selCnt count cards
	/// separately from these effect values.
	/// </summary>
	public  float 		m_validity;			//卡的持续时间
	public	float 		m_coef;				//增幅比例
	public  int			m_amount;			//卡的数量
	public  int			m_cardLevel = 1;	//卡的等级
	public  int			m_selCnt;			//本次购买战术卡的张数
}
