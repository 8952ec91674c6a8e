//公会任务
public class KDBLegionTask
{
}
