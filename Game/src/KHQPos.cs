/*
 * Registers this transform in the combat state as the HQ building position for its faction and
 * factory slot, and disables its renderer when a HideStructure message arrives.
 */
using UnityEngine;

public class KHQPos : MonoBehaviour 
{
    public int m_facID = -1;
    public int m_factorySlot = -1;

    public Renderer m_rdr;

    private KMsgHandler0 m_msgHideStructure ;

    void Start()
    {
        // m_facID and m_factorySlot must be set to valid indices, since the -1 defaults fall
        // outside the array and throw.
        KGameManager.Get().m_combatState.m_hqBuildingTrans[ m_facID, m_factorySlot ] = transform ;

        m_msgHideStructure = new KMsgHandler0( new KMsgHandler0.Func( HideStructure ) ) ;
        m_msgHideStructure.SubscribeMsg( "HideStructure", -1 ) ;
    }

    void OnDestroy()
    {
        // Unsubscribing here stops the message manager from invoking HideStructure after this
        // object is gone.
        KMessageManager.UnSubscribeMsg( m_msgHideStructure ) ;
    }

    private void HideStructure()
    {
        m_rdr.enabled = false ;
    }
}
