using UnityEngine;

// Inspector rows that tutorial steps, hint nodes and tabs run as actions. The message rows send
// to a KGuiDynamicPanel subscribed under the same name on channel -1: m_msg for
// OnEnableGameObject(id, enable), m_invokeMsg for OnInvoke(id, func), m_invokeMsg1 for
// OnInvoke1(id, func, value).

/// <summary>
/// Shows or hides (or enables or disables, for a button) the panel entry m_goName.
/// </summary>
[System.Serializable]
public class KMsgGO
{
    public string m_msg;
    public string m_goName;
    public bool m_isEnable = true;

    public void SendMsg()
    {
        KMsg2 msg = new KMsg2(m_msg, m_goName, m_isEnable);
        msg.Emit(-1, true);
    }
}

/// <summary>
/// A KMsgGO that locks a widget; with m_isUI the tutorial panel remembers a disabled one and
/// enables it again when it closes.
/// </summary>
[System.Serializable]
public class KMsgGO_UI : KMsgGO
{
    public bool m_isUI;
}

/// <summary>
/// Calls method m_func (SendMessage) on the panel's invoke entry m_id.
/// </summary>
[System.Serializable]
public class KMsgGOInvoke
{
    public string m_msg;
    public string m_id;
    public string m_func;

    public void SendMsg()
    {
        KMsg2 msg = new KMsg2(m_msg, m_id, m_func);
        msg.Emit(-1, true);
    }
}

/// <summary>
/// Like KMsgGOInvoke, passing m_value to the method.
/// </summary>
[System.Serializable]
public class KMsgGOInvoke1
{
    public string m_msg;
    public string m_id;
    public string m_func;
    public string m_value;

    public void SendMsg()
    {
        KMsg3 msg = new KMsg3(m_msg, m_id, m_func, m_value);
        msg.Emit(-1, true);
    }
}

/// <summary>
/// Sends message m_msg without arguments on channel -1.
/// </summary>
[System.Serializable]
public class KMsg0Item
{
    public string m_msg;

    public void SendMsg()
    {
        KMsg msg = new KMsg(m_msg);
        msg.Emit(-1, true);
    }
}

/// <summary>
/// Sends message m_msg with the one argument m_arg1 on channel -1.
/// </summary>
[System.Serializable]
public class KMsg1Item
{
    public string m_msg;
    public string m_arg1;

    public void SendMsg()
    {
        KMsg1 msg = new KMsg1(m_msg, m_arg1);
        msg.Emit(-1, true);
    }
}

[System.Serializable]
public class KActiveGO
{
    public GameObject m_go;
    public bool m_isActive = true;

    public void ActiveGO()
    {
        if (m_go != null)
        {
            m_go.SetActive(m_isActive);
        }
    }
}

[System.Serializable]
public class KActiveBtn
{
    public UIButton m_btn;
    public bool m_isEnable = true;

    public void ActiveBtn()
    {
        if (m_btn != null)
        {
            m_btn.isEnabled = m_isEnable;
        }
    }
}

[System.Serializable]
public class KActiveImgBtn
{
    public UIImageButton m_imgBtn;
    public bool m_isEnable = true;

    public void ActiveImgBtn()
    {
        if (m_imgBtn != null)
        {
            m_imgBtn.isEnabled = m_isEnable;
        }
    }
}
