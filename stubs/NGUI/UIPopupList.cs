// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UIPopupList, a drop-down list of
// strings. Setting selection to a new item sends functionName ("OnSelectionChange") with the item to
// eventReceiver (the list's own object when none is given), as NGUI 2.x. Start selects the first item
// when nothing is selected. No drop-down is drawn; the console's `set` picks an item.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public float textScale = 1f;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
			if (!string.IsNullOrEmpty(functionName))
				receiver.SendMessage(functionName, mSelectedItem, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) selection = items[0];
	}

	public override string DescribeOnScreen()
	{
		return "popup:" + UILabel.Printed(mSelectedItem) + " (" + UILabel.Printed(string.Join(" / ", items.ToArray())) + ")";
	}
}
