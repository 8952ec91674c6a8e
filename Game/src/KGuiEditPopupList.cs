/*
 * Copies the text of the selected popup item into the input field.
 */
using UnityEngine;

public class KGuiEditPopupList : MonoBehaviour
{
    public UIInput m_input;
    public UIPopupList m_popupList;

    void OnSelectItem(string _item)
    {
        m_input.text = _item;
    }
}
