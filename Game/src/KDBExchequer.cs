/*
 * Treasury of a player or guild: gold, ore, tactical card count and ammo keyed by string.
 */
using System.Collections.Generic;


//国库（玩家或公会）
public class KDBExchequer
{
	public int m_gold;
	public int m_ore;
	public int m_tacticalCardNum;
    public Dictionary<string, KDBAmmo> m_mapAmmo = new Dictionary<string, KDBAmmo>();
}
