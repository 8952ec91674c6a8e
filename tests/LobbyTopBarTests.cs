/*
 * Lobby top-bar features exercised through the screens, with each result read back from the
 * server's account and the client's KDBUserInfo. Unlike the other lobby tests, gift packs are left
 * in place, so tests that need the lobby clear take the gift pack first. AccountOf reads the
 * server's record under its lock. Relogin logs out through the game's own message, lets the test
 * change the account while logged out, and logs back in, so login-time grants run again.
 */
using System;
using GameServer;
using Xunit;

/// <summary>
/// The lobby's mail, gifts, starter grants, tasks, lottery, leaderboard and settings, played through
/// the start program's screens against the server stand-in.
/// </summary>
public class LobbyTopBarTests
{
	static KDBUserInfo User { get { return KGameManager.Get().m_dbUserInfo; } }

	static Account AccountOf(GameSession _g)
	{
		// The server's threads change accounts while the test runs, so the lookup by the client's
		// user id is done under m_sync.
		lock (_g.m_server.m_sync)
			return _g.m_server.m_accounts.ByGuid(User.m_userID);
	}

	static void Relogin(GameSession _g, Action _whileLoggedOut = null)
	{
		// The settings panel's logout (the construction tutorial may hide the lobby's buttons).
		new KMsg("LoginOut").Emit(-1);
		_g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_loginState);
		if (_whileLoggedOut != null)
			lock (_g.m_server.m_sync)
				_whileLoggedOut();
		_g.EnterLobby();
	}

	[Fact]
	public void MailIsListedReadClaimedPushedAndDeleted()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			Account _account = AccountOf(g);
			g.Do("click Mail");
			g.Until(() => g.Screen().Contains("Mail0/Text: \"Welcome to the front"));
			g.Do("click Mail0/Read");
			g.Do("click Claim");
			// The mail's attachments are credited on the server first (ore 3500, coins 210, 25 of
			// A2, one exp card). The next wait checks that the client has caught up and that the
			// attachment is no longer listed.
			g.Until(() => _account.m_ore == 3500 && _account.m_coins == 210 && _account.m_ammo["A2"] == 25 && _account.m_exp2 == 1);
			g.Until(() => User.m_ore.EncryptVar == 3500 && User.m_exp2Num == 1 && !g.Screen().Contains("Attachment0"));

			lock (g.m_server.m_sync)
				g.m_server.SendMail(_account, "HQ", "Reinforcements", new System.Collections.Generic.List<AttachmentRow>());
			g.Until(() => g.Screen().Contains("Mail0/Text: \"Reinforcements\""));
			Assert.Contains("Mail1/Text: \"Welcome to the front", g.Screen());
			g.Do("click Mail0/Delete");
			Assert.DoesNotContain("Reinforcements", g.Screen());
			Assert.Contains("Pages: \"1\"", g.Screen());
		}
	}

	[Fact]
	public void GiftPackAndGiftCodeAreCreditedAnUnknownCodeIsRefused()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			Account _account = AccountOf(g);
			g.Do("click GiftPanel/Take");
			g.Until(() => _account.m_ore == 4000 && User.m_ore.EncryptVar == 4000 && User.m_exp2Num == 1);

			g.Do("click GiftCode");
			g.Do("type GiftCodePanel/Code NOSUCHCODE");
			g.Do("click GiftCodePanel/Submit");
			g.Until(() => g.Screen().Contains("Invalid exchange code"));
			// The refused code leaves the 4000 ore from the gift pack as it was.
			Assert.Equal(4000, _account.m_ore);
			g.Do("type GiftCodePanel/Code WELCOME2024");
			g.Do("click GiftCodePanel/Submit");
			// The valid code adds 2000 ore and 5 gold: 4000 → 6000 and 200 → 205.
			g.Until(() => _account.m_ore == 6000 && User.m_ore.EncryptVar == 6000 && User.m_gold.EncryptVar == 205);
		}
	}

	[Fact]
	public void StarterGrantsAndOfflineExpAreSentOnLobbyEntry()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			Account _account = AccountOf(g);
			// The tutorial checks wait until the gift packs are taken.
			g.Do("click GiftPanel/Take");
			g.Until(() => _account.m_ore == 4000);
			// Stores 150 offline experience in the client's local config for this server and user,
			// to be sent at a later login.
			User.SetUserConfigOfflineExp(KGameManager.Get().m_curSelectServer, User.m_userID, 150);
			// Construction tutorial not done: ore and the second gold grant, flags written back.
			Relogin(g, () => _account.m_newStatus &= ~(int)KDBUserInfo.EUserState.eFinishConstructTutorial);
			// Because the construction tutorial is not done, the login grants ore and gold again:
			// 4000 + 30000 = 34000 ore and 204 coins.
			g.Until(() => _account.m_ore == 34000 && _account.m_coins == 204 && User.m_ore.EncryptVar == 34000);
			// The grant flags are set on the client and then written back, until the server's
			// status equals the client's tutorial state.
			g.Until(() => User.CheckState(KDBUserInfo.EUserState.eGiveOre) && User.CheckState(KDBUserInfo.EUserState.eGiveGold2)
				&& _account.m_newStatus == User.m_tutorialState);

			// Tutorials done: the offline experience is recorded.
			Relogin(g, () => _account.m_newStatus |= (int)KDBUserInfo.EUserState.eFinishConstructTutorial);
			// With the tutorials done, the 150 is added on both sides and the local record is
			// reset to 0.
			g.Until(() => _account.m_exp == 150 && User.m_exp == 150);
			Assert.Equal(0, User.GetUserConfigOfflineExp(KGameManager.Get().m_curSelectServer, User.m_userID));
		}
	}

	[Fact]
	public void TaskIsTakenAdvancedByThePushedProgressAndAborted()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			Account _account = AccountOf(g);
			g.Do("click GiftPanel/Take");
			// Waits for the gift panel to close so it does not cover the Tasks button.
			g.Until(() => !KGameManager.Get().m_entryState.m_guiGiftPanel.gameObject.activeSelf);
			g.Do("click Tasks");
			g.Do("click Task2");
			g.Do("click Available/Take");
			g.Until(() => User.GetTask("T03").m_eState == KDBTask.EState.eActive);
			Assert.Contains("Left: \"Steps left: 2\"", g.Screen());

			// One draw is one step of "Lucky draw"; the server pushes it.
			g.Do("click TaskPanel(Clone)/Close");
			g.Do("click Lottery");
			g.Do("click Box1");
			g.Do("click Question/Yes");
			// The task's step count comes from the server's push after the draw; the client does
			// not count it itself.
			g.Until(() => User.GetTask("T03").m_curStep == 1);
			g.Do("click LotteryPanel(Clone)/Close");
			g.Do("click Tasks");
			g.Do("click Task2");
			g.Until(() => g.Screen().Contains("Left: \"Steps left: 1\""));

			// Taking another task aborts the current one.
			g.Do("click Task0");
			g.Do("click Available/Take");
			// Taking a second task asks for confirmation before the active one is aborted.
			g.Do("click Question/Yes");
			g.Until(() => User.GetTask("T01").m_eState == KDBTask.EState.eActive && User.GetTask("T03").m_eState == KDBTask.EState.eInactive);
			// The server's lobby record must also switch to T01, so the check is made under the
			// server lock.
			g.Until(() => { lock (g.m_server.m_sync) return g.m_server.LobbyOf(_account).m_activeTask == "T01"; });
		}
	}

	[Fact]
	public void LotteryDrawsFreeThenPaidAndRefusesWithTooLittleOre()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			Account _account = AccountOf(g);
			g.Do("click Lottery");
			g.Do("click Box1");
			g.Do("click Question/Yes");
			g.Until(() => g.Screen().Contains("LotteryPanel(Clone)/Count: \"Count:"));
			// The first draw is free, so ore stays at 3000.
			Assert.Equal(3000, _account.m_ore);
			g.Do("click Again");
			g.Do("click Box2");
			g.Do("click Question/Yes");
			// The second draw costs 2000: 3000 → 1000.
			g.Until(() => _account.m_ore == 1000 && User.m_ore.EncryptVar == 1000);
			g.Do("wait 2");
			g.Do("click Again");
			g.Do("click Box3");
			// With 1000 ore the third draw is refused before any request is sent, and the server's
			// ore does not change.
			Assert.Contains("You need 2000 ore", g.Screen());
			Assert.Equal(1000, _account.m_ore);
		}
	}

	[Fact]
	public void LeaderboardRanksTheServersPlayersAndSendsAFriendRequestFromARow()
	{
		using (GameSession g = new GameSession())
		{
			lock (g.m_server.m_sync)
				g.m_server.m_accounts.ByName("demo").m_exp = 500;
			g.EnterLobby();
			g.Do("click Leaderboard");
			g.Until(() => g.Screen().Contains("Row0/Name: \"demo\""));
			Assert.Contains("Row0/Exp: \"500\"", g.Screen());
			// The player's own place is any positive number, since how it ranks among the other
			// accounts is not fixed here.
			Assert.Matches("Me/Place: \"[1-9][0-9]*\"", g.Screen());
			g.Do("click Row0/AddFriend");
			Assert.Contains("demo", User.m_combatRequestFriendList);
		}
	}

	[Fact]
	public void SettingsAreSavedHelpOpensAndLogoutReturnsToLogin()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			g.Do("click Help");
			Assert.Contains("HelpPanel(Clone)/Topics/Keys", g.Screen());
			g.Do("click HelpPanel(Clone)/Close");
			Assert.DoesNotContain("HelpPanel", g.Screen());
			g.Do("click Settings");
			g.Do("set Music UISlider.sliderValue 0.25");
			g.Do("set Effects UISlider.sliderValue 0.5");
			g.Do("set Resolution UIPopupList.selection 800x600");
			g.Do("set Language UIPopupList.selection CN");
			// Auto-fire outside a battle: no local player yet; the switch reaches the server.
			g.Do("click AutoFire");
			// The auto-fire switch is saved as a status bit on the server account.
			g.Until(() => (AccountOf(g).m_newStatus & (int)KDBUserInfo.EUserState.eUseAutoFire) != 0);
			// Shows the switch caused no logged exception, even though there is no local player
			// outside a battle.
			Assert.DoesNotContain("Exception", g.m_output.ToString());
			g.Do("click Logout");
			g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_loginState);
			Assert.Contains("CenterPanel/Login: button", g.Screen());
			// What the settings panel reads at the next start.
			Assert.Equal(0.25f, User.GetBackgroundMusicVolume(), 3);
			Assert.Equal(0.5f, User.GetSoundEffectVolume(), 3);
			Assert.Equal("800x600", User.GetResolution());
			Assert.Equal("CN", User.GetLanguage());
		}
	}
}
