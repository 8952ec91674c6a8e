// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UICamera's statics. The engine
// stand-in's console delivers the touch events; these read and write its touch state: fallThrough (the
// object that gets events nothing else took), currentTouchID (-1 left, -2 right button), lastTouchPosition.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough { get { return Engine.FallThrough; } set { Engine.FallThrough = value; } }
	public static int currentTouchID { get { return Engine.TouchID; } set { Engine.TouchID = value; } }
	public static Vector2 lastTouchPosition { get { return Engine.LastTouchPosition; } set { Engine.LastTouchPosition = value; } }
}
