/*
 * Tops up the player's ammo stocks to set minimums, one server request at a time. OnEnable starts
 * at entry 0. SendRequestAmmoSupply skips entries already at their minimum and sends an add
 * request for the first one that falls short. The "AddAmmoInvoke" reply adds the same amount
 * locally and moves on to the next entry, with m_curAAI as the cursor both paths share.
 */
using UnityEngine;

// ============================================================================
/// <summary>
/// This item is used to check user's ammo stock.
/// </summary>
// ============================================================================
[System.Serializable]
public class KRequestAddAmmoItem
{
	public string m_ammoName;
	public int m_checkNum;
	/// <summary>
	/// Set when the request is sent and read by AddAmmoInvoke to credit the local stock.
	/// </summary>
	public int m_needSupply;
}

public class KTutorialCheckAmmo : MonoBehaviour
{
	public KRequestAddAmmoItem[] m_requestAAI;
	private int m_curAAI;
	private KMsgHandler1<bool> m_msgAddAmmoInvoke;
	
	void Awake()
	{
		this.m_msgAddAmmoInvoke = new KMsgHandler1<bool>(this.AddAmmoInvoke);
		this.m_msgAddAmmoInvoke.SubscribeMsg("AddAmmoInvoke", -1);
	}
	
	void OnDestroy()
	{
		KMessageManager.UnSubscribeMsg(this.m_msgAddAmmoInvoke);
	}
	
	void OnEnable()
	{
		this.m_curAAI = 0;
		this.SendRequestAmmoSupply(this.m_curAAI);
	}
	
	void SendRequestAmmoSupply(int _idx)
	{
		KDBAmmo ammo = KGameManager.Get().m_dbUserInfo.GetAmmo(this.m_requestAAI[_idx].m_ammoName);
		if (ammo.m_quantity.EncryptVar < this.m_requestAAI[_idx].m_checkNum)
		{
			// With m_checkNum 30 and 12 in stock, 18 are requested.
			this.m_requestAAI[_idx].m_needSupply = this.m_requestAAI[_idx].m_checkNum - ammo.m_quantity.EncryptVar;

			GameClient.NetworkHelper.AddAmmo(this.m_requestAAI[_idx].m_needSupply, ammo.m_ammoID);
		}
		else
		{
			// Entries that already have enough advance the cursor with no server call, and the
			// recursion stops after the last entry.
			this.m_curAAI = _idx + 1;
			if (this.m_curAAI < this.m_requestAAI.Length)
				this.SendRequestAmmoSupply(this.m_curAAI);
		}
	}
	
	public void AddAmmoInvoke(bool _isOK)
	{
		// Replies that arrive while this object is inactive leave the cursor and the stocks
		// untouched.
		if (!this.gameObject.activeSelf)
			return;
		KDBAmmo ammo = KGameManager.Get().m_dbUserInfo.GetAmmo(this.m_requestAAI[this.m_curAAI].m_ammoName);
		ammo.m_quantity.EncryptVar += this.m_requestAAI[this.m_curAAI].m_needSupply;

		++this.m_curAAI;
		if (this.m_curAAI == this.m_requestAAI.Length)
			return;
		this.SendRequestAmmoSupply(this.m_curAAI);
	}
}
