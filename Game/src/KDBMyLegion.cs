/*
 * Data for the legion the player belongs to: summary numbers, controlled regions, treasury,
 * members, lists for announcements, tasks and chat, and recruitment info. Update advances each
 * controlled region's production timer.
 */
using System.Collections.Generic;

//自己加入的军团中的信息
public class KDBMyLegion
{	
	public int m_id;
	public string m_name;
	public int m_level = 1;
	public int m_scale = 1;     //默认1个成员
	public int m_reputation;
	public int m_regionCnt = 0; //支配据点个数
	public int m_militaryPower = 1;//军事实力默认值为1
	public int m_score;     //军团评分
	public int m_victory;   //胜利场次
	public int m_failure;   //失败场次


    public int m_maxRecruitNum = 300;//手动招募最多申请配额
	public Dictionary<string, KDBRegion> m_mapRegionList = new Dictionary<string, KDBRegion>();    //军团支配的据点
    public KDBExchequer m_dbExchequer = new KDBExchequer();                                        //军团国库
    public List<KDBLegionMember> m_memberList = new List<KDBLegionMember>();                       //军团成员
    public List<KDBLegionAnnouncement> m_announcementList = new List<KDBLegionAnnouncement>();     //军团公告
    public List<KDBLegionTask> m_taskList = new List<KDBLegionTask>();                             //军团任务
    public List<KDBLegionChat> m_personChatList = new List<KDBLegionChat>(); //军团私聊
    public List<KDBLegionChat> m_worldChatList = new List<KDBLegionChat>(); //军团公聊
	public KDBLegionMember m_commander;   //军团长
	public KDBLegionMember m_myself;      //玩家在该军团的信息
	public KDBLegionRecruitNotify m_dbRecruitNotify;//军团招募通知信息
	

	//军团支配的各据点更新
	public void Update()
	{
		// Each call advances every region's m_produceTime with UpdateClamp. Every region needs
		// that timer assigned, since KDBRegion leaves it null, and the map must not change during
		// the loop.
		foreach(KeyValuePair<string, KDBRegion> pair in m_mapRegionList)
		{
			KDBRegion dbRegion = pair.Value;
			dbRegion.m_produceTime.UpdateClamp();
		}
	}
}
