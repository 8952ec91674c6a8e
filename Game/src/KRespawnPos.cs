/*
 * Registers this transform in the combat state's respawn grid by faction and slot.
 */
using UnityEngine;

public class KRespawnPos : MonoBehaviour 
{
    public int m_facID = -1;
    public int m_factorySlot = -1;
    void Start()
    {
        KGameManager.Get().m_combatState.m_respawnTrans[m_facID, m_factorySlot] = transform;
    }
}
