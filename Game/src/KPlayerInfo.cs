/*
 * Holds one player's networked match record (role, faction, money, score, kills and deaths) and
 * drives the respawn-and-produce cycle for that player's unit. Changes go through public methods
 * that send RPCs over m_nv, so each peer applies the same change in the matching Sync method.
 * Update steps a state machine: eWaitForRespawn waits and picks a unit, SetPreorderUnit pays for
 * it and enters eWaitForProduce, and that state's timer creates the unit. On the server the record
 * also listens for per-faction production bonuses and per-player first-capture bonuses.
 */
using UnityEngine;
using GameClient;

public class KPlayerInfo : MonoBehaviour {
	private KMsgHandler2<int, bool> m_msgFirstCaptureBonus;
	private KMsgHandler2<int, bool> m_msgProductionBonus;

	public NetworkView m_nv;
	public int m_vipLevel;
	public int m_headIconIdx = 1;
	public string m_rank = "PVT";
	public int m_facID = -1;
	public int m_facLayer = -1;
	public KEncryptInt m_money = new KEncryptInt(3000);
	/// <summary>
	/// The default waits are 5.0 before choosing a respawn unit and 1.0 for production.
	/// SetPreorderUnit replaces the production interval with a per-unit value.
	/// </summary>
	public KTimer m_waitForRespawnTimer = new KTimer(5.0f);
	public KTimer m_waitForProduceTimer = new KTimer(1.0f);
	public KUnit m_unit;
	public int m_curUnitPrice;
	public int m_defensiveSlot = -1;
	public bool m_isAI;
	
	public bool m_canBuyUnit = true;
	public bool m_canProduceUnit = true;
	
	public bool m_isReinforce = false;
	public KPlayerInfo.EState m_eState = KPlayerInfo.EState.eIdle;
	
	public KPlayerInfo.EPlayerRole m_ePlayerRole;
	
	public KDBUnit m_lastPreorderUnit;
	
	private KTimer m_countdownTimer = new KTimer (10.0f);
	
	public KEncryptInt m_score = new KEncryptInt(0);
	public int m_killCnt = 0;
	public int m_deadCnt = 0;
	
	private KMsgHandler0 m_rpcSyncDeactivePlayerInfo;
	private KMsgHandler0 m_rpcSyncAddDeadCnt;
	private KMsgHandler1<int> m_rpcSyncSetFactionID;
	private KMsgHandler3<int, bool, int> m_rpcSyncModifyMoney;
	private KMsgHandler1<int> m_rpcSyncBonusHit;
	private KMsgHandler2<int, NetworkViewID> m_rpcSyncBonusKill;
	private KMsgHandler1<int> m_rpcSyncSetCurrentUnitPrice;
	private KMsgHandler3<string, int, int> m_rpcSyncDetornateBase;
	
	/// <summary>
	/// ePlayer and eNone have the same value as eMobileUnit, so a role cast from 0 matches all
	/// three and comparisons cannot tell them apart.
	/// </summary>
	public enum EPlayerRole {
		eMobileUnit,
		eDefensiveUnit,
		eHQUnit,
		ePlayer = eMobileUnit,
		eNone = eMobileUnit,
	};
	
	/// <summary>
	/// Valid, eInRoom and eNormal all equal eIdle.
	/// </summary>
	public enum EState {
		eIdle,
		eWaitForRespawn,
		eWaitForProduce,
		eCountdownDestory,
		Valid = eIdle,
		eInRoom = eIdle,
		eNormal = eIdle,
	};
	
	void Awake() {
		// Parenting the record under the manager's player list is what lets RespawnUnit find every
		// player with GetComponentsInChildren.
		this.transform.parent = KGameManager.Get().m_playerListTrans;

		m_nv = GetComponent<NetworkView>();
		
		m_rpcSyncDeactivePlayerInfo = new KMsgHandler0(SyncDeactivePlayerInfo);
		m_rpcSyncDeactivePlayerInfo.SubscribeMsg("SyncDeactivePlayerInfo", this.gameObject);
		
		m_rpcSyncAddDeadCnt = new KMsgHandler0(SyncAddDeadCnt);
		m_rpcSyncAddDeadCnt.SubscribeMsg("SyncAddDeadCnt", this.gameObject);
		
		m_rpcSyncSetFactionID = new KMsgHandler1<int>(SyncSetFactionID);
		m_rpcSyncSetFactionID.SubscribeMsg("SyncSetFactionID", this.gameObject);
		
		m_rpcSyncModifyMoney = new KMsgHandler3<int, bool, int>(SyncModifyMoney);
		m_rpcSyncModifyMoney.SubscribeMsg("SyncModifyMoney", this.gameObject);
		
		m_rpcSyncBonusHit = new KMsgHandler1<int>(SyncBonusHit);
		m_rpcSyncBonusHit.SubscribeMsg("SyncBonusHit", this.gameObject);
		
		m_rpcSyncBonusKill = new KMsgHandler2<int, NetworkViewID>(SyncBonusKill);
		m_rpcSyncBonusKill.SubscribeMsg("SyncBonusKill", this.gameObject);
		
		m_rpcSyncSetCurrentUnitPrice = new KMsgHandler1<int>(SyncSetCurrentUnitPrice);
		m_rpcSyncSetCurrentUnitPrice.SubscribeMsg("SyncSetCurrentUnitPrice", this.gameObject);
		
		m_rpcSyncDetornateBase = new KMsgHandler3<string, int, int>(SyncDetornateBase);
		m_rpcSyncDetornateBase.SubscribeMsg("SyncDetornateBase", this.gameObject);
	}

	void OnDestroy() {
		
		KMessageManager.UnSubscribeMsg(m_msgFirstCaptureBonus);
		KMessageManager.UnSubscribeMsg(m_msgProductionBonus);
		
		KMessageManager.UnSubscribeMsg(m_rpcSyncDeactivePlayerInfo);
		KMessageManager.UnSubscribeMsg(m_rpcSyncAddDeadCnt);
		KMessageManager.UnSubscribeMsg(m_rpcSyncModifyMoney);
		KMessageManager.UnSubscribeMsg(m_rpcSyncBonusHit);
		KMessageManager.UnSubscribeMsg(m_rpcSyncBonusKill);
		KMessageManager.UnSubscribeMsg(m_rpcSyncSetCurrentUnitPrice);
		KMessageManager.UnSubscribeMsg(m_rpcSyncDetornateBase);
		KMessageManager.UnSubscribeMsg(m_rpcSyncSetFactionID);
	}
	
	public void InitPlayerInfo(int _role, string _rank, string _name, 
		int _headIconIdx, int _facID, int _isAI, int _vipLevel = 0) {
		
		m_ePlayerRole = (KPlayerInfo.EPlayerRole)_role;
		m_rank = _rank;
		this.name = _name;
		m_headIconIdx = _headIconIdx;
		m_vipLevel = _vipLevel;
		
		m_facID = _facID;
		// The faction layer is the manager's faction start ID plus the faction index: with a start
		// ID of 8, faction 1 maps to layer 9. The server uses this layer as the key for
		// ProductionBonus.
		m_facLayer = KGameManager.Get().m_factionStartID + _facID;
		
		//.for server.
		if(Network.isServer)
		{
			// Unsubscribing first means repeated initialisation leaves at most one ProductionBonus
			// handler on this record, bound to the current layer.
			KMessageManager.UnSubscribeMsg(m_msgProductionBonus);
			m_msgProductionBonus = new KMsgHandler2<int, bool>(this.ResourceBuildingIncome);
			m_msgProductionBonus.SubscribeMsg("ProductionBonus", m_facLayer);
		}
		
		if(_isAI == 0){
			m_isAI = false;
		}else{
			m_isAI = true;
		}
	}
		
	void Start () {
		// Update runs only on the peer that owns this NetworkView, so the state machine is driven
		// from one place until SyncDeactivePlayerInfo enables it on every peer.
		this.enabled = m_nv.isMine;
		if(Network.isServer){
			m_msgFirstCaptureBonus = new KMsgHandler2<int, bool>(FirstCaptureResourceBuilding);
			m_msgFirstCaptureBonus.SubscribeMsg("FirstCaptureBonus", gameObject);
		}
	}
	
	public void DeactivePlayerInfo() {
		m_nv.RPC("SyncDeactivePlayerInfo", RPCMode.All);
	}
	
	[RPC]
	void SyncDeactivePlayerInfo() {
		// Only the server maintains m_playerInfoList, so only the server removes this entry. Every
		// peer then enters the countdown, and when it finishes each peer destroys its own copy.
		if(Network.isServer)
			KGameManager.Get().m_combatState.m_playerInfoList.Remove(this);
		
		this.enabled = true;
		m_eState = EState.eCountdownDestory;
	}
	
	void Update () {
		//combat is over.
		if(KGameManager.Get().m_combatState.m_combatOver){
			m_canBuyUnit = false;
			m_canProduceUnit = false;
			
			if (null != m_unit && null != m_unit.m_fireCtlSysCpt)
			{
				m_unit.m_fireCtlSysCpt.LockWeapon(true);
			}
		}
		
		switch (m_eState) {
		case EState.eWaitForRespawn: {
			if(m_waitForRespawnTimer.Update()){
				if(m_isReinforce){
					DeactivePlayerInfo();
				} else {
					// Returning here leaves the state at eWaitForRespawn, so no unit is bought
					// after combat ends.
					if(!m_canBuyUnit){
						return ;
					}
					
					if (m_isAI)
					{
						// If the AI or the AI proxy returns no unit, the state stays
						// eWaitForRespawn. Only the manual branch moves to eIdle and leaves the
						// choice to the factory panel.
						KDBUnit newAIUnit = KGameManager.Get().m_combatState.ChooseUnitByAI(this);
						if(null != newAIUnit){
							SetPreorderUnit(newAIUnit);
						}
					}
					else if (KGameManager.GetGuiPlayerSetting().m_useAIProxy)
					{
						KDBUnit newUnit = KGameManager.Get().m_combatState.ChooseUnitByAIProxy();
						if(null != newUnit){
							SetPreorderUnit(newUnit);
							
							KGameManager.GetGuiCombatUser().m_guiRespawnUnit.ShowRespawnInfo(newUnit);
							
						}
					}
					else
					{
						KGameManager.Get().m_combatState.OnOpenFactoryPanel();
						m_eState = EState.eIdle;
					}
				}
			}
		}break;

		case EState.eWaitForProduce: {
			
			// Returning before the produce timer's Update call pauses production while it is
			// blocked.
			if(!m_canProduceUnit){
				return ;
			}
			
			if(m_waitForProduceTimer.Update()){
				
				KGameManager.Get().m_combatState.CreatePlayerUnit(
					this, m_lastPreorderUnit, m_isAI, null);
				
				m_eState = EState.eIdle;
			}
		}break;
		
		case EState.eCountdownDestory:
		{
			if(m_countdownTimer.Update()){
				Destroy(this.gameObject);
			}
		}
		break;
		}
	}


	/// <summary>
	/// Pays for and queues a unit. The produce interval comes from the combat state, elapsed time
	/// restarts at 0, and the price is deducted through a negative, non-score ModifyMoney call: a
	/// price of 500 takes 500 from money on every peer and leaves score unchanged.
	/// </summary>
	public void SetPreorderUnit(KDBUnit _dbUnit) {
		m_lastPreorderUnit = _dbUnit;
		
		KCombatState combatState = KGameManager.Get().m_combatState;
		m_waitForProduceTimer.m_fInterval = combatState.GetUnitProduceTime(_dbUnit, this);
		m_waitForProduceTimer.m_fElps = 0;
		
		SetCurrentUnitPrice(_dbUnit.m_price);
		ModifyMoney(-_dbUnit.m_price, false);
		
		m_eState = EState.eWaitForProduce;
	}
	
	/// <summary>
	/// Makes the same payment as SetPreorderUnit, but creates the unit at once at _trans and goes
	/// straight to eIdle. The produce interval and elapsed time are zeroed.
	/// </summary>
	public KUnit RespawnUnitImmediately(
		KDBUnit _dbUnit, Transform _trans = null) {
		
		m_lastPreorderUnit = _dbUnit;
		
		KCombatState combatState = KGameManager.Get().m_combatState;
		m_waitForProduceTimer.m_fInterval = 0;
		m_waitForProduceTimer.m_fElps = 0;
		
		SetCurrentUnitPrice(_dbUnit.m_price);
		ModifyMoney(-_dbUnit.m_price, false);
		
		m_eState = EState.eIdle;
		
		KUnit respawnUnit = combatState.CreatePlayerUnit(
			this, m_lastPreorderUnit, m_isAI, _trans);
		
		return respawnUnit;
	}
	
	public void RespawnUnit() {

		m_eState = EState.eWaitForRespawn;
		
		m_nv.RPC("SyncAddDeadCnt", RPCMode.All);
		
		// When an HQ unit dies and the combat is not over yet, this ends the match. It sums the
		// scores of mobile-role records for faction 0 and faction 1, skipping records that are
		// counting down to destruction. It then broadcasts a signal suffixed with this record's
		// faction ID, such as DetornateBase1, together with both totals.
		if(m_ePlayerRole == EPlayerRole.eHQUnit && KCombatState.EEndCombat.eNotOverYet == KGameManager.Get().m_combatState.m_eEndCombat)
		{
			KPlayerInfo[] piList = KGameManager.Get().m_playerListTrans.GetComponentsInChildren<KPlayerInfo>();
			int fac0Score = 0;
			int fac1Score = 0;
			for(int i = 0; i != piList.Length; ++i){
				KPlayerInfo oneInfo = piList[i];
				if(EState.eCountdownDestory == oneInfo.m_eState)
					continue;
				if(EPlayerRole.eMobileUnit != oneInfo.m_ePlayerRole)
					continue;
						
				if(0 == oneInfo.m_facID){
					fac0Score += oneInfo.m_score.EncryptVar;
				}else if(1 == oneInfo.m_facID){
					fac1Score += oneInfo.m_score.EncryptVar;
				}
			}
					
			string signal = "DetornateBase" + m_facID.ToString();
			m_nv.RPC("SyncDetornateBase", RPCMode.All, signal, fac0Score, fac1Score);
		}
	}
	
	[RPC]
	private void SyncDetornateBase(string _signal, int _fac0Score, int _fac1Score) {
		// Runs on every peer. It emits the faction's signal, then records the HQ-destroyed ending,
		// this record's faction as the one whose HQ fell, and the sender's score totals.
		KMsg msg = new KMsg(_signal);
		msg.Emit(-1, true);
		
		KGameManager.Get().m_combatState.m_eEndCombat = KCombatState.EEndCombat.eBaseOnHQDestroyed;
		KGameManager.Get().m_combatState.m_destroyHQFacID = this.m_facID;
		
		KGameManager.Get().m_combatState.m_fac0Score = _fac0Score;
		KGameManager.Get().m_combatState.m_fac1Score = _fac1Score;
	}
	
	[RPC]
	private void SyncAddDeadCnt() {
		m_deadCnt++;
	}

	public void SetFactionID(int _facID) {
		m_nv.RPC("SyncSetFactionID", RPCMode.All, _facID);
	}
	

	[RPC]
	void SyncSetFactionID(int _facID) {
		
		// Team sizes are adjusted from the old m_facID before it is overwritten below, so this
		// must come first. An unset ID of -1 decrements nothing, and only IDs 0 and 1 are counted.
		if(Network.isServer){
			KCombatState combatState = KGameManager.Get().m_combatState;
			if(0 == m_facID){
				combatState.m_fac0TeamSize--;
			}
			if(1 == m_facID){
				combatState.m_fac1TeamSize--;
			}
			
			if(0 == _facID){
				combatState.m_fac0TeamSize++;
			}
			if(1 == _facID){
				combatState.m_fac1TeamSize++;
			}
			
			KMessageManager.UnSubscribeMsg(m_msgProductionBonus);
			m_msgProductionBonus = new KMsgHandler2<int, bool>(this.ResourceBuildingIncome);
			// The new layer is computed from _facID because m_facLayer still holds the old faction
			// here.
			m_msgProductionBonus.SubscribeMsg("ProductionBonus", KGameManager.Get().m_factionStartID + _facID);
			
			Debug.Log("register msgHandler------ProductionBonus");
		}
		
		m_facID = _facID;
		m_facLayer = KGameManager.Get().m_factionStartID + _facID;
	}
		
	public void FirstCaptureResourceBuilding(int _bonus, bool _isScore) {
		ModifyMoney(_bonus, _isScore, 1);
	}
	
	public void ResourceBuildingIncome(int _bonus, bool _isScore) {
		ModifyMoney(_bonus, _isScore, 2);
	}
	
	/// <summary>
	/// _hintType selects the notice shown in SyncModifyMoney: 0 shows none, 1 the first-capture
	/// bonus, and 2 building income.
	/// </summary>
	public void ModifyMoney(int _bonus, bool _isScore, int _hintType = 0)
	{	
		m_nv.RPC("SyncModifyMoney", RPCMode.All, _bonus, _isScore, _hintType);
	}
	
	[RPC]
	void SyncModifyMoney(int _bonus, bool _isScore, int _hintType){
		// Money always changes, and score changes by the same amount only when _isScore is set.
		// Notices appear only on the peer whose local player record is this one, and only while it
		// has a unit.
		m_money.EncryptVar += _bonus;
		if(_isScore){
			m_score.EncryptVar += _bonus;
		}
		
		if(1 == _hintType)
		{
			//first capture bonus.
			if( KGameManager.Get().m_combatState.m_localPI == this )
			{
				if(null != m_unit)
				{
					m_unit.m_uiHeadInfo.CaptureResourceBuildingBonus(_bonus);
				}
			}
		}
		else if (2 == _hintType)
		{
			if( KGameManager.Get().m_combatState.m_localPI == this )
			{
				if(null != m_unit)
				{
					m_unit.m_uiHeadInfo.ResourceBuildingIncome(_bonus);
				}
			}
		}
		
	}
	

	
	public void BonusHit(int _bonus) {
		m_nv.RPC("SyncBonusHit", RPCMode.All, _bonus);
	}
	

	[RPC]
	void SyncBonusHit(int _bonus) {
		// A hit bonus adds to both score and money. The notice is shown on any peer where m_unit
		// is set.
		m_score.EncryptVar += _bonus;
		int actBonus = _bonus;
		m_money.EncryptVar += actBonus;
				
		//only local OR AiProxy will show the information.	
		if(null != m_unit){
			m_unit.m_uiHeadInfo.AddHitUnitBonus(actBonus);
		}
	}
	
	public void BonusKill(int _bonus, NetworkViewID _nvID) {
		m_nv.RPC("SyncBonusKill", RPCMode.All, _bonus, _nvID);
	}
	
	[RPC]
	void SyncBonusKill(int _bonus, NetworkViewID _nvID) {
		
		// The record behind _nvID is looked up so its rank and name can appear in the notice. The
		// local player gets AddKillUnitBonus, and other peers with a unit get the Other variant.
		KPlayerInfo killerInfo = CovertFromNetworkViewID(_nvID);
		int actBonus = _bonus;
		m_money.EncryptVar += actBonus;
		m_score.EncryptVar += _bonus;
		m_killCnt++;
		
			
		//only local OR AiProxy will show the information.	
		if(null != m_unit){
			if(KGameManager.Get().m_combatState.m_localPI == this){
				m_unit.m_uiHeadInfo.AddKillUnitBonus(actBonus,
					KGameManager.Get().m_dbUserInfo.GetRankLocalizeID(killerInfo.m_rank), killerInfo.name);
			}else{
				m_unit.m_uiHeadInfo.AddKillUnitBonusOther(actBonus, 
					KGameManager.Get().m_dbUserInfo.GetRankLocalizeID(killerInfo.m_rank), killerInfo.name);
			}
		}
	}
	
	public void SetCurrentUnitPrice(int _price) {
		
		m_curUnitPrice = _price;
		// The value is already set locally, so the RPC goes only to the other peers.
		m_nv.RPC("SyncSetCurrentUnitPrice", RPCMode.Others, m_curUnitPrice);
	}
	
	[RPC]
	void SyncSetCurrentUnitPrice(int _price) {
		m_curUnitPrice = _price;
	}
	

	public static bool IsNullPlayerInfo(KPlayerInfo _pi) {
		// This uses UnityEngine.Object equality, so a destroyed record also counts as null.
		if(null == _pi)
			return true;
		return false;
	}
	

	public static KPlayerInfo CovertFromNetworkViewID(NetworkViewID _nvi) {
		// Returns null when no NetworkView matches the ID; otherwise returns that view's
		// KPlayerInfo component.
		NetworkView nv = NetworkView.Find(_nvi);
		if(null == nv)
			return null;
		
		KPlayerInfo pi = nv.GetComponent<KPlayerInfo>();
		return pi;
	}
}
