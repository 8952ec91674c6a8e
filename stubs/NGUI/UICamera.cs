// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UICamera's statics. The engine
// stand-in's console delivers the touch events; these read and write its touch state: fallThrough (the
// object that gets events nothing else took), eventReceiverMask (the layers a tap hits), currentTouchID (-1 left, -2 right button), lastTouchPosition.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough { get { return Engine.FallThrough; } set { Engine.FallThrough = value; } }
	public static int currentTouchID { get { return Engine.TouchID; } set { Engine.TouchID = value; } }
	/// <summary>The layers a tap can hit (one mask for the console's one touch).</summary>
	public LayerMask eventReceiverMask { get { return Engine.UIEventMask; } set { Engine.UIEventMask = value; } }
	public static Vector2 lastTouchPosition { get { return Engine.LastTouchPosition; } set { Engine.LastTouchPosition = value; } }
}
