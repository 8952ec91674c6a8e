/*
 * Holds a label reference; its per-frame Update performs no work.
 */
using UnityEngine;

public class KGuiLabelVerify : MonoBehaviour 
{
    public UILabel m_label;

	//=================================================================
    	void Update()
    {
    }
}
