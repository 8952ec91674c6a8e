/*
 * Stretches this transform's x scale to width / (height / 800) when the screen-size message
 * arrives and once in Start, keeping its y scale; for example, 1280 × 800 gives an x scale of
 * 1280.
 */
using UnityEngine;

public class KGuiStrenchSprite : MonoBehaviour
{
    Transform m_selfTrans;
    
    private KMsgHandler2<int, int> m_onUpdateUIScale;

    void Start()
    {
        m_selfTrans = transform;
        m_onUpdateUIScale = new KMsgHandler2<int, int>(OnUpdateUIScale);
        m_onUpdateUIScale.SubscribeMsg("OnUpdateUIScale");
        OnUpdateUIScale(Screen.width , Screen.height);
    }

    void OnDestroy()
    {
        KMessageManager.UnSubscribeMsg(m_onUpdateUIScale);
    }

    void OnUpdateUIScale(int _width, int _height)
    {
        float scaleX = (float)_width / ((float)_height / 800.0f);

        float scaleY = m_selfTrans.localScale.y;
        m_selfTrans.localScale = new Vector3(scaleX, scaleY, 1.0f);
    }  
}
