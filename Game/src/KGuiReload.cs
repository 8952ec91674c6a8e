/*
 * Drives a reload progress bar for a bound weapon. OnBindCurrentWeapon, which needs a non-null
 * weapon, stores that weapon and its reload timer, and OnShowUIReloadProgress shows the bar.
 * Update sets the slider to 1 minus the timer's rate and hides the bar as soon as the weapon is
 * missing or no longer reloading.
 */
using UnityEngine;

public class KGuiReload : MonoBehaviour
{
    public UISlider m_reloadSlider;
    public GameObject m_uiReloadGO;

    public KTimer m_reloadTimer;
    public KWeapon m_curWpn;

    void Update()
    {
        if (m_curWpn == null || m_curWpn.m_eWpnState != KWeapon.EWeaponState.eReload)
        {
            gameObject.SetActive(false);
            return;
        }
        m_reloadSlider.sliderValue = 1f - m_reloadTimer.GetRate();
    }

    public void OnBindCurrentWeapon(KWeapon _wpn)
    {
        m_curWpn = _wpn;
        m_reloadTimer = _wpn.m_reloadTimer;
    }

    public void OnShowUIReloadProgress()
    {
        gameObject.SetActive(true);
    }
}
