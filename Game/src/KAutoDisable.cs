/*
 * Deactivates its own GameObject as soon as it awakens.
 */
using UnityEngine;

public class KAutoDisable : MonoBehaviour {

	void Awake()
	{
		gameObject.SetActive(false);
	}

}
