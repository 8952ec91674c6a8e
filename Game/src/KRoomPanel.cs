/*
 * Room list row that shows a room's name and stores its guid as a parameter, plus a serializable
 * group of map items with an index.
 */
using UnityEngine;

public class KGuiRoomItem : MonoBehaviour
{
    public UILabel m_hostNameLabel;
    public KGuiString m_param;

    public KDBRoom m_dbRoom;

	public UILabel m_mapLabel;
	public UILabel m_gameModeLabel;

    public void ShowRoomItem(KDBRoom _dbRoom)
    {
        m_dbRoom = _dbRoom;
        m_hostNameLabel.text = _dbRoom.m_name;
        m_param.m_param1 = _dbRoom.m_guid;
    }
}

[System.Serializable]
public class KMapItemGrp
{
    public KGuiMapItem[] m_guiMapItemList;
    public int m_finishIdx = -1;
}
