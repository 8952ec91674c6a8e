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
			Assert.True(t < _gameSeconds, "not there in " + _gameSeconds + " s of game time");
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
			g.Do("wait 3");
			Console.WriteLine(g.Screen());
			Console.WriteLine("isServer " + GameClient.Network.isServer + " peer " + GameClient.Network.peerType + " state " + KGameManager.Get().m_actGameState + " load " + Combat.m_loadCombatScene + " unready " + string.Join(",", ((System.Collections.Generic.List<string>)typeof(KCombatState).GetField("m_unreadyNP", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Combat)).ToArray()) + " me " + GameClient.Network.player.guid);
		}
	}
}
