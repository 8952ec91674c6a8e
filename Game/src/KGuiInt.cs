/*
 * Supplies integer parameters to KGuiEvent1 and KGuiEvent2 through GetParam. KGuiInt answers index
 * 1, and KGuiInt2 answers indexes 1 and 2. Any other index returns null.
 */
using UnityEngine;

public class KGuiInt : KGuiParam
{
    public int m_param1;

    public override object GetParam(int _idx)
    {
        if (_idx == 1)
        {
            return m_param1;
        }
        return null;
    }
}

public class KGuiInt2: KGuiParam
{
    public int m_param1;
    public int m_param2;

    public override object GetParam(int _idx)
    {
        if (_idx == 1)
        {
            return m_param1;
        }
        if (_idx == 2)
        {
            return m_param2;
        }
        return null;
    }
}
