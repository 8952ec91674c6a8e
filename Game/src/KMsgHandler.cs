/// <summary>
/// Handler without arguments; any arguments the message carries are ignored.
/// </summary>
public class KMsgHandler0 : KMsgHandler
{
    /// <summary>
    /// Each handler class nests its own Func, so the method or lambda given to the constructor is
    /// checked against this class's exact parameter list at compile time. KMsgHandler0.Func and
    /// KMsgHandler1&lt;T1&gt;.Func are unrelated delegate types even where their shapes could
    /// match.
    /// </summary>
    public delegate void Func();
    /// <summary>
    /// Set once by the constructor and not reassigned anywhere in this class, so every Invoke calls
    /// the same target for the life of the handler.
    /// </summary>
    Func m_func;

    public KMsgHandler0(Func _func)
    {
        // The delegate is stored as given; the constructor neither validates it nor wraps it.
        m_func = _func;
    }

    /// <summary>
    /// Overrides the base class's dispatch hook. Because it is internal, code outside the assembly
    /// can construct and register these handlers but cannot call Invoke on them directly.
    /// </summary>
    internal override void Invoke(KMsg _msg)
    {
        // The stored delegate is called without a null check, so a handler built with null fails
        // with a NullReferenceException only when a message reaches it, not when it is
        // constructed.
        m_func();
    }
}

/// <summary>
/// Handler of messages with arguments; argument k arrives as (Tk)m_argk, and one the message does
/// not carry arrives as default(Tk).
/// </summary>
public class KMsgHandler1<T1> : KMsgHandler
{
    public delegate void Func(T1 _arg1);
    Func m_func;

    public KMsgHandler1(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        // Indices count from 1, so index k lines up with m_argk. A message carrying more arguments
        // than this class takes has its extra arguments left unread.
        m_func(Arg<T1>(_msg, 1));
    }
}

/// <summary>
/// KMsgHandler2 through KMsgHandler13 repeat the shape of KMsgHandler1, adding one type parameter
/// each time. The class chosen at subscription fixes how many arguments are read, whatever the
/// message actually carries.
/// </summary>
public class KMsgHandler2<T1, T2> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2);
    Func m_func;

    public KMsgHandler2(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        // C# evaluates these arguments left to right, so Arg is called for index 1 before index 2,
        // and every value is fetched before m_func runs.
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2));
    }
}

public class KMsgHandler3<T1, T2, T3> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3);
    Func m_func;

    public KMsgHandler3(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3));
    }
}

public class KMsgHandler4<T1, T2, T3, T4> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4);
    Func m_func;

    public KMsgHandler4(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4));
    }
}

public class KMsgHandler5<T1, T2, T3, T4, T5> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5);
    Func m_func;

    public KMsgHandler5(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        // Example: KMsgHandler5<int, int, string, bool, float> reads indices 1 to 5 in order. A
        // message carrying only three arguments gives false and 0 for the last two.
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5));
    }
}

public class KMsgHandler6<T1, T2, T3, T4, T5, T6> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5, T6 _arg6);
    Func m_func;

    public KMsgHandler6(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5), Arg<T6>(_msg, 6));
    }
}

public class KMsgHandler7<T1, T2, T3, T4, T5, T6, T7> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5, T6 _arg6, T7 _arg7);
    Func m_func;

    public KMsgHandler7(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5), Arg<T6>(_msg, 6), Arg<T7>(_msg, 7));
    }
}

public class KMsgHandler8<T1, T2, T3, T4, T5, T6, T7, T8> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5, T6 _arg6, T7 _arg7, T8 _arg8);
    Func m_func;

    public KMsgHandler8(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5), Arg<T6>(_msg, 6), Arg<T7>(_msg, 7), Arg<T8>(_msg, 8));
    }
}

public class KMsgHandler9<T1, T2, T3, T4, T5, T6, T7, T8, T9> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5, T6 _arg6, T7 _arg7, T8 _arg8, T9 _arg9);
    Func m_func;

    public KMsgHandler9(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5), Arg<T6>(_msg, 6), Arg<T7>(_msg, 7), Arg<T8>(_msg, 8), Arg<T9>(_msg, 9));
    }
}

public class KMsgHandler10<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5, T6 _arg6, T7 _arg7, T8 _arg8, T9 _arg9, T10 _arg10);
    Func m_func;

    public KMsgHandler10(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5), Arg<T6>(_msg, 6), Arg<T7>(_msg, 7), Arg<T8>(_msg, 8), Arg<T9>(_msg, 9), Arg<T10>(_msg, 10));
    }
}

public class KMsgHandler11<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5, T6 _arg6, T7 _arg7, T8 _arg8, T9 _arg9, T10 _arg10, T11 _arg11);
    Func m_func;

    public KMsgHandler11(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5), Arg<T6>(_msg, 6), Arg<T7>(_msg, 7), Arg<T8>(_msg, 8), Arg<T9>(_msg, 9), Arg<T10>(_msg, 10), Arg<T11>(_msg, 11));
    }
}

public class KMsgHandler12<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5, T6 _arg6, T7 _arg7, T8 _arg8, T9 _arg9, T10 _arg10, T11 _arg11, T12 _arg12);
    Func m_func;

    public KMsgHandler12(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5), Arg<T6>(_msg, 6), Arg<T7>(_msg, 7), Arg<T8>(_msg, 8), Arg<T9>(_msg, 9), Arg<T10>(_msg, 10), Arg<T11>(_msg, 11), Arg<T12>(_msg, 12));
    }
}

public class KMsgHandler13<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> : KMsgHandler
{
    public delegate void Func(T1 _arg1, T2 _arg2, T3 _arg3, T4 _arg4, T5 _arg5, T6 _arg6, T7 _arg7, T8 _arg8, T9 _arg9, T10 _arg10, T11 _arg11, T12 _arg12, T13 _arg13);
    Func m_func;

    public KMsgHandler13(Func _func)
    {
        m_func = _func;
    }

    internal override void Invoke(KMsg _msg)
    {
        // Thirteen is the widest arity declared in this file. Arg is called with indices 1 through
        // 13, each typed by the matching type parameter.
        m_func(Arg<T1>(_msg, 1), Arg<T2>(_msg, 2), Arg<T3>(_msg, 3), Arg<T4>(_msg, 4), Arg<T5>(_msg, 5), Arg<T6>(_msg, 6), Arg<T7>(_msg, 7), Arg<T8>(_msg, 8), Arg<T9>(_msg, 9), Arg<T10>(_msg, 10), Arg<T11>(_msg, 11), Arg<T12>(_msg, 12), Arg<T13>(_msg, 13));
    }
}
