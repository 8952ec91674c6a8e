/*
 * Drives the whole client through GameSession, which runs the start program and, unless given
 * false, a server the client connects to. Tests click and type on named screen objects with Do,
 * and they read the text dump that Screen returns. Until keeps the game running until a condition
 * holds. m_output collects text for calls such as Application.OpenURL and Application.Quit. Each
 * session is disposed at the end of its test.
 */
using GameClient;
using Xunit;

/// <summary>
/// The start and the login screen (the game starts, logs in and reaches the lobby), as a player uses
/// them through the screens the start program builds.
/// </summary>
public class LoginTests
{
	[Fact]
	public void StartShowsTheServerInfoNoticeAndServerList()
	{
		using (GameSession _game = new GameSession())
		{
			Assert.Contains("StartInfoPanel/Text: \"Welcome, commander\\nThe local server is open.\"", _game.Screen());
			_game.Do("click StartInfoPanel/Close");
			_game.Do("click ServerList");
			// Once the notice is closed, opening the server list shows the server as a cloned list
			// item.
			Assert.Contains("ServerItem(Clone)/Name: \"Local\"", _game.Screen());
			_game.Do("click Servers/ServerItem(Clone)");
			Assert.Contains("ServerList/Label: \"Local\"", _game.Screen());
			// Picking the server shows its name on the list button and hides the server panel
			// again.
			Assert.False(KGameManager.Get().m_loginState.m_serverPanel.activeSelf);
		}
	}

	[Fact]
	public void NewerVersionOnTheServerOpensTheUpgradePanel()
	{
		// The callback sets the server's version to 2 before the game starts, so the client finds
		// a newer version and opens the upgrade panel.
		using (GameSession _game = new GameSession(true, _server => _server.m_data.m_version = 2))
		{
			_game.Until(() => KGameManager.Get().m_loginState.m_upgradePanel.activeSelf);
			_game.Do("click UpgradePanel/Download");
			// The download button's effect is checked in m_output, where the session writes the
			// Application.OpenURL call.
			Assert.Contains("Application.OpenURL: http://example.com/download/windows/", _game.m_output.ToString());
		}
	}

	[Fact]
	public void NewPlayerRegistersAndSeesTheLobby()
	{
		using (GameSession _game = new GameSession())
		{
			_game.EnterLobby();
			string _screen = _game.Screen();
			// Only the "Guest" prefix of the new player's name is fixed, so the assert stops at
			// the opening quote and the prefix.
			Assert.Contains("m_nameLabel: \"Guest", _screen);
			Assert.Contains("m_rankLabel: \"Private\"", _screen);
			Assert.Contains("m_goldLabel: \"200\"", _screen);
			Assert.Contains("m_oreLabel: \"3000\"", _screen);
			Assert.Equal("HQ", KGameManager.Get().m_dbUserInfo.m_dbHQBuilding.m_dbBuildingTpl.m_buildingName);
		}
	}

	[Fact]
	public void PasswordLoginAcceptsTheRightPasswordOnly()
	{
		using (GameSession _game = new GameSession())
		{
			_game.Do("click StartInfoPanel/Close");
			_game.Do("click ChangeAccount");
			_game.Do("click AccountPanel/Submit");
			// Submitting with an empty name shows an error without connecting, so the peer type
			// stays Disconnected.
			Assert.Contains("Error/Text: \"", _game.Screen());
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
			_game.Do("click Error/Close");

			_game.Do("type AccountPanel/Name demo");
			_game.Do("type AccountPanel/Password wrong");
			_game.Do("click AccountPanel/Submit");
			_game.Until(() => KGameManager.Get().m_hintService.m_hintError.activeSelf);
			// A wrong password reaches the server and comes back as the "Login failed" error.
			Assert.Contains("Error/Text: \"Login failed\"", _game.Screen());
			_game.Do("click Error/Close");
			_game.Do("wait 1.2");

			_game.Do("type AccountPanel/Password 123456");
			_game.Do("click AccountPanel/Submit");
			// Only the right password moves the game into the entry state; the lobby's name label
			// then shows the account name.
			_game.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState);
			_game.Until(() => _game.Screen().Contains("m_nameLabel: \"demo\""));
		}
	}

	[Fact]
	public void NoServerShowsTheConnectionError()
	{
		// Passing false starts no server, so Login can only end in the connection error.
		using (GameSession _game = new GameSession(false))
		{
			_game.Do("click Login");
			_game.Until(() => KGameManager.Get().m_hintService.m_hintError.activeSelf);
			Assert.Contains("Could not connect to the server", _game.Screen());
		}
	}

	[Fact]
	public void LosingTheServerReturnsToLoginWhereSavedAccountsAndQuitAreOffered()
	{
		using (GameSession _game = new GameSession())
		{
			_game.Do("click StartInfoPanel/Close");
			_game.Do("click ChangeAccount");
			_game.Do("type AccountPanel/Name demo");
			_game.Do("type AccountPanel/Password 123456");
			_game.Do("click AccountPanel/Submit");
			_game.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_entryState);

			// Stopping the server after login drops the connection, and the game goes back to the
			// login state with the lost-connection error.
			_game.m_server.Stop();
			_game.Until(() => KGameManager.Get().m_actGameState == KGameManager.Get().m_loginState);
			Assert.Contains("The connection to the server was lost", _game.Screen());

			_game.Do("click Error/Close");
			_game.Do("click ChangeAccount");
			string _screen = _game.Screen();
			// The account used earlier is now offered in the saved-accounts popup and filled into
			// the name field.
			Assert.Contains("Accounts: popup:demo (demo)", _screen);
			Assert.Contains("AccountPanel/Name/Label: \"demo\"", _screen);

			_game.Do("click AccountPanel/Back");
			_game.Do("click Quit");
			Assert.Contains("Application.Quit()", _game.m_output.ToString());
		}
	}
}
