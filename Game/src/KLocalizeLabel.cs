/*
 * Fills the attached UILabel with the localized text for m_msgID each time the object is enabled,
 * adding m_appendStr after it when that is non-empty.
 */
using UnityEngine;

// note : 一般用於靜態text讀取localizeText
public class KLocalizeLabel : MonoBehaviour
{

    UILabel m_label;
    public string m_msgID;
    public string m_appendStr;

    void Awake() {

        m_label = GetComponent<UILabel>();
    }

	void OnEnable ()  {
        UpdateLanguageUI();
	}
	
    public void UpdateLanguageUI() {

        if (m_appendStr != null && m_appendStr.Length > 0) {
            m_label.text =  KLocalizeManager.GetLocalizeText(m_msgID) + m_appendStr;
        }
        else {
            m_label.text =  KLocalizeManager.GetLocalizeText(m_msgID);
        }
    }
}
