/*
 * Shows a compact room summary (map, mode, team sizes and clock) in place of the room panel, and
 * switches back to that panel. ShowMiniRoomInfo hides the room panel that matches the room type
 * and fills the fixed labels. ReturnToRoomUI closes the entry screens and shows that panel again.
 * While this summary is active, Update recounts the team sizes each frame and calls the room
 * panel's Update itself.
 */
using UnityEngine;

public class KGuiMiniRoomInfo : MonoBehaviour {
	
	public UILabel m_mapName;
	
	public UILabel m_gameMode;
	
	public UILabel m_friendTeamSize;
	public UILabel m_enemyTeamSize;
	
	public UILabel m_clock;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		KCombatState combatState = KGameManager.Get().m_combatState;
		int friendTeamSize = 0, enemyTeamSize = 0;
		KPlayerInfo[] playerInfoList = KGameManager.Get().m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
		for(int i = 0; i != playerInfoList.Length; ++i)
		{
			// Players counting down to destruction are left out; the rest are split by whether
			// their faction ID matches the local player's.
			if(playerInfoList[i].m_eState != KPlayerInfo.EState.eCountdownDestory)
			{
				if(playerInfoList[i].m_facID == combatState.m_localPI.m_facID)
					++friendTeamSize;
				else
					++enemyTeamSize;
			}
		}
		switch(combatState.m_ePlayMode)
		{
		case KCombatState.EPlayMode.eMultiPlayerMode:
			m_clock.text = KGameManager.GetGuiMultiPlayerPanel().m_curSec.ToString();
			
			m_friendTeamSize.text = friendTeamSize.ToString();
			m_enemyTeamSize.text = enemyTeamSize.ToString();
			
			// Calls the multiplayer panel's Update once for every frame of this component.
			KGameManager.GetGuiMultiPlayerPanel().Update();
			break;
		case KCombatState.EPlayMode.eFriendAgainstMode:
			m_friendTeamSize.text = friendTeamSize.ToString();
			m_enemyTeamSize.text = enemyTeamSize.ToString();
			KGameManager.GetGuiFriendCombatPanel().Update();
			break;
		case KCombatState.EPlayMode.eFriendCooperationMode:
			m_friendTeamSize.text = friendTeamSize.ToString();
			// Cooperation and challenge modes show a fixed enemy count instead of the live one.
			m_enemyTeamSize.text = "8";
			KGameManager.GetGuiFriendCombatPanel().Update();
			break;
		case KCombatState.EPlayMode.eFriendChallengeMode:
			m_friendTeamSize.text = friendTeamSize.ToString();
			m_enemyTeamSize.text = "6";
			KGameManager.GetGuiFriendCombatPanel().Update();
			break;
		}
	}
	
	public void ShowMiniRoomInfo()
	{
		KEntryState entryState = KGameManager.Get().m_entryState;
		entryState.m_bottomPanel.SetActive(true);
		entryState.m_topPanel.SetActive(true);
		gameObject.SetActive(true);
		
		// The map name is looked up under the key "eMap_" plus the selected map's name.
		m_mapName.text = KLocalizeManager.GetLocalizeText("eMap_" + entryState.m_mapList[entryState.m_selectMultiPlayerMapIdx].m_mapName);
		
		if(entryState.m_eRoomInfo == KEntryState.ERoomInfo.eMP_Room)
		{
			KGameManager.SetGuiMultiPlayerPanel(false);
			m_gameMode.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eGameMode_MultiPlayerAgainst);
		}
		else if(entryState.m_eRoomInfo == KEntryState.ERoomInfo.eFC_Room)
		{
			// Update never sets the clock in friend modes, so it stays as a dash.
			m_clock.text = "-";
			KGameManager.SetGuiFriendCombatPanel(false);
			switch(KGameManager.Get().m_combatState.m_ePlayMode)
			{
			case KCombatState.EPlayMode.eFriendAgainstMode:
				m_gameMode.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eGameMode_FriendAgainst);
				break;
			case KCombatState.EPlayMode.eFriendCooperationMode:
				m_gameMode.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eGameMode_FriendCooperate);
				break;
			case KCombatState.EPlayMode.eFriendChallengeMode:
				m_gameMode.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eGameMode_FriendChallenge);
				break;
			}
		}
	}
	
	public void ReturnToRoomUI()
	{
		KEntryState entryState = KGameManager.Get().m_entryState;
		
		// Closes the entry screens and bars before the room panel matching m_eRoomInfo is shown
		// again.
		entryState.m_needUpdateEquipmentPanel = false;
		KGameManager.SetGuiEquipmentPanel(false);
		KGameManager.GetGuiLotteryPanel().gameObject.SetActive(false);
		KGameManager.GetGuiStorePanel().gameObject.SetActive(false);
		entryState.m_bottomPanel.SetActive(false);
		entryState.m_topPanel.SetActive(false);
		KGameManager.Get().m_hintService.m_hintQuestion.SetActive(false);
		
		gameObject.SetActive(false);
		
		
		if(entryState.m_eRoomInfo == KEntryState.ERoomInfo.eMP_Room)
		{
			KGameManager.SetGuiMultiPlayerPanel(true);
		}
		else if(entryState.m_eRoomInfo == KEntryState.ERoomInfo.eFC_Room)
		{
			KGameManager.SetGuiFriendCombatPanel(true);
		}
	}
}
