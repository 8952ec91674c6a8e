/*
 * Lobby tests that go through the profile, garage, equipment, store, VIP and card synthesis panels
 * using console commands. Lobby builds the session: it clears the gift packs, optionally gives the
 * new-user template a veteran's resources, runs the caller's change, and then logs in. Each action
 * waits until the client's KDBUserInfo shows the result and the busy overlay has gone. The test
 * then compares the server's Account, found through Account, and the gold label on screen.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's profile, garage, equipment, store and VIP jobs, clicked through the game's panels as
/// the start program builds them, against the game server stand-in.
/// </summary>
public class LobbyTests
{
	static KDBUserInfo User { get { return KGameManager.Get().m_dbUserInfo; } }
	/// <summary>
	/// Used in each wait, so the next command does not run while the busy overlay from the last
	/// request is still showing.
	/// </summary>
	static bool NotBusy() { return !KGameManager.Get().m_hintService.m_hintBusy.activeSelf; }

	/// <summary>
	/// A new player's lobby without the welcome gift pack in front of it; a veteran starts with
	/// 5000 gold, 500 diamonds, the second rank and three technologies researched.
	/// </summary>
	static GameSession Lobby(bool _veteran, Action<GameSession> _before = null)
	{
		GameSession g = new GameSession();
		g.m_server.m_data.m_giftPacks.Clear();
		if (_veteran)
		{
			GameServer.NewUserRow _new = g.m_server.m_data.m_newUser;
			_new.m_coins = 5000;
			_new.m_diamonds = 500;
			_new.m_exp = 150;
			_new.m_researched.AddRange(new string[] { "S01", "S05", "S07" });
		}
		if (_before != null)
			_before(g);
		g.EnterLobby();
		return g;
	}

	/// <summary>The logged-in player's account on the server.</summary>
	static GameServer.Account Account(GameSession g)
	{
		// Skips sessions that have not logged in yet, whose m_account is null. Returns null when
		// no session has an account.
		foreach (GameServer.Session _s in g.m_server.Sessions)
			if (_s.m_account != null)
				return _s.m_account;
		return null;
	}

	[Fact]
	public void ProfileChangesHeadIconNamesForFreeAndRenamesFor50Gold()
	{
		using (GameSession g = Lobby(false))
		{
			g.Do("click OpenProfiles");
			g.Do("click Icon3");
			g.Do("click ChangeIcon");
			g.Until(() => User.m_headIconIdx == 3 && NotBusy());
			// The server stores the chosen icon index as the string "3".
			Assert.Equal("3", Account(g).m_headIcon);

			g.Do("type NameInput Rookie");
			g.Do("type Password1 123456");
			g.Do("type Password2 123456");
			g.Do("click m_profilesPanel/Submit");
			g.Until(() => User.m_userName == "Rookie" && NotBusy());
			// The first naming costs nothing, so the new player's 200 gold is unchanged.
			Assert.Equal(200, User.m_gold.EncryptVar);

			g.Do("click ModifyAccount");
			g.Do("click Question/Yes");
			g.Do("type NameInput Rookie2");
			g.Do("click m_profilesPanel/Submit");
			g.Until(() => User.m_userName == "Rookie2" && NotBusy());
			g.Do("click m_profilesPanel/Close");
			// Renaming costs 50, so 200 − 50 = 150. This is checked on the client, on the server
			// and on the screen label below.
			Assert.Equal(150, User.m_gold.EncryptVar);
			Assert.Equal(150, Account(g).m_coins);
			Assert.Equal("Rookie2", Account(g).m_name);
			Assert.Contains("m_goldLabel: \"150\"", g.Screen());
			Assert.DoesNotContain("m_profilesPanel", g.Screen());
		}
	}

	[Fact]
	public void RenameWithTooLittleGoldIsRefused()
	{
		// 40 coins is below the 50 a rename costs.
		using (GameSession g = Lobby(false, s => s.m_server.m_data.m_newUser.m_coins = 40))
		{
			g.Do("click OpenProfiles");
			g.Do("type NameInput Rookie");
			g.Do("type Password1 123456");
			g.Do("type Password2 123456");
			g.Do("click m_profilesPanel/Submit");
			g.Until(() => User.m_userName == "Rookie" && NotBusy());
			g.Do("click ModifyAccount");
			Assert.Contains("Hint/Text", g.Screen());
			// Only a hint is shown; no yes/no question opens, so there is no way to confirm the
			// rename.
			Assert.False(KGameManager.Get().m_hintService.m_hintQuestion.activeSelf);
			Assert.Equal(40, Account(g).m_coins);
		}
	}

	[Fact]
	public void GarageRentsAUnitAndShowsItUnlocked()
	{
		using (GameSession g = Lobby(true))
		{
			Assert.Contains("Unit_Hornet/Locked/Price: \"900\"", g.Screen());
			g.Do("click Unit_Hornet");
			g.Do("click 7Days");
			g.Do("click m_uiGO/Buy");
			g.Do("click Question/Yes");
			g.Until(() => KGameManager.Get().m_hintService.m_hint.activeSelf);
			g.Do("click Hint/Close");
			g.Do("click BackToUnits");
			Assert.Equal(KDBUnit.ELockType.eUnlockByTime, User.GetUnitByName("Hornet").m_eLockType);
			// The veteran's 5000 gold less 300 for the 7-day rental gives 4700.
			Assert.Equal(4700, Account(g).m_coins);
			string _screen = g.Screen();
			Assert.Contains("m_goldLabel: \"4700\"", _screen);
			Assert.Contains("Unit_Hornet/Rented", _screen);
		}
	}

	[Fact]
	public void GarageRefusesAUnitWithTooLittleGoldOrRank()
	{
		// A veteran has the rank for the Hornet but only 100 of the 900 gold, so the panel offers
		// Recharge instead of Buy.
		using (GameSession g = Lobby(true, s => s.m_server.m_data.m_newUser.m_coins = 100))
		{
			g.Do("click Unit_Hornet");
			// Gives the unit panel about nine frames at 1/30 s to open before the screen is read.
			g.Do("wait 0.3");
			string _screen = g.Screen();
			Assert.Contains("m_uiGO/Recharge", _screen);
			Assert.DoesNotContain("m_uiGO/Buy", _screen);
		}
		// A new player lacks the rank, so the rental choices are never offered.
		using (GameSession g = Lobby(false))
		{
			Assert.Contains("Unit_Hornet/RankRequired", g.Screen());
			g.Do("click Unit_Hornet");
			Assert.DoesNotContain("m_uiGO/7Days", g.Screen());
		}
	}

	[Fact]
	public void EquipmentMountsAndUnmountsAndBuysASlot()
	{
		using (GameSession g = Lobby(true))
		{
			g.Do("click Unit_BadBoy");
			g.Do("click Slot1");
			g.Do("click Tech_ESA/Mount");
			g.Until(() => User.GetUnitByName("BadBoy").m_slots[0] != null && NotBusy());
			// The server records ESA as mounted under the key "1:0".
			Assert.Equal("ESA", Account(g).m_mounted["1:0"]);
			g.Do("wait 0.6");
			Assert.Contains("Tech_ESA/Unmount", g.Screen());
			g.Do("click Tech_ESA/Unmount");
			g.Until(() => User.GetUnitByName("BadBoy").m_slots[0] == null && NotBusy());
			Assert.Empty(Account(g).m_mounted);
			g.Do("click EquipmentPanel(Clone)/Close");

			g.Do("click Slot7/BuySlot");
			g.Do("click Question/Yes");
			g.Until(() => User.GetUnitByName("BadBoy").m_paySlot[0] == 1 && NotBusy());
			// Buying the slot takes 500 of the veteran's 5000 gold.
			Assert.Equal(4500, User.m_gold.EncryptVar);
			Assert.Contains("1:7", Account(g).m_paidSlots);
			Assert.DoesNotContain("Slot7/BuySlot", g.Screen());
		}
	}

	[Fact]
	public void SlotWithTooLittleGoldIsRefused()
	{
		using (GameSession g = Lobby(false))
		{
			g.Do("click Unit_BadBoy");
			g.Do("click Slot7/BuySlot");
			Assert.True(KGameManager.Get().m_hintService.m_hintError.activeSelf);
			// The error shows on the client alone. The server's 200 coins are untouched.
			Assert.Equal(200, Account(g).m_coins);
		}
	}

	[Fact]
	public void StoreSellsAmmoOreTicketsAndCards()
	{
		using (GameSession g = Lobby(false))
		{
			g.Do("click OpenStore");
			g.Do("click Tab_Ammo");
			g.Do("click Ammo_AP30");
			g.Do("click BuyAmmo");
			g.Until(() => User.GetAmmo("AP30").m_quantity.EncryptVar == 110 && NotBusy());
			g.Do("click Tab_Misc");
			g.Do("click SelectOre");
			g.Do("click BuyOre");
			g.Until(() => User.m_ore.EncryptVar == 2800 && NotBusy());
			g.Do("click SelectSpCard");
			g.Do("click BuySpCard");
			g.Until(() => User.m_spCardNum == 1 && NotBusy());
			g.Do("click SelectExp2");
			// The slider set to 0.03 selects an amount of three cards, the count the next wait
			// expects.
			g.Do("set Exp2Item/Amount UISlider.sliderValue 0.03");
			g.Do("click BuyExp2");
			g.Until(() => User.m_exp2Num == 3 && NotBusy());
			g.Do("click Store/Close");

			GameServer.Account _account = Account(g);
			// The server keeps the AP30 ammunition under the key "A1".
			Assert.Equal(110, _account.m_ammo["A1"]);
			Assert.Equal(2800, _account.m_ore);
			Assert.Equal(1, _account.m_boughtSp);
			Assert.Equal(3, _account.m_exp2);
			// The deductions sum to 41 of the 200 coins, leaving 159. This must match the label
			// checked next.
			Assert.Equal(200 - 1 - 10 - 30, _account.m_coins);
			Assert.Contains("m_goldLabel: \"159\"", g.Screen());
		}
	}

	[Fact]
	public void StoreRefusesCardsWithTooLittleGold()
	{
		using (GameSession g = Lobby(false, s => s.m_server.m_data.m_newUser.m_coins = 5))
		{
			g.Do("click OpenStore");
			g.Do("click Tab_Misc");
			g.Do("click SelectSpCard");
			g.Do("click BuySpCard");
			Assert.Contains("Not enough gold", g.Screen());
			Assert.Equal(0, Account(g).m_boughtSp);
		}
	}

	[Fact]
	public void VipBoughtWithDiamondsAndExpires()
	{
		// The first VIP level is made to last 2 s, so its expiry can be seen within the test.
		using (GameSession g = Lobby(true, s => s.m_server.m_data.m_vip[0].m_seconds = 2))
		{
			g.Do("click OpenStore");
			g.Do("click EnableVIP");
			g.Do("click BuyVIP1");
			g.Do("click Question/Yes");
			g.Until(() => User.m_vipLevel == 1 && NotBusy());
			// 500 diamonds less 30 for the first VIP level gives 470.
			Assert.Equal(470, User.m_diamond.EncryptVar);
			Assert.Equal("O", Account(g).m_vipLevel);
			Assert.Contains("Vip/VipLevel: sprite:vip1", g.Screen());
			// Waits for the VIP level to drop back to 0 with no further input.
			g.Until(() => User.m_vipLevel == 0);
			Assert.Contains("Vip/NoVip", g.Screen());
		}
	}

	[Fact]
	public void GoldForRealMoneyIsNotPaidByTheMobileStore()
	{
		using (GameSession g = Lobby(false))
		{
			// On Android the gold page goes through the mobile store call, which writes to the
			// output. No gold is credited, as the checks on 200 show.
			Engine.Platform = RuntimePlatform.Android;
			g.Do("click OpenStore");
			g.Do("click Tab_Gold");
			Assert.Contains("Gold1/Price: \"¥10\"", g.Screen());
			g.Do("click Gold1");
			g.Do("wait 1");
			Assert.Contains("GDTMainActivity.purchaseItem(YOUR_APP_ID, YOUR_APP_KEY, 90000678)", g.m_output.ToString());
			Assert.Contains("m_goldLabel: \"200\"", g.Screen());
			Assert.Equal(200, Account(g).m_coins);
		}
	}

	[Fact]
	public void VipWithTooFewDiamondsOpensTheGoldPage()
	{
		using (GameSession g = Lobby(false))
		{
			g.Do("click OpenStore");
			g.Do("click EnableVIP");
			// The new player's 50 diamonds are too few for the second level, so the gold page
			// opens next to the refusal.
			g.Do("click BuyVIP2");
			string _screen = g.Screen();
			Assert.Contains("Not enough diamonds", _screen);
			Assert.Contains("GoldPage/Gold1", _screen);
			Assert.Equal("N", Account(g).m_vipLevel);
			Assert.Equal(50, User.m_diamond.EncryptVar);
		}
	}

	[Fact]
	public void TacticalCardsAreSynthesisedFromFragmentsAndCardsUntilTooFew()
	{
		using (GameSession g = Lobby(false))
		{
			g.Do("click OpenStore");
			g.Do("click Tab_Cards");
			g.Do("click Tab_Fragments");
			Assert.Contains("Fragments/Count: \"10\"", g.Screen());
			g.Do("click Tab_Star1");
			g.Do("click Synthesise");
			// Each card takes 3 fragments. Starting from 10, three presses leave 10 − 9 = 1
			// fragment, which is why the fourth press is refused.
			for (int i = 0; i != 4; ++i)
				g.Do("click Combine");
			// The fourth press, with one fragment left, is refused and makes no card.
			Assert.Equal(3, User.GetTacticalCardNum(1));
			Assert.Equal(1, User.m_tacticalCardFragCnt);
			g.Do("click Synthesis/Close");
			g.Do("click CardList/Card1");
			Assert.Matches("CardList/Description: \".*5%.* for 30 s\"", g.Screen());

			// Three one-star cards, picked one per slot, make a two-star card.
			g.Do("click Tab_Star2");
			g.Do("click Synthesise");
			// Fills input slots 1 to 3, one after another, with the one-star cards.
			for (int i = 1; i <= 3; ++i)
			{
				g.Do("click Input" + i);
				g.Do("click SelectCard/Cards/Card1");
				g.Do("click Select");
			}
			// A second press finds the slots emptied and uses no card twice.
			g.Do("click Combine");
			g.Do("click Combine");
			// All three one-star cards were used and only one two-star card was made.
			Assert.Equal(0, User.GetTacticalCardNum(1));
			Assert.Equal(1, User.GetTacticalCardNum(2));

			// One fragment left: the one-star synthesis is refused.
			g.Do("click Synthesis/Close");
			g.Do("click Tab_Star1");
			g.Do("click Synthesise");
			string _screen = g.Screen();
			Assert.Contains("Not enough card fragments", _screen);
			Assert.Contains("Fragments/Count: \"1\"", _screen);
			Assert.DoesNotContain("Synthesis/Combine", _screen);
		}
	}
}
