/*
 * Draws a two-point line from a fixed anchor to an earth pin. While the position tween runs, the
 * line's end follows the tweened target; after that it follows the pin itself. StartLineAnimation
 * stores the rect and the pin, tweens from the anchor to the pin's position over 0.4 seconds and
 * activates the object. On each LateUpdate with a pin set, the line is drawn first and its alpha
 * is recomputed afterwards, so every frame uses the alpha from the frame before. StopLineAnimation
 * only deactivates the object and keeps the stored pin.
 */
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using Assets.Scripts.UI.Screens.MissionScreen.EarthPins;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Generic
{
	public class AnimatedLineRenderer : MonoBehaviour
	{
		[SerializeField]
		private Transform		m_lineStartAnchor	= null;
		
		[SerializeField]
		private BBTweenPosition m_lineTweener		= null;

		[SerializeField]
		private LineRenderer	m_lineRenderer		= null;

		private static readonly Color	s_startColor	= new Color(1f, 1f, 1f, 1.0f);
		private static readonly Color	s_endColor		= new Color(1f, 1f, 1f, 1.0f);

		private const float s_duration = 0.4f;

		private float		m_alpha = 0.0f;
		private UIRect		m_rect	= null;
		private EarthPinBase m_earhPin = null;

		private void Awake()
		{
			// Both the tween and the renderer work in world space, so transform.position values
			// can be passed to them directly.
			m_lineTweener.worldSpace	= true;
			m_lineRenderer.useWorldSpace= true;
		}

		public void StartLineAnimation(UIRect _rect, EarthPinBase _pin)
		{
			m_rect = _rect;
			m_earhPin = _pin;

			m_lineTweener.duration	= s_duration;
			m_lineTweener.from		= m_lineStartAnchor.transform.position;
			m_lineTweener.to		= m_earhPin.transform.position;
			m_lineTweener.StartTweenPlayForward();

			gameObject.SetActive(true);
		}	

		public void StopLineAnimation()
		{
			if (gameObject != null)
				gameObject.SetActive(false);
		}

		private void Draw(Vector3 _startPosition, Vector3 _endPosition)
		{
			Color startColor = s_startColor;
			startColor.a	*= m_alpha;

			Color endColor	= s_endColor;
			endColor.a		*= m_alpha;

			m_lineRenderer.SetColors(startColor, endColor);
			m_lineRenderer.SetPosition(0, _startPosition);
			m_lineRenderer.SetPosition(1, _endPosition);
		}	

		private void LateUpdate()
		{
			if (m_earhPin != null)
			{
				Vector3 startPosition	=	m_lineStartAnchor.transform.position;

				Vector3 endPosition = Vector3.zero;
				// While the tween is enabled, the end point tracks the tweened target rather than
				// the pin.
				if (m_lineTweener.enabled)
					endPosition = m_lineTweener.Target.transform.position;
				else
					endPosition = m_earhPin.transform.position;
				
				Draw(startPosition, endPosition);

				// This runs after Draw, so the first frame after a start is drawn with whatever
				// alpha was stored before (0.0 initially).
				UpdateLineAlpha();
			}
		}

		private void UpdateLineAlpha()
		{
			// Without a rect, the line stays fully opaque.
			m_alpha = 1.0f;

			if (m_rect != null)
			{
				var corners = m_rect.worldCorners;

				// The box starts at corner 0 with zero size, and the other three corners grow it,
				// which gives the vertical extent of the rect.
				var bounds = new Bounds(corners[0], Vector3.zero);

				for (int i = 1; i < 4; ++i)
				{
					bounds.Encapsulate(corners[i]);
				}

				//calculate position of the start point on the line (0;1)
				float relativePosition = (m_lineStartAnchor.transform.position.y - bounds.min.y) / bounds.size.y;

				//point is out of bounds
				if (relativePosition < 0.0f || relativePosition > 1.0f)
				{
					// An anchor above or below the rect hides the line completely.
					m_alpha = 0.0f;
					return;
				}

				//calculate normalized squared distance to the closest border (0;1)
				float	alpha	= Mathf.Min(relativePosition, 1.0f - relativePosition) * 14;
				// Example: an anchor 5% up the rect gives min(0.05, 0.95) * 14 = 0.7, and squaring
				// gives 0.49. From 1/14 (about 7%) away from both edges the value reaches 1 and is
				// clamped, so the line only fades near the top and bottom.
				alpha = Mathf.Pow(alpha, 2);

				m_alpha = Mathf.Clamp01(alpha);
			}

		}
	}
}
