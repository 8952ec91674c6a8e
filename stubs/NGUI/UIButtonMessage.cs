// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UIButtonMessage, which sends a
// message to a target object when its button is clicked. The screens' buttons that call a method of a
// game object directly (not through the game's own KGuiEvent) use it.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		GameObject _target = target != null ? target : gameObject;
		_target.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
