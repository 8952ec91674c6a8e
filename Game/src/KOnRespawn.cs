/*
 * Destroys m_destroyGO when a collider carrying a KUnitCollider enters this object's trigger and
 * that collider's unit is marked fixed.
 */
using UnityEngine;
using GameClient;

public class KOnRespawn : MonoBehaviour {
	public GameObject m_destroyGO;

	void OnTriggerEnter(Collider _otherCollider) {
		//script must put on the trigger object.
		
		KUnitCollider otherUC = _otherCollider.GetComponent<KUnitCollider>();
		if(null == otherUC)
			return ;

		if(true != otherUC.m_unit.m_isFixedUnit)
			return ;

		Object.Destroy(m_destroyGO);
	}
}
