/*
 * Keeps exactly one of two objects active, the Chinese or the English variant, to match the
 * current language. It updates when enabled or when UpdateLanguageUI is called after a language
 * change.
 */
using UnityEngine;

public class KLocalizeSelect : MonoBehaviour {

    public GameObject   m_goCN;
    public GameObject   m_goEN;

    void OnEnable() {
        UpdateLanguageUI();
    }

    public void UpdateLanguageUI() {
        switch ( KLocalizeManager.m_localizeMgr.m_eLanguage ) {

        case KLocalizeManager.ELanguage.eChinese:

            m_goCN.SetActive(true);
            m_goEN.SetActive(false);

            break;
        case KLocalizeManager.ELanguage.eEnglish:

            m_goCN.SetActive(false);
            m_goEN.SetActive(true);

            break;
        }
    }
}
