/*
 * Shows a floating text. ShowHudText activates the item, rewinds the animation, sets the label and
 * plays the named clip. OnEndAnim hides the item again.
 */
using UnityEngine;

public class KGuiHudText : MonoBehaviour
{
    public Animation m_anim;
    public UILabel m_label;
    public string m_animClipName;

    public GameObject m_itemGO;

    public void ShowHudText(string _str)
    {
        m_itemGO.SetActive(true);
        m_anim.Rewind();
        m_label.text = _str;
        m_anim.Play(m_animClipName);
    }

    public void OnEndAnim()
    {
        m_itemGO.SetActive(false);
    }
}
