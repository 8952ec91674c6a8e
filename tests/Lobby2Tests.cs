using System;
using UnityEngine;
using Xunit;

public class Lobby2Tests
{
	[Fact]
	public void Debug1()
	{
		using (GameSession g = new GameSession())
		{
			g.EnterLobby();
			g.Do("click GiftPanel/Take");
			g.Do("wait 1");
			KGameManager m = KGameManager.Get();
			try { KGameManager.GetGuiMailPanel(); }
			catch (Exception e) { 
				string s = e.ToString() + "\n";
				foreach (KGuiMailPanel x in (KGuiMailPanel[]) UnityEngine.Object.FindObjectsOfType(typeof(KGuiMailPanel))) s += x.name + " items=" + (x.m_guiMailItemList == null ? "null" : x.m_guiMailItemList.Length + " first=" + (object)x.m_guiMailItemList[0]) + " hint=" + (object)m.m_entryState.m_mailNumHint + " dyn=" + (object)x.m_guiDynPanel + "\n";
				foreach (KGuiPrefab r in m.m_guiPrefabList) if (r.m_prefab.name == "MailPanel") { KGuiMailPanel pp = r.m_prefab.GetComponent<KGuiMailPanel>(); s += "prefab first=" + ReferenceEquals(pp.m_guiMailItemList[0], null) + "/" + (object)pp.m_guiMailItemList[0] + " content=" + (object)pp.m_mailContentLabel + " att=" + (object)pp.m_guiAttachmentList[0]; }
				throw new Exception(s);
			}
		}
	}
}
