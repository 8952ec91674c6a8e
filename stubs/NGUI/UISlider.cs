// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UISlider and UIScrollBar, values
// from 0 to 1. Setting sliderValue to a new value sends functionName ("OnSliderChange") with the value to
// eventReceiver (the slider's own object when none is given), as NGUI 2.x; Start sends it once as well.
// No thumb or foreground is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { Set(value, false); } }

	void Start() { Set(mValue, true); }

	void Set(float value, bool force)
	{
		value = Mathf.Clamp01(value);
		if (!force && value == mValue) return;
		mValue = value;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName))
			receiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
	}

	public override string DescribeOnScreen() { return "slider:" + mValue.ToString("0.00"); }
}

public class UIScrollBar : MonoBehaviour
{
	float mScroll = 0f;

	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }

	public override string DescribeOnScreen() { return "scroll:" + mScroll.ToString("0.00"); }
}
