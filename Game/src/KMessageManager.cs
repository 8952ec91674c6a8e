using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Registry of named messages. A handler subscribes under a message name and a key (an int
/// channel, a string channel or a GameObject; no key is channel -1), and KMsg.Emit delivers to
/// every handler under the same name and key at once, on the caller's thread.
/// </summary>
public static class KMessageManager
{
    /// <summary>
    /// Where an Emit(ESendType) goes. The only caller sends to this client's own handlers.
    /// </summary>
    public enum ESendType
    {
        eToClient,
    }

    /// <summary>
    /// Compares keys by value for channels and by reference for GameObjects, so a key stays one
    /// object, whatever the engine's equality says about destroyed objects.
    /// </summary>
    class KeyComparer : IEqualityComparer<object>
    {
        public new bool Equals(object _a, object _b)
        {
            if (_a is GameObject || _b is GameObject)
            {
                return ReferenceEquals(_a, _b);
            }
            return object.Equals(_a, _b);
        }

        public int GetHashCode(object _key)
        {
            if (_key is GameObject)
            {
                return RuntimeHelpers.GetHashCode(_key);
            }
            return _key.GetHashCode();
        }
    }

    // A null GameObject or string key stands for itself under this object, since a dictionary
    // cannot hold null keys.
    static readonly object s_nullKey = new object();

    static Dictionary<string, Dictionary<object, List<KMsgHandler>>> s_mapMsg =
        new Dictionary<string, Dictionary<object, List<KMsgHandler>>>();

    internal static object MakeKey(int _channel)
    {
        return _channel;
    }

    internal static object MakeKey(string _channel)
    {
        return _channel == null ? s_nullKey : (object)_channel;
    }

    internal static object MakeKey(GameObject _key)
    {
        return ReferenceEquals(_key, null) ? s_nullKey : (object)_key;
    }

    internal static void Subscribe(KMsgHandler _handler, string _msgType, object _key)
    {
        if (_msgType == null)
        {
            _msgType = string.Empty;
        }

        Dictionary<object, List<KMsgHandler>> mapKey;
        if (!s_mapMsg.TryGetValue(_msgType, out mapKey))
        {
            mapKey = new Dictionary<object, List<KMsgHandler>>(new KeyComparer());
            s_mapMsg.Add(_msgType, mapKey);
        }

        List<KMsgHandler> handlerList;
        if (!mapKey.TryGetValue(_key, out handlerList))
        {
            handlerList = new List<KMsgHandler>();
            mapKey.Add(_key, handlerList);
        }

        // Subscribing twice under the same name and key still delivers once.
        if (!handlerList.Contains(_handler))
        {
            handlerList.Add(_handler);
            _handler.m_subscriptions.Add(new KeyValuePair<string, object>(_msgType, _key));
        }
    }

    /// <summary>
    /// Removes every subscription of the handler; null and never-subscribed handlers are ignored.
    /// </summary>
    public static void UnSubscribeMsg(KMsgHandler _handler)
    {
        if (_handler == null)
        {
            return;
        }

        for (int ii = 0; ii != _handler.m_subscriptions.Count; ++ii)
        {
            KeyValuePair<string, object> sub = _handler.m_subscriptions[ii];
            Dictionary<object, List<KMsgHandler>> mapKey;
            if (!s_mapMsg.TryGetValue(sub.Key, out mapKey))
            {
                continue;
            }
            List<KMsgHandler> handlerList;
            if (!mapKey.TryGetValue(sub.Value, out handlerList))
            {
                continue;
            }
            handlerList.Remove(_handler);
            if (handlerList.Count == 0)
            {
                mapKey.Remove(sub.Value);
                if (mapKey.Count == 0)
                {
                    s_mapMsg.Remove(sub.Key);
                }
            }
        }
        _handler.m_subscriptions.Clear();
    }

    /// <summary>
    /// Delivers the message to the handlers under its name and key before returning. The list is
    /// copied first, so handlers may subscribe or unsubscribe while it runs; one unsubscribed
    /// before its turn is skipped. An exception in one handler is logged and the others still run.
    /// </summary>
    internal static void Dispatch(KMsg _msg, object _key)
    {
        string msgType = _msg.GetMsgType();
        if (msgType == null)
        {
            return;
        }

        Dictionary<object, List<KMsgHandler>> mapKey;
        if (!s_mapMsg.TryGetValue(msgType, out mapKey))
        {
            return;
        }
        List<KMsgHandler> handlerList;
        if (!mapKey.TryGetValue(_key, out handlerList))
        {
            return;
        }

        KMsgHandler[] snapshot = handlerList.ToArray();
        for (int ii = 0; ii != snapshot.Length; ++ii)
        {
            KMsgHandler handler = snapshot[ii];
            if (!handler.IsConnected() || !handlerList.Contains(handler))
            {
                continue;
            }
            try
            {
                handler.Invoke(_msg);
            }
            catch (Exception e)
            {
                Debug.LogError("KMessageManager: " + msgType + ": " + e);
            }
        }
    }
}

/// <summary>
/// Base of the typed message handlers: subscribes under a name and key, and can be muted without
/// losing its subscriptions.
/// </summary>
public abstract class KMsgHandler
{
    internal List<KeyValuePair<string, object>> m_subscriptions = new List<KeyValuePair<string, object>>();
    bool m_isConnected = true;

    /// <summary>
    /// Same as channel -1.
    /// </summary>
    public void SubscribeMsg(string _msgType)
    {
        KMessageManager.Subscribe(this, _msgType, KMessageManager.MakeKey(-1));
    }

    public void SubscribeMsg(string _msgType, int _channel)
    {
        KMessageManager.Subscribe(this, _msgType, KMessageManager.MakeKey(_channel));
    }

    public void SubscribeMsg(string _msgType, string _channel)
    {
        KMessageManager.Subscribe(this, _msgType, KMessageManager.MakeKey(_channel));
    }

    /// <summary>
    /// The object is only a key: messages emitted to a parent or child do not arrive here.
    /// </summary>
    public void SubscribeMsg(string _msgType, GameObject _key)
    {
        KMessageManager.Subscribe(this, _msgType, KMessageManager.MakeKey(_key));
    }

    /// <summary>
    /// False mutes the handler (messages are dropped, not queued); true lets them through again.
    /// </summary>
    public void SetConnectFlag(bool _isConnected)
    {
        m_isConnected = _isConnected;
    }

    public bool IsConnected()
    {
        return m_isConnected;
    }

    internal abstract void Invoke(KMsg _msg);

    /// <summary>
    /// Argument _idx (1-based) of the message as T; a missing or null argument gives default(T).
    /// </summary>
    protected static T Arg<T>(KMsg _msg, int _idx)
    {
        object arg = _msg.GetArg(_idx);
        if (arg == null)
        {
            return default(T);
        }
        return (T)arg;
    }
}
