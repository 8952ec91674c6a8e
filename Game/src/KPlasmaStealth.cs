/*
 * Animates a stealth shimmer by writing "g_alphaCoef" to each of the renderer's materials, cycling
 * between 0 and m_maxAlphaCoef while stealth is on. The component disables itself on units without
 * m_mountPlasmaSteath. StartStealth enters the cycle, clears the aim collider lock, dims the laser
 * sight and hides head info from other factions. ShutdownStealth sets the coefficient to 1,
 * reverses those steps and waits in eNoStealth until m_restartStealthTimer lets OnUpdate start
 * stealth again.
 */
using UnityEngine;
using System.Collections.Generic;

public class KPlasmaStealth : KUnitComponent
{
    public enum EState
    {
        eIncreaseStealth,
        eDecreaseStealth,
        eNoStealth,
    }

    /// <summary>
    /// Taken from renderer.materials, so the values written affect only this object's material
    /// instances.
    /// </summary>
    Material[] m_mtls;

    public float m_rateOfChange = 1.0f;
    public float m_curAlphaCoef = 1.0f;
    public float m_maxAlphaCoef = 0.5f;
    KPlasmaStealth.EState m_eState;

    KTimer m_restartStealthTimer = new KTimer(3.0f);
    public List<KUnitCollider> m_aimColliderList = new List<KUnitCollider>();

    public override void OnInitUnitComponent(KUnit _unit)
    {
        base.OnInitUnitComponent(_unit);

        if (_unit.m_mountPlasmaSteath == false)
        {
            enabled = false;
            return;
        }

        _unit.m_plasmaStealthCpt = this;
        m_mtls = renderer.materials;
    }

    public override void OnLateInitUnitComponent()
    {
        StartStealth();
    }

    protected override void OnUpdate()
    {
        switch (m_eState)
        {
            case EState.eIncreaseStealth:
                // Example with rate 1 and max 0.5: the coefficient starts at 1, is clamped to 0.5
                // on the first frame, falls to 0 over 0.5 s, then rises back over 0.5 s.
                m_curAlphaCoef += Time.deltaTime * m_rateOfChange;
                m_curAlphaCoef = Mathf.Clamp(m_curAlphaCoef, 0.0f, m_maxAlphaCoef);
                if (m_curAlphaCoef == m_maxAlphaCoef)
                {
                    m_eState = EState.eDecreaseStealth;
                }

                for (int i = 0; i != m_mtls.Length; ++i)
                {
                    m_mtls[i].SetFloat("g_alphaCoef", m_curAlphaCoef);
                }
                break;
            case EState.eDecreaseStealth:
                m_curAlphaCoef -= Time.deltaTime * m_rateOfChange;
                m_curAlphaCoef = Mathf.Clamp(m_curAlphaCoef, 0.0f, m_maxAlphaCoef);
                // Exact comparison works because Clamp returns the bound itself when it clips.
                if (m_curAlphaCoef == 0.0f)
                {
                    m_eState = EState.eIncreaseStealth;
                }

                for (int i = 0; i != m_mtls.Length; ++i)
                {
                    m_mtls[i].SetFloat("g_alphaCoef", m_curAlphaCoef);
                }
                break;
            case EState.eNoStealth:
                if (m_restartStealthTimer.Update())
                {
                    StartStealth();
                }
                break;
        }
    }

    public void StartStealth()
    {
        // A component disabled in OnInitUnitComponent ignores the call and never touches m_mtls.
        if (enabled == false)
        {
            return;
        }

        m_eState = EState.eIncreaseStealth;
        m_unit.m_detectCpt.SetAimColliderLockFlag(false);
        m_unit.DimLaserSight();

        // Viewers of the unit's own faction keep seeing its head info.
        if (m_unit.m_pi.m_facID != KGameManager.Get().m_combatState.m_localPI.m_facID)
        {
            m_unit.m_uiHeadInfo.gameObject.SetActive(false);
        }
    }

    public void ShutdownStealth()
    {
        if (enabled == false)
        {
            return;
        }

        // Resetting the timer restarts the full 3 s wait on each shutdown, so repeated shutdowns
        // keep stealth off.
        m_restartStealthTimer.Reset();
        m_eState = EState.eNoStealth;

        m_curAlphaCoef = 1.0f;
        for (int i = 0; i != m_mtls.Length; ++i)
        {
            m_mtls[i].SetFloat("g_alphaCoef", m_curAlphaCoef);
        }

        m_unit.m_detectCpt.SetAimColliderLockFlag(true);
        m_unit.LightenLaserSight();

        if (m_unit.m_pi.m_facID != KGameManager.Get().m_combatState.m_localPI.m_facID)
        {
            m_unit.m_uiHeadInfo.gameObject.SetActive(true);
        }
    }
}
