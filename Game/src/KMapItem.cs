/*
 * Serializable record pairing a map's name and ID with its texture.
 */
using UnityEngine;
using System;
[Serializable]//地图数据结构
public class KMapItem
{
    public string m_mapName;
    public string m_mapID;
    public Texture m_mapTex;
}
