// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UIPanel (holds the clip rectangle
// the game saves and restores: x, y centre, z, w size) and UIDraggablePanel (a scroll view; the game only
// keeps a reference to one). Nothing is clipped or dragged.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	Vector4 mClipRange = Vector4.zero;

	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}

public class UIDraggablePanel : MonoBehaviour
{
}
