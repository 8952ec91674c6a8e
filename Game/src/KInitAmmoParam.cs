using UnityEngine;

[System.Serializable]
public class KInitAmmoParam {
    public string                   m_ammoName; // The internal name of the ammunition

    /// <summary>
    /// Defaults to true, so an item added in the inspector counts as backed by the database unless
    /// cleared.
    /// </summary>
    public bool                     m_hasDBAmmo = true;

    public int                      m_minLoad;  // The minimal load of this weapon

    public int                      m_damage;   // The Damage of this weapon
    public float                    m_reloadTime; // The period of the fire of this weapon , unit is  second
    public float                    m_scatterCoef;            // The coefficient of scatter of bullet
    public float                    m_targetSkyUnitScatterRatio;

    /// <summary>
    /// Defaults to eTargetAll, so an unset item may fire at any target type.
    /// </summary>
    public ETargetType 
                                    m_eTargetType = ETargetType.eTargetAll;  // The target type for the air unit,such as all,land,sky,submarine.
}
