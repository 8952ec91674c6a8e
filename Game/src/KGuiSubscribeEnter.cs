/*
 * Emits the configured message on each frame the Return key goes down while the input field holds
 * text.
 */
using UnityEngine;

public class KGuiSubscribeEnter : MonoBehaviour
{
    public UIInput    m_uiInput;
    public string     m_msgID;
    
    // Update is called once per frame
	void Update () 
    {
        if (m_uiInput.text.Length != 0 && Input.GetKeyDown(KeyCode.Return))
        {
            KMsg msg = new KMsg(m_msgID);
            msg.Emit(-1, true);
        }
    }
}
