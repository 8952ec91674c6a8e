/*
 * Sets the attached UISprite's name to m_spriteID plus the current language suffix, on enable or
 * on request.
 */
using UnityEngine;

public class KLocalizeSprite : MonoBehaviour {

    UISprite m_sprite;

    public string   m_spriteID; 

    void Awake() {

        m_sprite = GetComponent<UISprite>();
    }

    void OnEnable () {
        UpdateLanguageUI();
	}

    public void UpdateLanguageUI() {

        m_sprite.spriteName = KLocalizeManager.GetLocalizeSprite(m_spriteID);
    }

}
