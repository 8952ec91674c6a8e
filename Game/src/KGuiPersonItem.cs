/*
 * Shows one person from a list as a row with name, head, rank and VIP icons, linking the row and
 * its KDBPerson to each other. ShowPersonItem fills the row and SwapPersonItem exchanges the
 * persons of two rows. Every 0.3 seconds Update re-checks the selection and new-message flags to
 * flash the row and switch its background.
 */
using UnityEngine;

public class KGuiPersonItem : MonoBehaviour
{
    public UISprite m_bk;
    public UILabel m_nameLabel;
    public UISprite m_headIcon;
    public UISprite m_rankIcon;
    public UILabel m_rankLabel;
    public UISprite m_vipIcon;
    public Animation m_anim;

    public string m_normalBK;
    public string m_focusBK;
    private KTimer m_flashTimer = new KTimer(0.3f);

    public KDBPerson m_dbPerson = null;

    /// <summary>
    /// Sets the back-link m_guiPI so the person refers to this row. The VIP icon is shown only for
    /// a VIP level above zero, and the background follows m_isSelect.
    /// </summary>
    public void ShowPersonItem(KDBPerson _dbPerson)
    {
        this.gameObject.SetActive(true);
        this.m_dbPerson = _dbPerson;
        this.m_dbPerson.m_guiPI = this;

        this.m_nameLabel.text = _dbPerson.m_name;
        this.m_headIcon.spriteName ="headIcon" + _dbPerson.m_headIconIdx.ToString();
        this.m_rankIcon.spriteName = KGameManager.Get().m_dbUserInfo.GetRankSpriteID(_dbPerson.m_rank);
        this.m_rankLabel.text = KGameManager.Get().m_dbUserInfo.GetRankLocalizeID(_dbPerson.m_rank);
        if (_dbPerson.m_vipLevel > 0)
        {
            this.m_vipIcon.gameObject.SetActive(true);
            this.m_vipIcon.spriteName = "vip" + _dbPerson.m_vipLevel.ToString();
        }
        else
        {
            this.m_vipIcon.gameObject.SetActive(false);
        }

        if (this.m_dbPerson.m_isSelect)
        {
            this.ShowFocusBK();
        }
        else
        {
            this.ShowNormalBK();
        }
        this.UpdateOnlineStatus(_dbPerson.IsOnline);
    }

    public void HidePersonItem()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowNormalBK()
    {
        this.m_bk.spriteName = this.m_normalBK;
    }

    public void ShowFocusBK()
    {
        this.m_bk.spriteName = this.m_focusBK;
    }

    /// <summary>
    /// Dims every text and icon of an offline person to alpha 0.3 and restores full alpha when
    /// online; only alpha changes, never RGB.
    /// </summary>
    public void UpdateOnlineStatus(bool _isOnline)
    { 
        if(_isOnline)
        {
            this.SetAlphaColor(this.m_nameLabel, 1.0f);
            this.SetAlphaColor(this.m_headIcon, 1.0f);
            this.SetAlphaColor(this.m_rankIcon, 1.0f);
            this.SetAlphaColor(this.m_rankLabel, 1.0f);
            this.SetAlphaColor(this.m_vipIcon, 1.0f);
        }
        else
        {
            this.SetAlphaColor(this.m_nameLabel, 0.3f);
            this.SetAlphaColor(this.m_headIcon, 0.3f);
            this.SetAlphaColor(this.m_rankIcon, 0.3f);
            this.SetAlphaColor(this.m_rankLabel, 0.3f);
            this.SetAlphaColor(this.m_vipIcon, 0.3f);
        }
    }

    void SetAlphaColor(UILabel _label, float _a)
    {
        var color = _label.color;
        color.a = _a;
        _label.color = color;
    }

    void SetAlphaColor(UISprite _sprite, float _a)
    {
        var color = _sprite.color;
        color.a = _a;
        _sprite.color = color;
    }

    /// <summary>
    /// Rebinds both rows by running ShowPersonItem on each, which also moves each person's m_guiPI
    /// to its new row.
    /// </summary>
    public void SwapPersonItem(KGuiPersonItem _srcPI)
    {
        KDBPerson srcPerson = _srcPI.m_dbPerson;
        _srcPI.ShowPersonItem(this.m_dbPerson);
        this.ShowPersonItem(srcPerson);
    }

    /// <summary>
    /// When this person is the one selected in the relation panel, its new-message flag is cleared,
    /// so the flash animation stops for that row.
    /// </summary>
    void Update()
    {
        if (this.m_flashTimer.Update())
        {
            if (object.ReferenceEquals(KGameManager.GetGuiRelationPanel().m_curSelDBP, this.m_dbPerson))
            {
                this.m_dbPerson.m_hasNewMsg = false;
            }
            if (this.m_dbPerson.m_hasNewMsg)
            {
                this.m_anim.Play();
            }
            else
            {
                this.m_anim.Stop();
            }
            if (this.m_dbPerson.m_isSelect)
            {
                this.ShowFocusBK();
            }
            else
            {
                this.ShowNormalBK();
            }
        }
    }
}
