/*
 * Emits the inspector-set message m_initMsg once, when this object starts.
 */
using UnityEngine;

public class KInitScene : MonoBehaviour {

    public string   m_initMsg;

    void Start() {

        KMsg callbackMsg = new KMsg(m_initMsg);
        callbackMsg.Emit();
    }
}
