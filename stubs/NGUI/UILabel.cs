// Part of the NGUI replacement: stands in for NGUI's UILabel and NGUIText (text is kept and laid out with a fixed glyph width; nothing is drawn).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight, DynamicScale }

	public static bool ShowLabelInfo;

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[System.NonSerialized] protected bool mPlayMode = true;
	[System.NonSerialized] string mProcessedText;
	[System.NonSerialized] int mFinalFontSize;

	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = Vector2.one;
	public bool supportEncoding = true;
	public bool applyGradient;
	public int maxLineCount;
	public int spacingY;
	public Font trueTypeFont;
	public float GlyphOffsetY;
	public float MixedOffsetY;
	public int MinimumFontSize = 1;
	public UIWidget MaxBoxContainer;
	public int MaxBoxWidth;
	public int MaxBoxHeight;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			MarkAsChanged();
			ProcessText();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { value = Mathf.Clamp(value, 0, 256); if (mFontSize != value) { mFontSize = value; MarkAsChanged(); ProcessText(); } }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { if (mOverflow != value) { mOverflow = value; ProcessText(); } }
	}

	public string processedText { get { if (mProcessedText == null) ProcessText(); return mProcessedText; } }

	public int finalFontSize { get { return mFinalFontSize > 0 ? mFinalFontSize : mFontSize; } }

	// Wraps the text into the label's size; the size follows the text where the overflow method says so.
	public void ProcessText()
	{
		int w = MaxBoxWidth > 0 ? MaxBoxWidth : mWidth, h = MaxBoxHeight > 0 ? MaxBoxHeight : mHeight;
		if (MaxBoxContainer != null) { w = Mathf.Min(w, MaxBoxContainer.width); h = Mathf.Min(h, MaxBoxContainer.height); }
		string s = supportEncoding ? NGUIText.StripSymbols(mText) : mText;
		mFinalFontSize = mFontSize;
		bool fits;
		if (mOverflow == Overflow.ResizeFreely)
		{
			mProcessedText = s;
			Vector2 size = NGUIText.CalculatePrintedSize(s, mFinalFontSize, spacingY);
			SetDimensions(Mathf.CeilToInt(size.x), Mathf.CeilToInt(size.y));
			fits = true;
		}
		else
		{
			fits = NGUIText.WrapText(s, w, mOverflow == Overflow.ResizeHeight ? 100000 : h, mFinalFontSize, spacingY, maxLineCount, out mProcessedText);
			if (mOverflow == Overflow.ResizeHeight)
				SetDimensions(mWidth, Mathf.CeilToInt(NGUIText.CalculatePrintedSize(mProcessedText, mFinalFontSize, spacingY).y));
			else if (mOverflow == Overflow.ShrinkContent || mOverflow == Overflow.DynamicScale)
				while (!fits && mFinalFontSize > Mathf.Max(1, MinimumFontSize))
					fits = NGUIText.WrapText(s, w, h, --mFinalFontSize, spacingY, maxLineCount, out mProcessedText);
		}
		OnProcessTextFinished(fits);
	}

	protected virtual void OnProcessTextFinished(bool _textFits) { }

	public bool Wrap(string text, out string final) { return Wrap(text, out final, 1000000); }

	public bool Wrap(string text, out string final, int height)
	{
		return NGUIText.WrapText(supportEncoding ? NGUIText.StripSymbols(text) : text, mWidth, height, finalFontSize, spacingY, maxLineCount, out final);
	}

	// The first [url=...] link of the text when the point lies on the label.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Vector3 p = cachedTransform.InverseTransformPoint(worldPos);
		Vector3[] c = localCorners;
		if (p.x < c[0].x || p.x > c[2].x || p.y < c[0].y || p.y > c[2].y) return null;
		// Any point on the label gives this same first link here, while NGUI returns only the link
		// under the point.
		int i = mText.IndexOf("[url=");
		if (i < 0) return null;
		int e = mText.IndexOf(']', i);
		return e < 0 ? null : mText.Substring(i + 5, e - i - 5);
	}

	protected override void Awake() { base.Awake(); mPlayMode = Application.isPlaying; }
	protected override void OnStart() { base.OnStart(); ProcessText(); }
}

public static partial class NGUIText
{
	public static bool textTooLarge;
	public static int wrapTextLineCount;

	public static float GlyphWidth(int fontSize) { return fontSize * 0.5f; }

	public static string EscapeSymbols(string text) { return text != null ? text.Replace("[", "[[]") : null; }

	// Drops the markup and keeps the escaped '[' of "[[]".
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text ?? "";
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			if (text[i] == '[')
			{
				if (string.CompareOrdinal(text, i, "[[]", 0, 3) == 0) { sb.Append('['); i += 2; continue; }
				int e = text.IndexOf(']', i);
				if (e > i && IsMarkup(text.Substring(i + 1, e - i - 1))) { i = e; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	// Colours ([rrggbb], [rrggbbaa], [-]), styles ([b], [/i], [sub], ...) and links ([url=..], [/url]).
	static bool IsMarkup(string tag)
	{
		if (tag == "-" || tag.StartsWith("url=")) return true;
		switch (tag.TrimStart('/')) { case "b": case "i": case "u": case "s": case "c": case "sub": case "sup": case "url": return true; }
		if (tag.Length != 6 && tag.Length != 8) return false;
		foreach (char ch in tag) if (!System.Uri.IsHexDigit(ch)) return false;
		return true;
	}

	public static Vector2 CalculatePrintedSize(string text, int fontSize, int spacingY)
	{
		string[] lines = (text ?? "").Split('\n');
		int longest = 0;
		foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
		return new Vector2(longest * GlyphWidth(fontSize), lines.Length * fontSize + (lines.Length - 1) * spacingY);
	}

	// Breaks the text into lines no wider than 'width' (at spaces where it can); false when it needs more room
	// than 'height' or 'maxLines' allow. Sets textTooLarge and wrapTextLineCount.
	public static bool WrapText(string text, int width, int height, int fontSize, int spacingY, int maxLines, out string final)
	{
		float glyph = GlyphWidth(fontSize);
		int perLine = Mathf.Max(1, Mathf.FloorToInt(width / Mathf.Max(glyph, 0.01f)));
		int heightLines = Mathf.Max(1, (height + spacingY) / Mathf.Max(1, fontSize + spacingY));
		int limit = maxLines > 0 ? Mathf.Min(maxLines, heightLines) : heightLines;
		var lines = new List<string>();
		foreach (string para in (text ?? "").Split('\n'))
		{
			string rest = para;
			while (rest.Length > perLine)
			{
				int cut = rest.LastIndexOf(' ', perLine);
				if (cut <= 0) cut = perLine;
				lines.Add(rest.Substring(0, cut).TrimEnd());
				rest = rest.Substring(cut).TrimStart(' ');
			}
			lines.Add(rest);
		}
		wrapTextLineCount = lines.Count;
		textTooLarge = lines.Count > limit;
		if (textTooLarge) lines.RemoveRange(limit, lines.Count - limit);
		final = string.Join("\n", lines);
		return !textTooLarge;
	}
}
