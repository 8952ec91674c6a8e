    /*
     * Calls the method named m_func on m_go each time this object is enabled.
     */
    using UnityEngine;

public class KLocalizeMsg : MonoBehaviour
{
    public GameObject   m_go;
    public string       m_func;

    void OnEnable() {

        m_go.SendMessage(m_func);
    }

}
