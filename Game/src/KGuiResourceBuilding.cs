/*
 * Scales a resource building's floating label with camera distance and runs a capture progress bar
 * over it. ShowCaptureProgressBar only activates the bar; Update then advances m_captureTimer each
 * frame until it reports expiry. At that point HideCaptureProgressBar hides the bar and resets the
 * timer for the next capture. ChangeColor tints the name and production labels by side.
 */
using UnityEngine;

public class KGuiResourceBuilding : KGui3DFollowTarget
{
    public UISprite m_captureForeground;
    public GameObject m_captureUI;
    public UILabel m_resBuildingName;
    public UISlider m_captureProgress;
    public KTimer m_captureTimer = new KTimer(1f);
    public Color m_friendClr;
    public Color m_enemyClr;
    public UILabel m_resProduction;
    public Transform m_scaleTrans;

    void Start()
    {
        // unUsed
    }

    void Update()
    {
        if (m_followTargetTrans != null)
        {
            // In the minimap top view the label keeps a fixed 1:1 scale.
            if (KGameManager.Get().m_combatState.m_guiMiniMap.m_isTopView)
            {
                m_scaleTrans.localScale = new Vector3(1.0f, 1.0f, 1f);
            }
            else
            {
                float distance = (m_followTargetTrans.position - KGameManager.Get().m_combatState.m_rtsCam.m_camTrans.position).magnitude;
                float sourceValue = distance / 500f;
                // Mathf.Lerp clamps its factor to 0..1, so the scale runs from 2 at the camera
                // down to 0.5 at 500 units or more; 250 units gives 1.25.
                float scaleFactor = Mathf.Lerp(2f, 0.5f, sourceValue);
                m_scaleTrans.localScale = new Vector3(scaleFactor, scaleFactor, 1f);
            }
        }
        if (m_captureUI.activeInHierarchy)
        {
            if (m_captureTimer.Update())
            {
                HideCaptureProgressBar();
            }
            else
            {
                m_captureProgress.sliderValue = m_captureTimer.GetRate();
            }
        }
    }

    public void HideCaptureProgressBar()
    {
        m_captureUI.SetActive(false);
        m_captureTimer.Reset();        
    }

    public void ShowCaptureProgressBar()
    {
        m_captureUI.SetActive(true);
    }

    public void ChangeColor(bool _isFriend)
    {
        if(_isFriend)
        {
            m_resBuildingName.color = m_friendClr;
            m_resProduction.color = m_friendClr;
        }
        else
        {
            m_resBuildingName.color = m_enemyClr;
            m_resProduction.color = m_enemyClr;            
        }
    }
}
