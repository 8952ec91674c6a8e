// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UIButtonActivate, which shows
// or hides a target object when its button is clicked. The screens' views that the game's code never
// opens itself (the friend panel's add-friend view, the legion panel's tabs) are switched by it.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick()
	{
		if (target != null)
			target.SetActive(state);
	}
}
