/*
 * Holds one chat row's widget references and a string parameter, with no logic.
 */
using UnityEngine;

public class KGuiChatItem : MonoBehaviour
{
	public UISprite m_rankSprite;
	public UILabel				m_userName;
	public UILabel				m_text;
	public GameObject			m_addFriendBtn;

	public KGuiString			m_param;
}
