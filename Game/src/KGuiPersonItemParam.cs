/*
 * Provides a KGuiPersonItem as parameter 1 for KGuiEvent messages; any other index gives null.
 */
using UnityEngine;

public class KGuiPersonItemParam : KGuiParam
{
    public KGuiPersonItem m_param1;

    public override object GetParam(int _idx)
    {
        if (_idx == 1)
        {
            return m_param1;
        }
        return null;
    }
}
