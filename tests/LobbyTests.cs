using System;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void Debug1()
	{
		using (GameSession g = new GameSession())
		{
			g.m_server.m_data.m_giftPacks.Clear();
			g.EnterLobby();
			KGuiCptSlotList s = KGameManager.Get().m_entryState.m_guiCptSlotList;
			Console.WriteLine("slots " + (s.m_guiSlot == null ? "null" : s.m_guiSlot.Length.ToString()));
			for (int i = 0; i < s.m_guiSlot.Length; i++) Console.WriteLine(i + " " + ((object)s.m_guiSlot[i] == null));
			Console.WriteLine("rank " + (KGameManager.Get().m_dbUserInfo.GetUserRank() == null));
			foreach (string r in KGameManager.Get().m_dbUserInfo.m_rankSlot) Console.WriteLine("rs " + r + " " + (KGameManager.Get().m_dbUserInfo.GetRank(r) == null));
		}
	}
}
