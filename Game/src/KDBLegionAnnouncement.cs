//公会公告
public class KDBLegionAnnouncement
{
}
