/*
 * Paints mission areas onto a map overlay texture. World-space area corners are mapped to pixels
 * using the map data's start and end positions. The polygon is then filled row by row with an
 * even-odd scanline rule, drawn as diagonal stripes of two colours. CreateAreaOverlay makes a
 * fresh cleared square texture, while AddAreaOverlay draws onto an existing one and can clear it
 * first.
 */
using UnityEngine;

public static class MissionAreaPlotter
{
	/// <summary>
	/// Side length in pixels for new overlays; a change affects only overlays created afterwards.
	/// </summary>
	public static int TextureWidth = 512;

	public static Texture2D CreateAreaOverlay(Vector3[] _areaNodes, UIMapData _mapData, Color _fillColor, Color _otherColor, int _lineShift, int _lineWidth)
	{
		Texture2D texture2D = CreateNewOverlay();
		PlotArea(texture2D, _mapData, _areaNodes, _lineShift, _lineWidth, _fillColor, _otherColor, true);
		return texture2D;
	}

	public static Texture2D AddAreaOverlay(Texture2D _overlay, Vector3[] _areaNodes, UIMapData _mapData, Color _fillColor, Color _otherColor, int _lineShift, int _lineWidth, bool _clearTarget = false)
	{
		PlotArea(_overlay, _mapData, _areaNodes, _lineShift, _lineWidth, _fillColor, _otherColor, _clearTarget);
		return _overlay;
	}

	/// <summary>
	/// Builds one span of stripes: pixel i gets the other colour when (i + x + y / shift) / width
	/// is odd. Example: with shift 2, width 4, x 0 and y 6, the offset is 3, so i 0 gives 3/4=0
	/// (fill) and i 1 gives 4/4=1 (other). Both shift and width are divisors, so they must be
	/// nonzero.
	/// </summary>
	private static Color[] Colors(Color _fillColor, Color _fillColorOther, int _blockWidth, int _pixelX, int _pixelY, int _lineShift, int _lineWidth)
	{
		Color[] colors = new Color[_blockWidth];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = (((i + _pixelX + _pixelY / _lineShift) / _lineWidth % 2 != 0) ? _fillColorOther : _fillColor);
		}
		return colors;
	}

	private static Texture2D CreateNewOverlay()
	{
		Texture2D texture2D = new Texture2D(TextureWidth, TextureWidth, TextureFormat.ARGB32, false);
		Clear(texture2D);
		return texture2D;
	}

	/// <summary>
	/// Fills every row with transparent black and uploads the texture.
	/// </summary>
	public static void Clear(Texture2D _overlay)
	{
		Color[] row = new Color[_overlay.width];
		Color color = new Color(0f, 0f, 0f, 0f);
		for (int i = 0; i < row.Length; i++)
		{
			row[i] = color;
		}
		for (int j = 0; j < _overlay.height; j++)
		{
			_overlay.SetPixels(0, j, _overlay.width, 1, row);
		}
		_overlay.Apply();
	}

	/// <summary>
	/// For each pixel row, every polygon edge that straddles the row (one end below it, the other
	/// at or above it) adds the x where it crosses. The sorted crossings are then paired into
	/// filled spans. Spans entirely left of 0 are skipped, spans are clamped to [0, width], and the
	/// row stops at the first crossing at or beyond the width.
	/// </summary>
	private static void Raster(Vector2[] _poly, Texture2D _overlay, Color _fillColor, Color _otherColor, int _lineShift, int _lineWidth)
	{
		int height = _overlay.height;
		int width = _overlay.width;
		int pointCount = _poly.Length;
		// Each edge adds at most one crossing per row, so pointCount slots are enough.
		int[] crossings = new int[pointCount];
		for (int i = 0; i < height; i++)
		{
			int crossingCount = 0;
			// previous starts at the last point, so the closing edge back to the first point is
			// included.
			int previous = pointCount - 1;
			for (int j = 0; j < pointCount; j++)
			{
				if ((_poly[j].y < (float)i && _poly[previous].y >= (float)i) || (_poly[previous].y < (float)i && _poly[j].y >= (float)i))
				{
					// Linear interpolation along the edge from point j to previous, truncated by
					// the int cast. Example: for the edge (0,0)-(10,10) at row 5,
					// (5-0)/(10-0)*(10-0)+0 = 5.
					crossings[crossingCount++] = (int)((i - _poly[j].y) / (_poly[previous].y - _poly[j].y) * (_poly[previous].x - _poly[j].x) + _poly[j].x);
				}
				previous = j;
			}
			System.Array.Sort(crossings, 0, crossingCount);
			int k = 0;
			while (k < crossingCount)
			{
				if (crossings[k] >= width)
				{
					break;
				}
				if (crossings[k + 1] <= 0)
				{
					k += 2;
					continue;
				}
				if (crossings[k] < 0)
				{
					crossings[k] = 0;
				}
				if (crossings[k + 1] > width)
				{
					crossings[k + 1] = width;
				}
				int spanWidth = crossings[k + 1] - crossings[k];
				Color[] pixels = Colors(_fillColor, _otherColor, spanWidth, crossings[k], i, _lineShift, _lineWidth);
				_overlay.SetPixels(crossings[k], i, spanWidth, 1, pixels);
				k += 2;
			}
		}
		// Uploads once after all rows, without mipmaps and keeping the texture readable.
		_overlay.Apply(false, false);
	}

	public static void PlotArea(Texture2D _overlay, UIMapData _mapData, Vector3[] _areaNodes, int _lineShift, int _lineWidth, Color _fillColor, Color _otherFillColor, bool _clearAtStart = false)
	{
		Vector2[] poly = ComputeTextureCorners(_overlay, _mapData, _areaNodes);
		if (_clearAtStart)
		{
			// A new Color array holds default values, which are transparent black.
			Color[] emptyRow = new Color[_overlay.width];
			for (int i = 0; i < _overlay.height; i++)
			{
				_overlay.SetPixels(0, i, _overlay.width, 1, emptyRow);
			}
		}
		Raster(poly, _overlay, _fillColor, _otherFillColor, _lineShift, _lineWidth);
	}

	private static Vector2[] ComputeTextureCorners(Texture2D _overlay, UIMapData _mapData, Vector3[] _areaNodes)
	{
		Vector2[] corners = new Vector2[_areaNodes.Length];
		Vector2 textureSize = new Vector2(_overlay.width, _overlay.height);
		for (int i = 0; i < _areaNodes.Length; i++)
		{
			Vector3 position = _areaNodes[i];
			corners[i] = WorldToPixelPosition(_mapData, position, textureSize);
		}
		return corners;
	}

	/// <summary>
	/// Maps world x and z to pixels relative to the map start, spreading the map extent over the
	/// texture size. Example: start (0,0), end (100,100) and a 512 texture give 0.1953 units per
	/// pixel, so world (50,_,25) maps to pixel (256,128).
	/// </summary>
	public static Vector2 WorldToPixelPosition(UIMapData _mapData, Vector3 _position, Vector2 _textureSize)
	{
		Vector2 unitsPerPixel = new Vector2(Mathf.Abs(_mapData.m_endPos.x - _mapData.m_startPos.x) / _textureSize.x, Mathf.Abs(_mapData.m_endPos.y - _mapData.m_startPos.y) / _textureSize.y);
		return new Vector2((_position.x - _mapData.m_startPos.x) / unitsPerPixel.x, (_position.z - _mapData.m_startPos.y) / unitsPerPixel.y);
	}

	/// <summary>
	/// Reverses WorldToPixelPosition, with height set to 0.
	/// </summary>
	public static Vector3 PixelToWorldPosition(UIMapData _mapData, Vector2 _position, Vector2 _textureSize)
	{
		Vector3 unitsPerPixel = new Vector2(Mathf.Abs(_mapData.m_endPos.x - _mapData.m_startPos.x) / _textureSize.x, Mathf.Abs(_mapData.m_endPos.y - _mapData.m_startPos.y) / _textureSize.y);
		return new Vector3(_position.x * unitsPerPixel.x + _mapData.m_startPos.x, 0f, _position.y * unitsPerPixel.y + _mapData.m_startPos.y);
	}
}
