/*
 * Word-wraps text for a TextMesh to a character limit and estimates its displayed height from line
 * count. It also reapplies TextColor each frame. GetCartesianHeight caches its result and
 * recomputes only when the renderer's bounds height changes.
 */
using System;
using UnityEngine;

public class TextMeshHelper : MonoBehaviour
{
	public TextMesh	TextMeshDisplay;
	public float	OffsetPerLine = 0.06f;
	public float	MinLineHeight = 0.08f;
	public int		MaxCharPerLine;

	public Color	TextColor = Color.white;

	public void SetText( string _text )
	{
		TextMeshDisplay.text = FormatString( _text );
	}
	
	public float GetCartesianHeight()
	{
		Renderer renderer = TextMeshDisplay.GetComponent<Renderer>();
		float boundsHeight = renderer.bounds.size.y;
		if( Math.Abs( m_oldBoundsHeight - boundsHeight ) > 0.0001 )
		{
			string oldText = TextMeshDisplay.text;
			// The text is briefly swapped for a one-line reference string to measure one line's
			// height, then restored.
			TextMeshDisplay.text = "qÛ"; // reference height
			float refHeight = renderer.bounds.size.y;
			TextMeshDisplay.text = oldText;

			// Example: bounds 0.3 and reference 0.1 give 3 lines. That gives max(0.18, 0.08) =
			// 0.18.
			int height = (int)Math.Floor( boundsHeight / refHeight + 0.5f );

			// calculator cartesian height. it depends on refHeight, your font and camera.
			m_oldBoundsHeight = boundsHeight;
			m_oldCartesianHeight = System.Math.Max( OffsetPerLine * height, MinLineHeight );
		}
		return m_oldCartesianHeight;
	}
#region Inner

	float	m_oldCartesianHeight;
	float	m_oldBoundsHeight;

	string FormatString( string _text )
	{
		// A limit of zero or less turns wrapping off.
		if( MaxCharPerLine <= 0 )
		{
			return _text;
		}
		
		string newline = "\r\n";
		string result = string.Empty;

		int currentCount = 0;
		string[] texts = _text.Split( ' ' );
		for( int i = 0; i < texts.Length; ++i )
		{
			bool appendNextline = true;
			string text = texts[i];

			// The count includes one separating space per word. Example: with a limit of 10, "aaaa
			// bbbb cccc" becomes "aaaa bbbb", a line break, then "cccc".
			currentCount += text.Length + 1;
			if( currentCount <= MaxCharPerLine )
			{
				if( text.EndsWith( newline ) )
				{
					currentCount = 0;
				}
				
				if (!text.StartsWith(newline))
				{
					result += " " + text;
					appendNextline = false;
				}				
			}
			
			if( appendNextline )
			{
				// Trailing line-break characters are removed so that lines do not get doubled
				// breaks.
				result = result.TrimEnd( newline.ToCharArray() );
				
				if (!text.StartsWith(newline))
				{
					result += newline;
				}				
				
				result += text;
				currentCount = text.Length;
			}
		}

		if( string.IsNullOrEmpty( result ) )
		{
			return _text;
		}
		
		return result.Trim();
	}

	public void Update()
	{
		if( TextMeshDisplay == null )
		{
			return;
		}

		// The color is assigned only when it differs from the current one.
		if( TextMeshDisplay.color == TextColor )
		{
			return;
		}

		TextMeshDisplay.color = TextColor;
	}

#endregion
}
