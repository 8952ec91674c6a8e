// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UIInput, a text field. text is what
// the player typed (the console's `type` command sets it); selected is whether it has the keyboard focus.
// No caret or keyboard handling.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mText = "";
	bool mSelected = false;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public bool selected { get { return mSelected; } set { mSelected = value; } }

	public override string DescribeOnScreen() { return "input:" + UILabel.Printed(mText); }
}
