/*
 * Provides a string as parameter 1; every other index returns null.
 */
using UnityEngine;

public class KGuiString : KGuiParam
{
    public string m_param1;

    public override object GetParam(int _idx)
    {
        if (_idx == 1)
        {
            return m_param1;
        }
        return null;
    }
}
