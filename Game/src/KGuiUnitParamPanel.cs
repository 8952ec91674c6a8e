/*
 * Shows a unit's total bonuses as percentages and, for armor, speed, detection and repair, the
 * value after applying them; three mount labels show whether each mount is installed.
 */
using UnityEngine;

public class KGuiUnitParamPanel : MonoBehaviour
{

    public UILabel m_labelArmorRate;
    public UILabel m_labelArmorValue;

    public UILabel m_labelSpeedRate;
    public UILabel m_labelSpeedValue;

    public UILabel m_labelReloadRate;

    public UILabel m_labelHitRate;

    public UILabel m_labelDetectRate;
    public UILabel m_labelDetectValue;

    public UILabel m_labelRepairRate;
    public UILabel m_labelRepairValue;

    public UILabel m_labelLaserSightCpt;
    public UILabel m_labelLaserInterceptorCpt;
    public UILabel m_labelPlasmaStealthCpt;


    public void ShowUnitParam(KDBUnit _dbUnit)
    {
        m_labelArmorRate.text = "+" + _dbUnit.m_totalBonusArmor.ToString() + "%";
        // The shown value is base times (1 + bonus / 100) with one decimal: health 200 with a
        // bonus of 15 gives 200 * 1.15, shown as 230.0. Armor takes the unit's health as its base.
        m_labelArmorValue.text = (_dbUnit.m_health * (1 + (_dbUnit.m_totalBonusArmor * 0.01f))).ToString("f1");

        m_labelSpeedRate.text = "+" + _dbUnit.m_totalBonusSpeed.ToString() + "%";
        m_labelSpeedValue.text = (_dbUnit.m_speed * (1 + (_dbUnit.m_totalBonusSpeed * 0.01f))).ToString("f1");

        m_labelReloadRate.text = "+" + _dbUnit.m_totalBonusReloadSpeed.ToString() + "%";
        // Reload and hit rate have no base value here, so only their percentages are shown.
        m_labelHitRate.text = "+" + _dbUnit.m_totalBonusHitRate.ToString() + "%";

        m_labelDetectRate.text = "+" + _dbUnit.m_totalBonusDetectRange.ToString() + "%";
        m_labelDetectValue.text = (_dbUnit.m_detectRange * (1 + (_dbUnit.m_totalBonusDetectRange * 0.01f))).ToString("f1");

        // Repair takes m_totalRepairSpeed as its bonus in the same formula.
        m_labelRepairRate.text = "+" + _dbUnit.m_totalRepairSpeed.ToString() + "%";
        m_labelRepairValue.text = (_dbUnit.m_repairSpeed * (1 + (_dbUnit.m_totalRepairSpeed * 0.01f))).ToString("f1");



        // Mount bits are tested as in KGuiUnitBonus, but an absent mount shows the none text
        // rather than the empty text.
        if ((_dbUnit.m_mountFlag & (1 << (int)KDBUnit.EMount.eLaserSight)) != 0)
        {
            m_labelLaserSightCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_labelLaserSightCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
        }



        if ((_dbUnit.m_mountFlag & (1 << (int)KDBUnit.EMount.eLaserInterceptor)) != 0)
        {
            m_labelLaserInterceptorCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_labelLaserInterceptorCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
        }

        if ((_dbUnit.m_mountFlag & (1 << (int)KDBUnit.EMount.ePlasmaStealth)) != 0)
        {
            m_labelPlasmaStealthCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Install);
        }
        else
        {
            m_labelPlasmaStealthCpt.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
        }
    }


}
