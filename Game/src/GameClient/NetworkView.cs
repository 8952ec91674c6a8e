/*
 * A Unity component that gives its game object a NetworkViewID, keeps itself in the
 * NetworkViewManager table, and turns incoming calls into messages on that object. Register runs
 * from Awake and again from Start, and Unregister runs from OnDestroy, so the view can be looked
 * up from Awake until it is destroyed. FindAndExecute resolves an id to a view through the manager
 * and hands the function name and arguments to Execute, which packs them into a message chosen by
 * argument count. The RPC overloads go the other way, forwarding this view's id, a function name
 * and arguments to NetworkHelper.RPCRemote.
 */
namespace GameClient
{
using System.Runtime.CompilerServices;
using UnityEngine;

public sealed class NetworkView : MonoBehaviour
{
    /// <summary>
    /// Hidden from the Inspector; Unregister sets it back to true.
    /// </summary>
    [HideInInspector]
    public bool sacnMethodList = true;
    /// <summary>
    /// Integer id set in the Inspector or by the viewID setter; Register builds the id from it, and
    /// 0 selects NetworkViewID.unassigned instead.
    /// </summary>
    public int tid;
    /// <summary>
    /// Null until Register or the viewID setter assigns it, and null again after Unregister; isMine
    /// treats null as not mine.
    /// </summary>
    private NetworkViewID id;
    /// <summary>
    /// Lets the calls from both Awake and Start add the view once, and lets Unregister run only
    /// after a registration.
    /// </summary>
    private bool mIsRegistered;

    /// <summary>
    /// Packs funcName and up to 13 arguments into the Utility message object whose arity matches,
    /// sets its type to funcName and emits it on this game object; for example Execute("Hit", 10,
    /// target) has two arguments, so it fills Utility.m_msg2 with m_arg1 = 10 and m_arg2 = target.
    /// Fourteen or more arguments log an error and emit nothing.
    /// </summary>
    public bool Execute(string funcName, params object[] parameters)
    {
        bool flag = false;
        // A null array, which params passes through when the caller gives null explicitly, is
        // handled the same way as an empty one.
        if (parameters == null)
        {
            KMsg msg = Utility.m_msg;
            msg.SetMsgType(funcName);
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 0)
        {
            KMsg msg = Utility.m_msg;
            msg.SetMsgType(funcName);
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 1)
        {
            KMsg1 msg = Utility.m_msg1;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 2)
        {
            KMsg2 msg = Utility.m_msg2;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 3)
        {
            KMsg3 msg = Utility.m_msg3;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 4)
        {
            KMsg4 msg = Utility.m_msg4;
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.SetMsgType(funcName);
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 5)
        {
            KMsg5 msg = Utility.m_msg5;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 6)
        {
            KMsg6 msg = Utility.m_msg6;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.m_arg6 = parameters[5];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 7)
        {
            KMsg7 msg = Utility.m_msg7;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.m_arg6 = parameters[5];
            msg.m_arg7 = parameters[6];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 8)
        {
            KMsg8 msg = Utility.m_msg8;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.m_arg6 = parameters[5];
            msg.m_arg7 = parameters[6];
            msg.m_arg8 = parameters[7];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 9)
        {
            KMsg9 msg = Utility.m_msg9;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.m_arg6 = parameters[5];
            msg.m_arg7 = parameters[6];
            msg.m_arg8 = parameters[7];
            msg.m_arg9 = parameters[8];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 10)
        {
            KMsg10 msg = Utility.m_msg10;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.m_arg6 = parameters[5];
            msg.m_arg7 = parameters[6];
            msg.m_arg8 = parameters[7];
            msg.m_arg9 = parameters[8];
            msg.m_arg10 = parameters[9];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 11)
        {
            KMsg11 msg = Utility.m_msg11;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.m_arg6 = parameters[5];
            msg.m_arg7 = parameters[6];
            msg.m_arg8 = parameters[7];
            msg.m_arg9 = parameters[8];
            msg.m_arg10 = parameters[9];
            msg.m_arg11 = parameters[10];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 12)
        {
            KMsg12 msg = Utility.m_msg12;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.m_arg6 = parameters[5];
            msg.m_arg7 = parameters[6];
            msg.m_arg8 = parameters[7];
            msg.m_arg9 = parameters[8];
            msg.m_arg10 = parameters[9];
            msg.m_arg11 = parameters[10];
            msg.m_arg12 = parameters[11];
            msg.Emit(base.gameObject, true);
        }
        else if (parameters.Length == 13)
        {
            KMsg13 msg = Utility.m_msg13;
            msg.SetMsgType(funcName);
            msg.m_arg1 = parameters[0];
            msg.m_arg2 = parameters[1];
            msg.m_arg3 = parameters[2];
            msg.m_arg4 = parameters[3];
            msg.m_arg5 = parameters[4];
            msg.m_arg6 = parameters[5];
            msg.m_arg7 = parameters[6];
            msg.m_arg8 = parameters[7];
            msg.m_arg9 = parameters[8];
            msg.m_arg10 = parameters[9];
            msg.m_arg11 = parameters[10];
            msg.m_arg12 = parameters[11];
            msg.m_arg13 = parameters[12];
            msg.Emit(base.gameObject, true);
        }
        else
        {
            // Reached only with 14 or more arguments; the log names the function, not the argument
            // count.
            Debug.LogError(funcName + " not found.");
        }
        return flag;
    }

    /// <summary>
    /// Entry point for an incoming call: looks the view up by objID's integer id and runs Execute
    /// on it, or logs the id and function name when no view is stored under that id.
    /// </summary>
    public static void FindAndExecute(NetworkViewID objID, string funcName, params object[] parameters)
    {
        NetworkView view = NetworkView.Find(objID);
        if (view != null)
        {
            view.Execute(funcName, parameters);
        }
        else
        {
            Debug.LogError("Not found  NetworkViewID = " + objID.id + "(" + funcName + ")");
        }
    }

    /// <summary>
    /// The manager matches on the integer id alone, so a view with the same id but another
    /// owner_guid is returned as well.
    /// </summary>
    public static NetworkView Find(NetworkViewID nvID)
    {
        return NetworkViewManager.instance.Find(nvID);
    }

    /// <summary>
    /// Removes this view from the manager when Unity destroys the object, so Find no longer returns
    /// the destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        this.Unregister();
    }

    /// <summary>
    /// When id is still null, builds one from tid and stores the view in the manager; when the
    /// viewID setter already assigned an id, the table entry exists and only the flag is set.
    /// Example: tid 42 gives NetworkViewID(42, NetworkHelper.myguid) stored under key 42, and tid 0
    /// gives the shared unassigned id stored under key 0.
    /// </summary>
    public void Register()
    {
        if (!this.mIsRegistered)
        {
            // The overloaded operator is true here only when id is a null reference.
            if (this.id == null)
            {
                if (this.tid == 0)
                {
                    this.id = NetworkViewID.unassigned;
                }
                else
                {
                    this.id = new NetworkViewID(this.tid, NetworkHelper.myguid);
                }
                NetworkViewManager.instance.Put(this.id, this);
            }
            this.mIsRegistered = true;
        }
    }

    /// <summary>
    /// Does nothing when Awake has already registered the view, because mIsRegistered is then set.
    /// </summary>
    private void Start()
    {
        this.Register();
    }

    /// <summary>
    /// rpcmode takes the RPCMode constants; the call carries this view's current id, which is null
    /// before registration or after Unregister.
    /// </summary>
    public void RPC(string funcName, int rpcmode, params object[] parameters)
    {
        NetworkHelper.RPCRemote(this.id, funcName, rpcmode, parameters);
    }

    /// <summary>
    /// Targets one player by passing that player's guid where the other overload passes a mode.
    /// </summary>
    public void RPC(string funcName, NetworkPlayer player, params object[] parameters)
    {
        NetworkHelper.RPCRemote(this.id, funcName, player.guid, parameters);
    }

    /// <summary>
    /// Reverses Register: drops the table entry for id, passes the id to
    /// Network.RestoreNetworkViewID, then resets tid, id and sacnMethodList so the component reads
    /// as unregistered.
    /// </summary>
    private void Unregister()
    {
        if (this.mIsRegistered)
        {
            NetworkViewManager.instance.Remove(this.id);
            Network.RestoreNetworkViewID(this.id);
            this.mIsRegistered = false;
            this.sacnMethodList = true;
            this.tid = 0;
            this.id = null;
        }
    }

    /// <summary>
    /// Unity runs every Awake before any Start, so other objects can find this view from their own
    /// Start.
    /// </summary>
    private void Awake()
    {
        this.Register();
    }

    /// <summary>
    /// Setting stores the id, copies its integer into tid and puts the view in the manager under
    /// that integer. It leaves mIsRegistered unchanged, so a later Awake or Start only sets the
    /// flag without building a new id. Setting null throws when value.id is read.
    /// </summary>
    public NetworkViewID viewID
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
            this.tid = this.id.id;
            NetworkViewManager.instance.Put(this.id, this);
        }
    }

    /// <summary>
    /// Builds a new NetworkPlayer from the id's owner guid on each read, and throws when id is
    /// null.
    /// </summary>
    public NetworkPlayer owner
    {
        get
        {
            return new NetworkPlayer(this.id.owner_guid);
        }
    }

    /// <summary>
    /// Returns false rather than throwing when no id has been assigned.
    /// </summary>
    public bool isMine
    {
        get
        {
            return (!(this.id == null) && this.id.isMine);
        }
    }
}
}
