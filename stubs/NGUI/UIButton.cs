// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UIButton and UIImageButton.
// isEnabled is the state of the button's collider, as NGUI: a disabled collider takes no clicks (the
// console's click and tap skip it). Disabling a button that has no collider gives it a BoxCollider.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { return UIButtonState.IsEnabled(this); }
		set { UIButtonState.SetEnabled(this, value); }
	}

	public override string DescribeOnScreen() { return UIButtonState.Describe(this); }
}

public class UIImageButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { return UIButtonState.IsEnabled(this); }
		set { UIButtonState.SetEnabled(this, value); }
	}

	public override string DescribeOnScreen() { return UIButtonState.Describe(this); }
}

/// <summary>The collider logic both button kinds share.</summary>
static class UIButtonState
{
	/// <summary>A button without a collider counts as enabled: nothing stops its clicks.</summary>
	public static bool IsEnabled(Component button)
	{
		Collider col = button.collider;
		return col == null || col.enabled;
	}

	public static void SetEnabled(Component button, bool value)
	{
		Collider col = button.collider;
		if (col == null)
		{
			if (value) return;
			col = button.gameObject.AddComponent<BoxCollider>();
		}
		col.enabled = value;
	}

	public static string Describe(Component button)
	{
		return IsEnabled(button) ? "button" : "button [disabled]";
	}
}
