// Stand-in for HUDText (Tasharen Entertainment's floating-text add-on for NGUI): Add shows a line of text in
// a colour; it stays for its stay duration plus the 3 seconds the original spends rising and fading, then
// goes. Clear removes every line. The screen print lists the lines still showing.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	const float FadeTime = 3f;

	class Entry
	{
		public string text;
		public Color color;
		public float stay;
		public float age;
	}

	List<Entry> mList = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration)
	{
		if (!enabled || obj == null) return;
		Entry e = new Entry();
		e.text = obj.ToString();
		e.color = c;
		e.stay = stayDuration;
		mList.Add(e);
	}

	public void Clear()
	{
		mList.Clear();
	}

	void Update()
	{
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			mList[i].age += Time.deltaTime;
			if (mList[i].age > mList[i].stay + FadeTime) mList.RemoveAt(i);
		}
	}

	public override string DescribeOnScreen()
	{
		if (mList.Count == 0) return null;
		StringBuilder sb = new StringBuilder("hud:");
		foreach (Entry e in mList) sb.Append(" \"").Append(UILabel.Printed(e.text)).Append('"');
		return sb.ToString();
	}
}
