/*
 * Drives one equipment entry in the equipment list. On Awake it fills the bonus label from that
 * technology's data, and the Show methods switch the entry between display states. Each Show
 * method activates exactly one of the mount button, unmount button, requirement label, other-mount
 * label or not-match label and hides the rest. The OK mark shows only in the unmount and
 * other-mount states. The equipment panel maps entries by m_equipName, and the captain slot list
 * copies m_equipIcon and m_equipLabel into its slots.
 */
using UnityEngine;

public class KGuiEquipment : MonoBehaviour
{
    KDBUserInfo m_dbUserInfo;
    public string m_equipName;
    public GameObject m_btnMount;
    public GameObject m_btnUnmount;
    public GameObject m_requireLabel;
    public GameObject m_otherMountLabel;
    public GameObject m_notMatchUnitLabel;
    public UISprite m_equipIcon;
    public UILabel m_equipLabel;
    public GameObject m_okSprite;
    public UILabel m_bonusLabel;

    void Awake()
    {
        // Read during Awake, so KGameManager must already exist when this component wakes.
        m_dbUserInfo = KGameManager.Get().m_dbUserInfo;
        // Entries without a bonus label skip the technology lookup entirely.
        if(m_bonusLabel != null)
        {
            KDBTechnology tech = m_dbUserInfo.GetTechnology(m_equipName);
            // The name picks the bonus field: armor for ESA, CA, DUA and EMRA; speed for AF, AS
            // and AE; reload speed for AL; hit rate for MS; detect range for AR. Any other name
            // leaves the label's text unchanged. A bonus of 15 shows as +15%.
            if(m_equipName == "ESA")            // 電子裝甲強化(ESA)
            {
                m_bonusLabel.text = "+" + tech.m_bonusArmor.ToString() + "%";
            }
            else if(m_equipName == "CA")       // 複合裝甲強化(CA)
            {
                m_bonusLabel.text = "+" + tech.m_bonusArmor.ToString() + "%";
            }
            else if(m_equipName == "DUA")       // 核子裝甲強化(DUA)
            {
                m_bonusLabel.text = "+" + tech.m_bonusArmor.ToString() + "%";
            }
            else if(m_equipName == "EMRA")       // 裝甲強化(EMRA)
            {
                m_bonusLabel.text = "+" + tech.m_bonusArmor.ToString() + "%";
            }
            else if(m_equipName == "AF")        // 反應爐加速技術(AF)
            {
                m_bonusLabel.text = "+" + tech.m_bonusSpeed.ToString() + "%";
            }
            else if(m_equipName == "AS")       // 引擎加速技術(AS)
            {
                m_bonusLabel.text = "+" + tech.m_bonusSpeed.ToString() + "%";
            }
            else if(m_equipName == "AE")       // 電池加速技術(AE)
            {
                m_bonusLabel.text = "+" + tech.m_bonusSpeed.ToString() + "%";
            }
            else if(m_equipName == "AL")       // 換彈機械手臂加速技術(AL)
            {
                m_bonusLabel.text = "+" + tech.m_bonusReloadSpeed.ToString() + "%";
            }
            else if(m_equipName == "MS")       // 新彈道雷達技術(MS)
            {
                m_bonusLabel.text = "+" + tech.m_bonusHitRate.ToString() + "%";
            }
            else if(m_equipName == "AR")       // 高功率雷達技術(AR)
            {
                m_bonusLabel.text = "+" + tech.m_bonusDetectRange.ToString() + "%";
            }
        }
    }

    public void ShowMountBotton()
    {
        m_requireLabel.SetActive(false);
        m_btnUnmount.SetActive(false);
        m_otherMountLabel.SetActive(false);
        m_notMatchUnitLabel.SetActive(false);
        m_okSprite.SetActive(false);

        m_btnMount.SetActive(true);
    }

    public void ShowUnmountBotton()
    {
        m_requireLabel.SetActive(false);
        m_btnMount.SetActive(false);
        m_otherMountLabel.SetActive(false);
        m_notMatchUnitLabel.SetActive(false);
        m_okSprite.SetActive(true);

        m_btnUnmount.SetActive(true);
    }

    public void ShowOtherMountLabel()
    {
        m_requireLabel.SetActive(false);
        m_btnMount.SetActive(false);
        m_btnUnmount.SetActive(false);
        m_notMatchUnitLabel.SetActive(false);
        m_okSprite.SetActive(true);

        m_otherMountLabel.SetActive(true);
    }

    public void ShowRequireLabel()
    {
        m_btnMount.SetActive(false);
        m_btnUnmount.SetActive(false);
        m_otherMountLabel.SetActive(false);
        m_notMatchUnitLabel.SetActive(false);
        m_okSprite.SetActive(false);

        m_requireLabel.SetActive(true);
    }

    public void ShowNotMatchUnitLabel()
    {
        m_requireLabel.SetActive(false);
        m_btnMount.SetActive(false);
        m_btnUnmount.SetActive(false);
        m_otherMountLabel.SetActive(false);
        m_okSprite.SetActive(false);

        m_notMatchUnitLabel.SetActive(true);
    }

    /// <summary>
    /// Unity also sends Reset in the editor when the component is added or reset in the Inspector;
    /// it hides every state element, the OK mark included.
    /// </summary>
    void Reset()
    {
        m_requireLabel.SetActive(false);
        m_btnMount.SetActive(false);
        m_btnUnmount.SetActive(false);
        m_otherMountLabel.SetActive(false);
        m_notMatchUnitLabel.SetActive(false);
        m_okSprite.SetActive(false);
    }
}
