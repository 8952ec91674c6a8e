/*
 * Shows the details of a rank: required experience, name and icon, available slots, the first
 * technology it unlocks with the lab that researches it, and the unit it unlocks.
 * OnUpdatePromotion shows either the user's current rank or the next one. It caches both, so
 * ViewNextRankInfo and Return can flip between the two views and their buttons.
 */
using UnityEngine;

public class KGuiPromotion : MonoBehaviour
{
    public UILabel m_expLabel;
    public UILabel m_rankLabel;
    public UISprite m_rankIcon;
    public UILabel m_unlockTechLabel;
    public UILabel m_researchDescLabel;
    public UILabel m_availableSlotsLabel;
    public UILabel m_unitLabel;
    public UISprite m_unitIcon;

    public GameObject m_viewNextBtn;
    public GameObject m_returnBtn;
    public GameObject m_topLevelDesc;

    private KDBRank m_curRank;
    private KDBRank m_nextRank;
	
	/// <summary>
	/// With _isCurrent true it caches _dbRank and looks up the next rank. With false it ignores
	/// _dbRank and shows the cached next rank, so a call with true must come first.
	/// </summary>
	public void OnUpdatePromotion(KDBRank _dbRank, bool _isCurrent = true)
	{
		var dbUserInfo = KGameManager.Get().m_dbUserInfo;

        if (_isCurrent)
        {
            this.m_curRank = _dbRank;
            this.m_nextRank = dbUserInfo.GetUserNextRank();
            // No next rank means the top rank: the top-level note is shown and neither navigation
            // button.
            if (this.m_nextRank == null)
            {
                this.m_topLevelDesc.SetActive(true);
                this.m_viewNextBtn.SetActive(false);
                this.m_returnBtn.SetActive(false);
            }
            else
            {
                this.m_topLevelDesc.SetActive(false);
                this.m_viewNextBtn.SetActive(true);
                this.m_returnBtn.SetActive(false);
            }

            this.m_expLabel.text = this.m_curRank.m_requireExp.ToString();
        }
        else
        { 
            this.m_topLevelDesc.SetActive(false);
            this.m_viewNextBtn.SetActive(false);
            this.m_returnBtn.SetActive(true);

            this.m_expLabel.text = this.m_nextRank.m_requireExp.ToString();
        }

        KDBRank dbRank = null;
        if (_isCurrent)
        {
            dbRank = this.m_curRank;
        }
        else
        {
            dbRank = this.m_nextRank;
        }
        this.m_rankLabel.text = KLocalizeManager.GetLocalizeText("eRank_" + dbRank.m_rankName);
        this.m_rankIcon.spriteName = dbUserInfo.GetRankSpriteID(dbRank.m_rankName);

        this.m_availableSlotsLabel.text = dbRank.m_availableSlotNum.ToString();

        // Only the first unlocked tech is listed. Its type code picks the lab description, and an
        // unmatched code leaves the previous description text in place.
        if (dbRank.m_unlockTechList.Count == 0)
        {
            this.m_unlockTechLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_None);
            this.m_researchDescLabel.enabled = false;
        }
        else
        {
            var dbTech = dbRank.m_unlockTechList[0];
            this.m_unlockTechLabel.text = KLocalizeManager.GetLocalizeText("eTech_" + dbTech.m_techName);
            this.m_researchDescLabel.enabled = true;
            switch (dbTech.m_techTypeID)
            {
                case "SKIF": this.m_researchDescLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_ResearchInDefenseLab); break;
                case "SKID": this.m_researchDescLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_ResearchInPowerLab); break;
                case "SKIZ": this.m_researchDescLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_ResearchInBattleLab); break;
                case "SKIY": this.m_researchDescLabel.text = KLocalizeManager.GetLocalizeText(KLocalizeManager.EMsgID.eDesc_ResearchInAmmoLab); break;
            }            
        }
        
        // The unlocked unit is looked up by rank level; its name serves both as label text and as
        // the icon's sprite name.
        var dbUnit = dbUserInfo.GetUnlockUnit(dbRank.m_rankLevel);
        if (dbUnit == null)
        {
            this.m_unitLabel.text = KLocalizeManager.GetLocalizeText("eDesc_None");
            this.m_unitIcon.enabled = false;
        }
        else
        {
            this.m_unitLabel.text = dbUnit.m_unitName;
            this.m_unitIcon.enabled = true;
            this.m_unitIcon.spriteName = dbUnit.m_unitName;
        }
	}

    void ViewNextRankInfo()
    {
        this.OnUpdatePromotion(this.m_curRank, false);
    }

    void Return()
    {
        this.OnUpdatePromotion(this.m_curRank, true);
    }
}
