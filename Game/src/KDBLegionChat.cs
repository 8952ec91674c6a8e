//军团频道
public class KDBLegionChat
{
}
