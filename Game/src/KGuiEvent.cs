/*
 * Turns UI events on its object into named messages. Each handler checks whether its message name
 * is set; if so, it builds a message carrying the event's data. The message is emitted on
 * m_msgChannel, or with -1 when no channel is set. KGuiEvent1 and KGuiEvent2 override every
 * handler to also attach the first value, or the first two values, from the KGuiParam component
 * that Awake finds on the same object. A handler whose message name is empty does nothing.
 */
using UnityEngine;

public class KGuiEvent : MonoBehaviour
{
    /// <summary>
    /// When this is null or empty, messages are emitted with -1 instead of on a named channel.
    /// </summary>
    public string m_msgChannel;

    /// <summary>
    /// Looked up in Awake, and null when the object has no KGuiParam. The derived classes call
    /// GetParam on it, so they need one.
    /// </summary>
    protected KGuiParam m_param;

    /// <summary>
    /// Message name for the hover event. Null or empty disables that event, and the same rule holds
    /// for every m_msgOn field below.
    /// </summary>
    public string m_msgOnHover;
    public string m_msgOnPress;
    public string m_msgOnClick;
    public string m_msgOnDoubleClick;
    public string m_msgOnSelect;
    public string m_msgOnDrag;
    public string m_msgOnDrop;
    public string m_msgOnInput;
    public string m_msgOnTooltip;
    public string m_msgOnScroll;
    public string m_msgOnKey;
    public string m_msgOnSliderChange;

    public string m_msgPress;
    public string m_msgRelease;

    void Awake()
    {
        // GetComponent returns only the first KGuiParam on this object, so a second one is never
        // consulted.
        m_param = gameObject.GetComponent<KGuiParam>();
    }

    /// <summary>
    /// Emits m_msgOnHover with the hover flag it receives as the single value.
    /// </summary>
    protected virtual void OnHover(bool _isOver)
    {
        if (m_msgOnHover != null && m_msgOnHover.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnHover, _isOver);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Emits the press flag, so both going down and coming up produce a message.
    /// </summary>
    protected virtual void OnPress(bool _isDown)
    {
        if (m_msgOnPress != null && m_msgOnPress.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnPress, _isDown);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// A click carries no data: the plain KMsg holds only the message name.
    /// </summary>
    protected virtual void OnClick()
    {
        if (m_msgOnClick != null && m_msgOnClick.Length > 0)
        {
            KMsg msg = new KMsg(m_msgOnClick);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Works the same as the click handler, using m_msgOnDoubleClick, and also sends no data.
    /// </summary>
    protected virtual void OnDoubleClick()
    {
        if (m_msgOnDoubleClick != null && m_msgOnDoubleClick.Length > 0)
        {
            KMsg msg = new KMsg(m_msgOnDoubleClick);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Emits the selection flag, so both gaining and losing selection send m_msgOnSelect.
    /// </summary>
    protected virtual void OnSelect(bool _isSelected)
    {
        if (m_msgOnSelect != null && m_msgOnSelect.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnSelect, _isSelected);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Emits the drag delta as a Vector2 every time this handler runs, so a long drag sends many
    /// messages.
    /// </summary>
    protected virtual void OnDrag(Vector2 _delta)
    {
        if (m_msgOnDrag != null && m_msgOnDrag.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnDrag, _delta);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Emits the GameObject passed in, which is the object dropped here.
    /// </summary>
    protected virtual void OnDrop(GameObject _drag)
    {
        if (m_msgOnDrop != null && m_msgOnDrop.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnDrop, _drag);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Forwards the input text as the message's only value.
    /// </summary>
    protected virtual void OnInput(string _text)
    {
        if (m_msgOnInput != null && m_msgOnInput.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnInput, _text);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Emits the show flag passed in, so the tooltip is announced both when it appears and when it
    /// goes.
    /// </summary>
    protected virtual void OnTooltip(bool _isShow)
    {
        if (m_msgOnTooltip != null && m_msgOnTooltip.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnTooltip, _isShow);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Emits the scroll amount as a float.
    /// </summary>
    protected virtual void OnScroll(float _delta)
    {
        if (m_msgOnScroll != null && m_msgOnScroll.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnScroll, _delta);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Emits the KeyCode received.
    /// </summary>
    protected virtual void OnKey(KeyCode _key)
    {
        if (m_msgOnKey != null && m_msgOnKey.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnKey, _key);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Emits the new slider value as a float.
    /// </summary>
    protected virtual void OnSliderChange(float _val)
    {
        if (m_msgOnSliderChange != null && m_msgOnSliderChange.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnSliderChange, _val);
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }
}

/// <summary>
/// Adds parameter 1 from the KGuiParam component after the event data, so every message carries one
/// more value. Click and double click, which had no data, now carry just that value. Needs a
/// KGuiParam on the same object. With a KGuiInt whose m_param1 is 7, hovering in sends (true, 7).
/// </summary>
public class KGuiEvent1 : KGuiEvent
{
    /// <summary>
    /// Sends (hover flag, parameter 1) under m_msgOnHover.
    /// </summary>
    protected override void OnHover(bool _isOver)
    {
        if (m_msgOnHover != null && m_msgOnHover.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnHover, _isOver, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (press flag, parameter 1), so listeners can tell apart several objects that share one
    /// message name.
    /// </summary>
    protected override void OnPress(bool _isDown)
    {
        if (m_msgOnPress != null && m_msgOnPress.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnPress, _isDown, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Parameter 1 becomes the only value: a KGuiString with m_param1 set to a name sends just that
    /// string.
    /// </summary>
    protected override void OnClick()
    {
        if (m_msgOnClick != null && m_msgOnClick.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnClick, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// A double click also carries only parameter 1.
    /// </summary>
    protected override void OnDoubleClick()
    {
        if (m_msgOnDoubleClick != null && m_msgOnDoubleClick.Length > 0)
        {
            KMsg1 msg = new KMsg1(m_msgOnDoubleClick, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (selection flag, parameter 1).
    /// </summary>
    protected override void OnSelect(bool _isSelected)
    {
        if (m_msgOnSelect != null && m_msgOnSelect.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnSelect, _isSelected, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (drag delta, parameter 1).
    /// </summary>
    protected override void OnDrag(Vector2 _delta)
    {
        if (m_msgOnDrag != null && m_msgOnDrag.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnDrag, _delta, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (dropped object, parameter 1).
    /// </summary>
    protected override void OnDrop(GameObject _drag)
    {
        if (m_msgOnDrop != null && m_msgOnDrop.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnDrop, _drag, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (input text, parameter 1).
    /// </summary>
    protected override void OnInput(string _text)
    {
        if (m_msgOnInput != null && m_msgOnInput.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnInput, _text, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (show flag, parameter 1).
    /// </summary>
    protected override void OnTooltip(bool _isShow)
    {
        if (m_msgOnTooltip != null && m_msgOnTooltip.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnTooltip, _isShow, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (scroll amount, parameter 1).
    /// </summary>
    protected override void OnScroll(float _delta)
    {
        if (m_msgOnScroll != null && m_msgOnScroll.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnScroll, _delta, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (key code, parameter 1).
    /// </summary>
    protected override void OnKey(KeyCode _key)
    {
        if (m_msgOnKey != null && m_msgOnKey.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnKey, _key, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (slider value, parameter 1). GetParam returns object, so an int parameter arrives
    /// boxed.
    /// </summary>
    protected override void OnSliderChange(float _val)
    {
        if (m_msgOnSliderChange != null && m_msgOnSliderChange.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnSliderChange, _val, m_param.GetParam(1));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }
}

/// <summary>
/// Attaches parameters 1 and 2 from the KGuiParam component. Events that carry data become
/// three-value messages, and click and double click become two-value messages. A KGuiParam that
/// only answers index 1, such as KGuiInt or KGuiString, makes the second value null. For example, a
/// KGuiInt with m_param1 of 3 turns a click into (3, null).
/// </summary>
public class KGuiEvent2 : KGuiEvent
{
    /// <summary>
    /// Sends (hover flag, parameter 1, parameter 2).
    /// </summary>
    protected override void OnHover(bool _isOver)
    {
        if (m_msgOnHover.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnHover, _isOver, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (press flag, parameter 1, parameter 2).
    /// </summary>
    protected override void OnPress(bool _isDown)
    {
        if (m_msgOnPress.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnPress, _isDown, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// A click carries only the two parameters: a KGuiInt2 holding 4 and 9 sends (4, 9).
    /// </summary>
    protected override void OnClick()
    {
        if (m_msgOnClick.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnClick, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// A double click likewise sends (parameter 1, parameter 2).
    /// </summary>
    protected override void OnDoubleClick()
    {
        if (m_msgOnDoubleClick.Length > 0)
        {
            KMsg2 msg = new KMsg2(m_msgOnDoubleClick, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (selection flag, parameter 1, parameter 2).
    /// </summary>
    protected override void OnSelect(bool _isSelected)
    {
        if (m_msgOnSelect.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnSelect, _isSelected, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (drag delta, parameter 1, parameter 2).
    /// </summary>
    protected override void OnDrag(Vector2 _delta)
    {
        if (m_msgOnDrag.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnDrag, _delta, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (dropped object, parameter 1, parameter 2).
    /// </summary>
    protected override void OnDrop(GameObject _drag)
    {
        if (m_msgOnDrop.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnDrop, _drag, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (input text, parameter 1, parameter 2).
    /// </summary>
    protected override void OnInput(string _text)
    {
        if (m_msgOnInput.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnInput, _text, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (show flag, parameter 1, parameter 2).
    /// </summary>
    protected override void OnTooltip(bool _isShow)
    {
        if (m_msgOnTooltip.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnTooltip, _isShow, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (scroll amount, parameter 1, parameter 2).
    /// </summary>
    protected override void OnScroll(float _delta)
    {
        if (m_msgOnScroll.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnScroll, _delta, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (key code, parameter 1, parameter 2).
    /// </summary>
    protected override void OnKey(KeyCode _key)
    {
        if (m_msgOnKey.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnKey, _key, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }

    /// <summary>
    /// Sends (slider value, parameter 1, parameter 2).
    /// </summary>
    protected override void OnSliderChange(float _val)
    {
        if (m_msgOnSliderChange.Length > 0)
        {
            KMsg3 msg = new KMsg3(m_msgOnSliderChange, _val, m_param.GetParam(1), m_param.GetParam(2));
            if (m_msgChannel == null || m_msgChannel.Length == 0)
            {
                msg.Emit(-1);
            }
            else
            {
                msg.Emit(m_msgChannel);
            }
        }
    }
}
