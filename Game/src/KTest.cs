/*
 * Logs a line whenever the component is enabled or disabled; its address, prefab and port fields
 * are not read here.
 */
using UnityEngine;

public class KTest : MonoBehaviour
{
	public string m_address;
	public GameObject m_prefab;
	public int m_port = 12345;

	// Use this for initialization
	void Start()
	{
	}

	void OnEnable()
	{
		Debug.Log("KTest- on");
	}

	void OnDisable()
	{
		Debug.Log("KTest- off");
	}
}
