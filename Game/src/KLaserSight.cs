/*
 * Draws a scrolling laser line forward from its transform. With m_faceTarget it turns each frame
 * toward the detect component's target, and it deactivates itself when there is no target or the
 * target is counting down to destruction. On each m_updateTimer tick it raycasts against layer 0
 * plus the detect target mask and sizes the line and its texture tiling to the hit distance. With
 * m_requireSeeTarget the line shows only when the ray hits the current target's unit. It starts
 * disabled after registering with the unit.
 */
using UnityEngine;

public class KLaserSight : KUnitComponent
{
	public LineRenderer m_lineRdr;
	
	private KTimer m_updateTimer = new KTimer(0.1f);

	public Color m_lightenColor = new Color(0.7f, 0.7f, 0.7f, 1.0f);
	public Color m_dimColor = new Color(0.1f, 0.1f, 0.1f, 1.0f);

    private float m_mainTexScrollSpd = 0.5f;

	private float m_uvXScaleRatio = 10f;

	private Transform m_selfTrans = null;

	public bool m_faceTarget = false;
	public bool m_requireSeeTarget = false;

	protected override void OnAwake()
	{
		base.OnAwake();
		m_selfTrans = this.transform;
	}

	public override void OnInitUnitComponent(KUnit _unit)
	{
		base.OnInitUnitComponent(_unit);
		if ( !_unit.m_mountLaserSight )
		{
			this.gameObject.SetActive(false);
			return;
		}
		// A unit can hold several sights, so each one adds itself to the list.
		_unit.m_lasersightCpts.Add(this);
		DisableLaserSight();
	}

	protected override void OnUpdate()
	{
        if (m_faceTarget)
        {
			if ( m_unit.m_detectCpt.m_targetInfo.m_uc == null || m_unit.m_detectCpt.m_targetInfo.m_uc.m_unit.m_eUnitState == KUnit.EUnitState.eCountdownDestory )
			{
				this.gameObject.SetActive(false);
                return;
            }
            Vector3 to = m_unit.m_detectCpt.m_targetInfo.m_uc.GetAimPos() - m_selfTrans.position;
            m_selfTrans.forward = to;
        }

		if ( m_updateTimer.Update() )
		{
			Ray ray = new Ray();
			ray.origin = m_selfTrans.position;
			ray.direction = m_selfTrans.forward;
			RaycastHit hit = new RaycastHit();
            // Bit 0 adds Unity's default layer to the detect component's target layers.
            int mask = 1 | m_unit.m_detectCpt.m_targetLayerMask.value;
			if ( Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
			{
				// Correct line length
				Vector3 targetPos = Vector3.forward * hit.distance;
				m_lineRdr.SetPosition(1, targetPos);
				
				// Correct line texutre length, lighten/dim line
				float lineLength = hit.distance/m_uvXScaleRatio;
				m_lineRdr.material.mainTextureScale = new Vector2(lineLength, 1.0f);
                
                if (m_requireSeeTarget)
                {
                    KUnitCollider uc = hit.collider.GetComponent<KUnitCollider>();
                    if (uc != null && m_unit.m_detectCpt.m_targetInfo.m_uc != null && uc.m_unit == m_unit.m_detectCpt.m_targetInfo.m_uc.m_unit)
                    {
                        m_lineRdr.enabled = true;
                    }
                    else
                    {
                        m_lineRdr.enabled = false;
                    }
                }
			}
			else
			{
                // A miss hides the line and returns, skipping this frame's texture scroll.
                if (m_requireSeeTarget)
                {
                    m_lineRdr.enabled = false;
                    return;  
                }

				Vector3 targetPos = Vector3.forward * 1000.0f;
				m_lineRdr.SetPosition(1, targetPos);
				// Matches the hit case: 1000 units divided by 10 gives 100 repeats.
				m_lineRdr.material.mainTextureScale = new Vector2(100.0f, 1.0f);
			}
		}
		

        // Shifting the offset by 0.5 per second scrolls the texture along the line.
        float deltaScrollVal = Time.deltaTime * m_mainTexScrollSpd;
        Vector2 newOffset = m_lineRdr.material.GetTextureOffset("_MainTex");
        newOffset.x -= deltaScrollVal;
        m_lineRdr.material.SetTextureOffset("_MainTex", newOffset);
	}

	public void OnDeactive()
	{
		this.gameObject.SetActive(false);
	}

	public void DimLaserSight()
	{
		m_lineRdr.material.SetColor("_TintColor", m_dimColor);
	}

	public void LightenLaserSight()
	{
		m_lineRdr.material.SetColor("_TintColor", m_lightenColor);
	}

	/// <summary>
	/// Toggles both the renderer and the component, so OnUpdate stops while disabled.
	/// </summary>
	public void EnableLaserSight()
	{
		m_lineRdr.enabled = true;
		this.enabled = true;
	}

	public void DisableLaserSight()
	{
		m_lineRdr.enabled = false;
		this.enabled = false;
	}
}
