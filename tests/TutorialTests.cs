using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorials a new player is given, run as the player does what each step asks.
/// </summary>
public class TutorialTests
{
	static KDBUserInfo User { get { return KGameManager.Get().m_dbUserInfo; } }
	static KCombatState Combat { get { return KGameManager.Get().m_combatState; } }

	/// <summary>Logs in as a new player (tutorials not done) and takes the welcome pack.</summary>
	static void EnterAsNewPlayer(GameSession _g)
	{
		_g.Do("click StartInfoPanel/Close");
		_g.Do("click Login");
		_g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState && KGameManager.Get().m_entryState.m_guiGiftPanel.gameObject.activeInHierarchy);
		_g.Do("click GiftPanel/Take");
	}

	/// <summary>Whether the tutorial panel shows the step.</summary>
	static bool Shows(KGuiTutorialPanel _gtp, string _step)
	{
		return _gtp.gameObject.activeInHierarchy && _gtp.m_stepPC.transform.Find(_step).gameObject.activeSelf;
	}

	static void RunUntil(Func<bool> _condition, float _gameSeconds)
	{
		for (float t = 0; !_condition(); t += 0.1f)
		{
			if (t >= _gameSeconds)
			{
				string _units = "";
				foreach (KUnit u in Combat.m_unitList) _units += u.name + " " + u.transform.position + " " + u.m_healthCpt.m_curHealth + "; ";
				Assert.True(false, "not there in " + _gameSeconds + " s of game time: " + _units);
			}
			Engine.Step(0.1f);
		}
	}

	[Fact]
	public void TheTutorialBattleRunsItsStepsAndTheFlagReachesTheServer()
	{
		using (GameSession g = new GameSession())
		{
			EnterAsNewPlayer(g);
			KGuiTutorialPanel _gtp = null;
			g.Until(() => (_gtp = KGameManager.QueryGuiTutorialPanel("CombatTutorial")) != null && Shows(_gtp, "Welcome"));
			g.Do("wait 0.2");
			g.Do("click Welcome/Next");
			g.Until(() => Application.loadedLevelName == "3sceneTutorial" && Shows(_gtp, "BuyUnit"), 15);
			g.Do("wait 1.5");
			Assert.Contains("BuyUnit/Hint: \"This is the factory", g.Screen());
			g.Do("click FactoryPanel/BadBoy");
			g.Do("click FactoryPanel/Buy");
			RunUntil(() => Shows(_gtp, "Capture"), 20);
			// The capture point in the middle, seen from the camera behind the unit.
			g.Do("tap 711 330");
			RunUntil(() => Shows(_gtp, "Enemy"), 60);
			Assert.Contains("Enemy/Hint: \"The point is yours", g.Screen());
			// A little ahead; the unit fires at the enemy unit by itself.
			g.Do("tap 640 256");
			RunUntil(() => Shows(_gtp, "AttackHQ"), 60);
			Assert.Contains("AttackHQ/Hint: \"Well done", g.Screen());
			// North, within range of the enemy headquarters.
			g.Do("tap 640 323");
			RunUntil(() => Shows(_gtp, "Report") && Combat.m_hasShowCombatReport, 120);
			Assert.True(Combat.m_isVictory);
			Assert.Contains("Report/Hint: \"Victory", g.Screen());

			g.Do("click m_combatReport/Quit");
			g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState);
			Assert.True(User.CheckState(KDBUserInfo.EUserState.eFinishCombatTutorial));
			g.Until(() => { lock (g.m_server.m_sync) return (g.m_server.m_accounts.ByGuid(User.m_userID).m_newStatus & (int)KDBUserInfo.EUserState.eFinishCombatTutorial) != 0; });
			// Back in the lobby the next tutorial, the first battle, begins.
			KGuiTutorialPanel _next = KGameManager.QueryGuiTutorialPanel("FirstBattleTutorial");
			g.Until(() => Shows(_next, "Battle"));
			Assert.Contains("Battle/Hint: \"Your training is over", g.Screen());
		}
	}

	[Fact]
	public void TheLobbyTutorialRunsItsStepsAndTheFlagReachesTheServer()
	{
		const int _allButLobby = 0x4700 & ~(int)KDBUserInfo.EUserState.eFinishEntryTutorial;
		using (GameSession g = new GameSession(true, _server => _server.m_data.m_newUser.m_newStatus = _allButLobby))
		{
			EnterAsNewPlayer(g);
			KGuiTutorialPanel _gtp = null;
			g.Until(() => (_gtp = KGameManager.QueryGuiTutorialPanel("EntryTutorial")) != null && Shows(_gtp, "Lobby"));
			Assert.Contains("Lobby/Hint: \"This is your lobby", g.Screen());
			g.Do("wait 0.2");
			g.Do("click Lobby/Next");
			Assert.Contains("Store/Hint: \"Units, ammunition and more", g.Screen());
			g.Do("wait 0.2");
			g.Do("click OpenStore");
			Assert.False(_gtp.gameObject.activeSelf);
			Assert.True(User.CheckState(KDBUserInfo.EUserState.eFinishEntryTutorial));
			g.Until(() => { lock (g.m_server.m_sync) return g.m_server.m_accounts.ByGuid(User.m_userID).m_newStatus == 0x4700; });
		}
	}

	[Fact]
	public void TheConstructionTutorialStartsWithNoExceptionInTheLobby()
	{
		const int _allButConstruction = 0x4700 & ~(int)KDBUserInfo.EUserState.eFinishConstructTutorial;
		using (GameSession g = new GameSession(true, _server => _server.m_data.m_newUser.m_newStatus = _allButConstruction))
		{
			EnterAsNewPlayer(g);
			KGuiTutorialPanel _gtp = null;
			g.Until(() => (_gtp = KGameManager.QueryGuiTutorialPanel("ConstructTutorial")) != null && Shows(_gtp, "EnterBase"));
			// The production and research panels loaded ahead wait hidden until a building binds them.
			g.Do("wait 1");
			Assert.DoesNotContain("Exception", g.m_output.ToString());
		}
	}
}
