/*
 * Inspector-edited data component for one unit: costs, required rank, identity, factory slot,
 * type, prefab, production and combat stats, star ratings and a list of serializable ammo
 * parameters. It defines no behaviour; other code reads the public fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class KInitUnitParam : MonoBehaviour {

    /// <summary>
    /// eUnsortUnit has value 0, so a fresh component holds it until it is set in the inspector.
    /// </summary>
    public enum EUnitType { eUnsortUnit = 0, eAssultUnit, eArtilleryUnit, eAircraftUnit };

    public int              m_costGold;
    public int              m_costPermanent;
    public int              m_requireRankLevel;
     public string             m_unitID;
     public string             m_unitName;
    public int              m_factorySlot;
     public EUnitType          m_eUnitType;
    public GameObject       m_prefab;
    public int              m_price;
    public float            m_producePeroid;
    public int              m_health;
    public float            m_speed;
    public int              m_detectRange;
    public int              m_repairSpeed;
    public string           m_unitDesc;
    public float            m_armorStarLevel;
    public float            m_speedStarLevel;
    public float            m_antiArmorStarLevel;
    public float            m_antiAirStarLevel;
    public float            m_fireRangeStarLevel;
     public string             m_originCountry;
    public List<KInitAmmoParam> m_ammoList;
}
