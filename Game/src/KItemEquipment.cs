/// <summary>
/// Unit equipment. EComponentType values are the bit indices of KDBUnit.m_mountFlag
/// (1 << value matches KDBUnit.EMountFlag 1, 2, 4).
/// </summary>
public class KItemEquipment
{
    public enum EComponentType
    {
        eLaserSightCpt = 0,
        eLaserInterceptorCpt = 1,
        eStealthCpt = 2,
    }
}
