/*
 * Carries a named message and up to thirteen object arguments to the handlers registered in
 * KMessageManager. Every Emit overload builds a key with KMessageManager.MakeKey and calls
 * Dispatch, which runs the matching handlers before returning. KMsg1 to KMsg13 add that many
 * argument fields and override GetArg, so that a 1-based index returns the field with that number.
 * Handlers read these through KMsgHandler.Arg<T>. Since nothing is queued, one instance can have
 * its fields and name changed and be emitted again at once.
 */
using UnityEngine;

/// <summary>
/// A named message without arguments. Emit delivers it at once to the handlers subscribed under
/// its name and the given key (no key is channel -1), so the object may be reused right after.
/// </summary>
public class KMsg
{
    /// <summary>
    /// A null name reaches no handler: Dispatch returns at once when it is null. A handler that
    /// subscribes with a null name is filed under the empty string instead.
    /// </summary>
    protected string m_msgType;

    /// <summary>
    /// Leaves the name null, so SetMsgType must be called before Emit or the message is dropped.
    /// </summary>
    public KMsg()
    {
    }

    /// <summary>
    /// Matched against subscription names with the dictionary's default string comparison, so it is
    /// exact and case-sensitive.
    /// </summary>
    public KMsg(string _msgType)
    {
        m_msgType = _msgType;
    }

    /// <summary>
    /// Changes only the name; arguments already set stay.
    /// </summary>
    public void SetMsgType(string _msgType)
    {
        // Allows one instance to be renamed and re-emitted between synchronous deliveries.
        m_msgType = _msgType;
    }

    public string GetMsgType()
    {
        // Dispatch reads this once per emit to pick which table of keyed handlers to search.
        return m_msgType;
    }

    /// <summary>
    /// Argument _idx, 1-based; null when this message has no such argument.
    /// </summary>
    public virtual object GetArg(int _idx)
    {
        // The base message has no arguments, so Arg<T> gives default(T) for every index. For
        // example, Arg<int>(msg, 1) gives 0.
        return null;
    }

    public void Emit()
    {
        // Reaches handlers that subscribed through SubscribeMsg(name) as well as those that passed
        // channel -1 explicitly, since both use the same boxed -1 key.
        KMessageManager.Dispatch(this, KMessageManager.MakeKey(-1));
    }

    public void Emit(int _channel)
    {
        // The boxed int is compared by value, so a fresh box of 3 matches a stored 3. The int 3
        // never matches the string channel "3", because object.Equals between an int and a string
        // is false.
        KMessageManager.Dispatch(this, KMessageManager.MakeKey(_channel));
    }

    /// <summary>
    /// Every caller passes true and none reads a difference, so the flag does not change delivery.
    /// </summary>
    public void Emit(int _channel, bool _flag)
    {
        Emit(_channel);
    }

    public void Emit(string _channel)
    {
        // A null string becomes the shared null key. The same key stands for a null GameObject, so
        // Emit((string)null) also reaches handlers that subscribed with a null GameObject.
        KMessageManager.Dispatch(this, KMessageManager.MakeKey(_channel));
    }

    public void Emit(string _channel, bool _flag)
    {
        Emit(_channel);
    }

    /// <summary>
    /// Reaches the handlers subscribed with this very object as key.
    /// </summary>
    public void Emit(GameObject _key)
    {
        // The object is compared by reference. A destroyed object that is still referenced
        // therefore keeps its own handlers and does not fall through to the null key.
        KMessageManager.Dispatch(this, KMessageManager.MakeKey(_key));
    }

    public void Emit(GameObject _key, bool _flag)
    {
        Emit(_key);
    }

    /// <summary>
    /// eToClient delivers to this client's own handlers on channel -1.
    /// </summary>
    public void Emit(KMessageManager.ESendType _eSendType)
    {
        // The value of _eSendType is not read, so any value is delivered on channel -1.
        Emit(-1);
    }
}

/// <summary>
/// A one-argument message. Arguments are held as object, so value types are boxed. Arg&lt;T&gt;
/// unboxes them with a cast that needs the exact type: an int argument read as Arg&lt;long&gt;
/// throws, and Dispatch logs the error.
/// </summary>
public class KMsg1 : KMsg
{
    /// <summary>
    /// Public so that a sender can overwrite it between emits and reuse the instance.
    /// </summary>
    public object m_arg1;

    public KMsg1()
    {
    }

    public KMsg1(string _msgType, object _arg1)
        : base(_msgType)
    {
        m_arg1 = _arg1;
    }

    /// <summary>
    /// Only index 1 is answered. Index 0 or 2 gives null, the same as a null argument.
    /// </summary>
    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            default: return null;
        }
    }
}

public class KMsg2 : KMsg
{
    public object m_arg1;
    public object m_arg2;

    /// <summary>
    /// Leaves the name and both arguments null. The fields and SetMsgType are set before Emit.
    /// </summary>
    public KMsg2()
    {
    }

    public KMsg2(string _msgType, object _arg1, object _arg2)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            // Indices outside 1 to 2, including 0 and negatives, give null. A missing argument
            // therefore cannot be told apart from a null one.
            default: return null;
        }
    }
}

/// <summary>
/// The message classes differ only in their number of fields. A handler must read the indices the
/// sender filled: reading index 4 of a KMsg3 gives default(T).
/// </summary>
public class KMsg3 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;

    public KMsg3()
    {
    }

    public KMsg3(string _msgType, object _arg1, object _arg2, object _arg3)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
    }

    /// <summary>
    /// Each case returns the field whose number equals the index, so index 2 gives m_arg2.
    /// </summary>
    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            default: return null;
        }
    }
}

public class KMsg4 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;

    public KMsg4()
    {
    }

    public KMsg4(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            default: return null;
        }
    }
}

/// <summary>
/// Arg&lt;T&gt; reads a null argument as default(T) even for value types. A null m_arg5 read as
/// Arg&lt;float&gt; gives 0 instead of throwing.
/// </summary>
public class KMsg5 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;

    public KMsg5()
    {
    }

    public KMsg5(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
    }

    /// <summary>
    /// An index of 6 or more falls to the default case and gives null.
    /// </summary>
    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            default: return null;
        }
    }
}

public class KMsg6 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;
    public object m_arg6;

    public KMsg6()
    {
    }

    public KMsg6(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5, object _arg6)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
        m_arg6 = _arg6;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            case 6: return m_arg6;
            default: return null;
        }
    }
}

public class KMsg7 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;
    public object m_arg6;
    public object m_arg7;

    public KMsg7()
    {
    }

    public KMsg7(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5, object _arg6, object _arg7)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
        m_arg6 = _arg6;
        m_arg7 = _arg7;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            case 6: return m_arg6;
            case 7: return m_arg7;
            default: return null;
        }
    }
}

/// <summary>
/// Eight slots. Senders that fill fewer leave the remaining fields null, and these read as
/// default(T).
/// </summary>
public class KMsg8 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;
    public object m_arg6;
    public object m_arg7;
    public object m_arg8;

    public KMsg8()
    {
    }

    public KMsg8(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5, object _arg6, object _arg7, object _arg8)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
        m_arg6 = _arg6;
        m_arg7 = _arg7;
        m_arg8 = _arg8;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            case 6: return m_arg6;
            case 7: return m_arg7;
            case 8: return m_arg8;
            default: return null;
        }
    }
}

public class KMsg9 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;
    public object m_arg6;
    public object m_arg7;
    public object m_arg8;
    public object m_arg9;

    public KMsg9()
    {
    }

    public KMsg9(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5, object _arg6, object _arg7, object _arg8, object _arg9)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
        m_arg6 = _arg6;
        m_arg7 = _arg7;
        m_arg8 = _arg8;
        m_arg9 = _arg9;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            case 6: return m_arg6;
            case 7: return m_arg7;
            case 8: return m_arg8;
            case 9: return m_arg9;
            default: return null;
        }
    }
}

/// <summary>
/// The index for the tenth argument is 10, not 9, because indexing starts at 1.
/// </summary>
public class KMsg10 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;
    public object m_arg6;
    public object m_arg7;
    public object m_arg8;
    public object m_arg9;
    public object m_arg10;

    public KMsg10()
    {
    }

    public KMsg10(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5, object _arg6, object _arg7, object _arg8, object _arg9, object _arg10)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
        m_arg6 = _arg6;
        m_arg7 = _arg7;
        m_arg8 = _arg8;
        m_arg9 = _arg9;
        m_arg10 = _arg10;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            case 6: return m_arg6;
            case 7: return m_arg7;
            case 8: return m_arg8;
            case 9: return m_arg9;
            case 10: return m_arg10;
            // Indices 0 and 11 or more give null.
            default: return null;
        }
    }
}

public class KMsg11 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;
    public object m_arg6;
    public object m_arg7;
    public object m_arg8;
    public object m_arg9;
    public object m_arg10;
    public object m_arg11;

    public KMsg11()
    {
    }

    public KMsg11(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5, object _arg6, object _arg7, object _arg8, object _arg9, object _arg10, object _arg11)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
        m_arg6 = _arg6;
        m_arg7 = _arg7;
        m_arg8 = _arg8;
        m_arg9 = _arg9;
        m_arg10 = _arg10;
        m_arg11 = _arg11;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            case 6: return m_arg6;
            case 7: return m_arg7;
            case 8: return m_arg8;
            case 9: return m_arg9;
            case 10: return m_arg10;
            case 11: return m_arg11;
            default: return null;
        }
    }
}

/// <summary>
/// Twelve object fields. Each value-type argument is boxed when it is stored here.
/// </summary>
public class KMsg12 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;
    public object m_arg6;
    public object m_arg7;
    public object m_arg8;
    public object m_arg9;
    public object m_arg10;
    public object m_arg11;
    public object m_arg12;

    public KMsg12()
    {
    }

    public KMsg12(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5, object _arg6, object _arg7, object _arg8, object _arg9, object _arg10, object _arg11, object _arg12)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
        m_arg6 = _arg6;
        m_arg7 = _arg7;
        m_arg8 = _arg8;
        m_arg9 = _arg9;
        m_arg10 = _arg10;
        m_arg11 = _arg11;
        m_arg12 = _arg12;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            case 6: return m_arg6;
            case 7: return m_arg7;
            case 8: return m_arg8;
            case 9: return m_arg9;
            case 10: return m_arg10;
            case 11: return m_arg11;
            case 12: return m_arg12;
            default: return null;
        }
    }
}

/// <summary>
/// Holds the most arguments of these message classes, thirteen, read as indices 1 to 13.
/// </summary>
public class KMsg13 : KMsg
{
    public object m_arg1;
    public object m_arg2;
    public object m_arg3;
    public object m_arg4;
    public object m_arg5;
    public object m_arg6;
    public object m_arg7;
    public object m_arg8;
    public object m_arg9;
    public object m_arg10;
    public object m_arg11;
    public object m_arg12;
    public object m_arg13;

    public KMsg13()
    {
    }

    public KMsg13(string _msgType, object _arg1, object _arg2, object _arg3, object _arg4, object _arg5, object _arg6, object _arg7, object _arg8, object _arg9, object _arg10, object _arg11, object _arg12, object _arg13)
        : base(_msgType)
    {
        m_arg1 = _arg1;
        m_arg2 = _arg2;
        m_arg3 = _arg3;
        m_arg4 = _arg4;
        m_arg5 = _arg5;
        m_arg6 = _arg6;
        m_arg7 = _arg7;
        m_arg8 = _arg8;
        m_arg9 = _arg9;
        m_arg10 = _arg10;
        m_arg11 = _arg11;
        m_arg12 = _arg12;
        m_arg13 = _arg13;
    }

    public override object GetArg(int _idx)
    {
        switch (_idx)
        {
            case 1: return m_arg1;
            case 2: return m_arg2;
            case 3: return m_arg3;
            case 4: return m_arg4;
            case 5: return m_arg5;
            case 6: return m_arg6;
            case 7: return m_arg7;
            case 8: return m_arg8;
            case 9: return m_arg9;
            case 10: return m_arg10;
            case 11: return m_arg11;
            case 12: return m_arg12;
            case 13: return m_arg13;
            // Index 14 or more gives null, so Arg<T> returns default(T).
            default: return null;
        }
    }
}
