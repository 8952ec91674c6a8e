/*
 * Holds a reference to the background sprite of an icon entry.
 */
using UnityEngine;

public class KGuiIconItem : MonoBehaviour 
{
    public UISprite m_iconBK;
}
