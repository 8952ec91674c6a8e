/*
 * Flies a unit low over the ground along a NavMesh path. SetDestination builds a list of corner
 * points lifted above the ground. While not stopped, OnUpdate moves toward the current corner each
 * frame, turning at a capped rate and climbing or sinking to arrive level with it. A sphere cast
 * toward later corners lets the unit skip corners in clear line of sight, and reaching the last
 * corner sets it stopped.
 */
using UnityEngine;

public class KNavCptAirLow : KNavigationCpt
{
    public float m_terrainFollowHeight = 4.5f;
    public float m_navOffset = 2.0f;
    public float m_terrainFollowSpd = 6.0f;
    public float m_terrainFollowRot = 90.0f;
    public float m_sphereCastRadius = 1.0f;
    public float m_maxPitch = 15.0f;
    private Vector3 m_climbVel = Vector3.zero;

    private bool m_isStop = true;
    private Vector3[] m_corners = null;
    private int m_curCornerIdx;
    private int m_nextCornerIdx;

    private Vector3 m_relocatePos;

    public override void OnInitUnitComponent(KUnit _unit)
    {
        base.OnInitUnitComponent(_unit);
        m_navTrans.RotateAround(m_navTrans.position, m_navTrans.right, m_maxPitch);
    }

    protected override void OnUpdate()
    {
        if (m_isStop == false)
            UpdatePos();
    }

    public override bool SetDestination(Vector3 _destPos, int _flag = (int)KWaypoint.EFlag.eCanOverride)
    {
        if (GeneratePath(_destPos))
            m_isStop = false;

        return m_isStop == false;
    }

    public override void Stop()
    {
        m_isStop = true;
    }

    public override bool IsStop()
    {
        return m_isStop;
    }

    /// <summary>
    /// Always returns true, so SetDestination always starts movement; both corner indices restart
    /// at zero.
    /// </summary>
    private bool GeneratePath(Vector3 _dstPos)
    {
        m_curCornerIdx = 0;
        m_nextCornerIdx = 0;

        //获取地形高度
        RaycastHit hit;
        // Ground point below the unit on layer mask 1, used as the NavMesh start.
        Physics.Raycast(m_navTrans.position, -Vector3.up, out hit, Mathf.Infinity, 1);
        NavMeshPath path = new NavMeshPath();
        NavMesh.CalculatePath(hit.point, _dstPos, 65535, path);

        // With an invalid path, the only corner is above the destination.
        if (path.status == NavMeshPathStatus.PathInvalid)
        {
            m_corners = new Vector3[1];
            m_corners[0] = _dstPos + Vector3.up * m_terrainFollowHeight;
        }
       else
        {
            Vector3[] corners = path.corners;
            for (int i = 0; i != corners.Length; ++i)
            {
                float raiseHeight = m_terrainFollowHeight;
                // Each corner is lifted by m_terrainFollowHeight, but stays 1.5 below anything
                // closer overhead: a ceiling 3 units up lifts the corner 1.5.
                if (Physics.Raycast(new Ray(corners[i], Vector3.up), out hit, Mathf.Infinity, 1))
                {
                    if (hit.distance < m_terrainFollowHeight)
                    {
                        raiseHeight = hit.distance - 1.5f;
                    }
                }
                corners[i] += Vector3.up * raiseHeight;
            }

            // Inner corners are relocated on a copy so each reads unshifted neighbours from
            // corners; the first and last stay put.
            m_corners = (Vector3[])corners.Clone();
            for (int i = 0; i != m_corners.Length; ++i)
            {
                if (i > 0 && i < m_corners.Length - 1)
                    m_corners[i] = KAuxLib.RelocateCorner(corners[i - 1], corners[i], corners[i + 1], m_navOffset, true);
            }
        }

        m_relocatePos = m_corners[0];
        return true;

    }

    private bool UpdatePos()
    {
        if (m_curCornerIdx == m_corners.Length)
        {
            m_isStop = true;
            return false;
        }

        // The look-ahead index moves one corner further each frame and wraps back to just after
        // the current one.
        ++m_nextCornerIdx;

        if (m_nextCornerIdx >= m_corners.Length)
            m_nextCornerIdx = m_curCornerIdx + 1;

        if (m_nextCornerIdx < m_corners.Length)
        {
            Vector3 testVector = m_corners[m_nextCornerIdx] - m_navTrans.position;
            if (Physics.SphereCast(new Ray(m_navTrans.position, testVector), m_sphereCastRadius, testVector.magnitude,
                (1 << LayerMask.NameToLayer("Default"))) == false)
            {
                // A clear sphere cast means a straight flight is possible, so intermediate corners
                // are skipped.
                m_curCornerIdx = m_nextCornerIdx;
                m_relocatePos = m_corners[m_curCornerIdx];
            }
        }

        Vector3 curVector = m_relocatePos - m_navTrans.position;

        // Within 3 units (9 squared) the corner counts as reached.
        if (curVector.sqrMagnitude <= 9.0f)
        {
            ++m_curCornerIdx;

            if (m_curCornerIdx != m_corners.Length)
            {
                m_nextCornerIdx = m_curCornerIdx + 1;
                m_relocatePos = m_corners[m_curCornerIdx];
            }
        }
        else
        {
            Debug.DrawLine(m_navTrans.position, m_relocatePos, Color.red);
            Vector3 forwardLine = m_navTrans.forward;
            forwardLine.y = 0;
            Vector3 vectorToTarget = m_relocatePos - m_navTrans.position;
            float relocatePosY = vectorToTarget.y;
            vectorToTarget.y = 0;
            float angle = Vector3.Angle(forwardLine, vectorToTarget);
            Vector3 cross = Vector3.Cross(forwardLine, vectorToTarget);
            // Yaw toward the target at m_terrainFollowRot degrees per second, never more than the
            // remaining angle.
            float perFrameRot = m_terrainFollowRot * Time.deltaTime;
            if (perFrameRot > angle)       
                perFrameRot = angle;
            m_navTrans.RotateAround(m_navTrans.position, cross, perFrameRot);
            // Climb rate spreads the height gap over the horizontal travel time: 10 units away, 2
            // up, speed 6 gives about 1.67 s and 1.2 units per second.
            float time = vectorToTarget.magnitude / m_terrainFollowSpd;

            if(time == 0)
                m_climbVel.y = 0;
            else
            m_climbVel.y = relocatePosY / time;
            

            Vector3 addPos = forwardLine.normalized * m_terrainFollowSpd * Time.deltaTime + m_climbVel * Time.deltaTime;
            m_navTrans.position += addPos;

        }

        return true;
    }
}
