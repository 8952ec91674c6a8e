/*
 * Drives the base-building scene through console commands on a GameSession. Every test seeds the
 * server's new-user template, logs in, clicks Base and waits for the construction state. It then
 * clicks panels, taps buildings at their projected screen position and polls the screen dump until
 * the expected text appears. Results are checked on both sides: the client's screen and
 * KConstructState fields, and the server-side Account that Player returns.
 */
using System;
using System.Globalization;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The base: from the lobby into the construction scene, building, selecting, upgrading,
/// research, production, speed-ups and the camera, against the game server stand-in; then the
/// refusals the screens make.
/// </summary>
public class ConstructionTests
{
	/// <summary>
	/// A property, so each access asks KGameManager.Get() again and reads the state of the manager
	/// that is current at that moment.
	/// </summary>
	static KConstructState State { get { return KGameManager.Get().m_constructState; } }

	/// <summary>
	/// A new player (no welcome gifts in the way, the data changed by _setUp first) in the base.
	/// </summary>
	static GameSession EnterBase(Action<GameData> _setUp = null)
	{
		GameSession g = new GameSession();
		// Emptied before login so the lobby opens with no gift panel that would have to be closed
		// before "click Base" can reach its button.
		g.m_server.m_data.m_giftPacks.Clear();
		if (_setUp != null)
			_setUp(g.m_server.m_data);
		g.EnterLobby();
		g.Do("click Base");
		// All three must hold: the construction game state, the loaded scene, and no busy overlay.
		// Without the last check, the first command could run while a request started by the scene
		// load is still pending.
		g.Until(() => KGameManager.Get().m_actGameState == State && Application.loadedLevelName == "2construction"
			&& !KGameManager.Get().m_hintService.m_hintBusy.activeSelf);
		return g;
	}

	/// <summary>
	/// This only changes the template, so it has an effect only inside EnterBase's _setUp, which
	/// runs before the login.
	/// </summary>
	static void Owns(GameData _data, string _building, int _level)
	{
		_data.m_newUser.m_buildings.Add(new PlacedBuilding { m_name = _building, m_level = _level });
	}

	static Account Player(GameSession g)
	{
		// Takes the first server session, on the assumption that the one login of the test is the
		// only session.
		return g.m_server.Sessions[0].m_account;
	}

	/// <summary>Clicks the building in the world, where the camera shows it.</summary>
	static void Tap(GameSession g, string _building)
	{
		// Projects a point 5 units above the building's origin, not the origin itself, through the
		// main camera into screen pixels.
		Vector3 p = Camera.main.WorldToScreenPoint(State.m_mapBaseBuilding[_building].transform.position + new Vector3(0, 5, 0));
		// InvariantCulture writes the coordinates with a dot, for example "tap 512.5 300.25", so
		// the console's parser reads the same numbers on any machine culture.
		g.Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	static void Until(GameSession g, string _screenText)
	{
		// Each poll dumps the whole screen again. This waits until server replies have updated the
		// UI, not just until the click was handled.
		g.Until(() => g.Screen().Contains(_screenText));
	}

	[Fact]
	public void EntersAndLeavesTheBase()
	{
		using (GameSession g = EnterBase())
		{
			Assert.Contains("ConstructionBar(Clone)/Name: \"Headquarters [Level1]\"", g.Screen());
			g.Do("click Back");
			g.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState && Application.loadedLevelName == "1mainScene");
		}
	}

	[Fact]
	public void PlacesRotatesCancelsAndBuilds()
	{
		using (GameSession g = EnterBase())
		{
			g.Do("click Build");
			g.Do("click Buildings/Refinery");
			g.Do("click BuildingPanel(Clone)/Build");
			g.Do("click RotateRight");
			// A single RotateRight turns the ghost building from 0 to 5 degrees about y, compared
			// to two decimals.
			Assert.Equal(5f, State.m_curPlaceBuilding.transform.localEulerAngles.y, 2);
			g.Do("click Cancel");
			Assert.Null(State.m_curPlaceBuilding);
			// Cancel clears the building being placed and brings the HUD back, so the same Build
			// path can be used again straight away.
			Assert.True(State.m_hudPanel.activeSelf);

			g.Do("click Build");
			g.Do("click Buildings/Refinery");
			g.Do("click BuildingPanel(Clone)/Build");
			// Dropped onto the HQ it is not accepted: it stays being placed, nothing goes to the server.
			Tap(g, "HQ");
			g.Do("click Confirm");
			Assert.NotNull(State.m_curPlaceBuilding);
			Assert.False(KGameManager.Get().m_hintService.m_hintBusy.activeSelf);
			// A second tap at another screen point moves the placement. After that, Confirm is
			// accepted and the request goes to the server.
			g.Do("tap 640 360");
			g.Do("click Confirm");
			Until(g, "Name: \"Refinery   [Under construction]\"");
			// The lower ore figure on screen comes from the building cost the server's reply
			// deducted.
			Assert.Contains("Ore: \"2800\"", g.Screen());
			Assert.True(State.m_hudPanel.activeSelf);
			// The server marks the new building with status "C", matching the "[Under
			// construction]" label shown above.
			Assert.Equal("C", Player(g).m_buildings.Find(b => b.m_name == "Refinery").m_status);
		}
	}

	[Fact]
	public void SelectsABuildingInTheWorldAndShowsItsInfo()
	{
		using (GameSession g = EnterBase())
		{
			Tap(g, "HQ");
			Assert.Contains("BuildingMenu/Info: button", g.Screen());
			g.Do("click BuildingMenu/Info");
			string _screen = g.Screen();
			Assert.Contains("BuildingInfoPanel(Clone)/Name: \"Headquarters\"", _screen);
			Assert.Contains("BuildingInfoPanel(Clone)/Level: \"1\"", _screen);
		}
	}

	[Fact]
	public void UpgradesAndSpeedsUpWithGold()
	{
		// The HQ is raised to level 2 first, because the refinery's level 2 needs a higher HQ (see
		// the refusal test below).
		using (GameSession g = EnterBase(_data => { _data.m_newUser.m_buildings[0].m_level = 2; Owns(_data, "Refinery", 1); }))
		{
			Tap(g, "Refinery");
			g.Do("click BuildingMenu/Upgrade");
			g.Do("click BuildingUpgradePanel(Clone)/Upgrade");
			Until(g, "Name: \"Refinery   [Upgrading]\"");
			Until(g, "BuildingUpgradePanel(Clone)/SpeedUp: button");
			g.Do("click BuildingUpgradePanel(Clone)/SpeedUp");
			Until(g, "Name: \"Refinery [Level2]\"");
			Assert.Equal(2, Player(g).m_buildings.Find(b => b.m_name == "Refinery").m_level);
			// The new player's 200 gold less the 1-gold speed-up gives 199.
			Assert.Equal(199, Player(g).m_coins);
		}
	}

	[Fact]
	public void ResearchesATechnology()
	{
		using (GameSession g = EnterBase(_data => Owns(_data, "BattleLab", 1)))
		{
			Tap(g, "BattleLab");
			g.Do("click BuildingMenu/Research");
			g.Do("click Techs/ESA");
			g.Do("click BuildingResearchPanel(Clone)/Research");
			Until(g, "Techs/ESA/InProgress");
			Until(g, "BuildingResearchPanel(Clone)/SpeedUp: button");
			g.Do("click BuildingResearchPanel(Clone)/SpeedUp");
			Until(g, "Techs/ESA/Done");
			// The server records the finished ESA research under the id "S01".
			Assert.Contains("S01", Player(g).m_researched);
		}
	}

	[Fact]
	public void ProducesOreAndAmmunition()
	{
		using (GameSession g = EnterBase(_data => { Owns(_data, "Refinery", 1); Owns(_data, "APFactory", 1); }))
		{
			Tap(g, "Refinery");
			g.Do("click BuildingMenu/Produce");
			g.Do("click RefineryPage/Produce");
			Until(g, "Name: \"Producing: Ore\"");
			Until(g, "RefineryPage/SpeedUp: button");
			g.Do("click RefineryPage/SpeedUp");
			// The sped-up production is done when the refinery page shows 3100 ore.
			Until(g, "RefineryPage/Ore: \"3100\"");
			g.Do("click BuildingProductionPanel(Clone)/Close");

			Tap(g, "APFactory");
			g.Do("click BuildingMenu/Produce");
			g.Do("click FactoryPage/AP30");
			g.Do("click FactoryPage/Produce");
			Until(g, "FactoryPage/AP30/InProgress");
			// Five seconds of production, left to run out.
			Until(g, "FactoryPage/AP30/Count: \"110\"");
		}
	}

	[Fact]
	public void MovesTheCameraToABuilding()
	{
		using (GameSession g = EnterBase())
		{
			g.Do("click BuildingTabs/Refinery");
			Vector3 _target = State.m_mapBaseBuilding["Refinery"].m_observeTrans.position;
			// The camera moves over several frames, so the test polls until it is within 2 units
			// of the building's observe point.
			g.Until(() => (Camera.main.transform.position - _target).magnitude < 2f);
		}
	}

	[Fact]
	public void RefusesWithoutOreOrGoldOrTheLevel()
	{
		// 100 ore and 0 gold make every request below fail on cost, while the owned refinery gives
		// something to upgrade and produce with.
		using (GameSession g = EnterBase(_data => { _data.m_newUser.m_ore = 100; _data.m_newUser.m_coins = 0; Owns(_data, "Refinery", 1); }))
		{
			// Not enough ore to build.
			g.Do("click Build");
			g.Do("click Buildings/PowerPlant");
			string _screen = g.Screen();
			Assert.Contains("BuildingPanel(Clone)/NotEnoughOre", _screen);
			// The Build button is left out altogether, so there is nothing that could send the
			// request.
			Assert.DoesNotContain("BuildingPanel(Clone)/Build: button", _screen);

			// Not enough ore to upgrade the HQ; the refinery's next level needs a higher HQ.
			Tap(g, "HQ");
			g.Do("click BuildingMenu/Upgrade");
			Assert.Contains("BuildingUpgradePanel(Clone)/NotEnoughOre", g.Screen());
			g.Do("click BuildingUpgradePanel(Clone)/Close");
			Tap(g, "Refinery");
			g.Do("click BuildingMenu/Upgrade");
			Assert.Contains("BuildingUpgradePanel(Clone)/RequireHQLevel/Label", g.Screen());
			g.Do("click BuildingUpgradePanel(Clone)/Close");

			// No gold for a speed-up: the store opens on its gold page and nothing is sent.
			Tap(g, "Refinery");
			g.Do("click BuildingMenu/Produce");
			g.Do("click RefineryPage/Produce");
			Until(g, "RefineryPage/SpeedUp: button");
			g.Do("click RefineryPage/SpeedUp");
			Until(g, "GoldPage/Gold1");
			// The refinery keeps its producing status "O" because no speed-up request reached the
			// server.
			Assert.Equal("O", Player(g).m_buildings.Find(b => b.m_name == "Refinery").m_status);
		}
	}
}
