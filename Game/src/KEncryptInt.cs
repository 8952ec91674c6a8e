using System.Threading;
using UnityEngine;

/// <summary>
/// An int kept obscured in memory: the stored word is the value XOR a key that changes on every
/// write, so the plain number never sits in the field. The all-zero struct (never constructed)
/// reads as 0.
/// </summary>
[System.Serializable]
public struct KEncryptInt
{
    [SerializeField]
    int m_key;
    [SerializeField]
    int m_mask;

    static int s_seed = System.Environment.TickCount;

    public KEncryptInt(int _value)
    {
        m_key = 0;
        m_mask = 0;
        EncryptVar = _value;
    }

    public int EncryptVar
    {
        get
        {
            return m_mask ^ m_key;
        }
        set
        {
            m_key = NextKey();
            m_mask = value ^ m_key;
        }
    }

    /// <summary>
    /// Xorshift over a shared counter; callable from any thread.
    /// </summary>
    static int NextKey()
    {
        int x = Interlocked.Add(ref s_seed, unchecked((int)0x9E3779B9));
        x ^= x << 13;
        x ^= (int)((uint)x >> 17);
        x ^= x << 5;
        return x;
    }
}
