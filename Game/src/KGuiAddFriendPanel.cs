/*
 * Sends a friend request built from the name and note labels and shows the server's reply as a HUD
 * hint. The reply arrives as a "RequestFriendInvoke" message, which Awake subscribes to and
 * OnDestroy releases. OnEnable blanks both labels each time the panel is shown.
 */
using UnityEngine;

#pragma warning disable 0414
public class KGuiAddFriendPanel : MonoBehaviour
{
	public UILabel		m_userNameLabel;
	public UILabel		m_requestInfoLabel;

	private KMsgHandler1<string> m_msgRequestFriendInvoke;

	private void Awake()
	{
		// Confirm
		m_msgRequestFriendInvoke = new KMsgHandler1<string>(RequestFriendInvoke);
		// The subscription lasts for the object's whole lifetime rather than only while it is
		// enabled, and it is paired with the UnSubscribeMsg in OnDestroy.
		m_msgRequestFriendInvoke.SubscribeMsg("RequestFriendInvoke");
	}

	private void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgRequestFriendInvoke);
	}

	private void OnEnable()
	{
		m_userNameLabel.text = string.Empty;
		m_requestInfoLabel.text = string.Empty;
	}

	private void SendAddFriendRequest()
	{
		// With an empty name nothing is sent and no busy indicator appears.
		if(m_userNameLabel.text.Length == 0)
		{
			return;
		}
		// An account without a name returns silently here, with no request and no hint.
		if(KGameManager.Get().m_dbUserInfo.m_hasName)
		{
			GameClient.NetworkHelper.RequestFriend(m_userNameLabel.text, m_requestInfoLabel.text);
			// The busy indicator stays up until RequestFriendInvoke calls ShowBusy(false).
			KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		}
	}

	private void RequestFriendInvoke(string _result)
	{
		KHintService	mgr = KGameManager.Get().m_hintService;
		// Busy is cleared before the result is compared, so any reply dismisses it, even one that
		// matches none of the three strings.
		mgr.ShowBusy(false);

		if(_result == "OK")
		{
			mgr.ShowHUDHint(KLocalizeManager.EMsgID.eSendRequestFriendOK, Color.red);
			m_userNameLabel.text = string.Empty;
			m_requestInfoLabel.text = string.Empty;
		}
		else if(_result == "exist")
		{
			mgr.ShowHUDHint(KLocalizeManager.EMsgID.eExistFriend, Color.red);
			m_userNameLabel.text = string.Empty;
			m_requestInfoLabel.text = string.Empty;
		}
		else if(_result == "error")
		{
			// On "error" the typed name and note are left in place. "OK" and "exist" both clear
			// them.
			mgr.ShowHUDHint(KLocalizeManager.EMsgID.eSendRequestFriendError, Color.red);
		}
	}
}
