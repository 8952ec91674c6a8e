/*
 * Moves one minimap mark to track a unit relative to the RTS camera and points it along the unit's
 * facing. It shows the alive sprite while the unit lives and the dead sprite during its destroy
 * countdown. When the unit is gone or the 5-second dead timer fires, the mark deactivates and
 * returns itself to the minimap's pool, and BindUnit reactivates it for another unit.
 */
using UnityEngine;

public class KGuiMiniMapUnit : MonoBehaviour
{
    public KGuiMiniMap m_guiMiniMap;
    public UISprite m_markSprite;
    public KUnit m_unit;
    private Transform m_selfTrans;

    public KTimer m_deadTimer = new KTimer(5.0f);

    // Update is called once per frame
    void Update()
    {
        // Deactivation stops further Update calls, so the mark is added to the pool once.
        if(m_unit == null)
        {
            gameObject.SetActive(false);
            m_guiMiniMap.m_guiMiniMapUnitList.Add(this);
            return;
        }

        // World offset from the camera is scaled by m_coef, and world X and Z become UI X and Y,
        // shifted by m_offsetPixel. For example, an offset of (100, 0, 50) with coef 0.5 and
        // offset 10 gives (40, 35).
        Vector3 screenPos = m_unit.m_selfTrans.position - KGameManager.Get().m_combatState.m_rtsCam.m_selfTrans.position;
        screenPos *= m_guiMiniMap.m_coef;

        Vector3 pos = new Vector3(screenPos.x - m_guiMiniMap.m_offsetPixel, screenPos.z + m_guiMiniMap.m_offsetPixel, 0);
        m_selfTrans.localPosition = pos;

        if (m_unit.m_eUnitState == KUnit.EUnitState.eAlive)
        {
            m_markSprite.spriteName = m_guiMiniMap.m_aliveSpriteName;
            // Points the sprite's up axis along the unit's horizontal facing.
            m_selfTrans.up = new Vector3(m_unit.m_selfTrans.forward.x, m_unit.m_selfTrans.forward.z, 0);
        }
        else if(m_unit.m_eUnitState == KUnit.EUnitState.eCountdownDestory)
        {
            if (m_deadTimer.Update())
            {
                gameObject.SetActive(false);
                m_guiMiniMap.m_guiMiniMapUnitList.Add(this);
                
            }
            m_markSprite.spriteName = m_guiMiniMap.m_deadSpriteName;
            m_selfTrans.up = Vector3.up;
        }
        
    }

    /// <summary>
    /// Resets the dead timer so a reused mark gets a full countdown. The colour is self, friend or
    /// enemy, chosen by comparing the unit's player info with the local player's and then its
    /// faction ID.
    /// </summary>
    public void BindUnit(KGuiMiniMap _guiMiniMap, KUnit _unit)
    {
        gameObject.SetActive(true);
        m_selfTrans = transform;
        m_selfTrans.parent = _guiMiniMap.m_parentTrans;
        m_guiMiniMap = _guiMiniMap;
        m_unit = _unit;
        m_deadTimer.Reset();

        KCombatState combatState = KGameManager.Get().m_combatState;
        if(_unit.m_pi == combatState.m_localPI)
        {
            m_markSprite.color = m_guiMiniMap.m_selfClr;
        }
        else if(_unit.m_pi.m_facID == combatState.m_localPI.m_facID)
        {
            m_markSprite.color = m_guiMiniMap.m_friendClr;
        }
        else
        {
            m_markSprite.color = m_guiMiniMap.m_enemyClr;
        }

        m_selfTrans.localScale = new Vector3(m_guiMiniMap.m_spriteScale, m_guiMiniMap.m_spriteScale, 1.0f);
        

    }

}
