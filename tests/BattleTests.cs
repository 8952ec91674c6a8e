using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles as the player starts them, run on the engine stand-in by the game's own combat code:
/// the offline skirmish from the login screen, and the rules a battle rests on (damage and death,
/// capture, the countdown's end on score, the VIP gates).
/// </summary>
public class BattleTests
{
	static KCombatState Combat { get { return KGameManager.Get().m_combatState; } }

	/// <summary>
	/// The offline skirmish from the login screen, with no game server: the battle starts, the
	/// player buys a unit from the factory and the battle is fought until its end.
	/// </summary>
	static void StartOfflineBattle(GameSession _g)
	{
		_g.Do("click Offline");
		_g.Do("click OfflineGamePanel/Start");
		_g.Until(() => Combat.m_startCombat && Application.loadedLevelName == "Map01");
		_g.Do("wait 0.5");
		_g.Do("click FactoryPanel/Buy");
		_g.Until(() => Combat.m_localPI.m_unit != null);
	}

	/// <summary>Game time in large steps (the engine stand-in's frame), until the condition holds.</summary>
	static void RunUntil(Func<bool> _condition, float _gameSeconds)
	{
		for (float t = 0; !_condition(); t += 0.1f)
		{
			Assert.True(t < _gameSeconds, "the battle did not get there in " + _gameSeconds + " s of game time");
			Engine.Step(0.1f);
		}
	}

	/// <summary>
	/// A single-player battle from the lobby, as the player starts it: the combat-mode panel, the
	/// campaign (a free ticket), the first mission of the first map, begin.
	/// </summary>
	static void StartSingleBattle(GameSession _g, bool _enterLobby = true)
	{
		if (_enterLobby)
			_g.EnterLobby();
		_g.Do("click Battle");
		_g.Do("click SinglePlayer");
		_g.Until(() => KGameManager.Get().m_hintService.m_hintQuestion.activeSelf);
		Assert.Contains("Free special battles left today: 3", _g.Screen());
		_g.Do("click Question/Yes");
		_g.Do("click Map0/Mission0");
		_g.Do("click Begin");
		_g.Until(() => Combat.m_startCombat && Application.loadedLevelName == "Map01");
		Assert.Equal(KCombatState.EPlayMode.eSinglePlayerMode, Combat.m_ePlayMode);
		_g.Do("wait 0.5");
		_g.Do("click FactoryPanel/Buy");
		_g.Until(() => Combat.m_localPI.m_unit != null);
	}

	static GameServer.Account Me(GameSession _g)
	{
		return _g.m_server.m_accounts.ByGuid(KGameManager.Get().m_dbUserInfo.m_userID);
	}

	[Fact]
	public void ASinglePlayerBattleIsWonTheResultGoesToTheServerAndTheRankGoesUp()
	{
		using (GameSession g = new GameSession())
		{
			StartSingleBattle(g);
			GameServer.Account _me = Me(g);

			// A won battle on score: 20000 points bring 130 exp, enough for the second rank.
			Combat.m_localPI.m_score.EncryptVar += 20000;
			Combat.m_cutdownTimer.m_fElps = Combat.m_cutdownTimer.m_fInterval - 0.05;
			RunUntil(() => Combat.m_hasShowCombatReport, 20f);
			Assert.True(Combat.m_isVictory);
			Assert.Contains("victory", g.Screen());

			// The ticket is spent, the exp, the victory and the mission's progress are the server's.
			g.Until(() => _me.m_victories == 1 && g.m_server.BattleOf(_me).m_singleProgress == 1);
			Assert.Equal(2, _me.m_freeSp);
			Assert.True(_me.m_exp >= 100, "exp at the server: " + _me.m_exp);

			// Back in the lobby the promotion shows and the mission is finished.
			g.Do("click m_combatReport/Quit");
			g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState && KGameManager.Get().m_entryState.m_guiPromotion.gameObject.activeSelf);
			Assert.Equal("PFC", KGameManager.Get().m_dbUserInfo.m_rank);
			Assert.Equal(KGuiMapItem.EState.eFinished, KGameManager.Get().m_entryState.m_guiSinglePlayerPanel.m_mapItemGrp[0].m_guiMapItemList[0].m_eState);

			// The promotion panel stands in for the lobby's panels; closing it brings them back.
			Assert.Contains("PromotionPanel/Rank: \"Private First Class\"", g.Screen());
			g.Do("click PromotionPanel/Close");
			string _lobby = g.Screen();
			Assert.Contains("/Battle: button", _lobby);
			Assert.Contains("/Mail: button", _lobby);
			Assert.Contains("/Tasks: button", _lobby);
		}
	}

	[Fact]
	public void WithoutTicketsTheCampaignOffersTheStore()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			Me(g).m_freeSp = 0;
			g.Do("click Battle");
			g.Do("click SinglePlayer");
			g.Until(() => KGameManager.Get().m_hintService.m_hintQuestion.activeSelf);
			Assert.Contains("No special battle tickets left. Go to the store?", g.Screen());
			g.Do("click Question/Yes");
			g.Until(() => KGameManager.GetGuiStorePanel().gameObject.activeInHierarchy);
			Assert.False(KGameManager.Get().m_entryState.m_guiSinglePlayerPanel.gameObject.activeSelf);
		}
	}

	[Fact]
	public void InASinglePlayerBattleAVipRespawnsAndTeleportsAsTheServerAllows()
	{
		using (GameSession g = new GameSession(true, s => {
			GameServer.Account _vip = s.m_accounts.ByName("demo2");
			_vip.m_vipLevel = "S";
			_vip.m_vipUntil = DateTime.Now.AddDays(1);
		}))
		{
			g.Do("click StartInfoPanel/Close");
			g.Do("click ChangeAccount");
			g.Do("type AccountPanel/Name demo2");
			g.Do("type AccountPanel/Password 123456");
			g.Do("click AccountPanel/Submit");
			g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState && !KGameManager.Get().m_hintService.m_hintBusy.activeSelf);
			StartSingleBattle(g, false);
			KDBUserInfo _db = KGameManager.Get().m_dbUserInfo;
			GameServer.BattleRecord _rights = g.m_server.BattleOf(g.m_server.m_accounts.ByName("demo2"));
			Assert.Equal(2, _db.m_vipLevel);
			Assert.Equal(4, _db.m_curAvailableRespawnCnt);
			Assert.Equal(1, _db.m_curAvailableTeleportCnt);
			g.Until(() => _rights.m_respawnsLeft == 4 && _rights.m_teleportsLeft == 1);

			// The unit falls; the respawn box offers the immediate respawn, which the server counts.
			KPlayerInfo _me = Combat.m_localPI;
			KOnBulletHitInfo _hit = new GameObject("Hit").AddComponent<KOnBulletHitInfo>();
			KUnit _enemy = null;
			RunUntil(() => (_enemy = FindUnit(1 - _me.m_facID)) != null, 30f);
			_hit.m_wpnUserPI = _enemy.m_pi;
			_hit.m_decHealth = 100000f;
			_me.m_unit.m_healthCpt.OnBulletHit(_hit);
			RunUntil(() => KGameManager.GetGuiCombatUser().m_factoryPanel.activeSelf, 30f);
			g.Do("click FactoryPanel/BadBoy");
			g.Do("click FactoryPanel/Buy");
			KGuiRespawnUnit _respawn = KGameManager.GetGuiCombatUser().m_guiRespawnUnit;
			g.Until(() => _respawn.gameObject.activeSelf && _me.m_eState == KPlayerInfo.EState.eWaitForProduce);
			Assert.True(_respawn.m_immediateRespawnBtn.activeSelf);
			g.Do("click Respawn/ImmediateRespawn");
			Assert.True(_me.m_waitForProduceTimer.m_fElps >= _me.m_waitForProduceTimer.m_fInterval - 0.2);
			g.Until(() => _rights.m_respawnsLeft == 3 && _db.m_curAvailableRespawnCnt == 3);
			g.Until(() => _me.m_unit != null && _me.m_unit.m_eUnitState == KUnit.EUnitState.eAlive);

			// The top view shows the teleport marks; one teleport is allowed, the second is not.
			g.Do("click m_miniMapBtn");
			KGuiTeleport _teleport = (KGuiTeleport)UnityEngine.Object.FindObjectOfType(typeof(KGuiTeleport));
			g.Do("wait 0.1");
			Assert.True(_teleport.m_teleportBtn.gameObject.activeSelf);
			_teleport.SendMessage("OnTeleport");
			Assert.Equal(0, _db.m_curAvailableTeleportCnt);
			g.Until(() => _rights.m_teleportsLeft == 0);
			g.Do("click m_miniMapBtn");
			_teleport.SendMessage("OnTeleport");
			Assert.Equal(0, _db.m_curAvailableTeleportCnt);
		}
	}

	[Fact]
	public void OfflineSkirmishRunsToItsEndAndKeepsTheExpLocally()
	{
		using (GameSession g = new GameSession(false))
		{
			StartOfflineBattle(g);
			Assert.Equal(KCombatState.EPlayMode.eOfflineGame, Combat.m_ePlayMode);

			// The AI commanders capture the points and take them from each other while both
			// headquarters stand, each at its own base. A taken point's label shows its owner: green
			// for the player's side, red for the enemy's.
			KResourceBuilding[] _points = (KResourceBuilding[])UnityEngine.Object.FindObjectsOfType(typeof(KResourceBuilding));
			int[] _owners = System.Array.ConvertAll(_points, _p => _p.m_ownFacLayer);
			bool _changedHands = false;
			RunUntil(() => {
				for (int i = 0; i != _points.Length; ++i)
				{
					int _owner = _points[i].m_ownFacLayer;
					if (_owners[i] != -1 && _owner != _owners[i])
					{
						_changedHands = true;
						Assert.Equal(_owner == Combat.m_localPI.m_facLayer ? Color.green : Color.red, _points[i].m_uiRB.m_resBuildingName.color);
					}
					_owners[i] = _owner;
				}
				return _changedHands;
			}, 300f);
			Assert.NotNull(FindUnit(0, KPlayerInfo.EPlayerRole.eHQUnit));
			Assert.NotNull(FindUnit(1, KPlayerInfo.EPlayerRole.eHQUnit));

			// The battle goes on until the countdown ends (brought forward here).
			Combat.m_cutdownTimer.m_fElps = Combat.m_cutdownTimer.m_fInterval - 0.05;
			RunUntil(() => Combat.m_hasShowCombatReport, 20f);
			Assert.Equal(KCombatState.EEndCombat.eBaseOnScore, Combat.m_eEndCombat);
			Assert.Contains("m_combatReport/m_exp", g.Screen());

			int _exp = KGameManager.Get().m_dbUserInfo.GetUserConfigOfflineExp(KGameManager.Get().m_curSelectServer, KGameManager.Get().m_dbUserInfo.m_userID);
			Assert.True(_exp >= 50, "offline exp kept: " + _exp);

			g.Do("click m_combatReport/Quit");
			g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_loginState && Application.loadedLevelName == "Empty");
		}
	}

	[Fact]
	public void AHitTakesHealthAndALethalOneDestroysTheUnitAndPaysTheKiller()
	{
		using (GameSession g = new GameSession(false))
		{
			StartOfflineBattle(g);
			KPlayerInfo _me = Combat.m_localPI;
			KUnit _enemy = null;
			RunUntil(() => (_enemy = FindUnit(1 - _me.m_facID)) != null, 30f);
			KHealthCpt _health = _enemy.m_healthCpt;
			float _full = _health.m_curHealth;

			KOnBulletHitInfo _hit = new GameObject("Hit").AddComponent<KOnBulletHitInfo>();
			_hit.m_wpnUserPI = _me;
			_hit.m_decHealth = 10f;
			_health.OnBulletHit(_hit);
			Assert.Equal(_full - 10f, _health.m_curHealth, 3);
			Assert.True(_me.m_score.EncryptVar > 0, "a hit scores");

			// A unit of one's own side takes no damage.
			KUnit _friend = _me.m_unit;
			float _friendHealth = _friend.m_healthCpt.m_curHealth;
			_friend.m_healthCpt.OnBulletHit(_hit);
			Assert.Equal(_friendHealth, _friend.m_healthCpt.m_curHealth);

			_hit.m_decHealth = 100000f;
			_health.OnBulletHit(_hit);
			Assert.Equal(0f, _health.m_curHealth);
			Assert.Equal(KUnit.EUnitState.eCountdownDestory, _enemy.m_eUnitState);
			Assert.Equal(1, _me.m_killCnt);
			Assert.Equal(1, _enemy.m_pi.m_deadCnt);
			Assert.Equal(KPlayerInfo.EState.eWaitForRespawn, _enemy.m_pi.m_eState);
		}
	}

	static KUnit FindUnit(int _facID, KPlayerInfo.EPlayerRole _role = KPlayerInfo.EPlayerRole.eMobileUnit)
	{
		foreach (KUnit _unit in Combat.m_unitList)
			if (_unit.m_pi.m_facID == _facID && _unit.m_pi.m_ePlayerRole == _role && _unit.m_eUnitState == KUnit.EUnitState.eAlive)
				return _unit;
		return null;
	}

	[Fact]
	public void TheCountdownsEndDecidesOnScore()
	{
		using (GameSession g = new GameSession(false))
		{
			StartOfflineBattle(g);
			Combat.m_localPI.m_score.EncryptVar += 100000;
			Combat.m_cutdownTimer.m_fElps = Combat.m_cutdownTimer.m_fInterval - 0.05;
			RunUntil(() => Combat.m_combatOver, 5f);
			Assert.Equal(KCombatState.EEndCombat.eBaseOnScore, Combat.m_eEndCombat);
			Assert.True(Combat.m_isVictory);
			RunUntil(() => Combat.m_hasShowCombatReport, 20f);
			Assert.Contains("victory", g.Screen());
		}
	}

	[Fact]
	public void RespawnAndTeleportStayBehindTheVipLevel()
	{
		using (GameSession g = new GameSession(false))
		{
			StartOfflineBattle(g);
			KDBUserInfo _db = KGameManager.Get().m_dbUserInfo;
			Assert.Equal(0, _db.m_vipLevel);
			Assert.Equal(0, _db.m_curAvailableRespawnCnt);
			Assert.Equal(0, _db.m_curAvailableTeleportCnt);

			// Without VIP 2 the immediate respawn does nothing: the unit is still produced in its time.
			g.Do("click FactoryPanel/Buy");
			KPlayerInfo _me = Combat.m_localPI;
			_me.SetPreorderUnit(_db.GetUnitByName("BadBoy"));
			new KMsg("ImmediateRespawn").Emit(-1, true);
			Assert.Equal(0, _db.m_curAvailableRespawnCnt);
			Assert.True(_me.m_waitForProduceTimer.m_fElps < _me.m_waitForProduceTimer.m_fInterval - 0.5);
			KGuiRespawnUnit _respawn = KGameManager.GetGuiCombatUser().m_guiRespawnUnit;
			Assert.False(_respawn.m_immediateRespawnBtn.activeSelf);
		}
	}
}
