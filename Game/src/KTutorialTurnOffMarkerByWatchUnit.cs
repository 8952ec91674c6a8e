/*
 * Remembers the last unit whose collider entered this trigger and deactivates this object once
 * that unit is no longer alive.
 */
using UnityEngine;

public class KTutorialTurnOffMarkerByWatchUnit : MonoBehaviour 
{
	public KUnit m_watchUnit = null;

	protected void OnTriggerEnter(Collider _otherCollider)
	{
		KUnitCollider unitCollider = _otherCollider.GetComponent<KUnitCollider>();
		if (unitCollider == null)
			return;
		// A later unit that enters replaces the earlier one.
		this.m_watchUnit = unitCollider.m_unit;
	}

	void Update()
	{
		if (this.m_watchUnit != null && this.m_watchUnit.m_eUnitState != KUnit.EUnitState.eAlive)
		{
			this.gameObject.SetActive(false);
		}
	}
}
