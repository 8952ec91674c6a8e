/*
 * Each time it is enabled, sets this transform's local scale to m_scaleCN or m_scaleEN, chosen by
 * the current language in KLocalizeManager.
 */
using UnityEngine;

public class KLocalizeScale : MonoBehaviour {

    public Vector3 m_scaleCN;
    public Vector3 m_scaleEN;

    void OnEnable() {

        Transform trans = transform;
        switch ( KLocalizeManager.m_localizeMgr.m_eLanguage ) {

        case KLocalizeManager.ELanguage.eChinese:

            trans.localScale = m_scaleCN;

            break;
        case KLocalizeManager.ELanguage.eEnglish:

             trans.localScale = m_scaleEN;
            break;
        }
    }
}
