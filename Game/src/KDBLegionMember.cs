/// <summary>
/// Plain record for one legion member: their post, identity strings, score and battle counts.
/// </summary>
public class KDBLegionMember
{
	public enum EIdentity
	{
		eMilitaryPost_Soldier,      //普通成员
		eMilitaryPost_Staff,        //参谋 
		eMilitaryPost_Commander,    //军团长
		/// <summary>
		/// Has the same value as eMilitaryPost_Soldier, so a default m_eIdentity and a member with
		/// no legion compare equal.
		/// </summary>
		eIdentity_NoLegion = eMilitaryPost_Soldier,
	}
	public EIdentity m_eIdentity;      //军职
	
	public string m_name;
	public string m_guid;
	public string m_rank;
	public int m_headIcon;
	public int m_denote;
	public int m_score;
	public int m_victory;
	public int m_failure;
	public int m_joinBonus;   //入驻奖励
	public string m_joinDate;  //入驻日期
	public int m_medal;
}
