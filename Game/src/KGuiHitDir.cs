/*
 * Shows a fading arrow pointing from the local unit toward whoever last hit it. ShowHitDirection
 * activates the arrow and restarts its timer. Each frame, Update turns the arrow on the screen and
 * sets its alpha from a curve, and deactivates it when the timer expires or either unit is gone.
 */
using UnityEngine;

public class KGuiHitDir : MonoBehaviour
{
    public Transform m_selfTrans;
    public AnimationCurve m_curve;
    public UISprite m_icon;

    private KPlayerInfo m_pi;
    KTimer m_timer = new KTimer(3.0f);

    private void Awake()
    {
        m_selfTrans = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_timer.Update())
        {
            gameObject.SetActive(false);
        }
        else
        {
            KUnit selfUnit = KGameManager.Get().m_combatState.m_localPI.m_unit;
            if (selfUnit == null || m_pi == null || m_pi.m_unit == null)
            {
                gameObject.SetActive(false);
                return;
            }

            // Both directions are flattened onto the ground plane, so only the horizontal angle
            // matters.
            Vector3 targetDir = m_pi.m_unit.m_selfTrans.position - selfUnit.m_selfTrans.position;
            targetDir.y = 0.0f;
            Vector3 selfCamDir = KGameManager.Get().m_combatState.m_rtsCam.m_camTrans.forward;
            selfCamDir.y = 0.0f;

            float angle = Vector3.Angle(selfCamDir, targetDir);
            Vector3 crossDir = Vector3.Cross(selfCamDir, targetDir);
            // Vector3.Angle only returns 0 to 180. A negative cross-product y means the target is
            // to the left, so the angle is mirrored to 180 to 360. For example, forward (0,0,1)
            // and target (-1,0,0) give a cross y of -1, so 90 becomes 270.
            if (crossDir.y < 0.0f)
            {
                angle = 360.0f - angle;
            }

            // A negative Z rotation turns the icon clockwise by the angle: a target 90° to the
            // right gives -90, pointing the icon right.
            m_selfTrans.localEulerAngles = new Vector3(0.0f, 0.0f, -angle);
            float alpha = m_curve.Evaluate((float)(m_timer.m_fElps));
            Color iconColor = m_icon.color;
            iconColor.a = alpha;
            m_icon.color = iconColor;
        }

    }

    public void ShowHitDirection(KPlayerInfo _pi)
    {
        gameObject.SetActive(true);
        m_pi = _pi;
        m_timer.Reset();
    }
}
