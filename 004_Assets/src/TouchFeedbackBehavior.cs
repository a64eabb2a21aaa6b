/*
 * Draws touch feedback for two touch slots. Slot 0 shows a virtual movement stick, and the other
 * slot shows camera-drag feedback. Each update call picks sprites by touch state (touch, drag,
 * select) and places and sizes them in pixels. The sizes are scaled by the input handler's pixel
 * factor and by a static scale shared by all instances that Init derives from settings or screen
 * size.
 */
using Assets.Scripts.UI.Ingame;
using SolraDor.Acier;
using SolraDor.Utils;
using UnityEngine;

public class TouchFeedbackBehavior : UIControlBehaviour
{
	public static float GlobalScaleFactor = 2f;
	public SpriteRenderer[] TouchSprite;
	public SpriteRenderer[] SelectSprite;
	public SpriteRenderer[] StickDeadzoneSprite;
	public SpriteRenderer[] StickSizeSprite;
	public SpriteRenderer[] StickSprite;

	/// <summary>
	/// A configured stick scale above epsilon wins outright. Otherwise, when DPI is above 25, the
	/// screen's short side in inches is mapped over 1–5 in to a scale of 4–2. 1080 px at 432 dpi is
	/// 2.5 in, so t = 0.375 and the scale is 3.25. With neither available, the previous value
	/// stays.
	/// </summary>
	public void Init()
	{
		float configuredScale = Main.Instance.Startup.QualitySettings.virtualStickScale;
		if (configuredScale > float.Epsilon)
		{
			GlobalScaleFactor = configuredScale;
			return;
		}
		if (Screen.dpi > 25f)
		{
			float shortSideInches = Mathf.Min((float)Screen.width, (float)Screen.height) / Screen.dpi;
			float maxInches = 5f;
			float minInches = 1f;
			float t = Mathf.Clamp01((shortSideInches - minInches) / (maxInches - minInches));
			GlobalScaleFactor = Mathf.Lerp(4f, 2f, t);
		}
	}

	public void SetVisible(bool _visible)
	{
		// Slots 0 and 1 are addressed, so every sprite array needs at least two entries.
		for (int i = 0; i < 2; i++)
		{
			TouchSprite[i].enabled = _visible;
			SelectSprite[i].enabled = _visible;
			StickDeadzoneSprite[i].enabled = _visible;
			StickSizeSprite[i].enabled = _visible;
			StickSprite[i].enabled = _visible;
		}
	}

	public void UpdateControl(TouchData _touch, int _index, float _stickMinDistance, float _stickMaxDistance, float _tapMaxDuration)
	{
		if (_index == 0)
		{
			UpdateStickFeedback(_touch, _index, _stickMinDistance, _stickMaxDistance, _tapMaxDuration);
		}
		else
		{
			UpdateCameraFeedback(_touch, _index, _stickMinDistance, _stickMaxDistance, _tapMaxDuration);
		}
	}

	public void UpdateStickFeedback(TouchData _touch, int _index, float _stickMinDistance, float _stickMaxDistance, float _tapMaxDuration)
	{
		switch (_touch.state)
		{
		case TouchData.ETouchState.Touch:
		{
			// Opacity grows with the hold time as a fraction of the maximum tap duration, so it
			// reaches 1 exactly at that limit.
			float alpha = (Singleton<Timer>.Instance.realTime - _touch.startTime) / _tapMaxDuration;
			Color color = new Color(1f, 1f, 1f, alpha);
			UpdateTouchSprite(_touch.startPosition, Vector2.zero, _stickMaxDistance / 1.875f, color, TouchSprite[_index], _stickMinDistance, _stickMaxDistance, 0f);
			break;
		}
		case TouchData.ETouchState.Drag:
		{
			UpdateTouchSprite(_touch.stickBasePosition, Vector2.zero, _stickMaxDistance, Color.white, StickSizeSprite[_index], _stickMinDistance, _stickMaxDistance);
			float sqrMagnitude = _touch.stickInput.sqrMagnitude;
			// With any stick input, the knob sprite sits at a fixed radius of 1.07 × max distance
			// (min and max are equal) and is rotated toward the input. With no input, the deadzone
			// sprite stays on the base.
			if (sqrMagnitude > 0f)
			{
				UpdateTouchSprite(_touch.stickBasePosition, _touch.stickInput, _stickMaxDistance * 0.35f, Color.white, StickSprite[_index], _stickMaxDistance + _stickMaxDistance * 0.35f * 0.2f, _stickMaxDistance + _stickMaxDistance * 0.35f * 0.2f, -1f, rotate: true);
			}
			else
			{
				UpdateTouchSprite(_touch.stickBasePosition, _touch.stickInput, _stickMaxDistance / 1.875f, Color.white, StickDeadzoneSprite[_index], _stickMaxDistance, _stickMaxDistance, -1f);
			}
			break;
		}
		case TouchData.ETouchState.Select:
			UpdateTouchSprite(_touch.position, Vector2.zero, _stickMaxDistance / 1.875f, Color.white, SelectSprite[_index], _stickMinDistance, _stickMaxDistance);
			break;
		}
	}

	public void UpdateCameraFeedback(TouchData _touch, int _index, float _stickMinDistance, float _stickMaxDistance, float _tapMaxDuration)
	{
		switch (_touch.state)
		{
		case TouchData.ETouchState.Touch:
		{
			float alpha = (Singleton<Timer>.Instance.realTime - _touch.startTime) / _tapMaxDuration;
			Color color = new Color(1f, 1f, 1f, alpha);
			UpdateTouchSprite(_touch.startPosition, Vector2.zero, _stickMaxDistance / 1.875f, color, TouchSprite[_index], _stickMinDistance, _stickMaxDistance, 0f);
			break;
		}
		case TouchData.ETouchState.Drag:
			UpdateTouchSprite(_touch.stickBasePosition, Vector2.zero, _stickMaxDistance, Color.white, StickSizeSprite[_index], _stickMinDistance, _stickMaxDistance);
			// For the camera slot, the knob moves from the base out to 0.35 × max distance as
			// input magnitude goes from 0 to 1.
			UpdateTouchSprite(_touch.stickBasePosition, _touch.stickInput, _stickMaxDistance, Color.white, StickSprite[_index], 0f, _stickMaxDistance * 0.35f, -1f);
			break;
		case TouchData.ETouchState.Select:
			UpdateTouchSprite(_touch.position, Vector2.zero, _stickMaxDistance / 1.875f, Color.white, SelectSprite[_index], _stickMinDistance, _stickMaxDistance);
			break;
		}
	}

	/// <summary>
	/// Sprite scale is 2 × size × pixel factor × global scale. The layer becomes a z of layer ×
	/// 0.001, so -1 draws slightly in front.
	/// </summary>
	private void UpdateTouchSprite(Vector2 _position, Vector2 _stickInput, float _sizeFactor, Color _color, SpriteRenderer _sprite, float _stickMinDistance, float _stickMaxDistance, float layer = 0f, bool rotate = false)
	{
		float pixelScaleFactor = AcierInputHandler.Instance.PixelScaleFactor;
		Vector2 scale = new Vector2(2f, 2f) * _sizeFactor * pixelScaleFactor * GlobalScaleFactor;
		Vector2 normalized = _stickInput.normalized;
		float magnitude = _stickInput.magnitude;
		// Mathf.Lerp clamps the magnitude to 0–1, and a zero input normalizes to zero, so the
		// sprite then stays at the given position.
		_position += normalized * Mathf.Lerp(_stickMinDistance, _stickMaxDistance, magnitude) * pixelScaleFactor * GlobalScaleFactor;
		_sprite.enabled = true;
		_sprite.color = _color;
		_sprite.transform.localPosition = new Vector3(_position.x, _position.y, layer * 0.001f);
		_sprite.transform.localScale = scale;
		if (rotate)
		{
			// The angle is acos(x) signed by y, converted to degrees, minus 90. Input (0, 1) gives
			// 0°, and (1, 0) gives -90°, because Mathf.Sign(0) is 1.
			_sprite.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Acos(normalized.x) * Mathf.Sign(normalized.y) * 57.29578f - 90f);
		}
	}
}
