// Stand-in for NGUI's NGUIText (text settings, colour parsing, printed size) and TypewriterEffect.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// NGUI's shared text settings. No font is rasterized: a printed character is fontSize x fontScale high, half as
/// wide (a full width for East Asian characters), plus spacingX; lines are separated by spacingY.
/// </summary>
public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
	public enum SymbolStyle { None, Normal, Colored }

	public static UIFont bitmapFont;
	public static Font dynamicFont;
	public static int fontSize = 16;
	public static float fontScale = 1f;
	public static float pixelDensity = 1f;
	public static FontStyle fontStyle = FontStyle.Normal;
	public static Alignment alignment = Alignment.Left;
	public static int maxLines;
	public static int rectWidth = 1000000;
	public static int rectHeight = 1000000;
	public static int regionWidth = 1000000;
	public static int regionHeight = 1000000;
	public static bool gradient;
	public static bool premultiply;
	public static SymbolStyle symbolStyle;
	public static float spacingX;
	public static float spacingY;
	public static bool encoding = true;
	public static float finalSize;
	public static float finalLineHeight;

	// NGUI's inline markup: colours [rrggbb] / [rrggbbaa] / [-], styles [b] [i] [u] [s] [c] [sub] [sup], links [url=...].
	static readonly Regex mSymbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|url=[^\]]*|/url)\]");

	/// <summary>Recomputes the final size from the settings.</summary>
	public static void Update()
	{
		finalSize = fontSize * fontScale;
		finalLineHeight = finalSize + spacingY;
	}

	public static Vector2 CalculatePrintedSize(string text)
	{
		Update();
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		if (encoding) text = mSymbols.Replace(text, "");
		string[] lines = text.Split('\n');
		int lineCount = maxLines > 0 ? Mathf.Min(maxLines, lines.Length) : lines.Length;
		float width = 0f;
		for (int i = 0; i < lineCount; ++i)
		{
			float lineWidth = 0f;
			foreach (char ch in lines[i])
				lineWidth += (ch >= '\u2E80' ? finalSize : finalSize * 0.5f) + spacingX;
			width = Mathf.Max(width, lineWidth);
		}
		return new Vector2(Mathf.Min(width, regionWidth), Mathf.Min(lineCount * finalLineHeight - spacingY, regionHeight));
	}

	/// <summary>Length of the markup symbol at the offset, 0 where there is none.</summary>
	public static int SymbolLength(string text, int offset)
	{
		if (offset >= text.Length || text[offset] != '[') return 0;
		Match m = mSymbols.Match(text, offset);
		return m.Success && m.Index == offset ? m.Length : 0;
	}

	public static Color ParseColor(string text, int offset = 0) { return ParseColor24(text, offset); }

	public static Color ParseColor24(string text, int offset)
	{
		int r = (HexToDecimal(text[offset]) << 4) | HexToDecimal(text[offset + 1]);
		int g = (HexToDecimal(text[offset + 2]) << 4) | HexToDecimal(text[offset + 3]);
		int b = (HexToDecimal(text[offset + 4]) << 4) | HexToDecimal(text[offset + 5]);
		const float f = 1f / 255f;
		return new Color(f * r, f * g, f * b);
	}

	public static int HexToDecimal(char ch)
	{
		if (ch >= '0' && ch <= '9') return ch - '0';
		if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
		if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
		return 0xF;
	}
}

/// <summary>Types its label's text out over time, charsPerSecond (in real time), then runs onFinished.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public static TypewriterEffect current;

	public int charsPerSecond = 20;
	public float fadeInTime;
	public float delayOnPeriod;
	public float delayOnNewLine;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	int mCurrentOffset;
	float mNextChar;
	bool mReset = true;
	bool mActive;

	public bool isActive { get { return mActive; } }

	protected virtual void OnEnable() { mReset = true; mActive = true; }

	protected virtual void OnDisable() { Finish(); }

	public void ResetToBeginning()
	{
		Finish();
		mReset = true;
		mActive = true;
		mNextChar = 0f;
		mCurrentOffset = 0;
		Update();
	}

	/// <summary>Shows the whole text at once and runs onFinished.</summary>
	public void Finish()
	{
		if (!mActive) return;
		mActive = false;
		if (!mReset) { mCurrentOffset = mFullText.Length; mLabel.text = mFullText; }
		RunFinished();
	}

	void RunFinished()
	{
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = null; }
	}

	protected virtual void Update()
	{
		if (!mActive) return;
		if (mReset)
		{
			mReset = false;
			mCurrentOffset = 0;
			mNextChar = 0f;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel.text;
		}
		float now = Time.unscaledTime;
		while (mCurrentOffset < mFullText.Length && mNextChar <= now)
		{
			charsPerSecond = Mathf.Max(1, charsPerSecond);
			for (int skip = NGUIText.SymbolLength(mFullText, mCurrentOffset); skip > 0; skip = NGUIText.SymbolLength(mFullText, mCurrentOffset))
				mCurrentOffset += skip;
			if (mCurrentOffset >= mFullText.Length) break;
			char ch = mFullText[mCurrentOffset++];
			float delay = 1f / charsPerSecond;
			if (ch == '\n') delay += delayOnNewLine;
			else if (ch == '.' || ch == '!' || ch == '?') delay += delayOnPeriod;
			mNextChar = mNextChar == 0f ? now + delay : mNextChar + delay;
		}
		if (mCurrentOffset >= mFullText.Length)
		{
			mLabel.text = mFullText;
			mActive = false;
			RunFinished();
		}
		else mLabel.text = mFullText.Substring(0, mCurrentOffset);
	}
}
