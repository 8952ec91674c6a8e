/*
 * Runs the friend-match lobby and room screen. It lists joinable rooms, lets the user pick a map
 * and game mode, and creates or joins a room. In the room it shows players in own-faction and
 * other-faction slots, relays chat, and starts the combat map load on every peer. InitPanel must
 * run first: it caches the user record and network view and subscribes the named message handlers
 * that OnDestroy unsubscribes. Update drives m_eState: the lobby refreshes room items on each
 * timer tick, eWaitForCreateLocalPI waits for the local player info, and eRoomState refreshes
 * players, the faction button and chat. m_guiRIList is kept in step, index for index, with
 * m_dbUserInfo.m_roomList.
 */
using UnityEngine;
using System.Collections.Generic;
using GameClient;

public class KGuiFriendCombatPanel : MonoBehaviour
{
	GameClient.NetworkView								m_nv							= null;

	/// <summary>
	/// Vertical gap between room items, multiplied by the item index; with -50, item 2 sits at
	/// local y = -100.
	/// </summary>
	public int											m_offsetY						= -50;
	public Transform									m_parentTrans					= null;
	public GameObject									m_prefabRIGO					= null;
	KDBUserInfo											m_dbUserInfo					= null;
	/// <summary>
	/// Room item views; entry i shows m_dbUserInfo.m_roomList[i], so UpdateRoomList needs at least
	/// as many entries as that list.
	/// </summary>
	public List<KGuiRoomItem>							m_guiRIList						= new List<KGuiRoomItem>();
	public UITexture									m_mapTex						= null;
	public UILabel										m_mapNameLabel					= null;
	public UILabel										m_gameModeLabel					= null;
	/// <summary>
	/// Gates the periodic refreshes in Update; a refresh happens only when its Update() returns
	/// true.
	/// </summary>
	KTimer												m_updateTimer = new KTimer(0.5f);
	/// <summary>
	/// Panel states switched by InitRoomList, RegisterHostInvoke, OnJoinFriendRoom, Update and
	/// LaunchGame; eWaitForLoadCombatMap has no case in Update, so refreshes stop there.
	/// </summary>
	public enum EState
	{
		eLobbyState,
		eWaitForCreateLocalPI,
		eRoomState,
		eWaitForLoadCombatMap,
	}
	public EState											m_eState						= EState.eLobbyState;

	public GameObject									m_lobbyUI						= null;
	public GameObject 									m_lobbyScrollUI					= null;
	public GameObject									m_roomUI						= null;
	/// <summary>
	/// Slots for players sharing the local player's faction, filled in order by UpdatePlayerList;
	/// it indexes up to the larger of the matching players and the mode's slot count.
	/// </summary>
	public KGuiPlayerRoomInfo[]							m_friendList					= null;
	public KGuiPlayerRoomInfo[]							m_enemyList						= null;
	public GameObject									m_startGameBtn					= null;
	public GameObject									m_switchFacBtn					= null;
	public GameObject									m_closeRoomBtn					= null;
	public UITexture									m_roomMapTex					= null;
	public UILabel										m_roomMapNameLabel				= null;
	public UILabel										m_roomGameModeLabel				= null;
	/// <summary>
	/// Rebuilt on each UpdatePlayerList with only the players in eNormal state.
	/// </summary>
	List<KPlayerInfo>									m_piList						= new List<KPlayerInfo>();
	public UILabel[]									m_chatLabelList					= null;
	/// <summary>
	/// Chat lines with the newest first; SyncSendText caps the count at m_chatLabelList.Length.
	/// </summary>
	LinkedList<string>									m_chatList						= new LinkedList<string>();
	public UIInput										m_inputText						= null;

	/// <summary>
	/// Handlers are kept in fields so OnDestroy can pass the same objects to UnSubscribeMsg.
	/// </summary>
	KMsgHandler1<bool>		 	 						m_msgRegisterHostInvoke			= null;
	KMsgHandler1<string>									m_msgOnJoinFriendRoom			= null;
	KMsgHandler2<string, string>							m_msgAddFriendRoom				= null;
	KMsgHandler1<string>									m_msgRemoveFriendRoom			= null;
	KMsgHandler1<bool> 										m_msgOnUpdateHostInfoInvoke		= null;
	KMsgHandler0											m_rpcSyncLoadCombatMap			= null;
	KMsgHandler1<string>									m_rpcSyncSendText				= null;
	KMsgHandler0											m_msgSendText					= null;

	/// <summary>
	/// Must run before any method that reads m_dbUserInfo or m_nv. The two handlers for the [RPC]
	/// methods also pass gameObject when subscribing, while the rest subscribe by message name
	/// only.
	/// </summary>
	public void InitPanel()
	{
		m_dbUserInfo = KGameManager.Get().m_dbUserInfo;

		m_nv = GetComponent<GameClient.NetworkView>();

		{
			m_msgRegisterHostInvoke = new KMsgHandler1<bool>(RegisterHostInvoke);
			m_msgRegisterHostInvoke.SubscribeMsg("RegisterHostInvoke");
		}

		{
			m_msgOnJoinFriendRoom = new KMsgHandler1<string>(OnJoinFriendRoom);
			m_msgOnJoinFriendRoom.SubscribeMsg("OnJoinFriendRoom");
		}

		{
			m_msgAddFriendRoom = new KMsgHandler2<string, string>(AddFriendRoom);
			m_msgAddFriendRoom.SubscribeMsg("AddFriendRoom");
		}

		{
			m_msgRemoveFriendRoom = new KMsgHandler1<string>(RemoveFriendRoom);
			m_msgRemoveFriendRoom.SubscribeMsg("RemoveFriendRoom");
		}

		{
			m_msgOnUpdateHostInfoInvoke = new KMsgHandler1<bool>(OnUpdateHostInfoInvoke);
			m_msgOnUpdateHostInfoInvoke.SubscribeMsg("OnUpdateHostInfoInvoke");
		}
		{
			m_rpcSyncLoadCombatMap = new KMsgHandler0(SyncLoadCombatMap);
			m_rpcSyncLoadCombatMap.SubscribeMsg("SyncLoadCombatMap", gameObject);
		}

		{
			m_rpcSyncSendText = new KMsgHandler1<string>(SyncSendText);
			m_rpcSyncSendText.SubscribeMsg("SyncSendText", gameObject);
		}
		{
			m_msgSendText = new KMsgHandler0(SendText);
			m_msgSendText.SubscribeMsg("SendText");
		}
	}

	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(m_msgRegisterHostInvoke);
		KMessageManager.UnSubscribeMsg(m_msgOnJoinFriendRoom);
		KMessageManager.UnSubscribeMsg(m_msgAddFriendRoom);
		KMessageManager.UnSubscribeMsg(m_msgRemoveFriendRoom);
		KMessageManager.UnSubscribeMsg(m_msgOnUpdateHostInfoInvoke);
		KMessageManager.UnSubscribeMsg(m_rpcSyncLoadCombatMap);
		KMessageManager.UnSubscribeMsg(m_rpcSyncSendText);
		KMessageManager.UnSubscribeMsg(m_msgSendText);
	}

	/// <summary>
	/// Returns the panel to the lobby view, clears chat and the text input, shows the selected map
	/// and mode, and rebuilds one room item per stored room.
	/// </summary>
	public void InitRoomList()
	{
		m_lobbyUI.SetActive(true);
		m_lobbyScrollUI.SetActive(true);
		m_roomUI.SetActive(false);
		m_eState	= EState.eLobbyState;

		// The faction switch button is shown from rank level 11 up or with any VIP level;
		// UpdateSwitchFactionBtn can hide it later but never shows it again.
		if(m_dbUserInfo.GetUserRankLevel() >= 11 || m_dbUserInfo.m_vipLevel >0 )
		{
			m_switchFacBtn.SetActive(true);
		}
		else
		{
			m_switchFacBtn.SetActive(false);
		}

		m_closeRoomBtn.SetActive(true);
		m_chatList.Clear();
		for(int i=0; i!=m_chatLabelList.Length; ++i)
		{
			m_chatLabelList[i].text	= string.Empty;
		}
		m_inputText.text			= string.Empty;

		KEntryState entryState		= KGameManager.Get().m_entryState;
		// The label adds a one-based position, so map index 2 of 5 maps reads "[3/5]" after the
		// localized name.
		m_mapTex.mainTexture		= entryState.m_mapList[entryState.m_selectMultiPlayerMapIdx].m_mapTex;
		m_mapNameLabel.text			= KLocalizeManager.GetLocalizeText("eMap_" + entryState.m_mapList[entryState.m_selectMultiPlayerMapIdx].m_mapName) + " [" +(entryState.m_selectMultiPlayerMapIdx + 1) + "/" + entryState.m_mapList.Length + "]";
		m_gameModeLabel.text		= KLocalizeManager.GetLocalizeText("eGameMode_" + entryState.m_gameModeList[entryState.m_selGameModeIdx])  + " [" +(entryState.m_selGameModeIdx + 1) + "/" + entryState.m_gameModeList.Length + "]";

		// Old items are destroyed first so that the rebuilt items do not stack on top of stale
		// ones.
		for(int i=0; i!=m_guiRIList.Count; ++i)
		{
			GameObject.Destroy(m_guiRIList[i].gameObject);
		}
		m_guiRIList.Clear();
		for(int i=0; i!=m_dbUserInfo.m_roomList.Count; ++i)
		{
			KDBRoom dbR	= m_dbUserInfo.m_roomList[i];
			GameObject go				= (GameObject)GameObject.Instantiate(m_prefabRIGO,	Vector3.zero, Quaternion.identity);
			go.transform.parent			= m_parentTrans;
			
			Vector3 pos					= Vector3.zero;
			pos.y						+= m_offsetY * i;
			go.transform.localPosition	= pos;
			go.transform.localScale		= Vector3.one;
			go.name						= "RoomItem" + i;
			KGuiRoomItem roomItem			= go.GetComponent<KGuiRoomItem>();
			m_guiRIList.Add(roomItem);
		}
		
		// Items are created blank here; this call fills them from the room list.
		UpdateRoomList();
	}

	/// <summary>
	/// Refills each room item from the room at the same index; both lists must have the same count,
	/// which InitRoomList, AddFriendRoom and RemoveFriendRoom maintain.
	/// </summary>
	void UpdateRoomList()
	{
		for(int i=0; i!=m_dbUserInfo.m_roomList.Count; ++i)
		{
			KDBRoom dbR = m_dbUserInfo.m_roomList[i];
			m_guiRIList[i].ShowRoomItem(dbR);
		}
	}

	/// <summary>
	/// Reads every KPlayerInfo under the game manager's player list, counts those in eNormal state,
	/// and on the host updates or triggers the game start. It then lays players out by faction
	/// relative to the local player and finally pads or hides the remaining slots. It reads
	/// m_combatState.m_localPI.m_facID for every eNormal player, so the local player info must
	/// exist by then.
	/// </summary>
	void UpdatePlayerList()
	{
		KGameManager gm		= KGameManager.Get();
		KPlayerInfo[] piArray	= gm.m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();

		int totalPICount		= 0;
		for(int i=0; i!=piArray.Length; ++i)
		{
			if(piArray[i].m_eState == KPlayerInfo.EState.eNormal)
			{
				totalPICount	+= 1;
			}
		}
		// The busy hint shown while joining or creating stays until at least one active player
		// appears.
		if(totalPICount != 0)
		{
			gm.m_hintService.ShowBusy(false);
		}

		// Only the host decides the start: the button needs two or more players, and a full room
		// launches at once, for example at 4 players when m_maxPlayer is 4.
		if(GameClient.Network.isServer)
		{
			if(totalPICount >= 2)
			{
				m_startGameBtn.SetActive(true);
			}
			else
			{
				m_startGameBtn.SetActive(false);
			}

			switch(gm.m_combatState.m_ePlayMode)
			{
				case KCombatState.EPlayMode.eFriendAgainstMode:
				{
					if(totalPICount >= gm.m_dbUserInfo.m_maxPlayer)
					{
						m_startGameBtn.SetActive(false);
						LaunchGame();
					}
					break;
				}
				case KCombatState.EPlayMode.eFriendCooperationMode:
				{
					if(totalPICount >= m_dbUserInfo.m_maxTeamSize)
					{
						m_startGameBtn.SetActive(false);
						LaunchGame();
					}
					break;
				}
				case KCombatState.EPlayMode.eFriendChallengeMode:
				{
					if(totalPICount >= m_dbUserInfo.m_maxTeamSize)
					{
						m_startGameBtn.SetActive(false);
						LaunchGame();
					}
					break;
				}
			}
		}

		int friendSlotIdx		= 0;
		int enemySlotIdx		= 0;

		m_piList.Clear();
		for(int i=0; i!=piArray.Length; ++i)
		{
			if(piArray[i].m_eState == KPlayerInfo.EState.eNormal)
			{
				m_piList.Add(piArray[i]);
			}
		}

		foreach(KPlayerInfo pi in m_piList)
		{
			if(pi.m_eState != KPlayerInfo.EState.eNormal)
			{
				continue;
			}
			else if(pi.m_facID == gm.m_combatState.m_localPI.m_facID)
			{
				m_friendList[friendSlotIdx].m_aiDesc.enabled					= false;

				m_friendList[friendSlotIdx].m_headIcon.spriteName				= "headIcon" + pi.m_headIconIdx;
				m_friendList[friendSlotIdx].m_headIcon.enabled					= true;

				m_friendList[friendSlotIdx].m_name.text							= pi.name;

				m_friendList[friendSlotIdx].m_rankIcon.enabled					= true;

				if(pi.m_vipLevel > 0)
				{
					m_friendList[friendSlotIdx].m_vipIcon.enabled				= true;
					m_friendList[friendSlotIdx].m_vipIcon.spriteName			= "vip" + pi.m_vipLevel;
				}
				else
				{
					m_friendList[friendSlotIdx].m_vipIcon.enabled				= false;
				}

				// The rank sprite and text are set only when the player has a rank string. The
				// host's line gets the localized host tag after two spaces.
				if(pi.m_rank.Length != 0)
				{
					m_friendList[friendSlotIdx].m_rankIcon.spriteName				= m_dbUserInfo.GetRankSpriteID(pi);

					if(gm.m_combatState.m_hostName == pi.name)
					{
						m_friendList[friendSlotIdx].m_rank.text						= m_dbUserInfo.GetRankLocalizeID(pi) + "  " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Host);	
					}
					else
					{
						m_friendList[friendSlotIdx].m_rank.text						= m_dbUserInfo.GetRankLocalizeID(pi);	
					}
				}

				friendSlotIdx += 1;
			}
			else
			{
				m_enemyList[enemySlotIdx].m_aiDesc.enabled						= false;
						
				m_enemyList[enemySlotIdx].m_headIcon.spriteName				= "headIcon" + pi.m_headIconIdx;
				m_enemyList[enemySlotIdx].m_headIcon.enabled					= true;
						
				m_enemyList[enemySlotIdx].m_name.text							= pi.name;
						
				m_enemyList[enemySlotIdx].m_rankIcon.enabled					= true;

				if(pi.m_vipLevel > 0)
				{
					m_enemyList[enemySlotIdx].m_vipIcon.enabled					= true;
					m_enemyList[enemySlotIdx].m_vipIcon.spriteName				= "vip" + pi.m_vipLevel;
				}
				else
				{
					m_enemyList[enemySlotIdx].m_vipIcon.enabled					= false;
				}
						
				if(pi.m_rank.Length != 0)
				{
					m_enemyList[enemySlotIdx].m_rankIcon.spriteName				= m_dbUserInfo.GetRankSpriteID(pi);	
						
					if(gm.m_combatState.m_hostName == pi.name)
					{
						m_enemyList[enemySlotIdx].m_rank.text						= m_dbUserInfo.GetRankLocalizeID(pi) + "  " + KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_Host);	
					}
					else
					{
						m_enemyList[enemySlotIdx].m_rank.text						= m_dbUserInfo.GetRankLocalizeID(pi);	
					}
				}
						
				enemySlotIdx += 1;
			}
		}

		// Slots shown per side: against mode splits m_maxPlayer evenly (6 gives 3 and 3),
		// cooperation shows 5 friendly and m_maxTeamSize enemy, and challenge shows 5 and 6.
		int maxFriendSlotCount	= 0;
		int maxEnemySlotCount	= 0;
		switch(gm.m_combatState.m_ePlayMode)
		{
			case KCombatState.EPlayMode.eFriendAgainstMode:
			{
				maxFriendSlotCount	= m_dbUserInfo.m_maxPlayer / 2;
				maxEnemySlotCount	= maxFriendSlotCount;
				break;
			}
			case KCombatState.EPlayMode.eFriendCooperationMode:
			{
				maxFriendSlotCount	= 5;
				maxEnemySlotCount	= m_dbUserInfo.m_maxTeamSize;
				break;
			}
			case KCombatState.EPlayMode.eFriendChallengeMode:
			{
				maxFriendSlotCount	= 5;
				maxEnemySlotCount	= 6;
				break;
			}
		}

		//fill friend empty slot
		for(; friendSlotIdx<maxFriendSlotCount; ++friendSlotIdx)
		{
			m_friendList[friendSlotIdx].m_aiDesc.enabled				= true;
			m_friendList[friendSlotIdx].m_headIcon.enabled				= true;
			m_friendList[friendSlotIdx].m_headIcon.spriteName			= "headIcon" + 1;
			m_friendList[friendSlotIdx].m_name.text						= string.Empty;
			m_friendList[friendSlotIdx].m_rankIcon.enabled				= false;
			m_friendList[friendSlotIdx].m_rank.text						= string.Empty;
			
			m_friendList[friendSlotIdx].m_vipIcon.enabled				= false;
		}
		
		// Enemy open slots are padded the same way; slots past both the players and the mode count
		// are then hidden entirely.
		for(; enemySlotIdx<maxEnemySlotCount; ++enemySlotIdx)
		{
			m_enemyList[enemySlotIdx].m_aiDesc.enabled					= true;
			m_enemyList[enemySlotIdx].m_headIcon.enabled				= true;
			m_enemyList[enemySlotIdx].m_headIcon.spriteName				= "headIcon" + 1;
			m_enemyList[enemySlotIdx].m_name.text						= string.Empty;
			m_enemyList[enemySlotIdx].m_rankIcon.enabled				= false;
			m_enemyList[enemySlotIdx].m_rank.text						= string.Empty;
			
			m_enemyList[enemySlotIdx].m_vipIcon.enabled					= false;
		}
		
		for(int i=friendSlotIdx; i<m_friendList.Length; ++i)//close unused slot
		{
			m_friendList[i].m_aiDesc.enabled							= false;
			m_friendList[i].m_headIcon.enabled							= false;
			m_friendList[i].m_name.text									= string.Empty;
			m_friendList[i].m_rankIcon.enabled							= false;
			m_friendList[i].m_rank.text									= string.Empty;
			
			m_friendList[i].m_vipIcon.enabled							= false;
		}
		
		for(int i=enemySlotIdx; i<m_enemyList.Length; ++i)
		{
			m_enemyList[i].m_aiDesc.enabled								= false;
			m_enemyList[i].m_headIcon.enabled							= false;
			m_enemyList[i].m_name.text									= string.Empty;
			m_enemyList[i].m_rankIcon.enabled							= false;
			m_enemyList[i].m_rank.text									= string.Empty;
			
			m_enemyList[i].m_vipIcon.enabled							= false;
		}
	}

	/// <summary>
	/// Dispatches on m_eState; the timer limits lobby and room refreshes to its period.
	/// </summary>
	public void Update()
	{
		switch(m_eState)
		{
		case EState.eLobbyState:
			{
				if(m_updateTimer.Update())
				{
					UpdateRoomList();	
				}
				break;
			}
		case EState.eWaitForCreateLocalPI:
			{
				// Room refreshes need the local player info for faction comparison, so the state
				// moves on only once it exists.
				if(KGameManager.Get().m_combatState.m_localPI != null)
				{
					m_eState		= EState.eRoomState;
					UpdatePlayerList();
				}
				break;
			}
		case EState.eRoomState:
			{
				if(m_updateTimer.Update())
				{
					UpdatePlayerList();
					UpdateSwitchFactionBtn();
					UpdateChatText();
				}
				break;
			}
		}
	}

	/// <summary>
	/// In against mode it hides the button when the other faction is full. For example, with
	/// m_maxPlayer 6 the cap is 3, so a player in faction 1 loses the button once faction 0 has 3
	/// members. In cooperation and challenge modes the button is always hidden.
	/// </summary>
	void UpdateSwitchFactionBtn()
	{
		KCombatState combatState	= KGameManager.Get().m_combatState;

		switch(combatState.m_ePlayMode)
		{
		case KCombatState.EPlayMode.eFriendAgainstMode:
		{
			int maxFacMemberCount	= m_dbUserInfo.m_maxPlayer/2;
			if(combatState.m_fac0TeamSize >= maxFacMemberCount && combatState.m_localPI.m_facID == 1)
			{
				m_switchFacBtn.SetActive(false);
			}
			if(combatState.m_fac1TeamSize >= maxFacMemberCount && combatState.m_localPI.m_facID == 0)
			{
				m_switchFacBtn.SetActive(false);
			}
			break;
		}
		case KCombatState.EPlayMode.eFriendCooperationMode:
		case KCombatState.EPlayMode.eFriendChallengeMode:
		{
			if(m_switchFacBtn.activeSelf)
			{
				m_switchFacBtn.SetActive(false);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Copies chat lines into labels from the top, newest first; SyncSendText keeps the line count
	/// within the label count.
	/// </summary>
	void UpdateChatText()
	{
		int chatIdx		= 0;
		foreach(string chat in m_chatList)
		{
			m_chatLabelList[chatIdx].text		= chat;
			chatIdx		+= 1;
		}
	}

	/// <summary>
	/// Stops at the first map without wrapping, while SelectNextMap wraps from the last index back
	/// to 0 (5 maps: index 4 goes to 0).
	/// </summary>
	void SelectPreMap()
	{
		KEntryState entryState		= KGameManager.Get().m_entryState;
		if(entryState.m_selectMultiPlayerMapIdx == 0)
		{
			return;
		}
		entryState.m_selectMultiPlayerMapIdx -= 1;
		m_mapTex.mainTexture		= entryState.m_mapList[entryState.m_selectMultiPlayerMapIdx].m_mapTex;
		m_mapNameLabel.text			= KLocalizeManager.GetLocalizeText("eMap_" + entryState.m_mapList[entryState.m_selectMultiPlayerMapIdx].m_mapName) + " [" +(entryState.m_selectMultiPlayerMapIdx + 1) + "/" + entryState.m_mapList.Length + "]";
	}

	void SelectNextMap()
	{
		KEntryState entryState		= KGameManager.Get().m_entryState;
		if(entryState.m_selectMultiPlayerMapIdx == entryState.m_mapList.Length - 1)
		{
			entryState.m_selectMultiPlayerMapIdx		= 0;
		}
		else
		{
			entryState.m_selectMultiPlayerMapIdx		+= 1;
		}
		m_mapTex.mainTexture		= entryState.m_mapList[entryState.m_selectMultiPlayerMapIdx].m_mapTex;
		m_mapNameLabel.text			= KLocalizeManager.GetLocalizeText("eMap_" + entryState.m_mapList[entryState.m_selectMultiPlayerMapIdx].m_mapName) + " [" +(entryState.m_selectMultiPlayerMapIdx + 1) + "/" + entryState.m_mapList.Length + "]";
	}

	/// <summary>
	/// One description object per game mode index; ShowGameModeDesc activates only the one matching
	/// the selection.
	/// </summary>
	public GameObject[]									m_gameModeDescList				= null;

	/// <summary>
	/// Stops at mode 0 without wrapping, then shows the matching description and label.
	/// </summary>
	void SelectPreGameMode()
	{
		KEntryState entryState		= KGameManager.Get().m_entryState;
		if(entryState.m_selGameModeIdx == 0)
		{
			return;
		}

		entryState.m_selGameModeIdx	-= 1;
		ShowGameModeDesc(entryState.m_selGameModeIdx);
		m_gameModeLabel.text		= KLocalizeManager.GetLocalizeText("eGameMode_" + entryState.m_gameModeList[entryState.m_selGameModeIdx])  + " [" +(entryState.m_selGameModeIdx + 1) + "/" + entryState.m_gameModeList.Length + "]";
	}

	/// <summary>
	/// Wraps from the last mode back to 0, then updates the description and the "[n/total]" label.
	/// </summary>
	void SelectNextGameMode()
	{
		KEntryState entryState		= KGameManager.Get().m_entryState;
		if(entryState.m_selGameModeIdx == entryState.m_gameModeList.Length - 1)
		{
			entryState.m_selGameModeIdx		= 0;
		}
		else
		{
			entryState.m_selGameModeIdx		+= 1;
		}

		ShowGameModeDesc(entryState.m_selGameModeIdx);
		m_gameModeLabel.text		= KLocalizeManager.GetLocalizeText("eGameMode_" + entryState.m_gameModeList[entryState.m_selGameModeIdx])  + " [" +(entryState.m_selGameModeIdx + 1) + "/" + entryState.m_gameModeList.Length + "]";
	}

	/// <summary>
	/// Starts this client as server and maps mode index 0, 1 or 2 to against, cooperation or
	/// challenge; any other index leaves the previous play mode. The busy hint stays until
	/// RegisterHostInvoke clears it.
	/// </summary>
	void CreateRoom()
	{
		m_startGameBtn.SetActive(false);

		GameClient.Network.InitializeServer();
		KEntryState entryState				= KGameManager.Get().m_entryState;
		KCombatState combatState			= KGameManager.Get().m_combatState;
		if(entryState.m_selGameModeIdx == 0)
		{
			combatState.m_ePlayMode			= KCombatState.EPlayMode.eFriendAgainstMode;
		}
		else if(entryState.m_selGameModeIdx == 1)
		{
			combatState.m_ePlayMode			= KCombatState.EPlayMode.eFriendCooperationMode;
		}
		else if(entryState.m_selGameModeIdx == 2)
		{
			combatState.m_ePlayMode			= KCombatState.EPlayMode.eFriendChallengeMode;
		}

		KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
	}

	/// <summary>
	/// Reply to room creation. On failure it only clears the busy hint and the lobby stays; on
	/// success it opens the room view and waits for the local player info.
	/// </summary>
	void RegisterHostInvoke(bool _isOK)
	{
		KGameManager.Get().m_hintService.ShowBusy(false);

		if(_isOK)
		{
			m_eState		= EState.eWaitForCreateLocalPI;
			m_lobbyUI.SetActive(false);
			m_lobbyScrollUI.SetActive(false);
			m_roomUI.SetActive(true);
			UpdatePlayerList();
			GameClient.NetworkHelper.UnSubscribeMaster();
		}
	}

	/// <summary>
	/// Connects to the host identified by _guid and switches to the room view; the busy hint clears
	/// once UpdatePlayerList sees an active player.
	/// </summary>
	void OnJoinFriendRoom(string _guid)
	{
		m_startGameBtn.SetActive(false);
		GameClient.NetworkHelper.UnSubscribeMaster();
		GameClient.Network.Connect(_guid);
		m_lobbyUI.SetActive(false);
		m_lobbyScrollUI.SetActive(false);
		m_roomUI.SetActive(true);
		UpdatePlayerList();
		
		m_eState		= EState.eWaitForCreateLocalPI;
		
		GameClient.NetworkHelper.UnSubscribeMaster();

		KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
	}

	/// <summary>
	/// Appends a view at the next index, so with 3 items the new one is named "RoomItem3" at y = 3
	/// * m_offsetY, then refills every item.
	/// </summary>
	void AddFriendRoom(string _guid, string _name)
	{
		m_dbUserInfo.AddFriendRoom(_guid, _name);

		GameObject go				= (GameObject)GameObject.Instantiate(m_prefabRIGO,	Vector3.zero, Quaternion.identity);
		go.transform.parent			= m_parentTrans;
		
		Vector3 pos					= Vector3.zero;
		pos.y						+= m_offsetY * m_guiRIList.Count;
		go.transform.localPosition	= pos;
		go.transform.localScale		= Vector3.one;
		go.name						= "RoomItem" + m_guiRIList.Count;
		KGuiRoomItem roomItem			= go.GetComponent<KGuiRoomItem>();
		m_guiRIList.Add(roomItem);

		UpdateRoomList();
	}

	/// <summary>
	/// Drops the last view, not the matching one, because views are refilled by index from
	/// m_roomList and only their count must match.
	/// </summary>
	void RemoveFriendRoom(string _guid)
	{
		if(m_dbUserInfo.RemoveFriendRoom(_guid))
		{
			int lastIdx				= m_guiRIList.Count - 1;
			Object.Destroy(m_guiRIList[lastIdx].gameObject);
			m_guiRIList.RemoveAt(lastIdx);

			UpdateRoomList();
		}
	}

	/// <summary>
	/// Acts only on the host; entering eWaitForLoadCombatMap stops Update's refreshes while the
	/// game starts.
	/// </summary>
	void LaunchGame()
	{
		if(GameClient.Network.isServer)
		{
			m_startGameBtn.SetActive(false);
			m_eState		= EState.eWaitForLoadCombatMap;
			GameClient.Network.StartGameForServer();

			KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForSyncNetworkData);
		}
	}

	/// <summary>
	/// Ignored only when the panel is inactive and the entry state is not the eFC_Room room info.
	/// On success the host broadcasts the map load to all peers, itself included; on failure it
	/// shows an error and emits the close-panel message.
	/// </summary>
	void OnUpdateHostInfoInvoke(bool _isOK)
	{
		if(gameObject.activeSelf == false && KGameManager.Get().m_entryState.m_eRoomInfo != KEntryState.ERoomInfo.eFC_Room)
		{
			return;
		}

		KGameManager.Get().m_hintService.ShowBusy(false);

		if(_isOK)
		{
			m_nv.RPC("SyncLoadCombatMap", GameClient.RPCMode.All);
		}
		else
		{
			KGameManager.Get().m_hintService.ShowError(KLocalizeManager.EMsgID.eStartRoomFailure);
			KMsg msg		= new KMsg("OnCloseFriendCombatPanelFromRoom");
			msg.Emit(KMessageManager.ESendType.eToClient);
		}
	}

	/// <summary>
	/// Runs on every peer through the RPC: it hides the close button, starts loading the selected
	/// map asynchronously and marks the combat scene as loading.
	/// </summary>
	[RPC]
	void SyncLoadCombatMap()
	{
		m_closeRoomBtn.SetActive(false);
		KGameManager.Get().m_hintService.ShowBusy(true, KLocalizeManager.EMsgID.eWaitForLoadScene);
		Application.LoadLevelAsync(KGameManager.Get().m_entryState.GetSelectMultiPlayerMap().m_mapID);
		KGameManager.Get().m_entryState.m_onLoadingCombatScene = true;
		KGameManager.Get().m_entryState.m_shouldTerminateLoadingCombatScene = false;
		Debug.Log("receive rpc=========================KGuiFriendCombatPanel::SyncLoadCombatMap");
	}

	/// <summary>
	/// Skipped when the panel is inactive or the input is empty. The line is prefixed with the user
	/// name and a colon and sent to all peers, so the sender also receives it through SyncSendText.
	/// </summary>
	void SendText()
	{
		if(gameObject.activeSelf == false)
		{
			return;
		}

		if(m_inputText.text.Length == 0)
		{
			return;
		}

		string fullText				= m_dbUserInfo.m_userName + ": " + m_inputText.text;

		m_nv.RPC("SyncSendText", GameClient.RPCMode.All, fullText);
		m_inputText.text			= string.Empty;
	}

	/// <summary>
	/// Pushes the newest line to the front and drops the oldest once the count exceeds the labels;
	/// with 4 labels, a fifth line removes the last.
	/// </summary>
	[RPC]
	void SyncSendText(string _text)
	{
		m_chatList.AddFirst(_text);
		if(m_chatList.Count > m_chatLabelList.Length)
		{
			m_chatList.RemoveLast();
		}
	}

	/// <summary>
	/// Activates only the description at _idx; an index outside the list hides all of them.
	/// </summary>
	void ShowGameModeDesc(int _idx)
	{
		Debug.Log("ShowGameModeDesc: " + _idx);

		for(int i=0; i!=m_gameModeDescList.Length; ++i)
		{
			if(i == _idx)
			{
				m_gameModeDescList[i].SetActive(true);
			}
			else
			{
				m_gameModeDescList[i].SetActive(false);
			}
		}
	}
}
