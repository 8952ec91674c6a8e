/*
 * Holds a server list row's index, data, background, name label and two status objects.
 */
using UnityEngine;

public class KServerItem : MonoBehaviour
{
	public KGuiInt		m_idx;
	public KDBServerItem	m_dbSI;

	public UISprite		m_bk;
	public UILabel		m_serverNameLabel;
	public GameObject	m_goodDescGO;
	public GameObject	m_fullLoadDescGO;
}
