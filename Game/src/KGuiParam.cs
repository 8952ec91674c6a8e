/*
 * Base for components that hand numbered values to KGuiEvent1 and KGuiEvent2.
 */
using UnityEngine;

public abstract class KGuiParam : MonoBehaviour
{
    public abstract object GetParam(int _idx);
}
