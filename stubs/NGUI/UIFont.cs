// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): UIFont, a bitmap font. No glyph
// data: printed sizes are measured with fixed advances (half the font size for narrow characters, the
// full size for wide ones such as CJK) plus the horizontal spacing the game may change.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	static readonly Regex s_colorCodes = new Regex(@"\[[0-9a-fA-F]{6}\]|\[-\]");
	static UIFont s_default;

	int mSize = 20;
	int mSpacingX = 0;

	/// <summary>Extra pixels between characters.</summary>
	public int horizontalSpacing { get { return mSpacingX; } set { mSpacingX = value; } }

	/// <summary>The font a label without one uses (an asset: not in any scene).</summary>
	internal static UIFont defaultFont
	{
		get
		{
			if (s_default == null)
			{
				GameObject go = Engine.Prefab(() =>
				{
					GameObject font = new GameObject("DefaultFont");
					font.AddComponent<UIFont>();
					return font;
				});
				s_default = go.GetComponent<UIFont>();
			}
			return s_default;
		}
	}

	/// <summary>Size of the text in pixels: x the widest line, y the lines times the font size.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = s_colorCodes.Replace(text, "");
		string[] lines = text.Replace("\r", "").Split('\n');
		float widest = 0f;
		foreach (string line in lines)
		{
			float w = 0f;
			for (int i = 0; i < line.Length; i++)
			{
				w += line[i] >= 0x2E80 ? mSize : mSize * 0.5f;
				if (i + 1 < line.Length) w += mSpacingX;
			}
			if (w > widest) widest = w;
		}
		return new Vector2(widest, lines.Length * mSize);
	}
}
