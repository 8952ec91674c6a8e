/*
 * Makes a marker follow the local player's unit and blink while it is alive. It toggles the sprite
 * each time the flash timer fires, and hides it when there is no unit or the unit is counting down
 * to destruction.
 */
using UnityEngine;

public class KGuiPlayerMark : KGui3DFollowTarget
{
    public UISprite m_playerMarkSprite;
    bool m_showFlash = false;
    KTimer m_flashTimer = new KTimer(0.2f);

    // Update is called once per frame
    void Update()
    {
        KUnit unit = KGameManager.Get().m_combatState.m_localPI.m_unit;
        
        if (unit != null && unit.m_eUnitState != KUnit.EUnitState.eCountdownDestory)
        {
            m_followTargetTrans = unit.m_selfTrans;
            m_showFlash = true;
        }
        else
        {
            m_showFlash = false;
            m_playerMarkSprite.enabled = false;
        }

        if(m_showFlash && m_flashTimer.Update())
        {
            m_playerMarkSprite.enabled = !m_playerMarkSprite.enabled;
        }
	}
}
