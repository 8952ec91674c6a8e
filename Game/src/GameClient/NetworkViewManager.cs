/*
 * A lazily created singleton table that maps the integer part of a NetworkViewID to the
 * NetworkView stored under it; NetworkView adds, looks up and removes itself through it.
 */
namespace GameClient
{
using System.Collections.Generic;

internal class NetworkViewManager
{
    private Dictionary<int, NetworkView> mDictionary = new Dictionary<int, NetworkView>();
    private static NetworkViewManager me = null;

    public void Clear()
    {
        this.mDictionary.Clear();
    }

    public NetworkView Find(NetworkViewID nvID)
    {
        NetworkView view = null;
        this.mDictionary.TryGetValue(nvID.id, out view);
        return view;
    }

    public void Put(NetworkViewID nvID, NetworkView nv)
    {
        // Assigning through the indexer makes a second view with the same id replace the first
        // instead of throwing.
        this.mDictionary[nvID.id] = nv;
    }

    public void Remove(NetworkViewID nvID)
    {
        this.mDictionary.Remove(nvID.id);
    }

    public static NetworkViewManager instance
    {
        get
        {
            if (me == null)
            {
                me = new NetworkViewManager();
            }
            return me;
        }
    }
}
}
