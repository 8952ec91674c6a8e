/*
 * A serializable pair of an integer view id and the owner's guid string. Equality compares only
 * the integer, while isMine compares the guid with NetworkHelper.myguid.
 */
namespace GameClient
{
using System;
using System.Runtime.CompilerServices;

[Serializable]
public class NetworkViewID
{
    public int id;
    public string owner_guid;
    /// <summary>
    /// Created when the type is first initialized and keeps the NetworkHelper.myguid of that
    /// moment; unassigned returns this one instance every time.
    /// </summary>
    private static NetworkViewID unass = new NetworkViewID(0, NetworkHelper.myguid);

    public NetworkViewID(int id, string guid)
    {
        this.id = id;
        this.owner_guid = guid;
    }

    /// <summary>
    /// Two null references are equal and a null with a non-null is not; two instances are equal
    /// when their id fields match, even if owner_guid differs.
    /// </summary>
    public static bool operator ==(NetworkViewID lhs, NetworkViewID rhs)
    {
        return ((((object)lhs) == null) && (((object)rhs) == null)) || (((((object)lhs) != null) && (((object)rhs) != null)) && (lhs.id == rhs.id));
    }

    public static bool operator !=(NetworkViewID lhs, NetworkViewID rhs)
    {
        return ((((object)lhs) != null) || (((object)rhs) != null)) && !((((object)lhs) != null) && (((object)rhs) != null) && (lhs.id == rhs.id));
    }

    public bool isMine
    {
        get
        {
            return this.owner_guid == NetworkHelper.myguid;
        }
    }

    public static NetworkViewID unassigned
    {
        get
        {
            return unass;
        }
    }
}
}
