/*
 * Caches the game manager's combat state in Awake and does nothing else with it.
 */
using UnityEngine;

public class KGuiTacticalCardPanel : MonoBehaviour
{
    KCombatState m_cs;

    void Awake()
    {
        m_cs = KGameManager.Get().m_combatState;
    }
}
