/*
 * Fills one gift row from an attachment record: Reset hides every icon and blanks both labels,
 * then the attachment type string picks the localized name and the single icon to show, and the
 * count is shown with a leading plus.
 */
using UnityEngine;

public class KGuiGiftItem : MonoBehaviour
{
	public	UILabel				m_name							= null;
	public	UISprite			m_ammoIcon						= null;
	public	UISprite			m_exp2CardIcon					= null;
	public	UISprite			m_oreIcon						= null;
	public	UISprite			m_goldIcon						= null;
	public	UISprite			m_diamondIcon					= null;
	public	UISprite			m_singleCardIcon				= null;

	public UILabel				m_countLabel					= null;
	
	/// <summary>
	/// An unrecognized type leaves the name blank and all icons hidden but still shows the count,
	/// so a count of 5 reads "+5". Ammo also names its sprite "ammo_" plus the ammo name.
	/// </summary>
	public void ShowGift(KDBAttachment _dbAM)
	{
		Reset();
		
		if(_dbAM.m_attachmentType == "ore")
		{
			m_name.text							= KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Ore);
			m_oreIcon.enabled					= true;
		}
		else if(_dbAM.m_attachmentType == "gold")
		{
			m_name.text							= KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Gold);
			m_goldIcon.enabled					= true;
		}
		else if(_dbAM.m_attachmentType == "ammo")
		{
			m_name.text							= KLocalizeManager.GetLocalizeAmmoText(_dbAM.m_ammoName);
			m_ammoIcon.enabled					= true;
			m_ammoIcon.spriteName				= "ammo_" + _dbAM.m_ammoName;
		}
		else if(_dbAM.m_attachmentType == "exp2")
		{
			m_name.text							= KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_Exp2);
			m_exp2CardIcon.enabled				= true;
		}
		else if(_dbAM.m_attachmentType == "spCard")
		{
			m_name.text							= KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eID_SpCard);
			m_singleCardIcon.enabled			= true;
		}

		m_countLabel.text						= "+" + _dbAM.m_count;
	}

	/// <summary>
	/// Runs first in ShowGift so a reused row keeps no icon from an earlier gift; the diamond icon
	/// is only ever turned off here.
	/// </summary>
	void Reset()
	{
		m_oreIcon.enabled						= false;
		m_goldIcon.enabled						= false;
		m_diamondIcon.enabled					= false;
		m_ammoIcon.enabled						= false;
		m_singleCardIcon.enabled				= false;
		m_exp2CardIcon.enabled					= false;

		m_countLabel.text						= string.Empty;
		m_name.text								= string.Empty;
	}
}
