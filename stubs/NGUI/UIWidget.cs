// Stand-in for NGUI 2.x (Tasharen Entertainment's UI add-on for Unity): the widgets UIWidget, UILabel,
// UISprite and UITexture. No drawing; they hold the state the game sets (text, sprite name, texture,
// colour, depth) and describe it to the console's screen print (a tint other than white as #rrggbb).
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	protected Color mColor = Color.white;
	protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>A fully transparent widget shows nothing.</summary>
	protected bool isVisible { get { return mColor.a > 0f; } }

	/// <summary>" #rrggbb" (or " #rrggbbaa" when translucent) for a tinted widget, "" for plain white.</summary>
	protected string colorSuffix
	{
		get
		{
			if (mColor.r >= 1f && mColor.g >= 1f && mColor.b >= 1f && mColor.a >= 1f) return "";
			string hex = " #" + Hex(mColor.r) + Hex(mColor.g) + Hex(mColor.b);
			return mColor.a < 1f ? hex + Hex(mColor.a) : hex;
		}
	}

	static string Hex(float v) { return ((int)(Mathf.Clamp01(v) * 255f + 0.5f)).ToString("x2"); }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	static readonly Regex s_colorCodes = new Regex(@"\[[0-9a-fA-F]{6}\]|\[-\]");

	string mText = "";
	UIFont mFont;
	Effect mEffectStyle = Effect.None;
	Color mEffectColor = Color.black;

	/// <summary>Never null, as NGUI: null or empty sets "".</summary>
	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>The label's font; a label nobody gave a font gets the shared default one.</summary>
	public UIFont font
	{
		get { if (mFont == null) mFont = UIFont.defaultFont; return mFont; }
		set { mFont = value; }
	}

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	/// <summary>The text as NGUI prints it: colour codes ([rrggbb], [-]) removed; one line.</summary>
	public static string Printed(string s)
	{
		s = s_colorCodes.Replace(s ?? "", "");
		return s.Replace("\r", "").Replace("\n", "\\n");
	}

	public override string DescribeOnScreen()
	{
		if (mText.Length == 0 || !isVisible) return null;
		return "\"" + Printed(mText) + "\"" + colorSuffix;
	}
}

public class UISprite : UIWidget
{
	string mSpriteName = "";

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	public override string DescribeOnScreen()
	{
		if (mSpriteName.Length == 0 || !isVisible) return null;
		return "sprite:" + mSpriteName + colorSuffix;
	}
}

public class UITexture : UIWidget
{
	Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public override string DescribeOnScreen()
	{
		if (mTexture == null || !isVisible) return null;
		return "texture:" + mTexture.name + colorSuffix;
	}
}
