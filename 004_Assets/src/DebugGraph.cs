using UnityEngine;
using System;
using SolraDor.Utils;
using SharedBaseLib.Core;

/// <summary>
/// Plots one or more datasets as line graphs inside a screen rectangle. GL immediate mode draws the
/// background, scale and lines, and IMGUI labels draw the text. All datasets share one scale and
/// one annotation row counter.
/// </summary>
public class DebugGraph
{
  // Title info, will be rendered with outlines
  private string m_title;

  // Info about rendering the graph
  private Rect m_areaScreen = new Rect();
  private Rect m_areaNormalized = new Rect();
  private Color m_bgColor = new Color(0,0,0,0.5f);
  private Color m_scaleColor;

  // Datapoints
  private struct DataPoint
  {
    public float  value;
    public int    frame;
    public string annotation;
    public int    annotationOffset;
  }
  private BBRingBuffer<DataPoint>[] m_dataBuffer;

  // Colors for each dataset
  private Color[] m_dataSetColors;

  // Limits of scale
  private float m_scaleMin = 0f;
  private float m_scaleMax = 1f;
  private float m_zeroLine;
  private float m_valueFactor = 1f;

  private bool m_autoRescale = false;
  private bool m_keepExtremes = false;

  // Title size to position the title and value labels
  private Vector2 m_labelSize;

  // Additional info
  private string m_unit = string.Empty;
  private float[] m_lastValueAdded;

  // Rendering
  private static Material s_Material;

  // Annotation
  private int m_annotationOffset = 0;
  private int m_maxAnnotationRows = 1;

  /// <summary>
  /// Constructor for auto rescale
  /// </summary>
  public DebugGraph( string _title, Rect _areaScreen, Color _scaleColor, Color _dataColor, int _dataPointCount = 300, int _dataSetCount = 1, bool _keepExtremes = false ) 
    : this( _title, _areaScreen, _scaleColor, _dataColor, 0f, 1f, _dataPointCount, _dataSetCount )
  {
    // Auto-rescale recomputes the limits in OnRenderDataPoints. Until a dataset has two points,
    // the factor and zero line still come from the 0..1 range set by the chained constructor.
    m_autoRescale = true;
    m_keepExtremes = _keepExtremes;
    if (_keepExtremes)
    {
      // Inverted extremes let the first values define the range. After that the range only widens.
      m_scaleMin = float.MaxValue;
      m_scaleMax = float.MinValue;
    }
  }

  public bool ShowAnnotations {get;set;}

  /// <summary>
  /// Constructor for a fixed graph
  /// </summary>
  public DebugGraph( string _title, Rect _areaScreen, Color _scaleColor, Color _dataColor, float _scaleMin, float _scaleMax, int _dataPointCount = 300, int _dataSetCount = 1 )
  {
    m_title       = _title;
    m_scaleColor  = _scaleColor;
    m_areaScreen  = _areaScreen;
    m_scaleMin    = _scaleMin;
    m_scaleMax    = _scaleMax;

    // Rounds height / 33.3 to the nearest integer, e.g. 100 px gives 3 rows. A height below about
    // 16.7 px gives 0 rows, and the modulo in OnAddDataPoint then divides by zero.
    m_maxAnnotationRows = (int) ((m_areaScreen.height / 33.3f) + 0.5f);
    
    // Initialize data buffers
    m_dataBuffer = new BBRingBuffer<DataPoint>[_dataSetCount];
    for (int i=0; _dataSetCount>i; i++)
    {
      m_dataBuffer[i] = new BBRingBuffer<DataPoint>( _dataPointCount );
    }

    // Set colors for each set
    m_dataSetColors = new Color[_dataSetCount];
    for (int i=0; _dataSetCount>i; i++)
    {
      m_dataSetColors[i] = _dataColor;
    }

    // Save last added value for each dataset
    m_lastValueAdded = new float[_dataSetCount];

    // Calculate normalized area - needed for setting new Y position
    m_areaNormalized.x = _areaScreen.x / Screen.width;
    m_areaNormalized.y = _areaScreen.y / Screen.height;
    m_areaNormalized.width = _areaScreen.width / Screen.width;
    m_areaNormalized.height = _areaScreen.height / Screen.height;

    // Maps scaleMin..scaleMax onto 0..1. For example, -2..2 gives a factor of 0.25 and a zero line
    // at 0.5, which is half the height.
    m_valueFactor = 1f / ( m_scaleMax - m_scaleMin );
    m_zeroLine    = -m_scaleMin * m_valueFactor;

    // Only the width of the measured size is kept. The height becomes the style's line height.
    m_labelSize = GetLabelWidth( _title );
    m_labelSize.y = GetLabelLineHeight();
  }

  /// <summary>
  /// Sets an optional unit which is added to the title
  /// </summary>
  public void SetUnit( string _unit )
  {
    // _unit must not be null. Each call with a nonempty unit appends it to the title again.
    m_unit = _unit.Trim();
    if (m_unit.Length > 0)
    {
      // Add unit to title
      m_title = String.Format("{0} ({1})", m_title, m_unit);
      m_labelSize = GetLabelWidth( m_title );
    }
  }

  /// <summary>
  /// Set new Y position while keeping the height
  /// </summary>
  public void SetY( float _y )
  {
    m_areaScreen.y = _y;
    // Only y is renormalized, so the height stays as it was.
    m_areaNormalized.y = m_areaScreen.y / Screen.height;
  }

  /// <summary>
  /// Get screen height of the graph
  /// </summary>
  public float GetHeight()
  {
    return m_areaScreen.height;
  }

  private Vector2 GetLabelWidth(string _text)
  {
    GUIStyle style = "Label";
    return style.CalcSize( new GUIContent( _text ) );
  }

  private float GetLabelLineHeight()
  {
    GUIStyle style = "Label";
    return style.lineHeight;
  }

  /// <summary>
  /// Changes the data set color later after construction if it's needed for special types
  /// </summary>
  public void SetDataSetColor( Color _color, int _dataSetIndex )
  {
    m_dataSetColors[_dataSetIndex] = _color;
  }

  /// <summary>
  /// Add data to the given data set
  /// </summary>
  public void OnAddDataPoint( float _value, int _dataSetIndex = 0, string _annotation = null )
  {
    DataPoint dataPoint;
    dataPoint.value = _value;
    dataPoint.frame = Timer.Instance.frameCount;
    dataPoint.annotation = _annotation;
    dataPoint.annotationOffset = 0;

    // Handle annotation offset if we have one - otherwise it would stay 0
    if (_annotation != null)
    {
      // Annotated points cycle through the rows 0..rows-1, e.g. 0,1,2,0 for three rows, so
      // neighbouring labels don't overlap. Points without an annotation don't advance the counter.
      dataPoint.annotationOffset = m_annotationOffset;
      m_annotationOffset = ++m_annotationOffset % m_maxAnnotationRows;
    }

    m_dataBuffer[_dataSetIndex].Add( dataPoint );

    // Save the last value added for each dataset
    m_lastValueAdded[_dataSetIndex] = _value;
  }

  /// <summary>
  /// Runs first in OnRender so every later step uses the pixel rectangle for the current screen
  /// size.
  /// </summary>
  private void OnUpdateCurrentScreenArea()
  {
    // Screen might have different size
    m_areaScreen.x = m_areaNormalized.x * Screen.width;
    m_areaScreen.y = m_areaNormalized.y * Screen.height;
    m_areaScreen.width = m_areaNormalized.width * Screen.width;
    m_areaScreen.height = m_areaNormalized.height * Screen.height;
  }

  private void OnApplyMaterial()
  {
    CreateLineMaterial();
    // The pass must be set before the GL.Begin calls, or the lines draw with whatever material is
    // active.
    s_Material.SetPass( (int) 0 );
  }

  private void OnInit2DRendering()
  {
    GL.PushMatrix();
    // The pixel matrix puts the origin at the bottom left, while m_areaScreen uses GUI coordinates
    // from the top left. That is why every vertex uses Screen.height - y.
    GL.LoadPixelMatrix();
  }

  private void OnDeInit2DRendering()
  {
    GL.PopMatrix();
  }

  private void OnRenderBackground()
  {
    GL.Begin(GL.QUADS);
      GL.Color(m_bgColor);
      GL.Vertex3( (float) (m_areaScreen.x + m_areaScreen.width), (float) (Screen.height - (m_areaScreen.y + m_areaScreen.height)), 0.0f );
      GL.Vertex3( (float) m_areaScreen.x, (float) (Screen.height - (m_areaScreen.y + m_areaScreen.height)), 0.0f );
      GL.Vertex3( (float) m_areaScreen.x, (float) (Screen.height - m_areaScreen.y), 0.0f );
      GL.Vertex3( (float) (m_areaScreen.x + m_areaScreen.width), (float) (Screen.height - m_areaScreen.y), 0.0f );
    GL.End();
  }

  private void OnRenderScale()
  {
    GL.Begin( GL.LINES );
      GL.Color( m_scaleColor );
      // Vertical scale
      GL.Vertex3( (float) m_areaScreen.x, (float) (Screen.height - m_areaScreen.y),                   0.0f );
      GL.Vertex3( (float) m_areaScreen.x, (float) (Screen.height - (m_areaScreen.y + m_areaScreen.height)), 0.0f );

      // Horizontal line for y = 0f
      GL.Vertex3( (float) m_areaScreen.x, (float) (Screen.height - (m_areaScreen.y + m_areaScreen.height) + (m_areaScreen.height * m_zeroLine)), 0.0f );
      GL.Vertex3( (float) (m_areaScreen.x + m_areaScreen.width), (float) (Screen.height - (m_areaScreen.y + m_areaScreen.height) + (m_areaScreen.height * m_zeroLine)), 0.0f );
    GL.End();
  }

  private void OnRenderDataPoints()
  {
    GL.Begin(GL.LINES);

      float datapoint;

      // Get min/max scale values over all datasets (if autoscale is wanted)
      if (m_autoRescale)
      {
        float scaleMin = m_keepExtremes ? m_scaleMin : float.MaxValue;
        float scaleMax = m_keepExtremes ? m_scaleMax : float.MinValue;
        bool hasData = false;

        for (int i=0; m_dataBuffer.Length > i; i++)
        {
          if (m_dataBuffer[i].Count > 1)
          {
            hasData = true;
            for (int n=0; m_dataBuffer[i].Count>n; n++)
            {
              float v = m_dataBuffer[i].GetValue(n).value;
              scaleMin = Math.Min(scaleMin, v);
              scaleMax = Math.Max(scaleMax, v);
            }
          }
        }

        if (hasData)
        {
          // The range always includes 0, so the zero line stays inside the graph.
          m_scaleMin = Math.Min(scaleMin, 0.0f);
          m_scaleMax = Math.Max(scaleMax, 0.0f);

          // After including 0, the span is zero only when every value is 0. Widening it by 0.1
          // avoids dividing by zero.
          if (m_scaleMax - m_scaleMin == 0.0f)
          {
            m_scaleMax += 0.1f;
          }

          m_valueFactor = 1f / ( m_scaleMax - m_scaleMin );
          m_zeroLine    = -m_scaleMin * m_valueFactor;
        }
      }

      // Dump all data points from the buffer
      for (int i=0; m_dataBuffer.Length > i; i++)
      {
        GL.Color(m_dataSetColors[i]);

        int dataPointCount = m_dataBuffer[i].Count;
        if (dataPointCount > 1)
        {
          float position = m_areaScreen.x;
          // The step uses Capacity, not Count, so a partly filled buffer covers only the left part
          // of the width. For example, 300 slots in 300 px gives 1 px per point.
          float x_step = m_areaScreen.width / m_dataBuffer[i].Capacity;

          float value = 0.0f;
          float lastvalue = 0.0f;

          // Go through all values
          for (int j=0; j<dataPointCount; j++)
          {
            value = (m_dataBuffer[i].GetValue(j).value - m_scaleMin) * m_valueFactor;
            // Each point draws a segment from the previous point, so n points give n-1 segments.
            if (j > 0)
            {
              datapoint = m_areaScreen.y + m_areaScreen.height - (m_areaScreen.height * lastvalue);
              GL.Vertex3( position, (float) (Screen.height - (datapoint)), 0.0f );
              position += x_step;
              datapoint = m_areaScreen.y + m_areaScreen.height - (m_areaScreen.height * value);
              GL.Vertex3( position, (float) (Screen.height - (datapoint)), 0.0f );
            }
            lastvalue = value;
          }
        }
      }
    GL.End();
  }

  /// <summary>
  /// Renders a line for each data point with annotation
  /// </summary>
  private void OnRenderAnnotationMarkers()
  {
    if (ShowAnnotations)
    {
      GL.Begin(GL.LINES);
        GL.Color( Color.white );
      
        // Dump all data points from the buffer
        for (int i=0; m_dataBuffer.Length > i; i++)
        {
          float position = m_areaScreen.x;
          float x_step = m_areaScreen.width / m_dataBuffer[i].Capacity;

          for (int j=0; j < m_dataBuffer[i].Count; j++)
          {
            DataPoint point = m_dataBuffer[i].GetValue( j );
            if (point.annotation != null)
            {
              // Rows are 30 px apart and each marker is a 10 px tick that goes down from its row's
              // top.
              float annotationDistance = point.annotationOffset * 30.0f;
              // Adjust pixels slightly as GL seems to round down
              float adjustedX = (int) (position + 0.5f);
              GL.Vertex3(
                adjustedX,
                (float) (Screen.height - (m_areaScreen.y + annotationDistance)), 0.0f );
              GL.Vertex3(
                adjustedX,
                (float) (Screen.height - (m_areaScreen.y + annotationDistance + 10.0f)), 0.0f );
            }
            position += x_step;
          }
        }
      GL.End();
    }
  }

  /// <summary>
  /// Renders the annotations below the graph
  /// </summary>
  private void OnRenderAnnotations()
  {
    // Labels are IMGUI, so they are drawn outside the GL push/pop.
    if (ShowAnnotations)
    {
      // Dump all data points from the buffer
      for (int i=0; m_dataBuffer.Length > i; i++)
      {
        float position = m_areaScreen.x;
        float x_step = m_areaScreen.width / m_dataBuffer[i].Capacity;

        for (int j=0; j < m_dataBuffer[i].Count; j++)
        {
          DataPoint point = m_dataBuffer[i].GetValue( j );
          if (point.annotation != null)
          {
            Rect text_area = m_areaScreen;
            // Starts 2 px right of the matching marker, in the same row.
            text_area.x = position + 2.0f;
            text_area.y += (point.annotationOffset * 30.0f);
            DebugHelper.DrawSimpleLabel( text_area, point.annotation );
          }
          position += x_step;
        }
      }
    }
  }

  /// <summary>
  /// Renders the title of the graph
  /// </summary>
  private void OnDrawTitle()
  {
    Rect titleArea = m_areaScreen;
    // Right-aligned 2 px from the edge using the measured title width.
    titleArea.x += titleArea.width - 2.0f - m_labelSize.x;
    titleArea.y += 2.0f;

    // Draw title
    DebugHelper.DrawOutlineLabel( titleArea, m_title );
  }

  /// <summary>
  /// Renders the last values added behind the title as outline label
  /// </summary>
  private void OnDrawLastValuesAdded()
  {
    Rect tmpArea = m_areaScreen;
    tmpArea.x += tmpArea.width - 2.0f - m_labelSize.x;
    // One value per dataset, stacked below the title, in the dataset's color.
    tmpArea.y += GetLabelLineHeight();

    for (int i=0; m_lastValueAdded.Length > i; i++)
    {
      DebugHelper.DrawOutlineLabel( tmpArea,
        String.Format( "{0:0.00}", m_lastValueAdded[i] ),
        m_dataSetColors[i],
        Color.black );
      tmpArea.y += GetLabelLineHeight();
    }
  }

  /// <summary>
  /// Draws the min/max scale values as outline label
  /// </summary>
  private void OnDrawMinMaxScaleValues()
  {
    Rect tmpArea = m_areaScreen;
    tmpArea.x += 3.0f;
    DebugHelper.DrawOutlineLabel( tmpArea, String.Format( "{0:0.00} {1}", m_scaleMax, m_unit ) );
    // The min label sits 15 px above the bottom edge.
    tmpArea.y += tmpArea.height - 15.0f;
    DebugHelper.DrawOutlineLabel( tmpArea, String.Format( "{0:0.00} {1}", m_scaleMin, m_unit ) );
  }

  /// <summary>
  /// Create shared line material
  /// </summary>
  private static void CreateLineMaterial()
  {
    // Unity's bool operator is also false for a destroyed material, so a destroyed material is
    // rebuilt.
    if( !s_Material )
    {
      s_Material = new Material( "Shader \"Lines/Colored Blended\" {" +
        "SubShader { Pass { " +
        "    Blend SrcAlpha OneMinusSrcAlpha " +
        "    ZWrite Off Cull Off Fog { Mode Off } " +
        "    BindChannels {" +
        "      Bind \"vertex\", vertex Bind \"color\", color }" +
        "} } }" );
      // Keeps the material and shader out of the hierarchy and out of saved scenes.
      s_Material.hideFlags = HideFlags.HideAndDontSave;
      s_Material.shader.hideFlags = HideFlags.HideAndDontSave;
    }
  }

  /// <summary>
  /// Render the debug graph
  /// </summary>
  public void OnRender()
  {
    // GL geometry is drawn between push and pop. Labels come after it so they are drawn over the
    // lines.
    OnUpdateCurrentScreenArea();
    OnApplyMaterial();
    OnInit2DRendering();
    OnRenderBackground();
    OnRenderScale();
    OnRenderDataPoints();
    OnRenderAnnotationMarkers();
    OnDeInit2DRendering();
    OnRenderAnnotations();
    OnDrawTitle();
    OnDrawLastValuesAdded();
    OnDrawMinMaxScaleValues();
  }
}
