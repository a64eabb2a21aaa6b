/*
 * Draws IMGUI text labels using one shared static GUIStyle and reused Rects. The outline variant
 * paints the text in the outer colour at four shifted positions, then once in the inner colour on
 * top. The simple variant draws with whatever colour and font size the shared style last held.
 */
using UnityEngine;

public class DebugHelper {
	
  private static GUIStyle     s_style = new GUIStyle();
  private static Rect         s_rc = new Rect();
  private static Rect         s_tmp = new Rect();

	public DebugHelper() {
	}
		
  /// <summary>
  /// Draws a white label with a black outline.
  /// </summary>
  public static void DrawOutlineLabel(Rect _rc, string _text)
  {
    DrawOutlineLabel( _rc, _text, Color.white, Color.black );
  }

  public static void DrawOutlineLabel(Rect _rc, string _text, Color _innerColor, Color _outerColor)
  {
    s_style.normal.textColor = _outerColor;

    float X = _rc.xMin;
    float Y = _rc.yMin;
      
    // Only the four diagonal offsets pass the test, for example (-1,-1) and (1,1), so the outline
    // is four copies shifted one pixel.
    for (int i = -1; i < 2; ++i)
    {
      for (int j = -1; j < 2; ++j)
      {
        if (i!=0 && j!=0)
        {
          s_tmp.x = X + i;
          s_tmp.y = Y + j;
          s_tmp.width = _rc.width;
          s_tmp.height = _rc.height;
          GUI.Label(s_tmp, _text, s_style);
        }
      }
    }

    // The font size of 30 below stays on the shared style, so later outline passes and simple
    // labels also draw at that size.
    s_style.normal.textColor = _innerColor;

    // Adjust text size - useful for big labels
    s_style.fontSize = 30;
    // Render the text with the desired innerColor
    s_rc.x = X;
    s_rc.y = Y;
    s_rc.width = _rc.width;
    s_rc.height = _rc.height;
    GUI.Label(s_rc, _text, s_style);
  }

  public static void DrawSimpleLabel(Rect _rc, string _text)
  {
    GUI.Label( _rc, _text, s_style );
  }
}
