using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hides UI while a dialog covers it and shows it again afterwards: AddStackUI hides an object and
/// remembers it, RecoveryUI shows everything remembered and forgets it.
/// </summary>
public static class KStackUI
{
    static List<GameObject> s_stackGOList = new List<GameObject>();

    /// <summary>
    /// Hiding at once means a second call for the same object finds it inactive; an object is kept
    /// only once anyway.
    /// </summary>
    public static void AddStackUI(GameObject _go)
    {
        if (_go == null)
        {
            return;
        }
        if (!s_stackGOList.Contains(_go))
        {
            s_stackGOList.Add(_go);
        }
        _go.SetActive(false);
    }

    /// <summary>
    /// Objects destroyed in the meantime are skipped.
    /// </summary>
    public static void RecoveryUI()
    {
        List<GameObject> goList = s_stackGOList;
        s_stackGOList = new List<GameObject>();
        for (int ii = 0; ii != goList.Count; ++ii)
        {
            if (goList[ii] != null)
            {
                goList[ii].SetActive(true);
            }
        }
    }
}
