// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UIInput, a text field. text is what
// the player typed (the console's `type` command sets it); selected is whether it has the keyboard focus.
// The label shows the text, as in NGUI (the start program links the screens' labels). No caret or
// keyboard handling.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mText = "";
	bool mSelected = false;
	public UILabel label;

	public string text { get { return mText; } set { mText = value ?? ""; if (label != null) label.text = mText; } }
	public bool selected { get { return mSelected; } set { mSelected = value; } }

	public override string DescribeOnScreen() { return label != null ? null : "input:" + UILabel.Printed(mText); }
}
