/*
 * Shows one arrow beside a popup box, on the side toward a followed transform, and keeps it level
 * with that target each frame. Init must run first: it instantiates the arrow prefab twice and
 * anchors one copy just outside each side of this object. ConfigContent then sets the target and
 * tints the arrows. Update moves the visible arrow vertically and fades it near the top or bottom
 * of the fade bounds.
 */
using UnityEngine;

// Creates and manages indicator arrows to the left and right of the box towards the note position
namespace Assets.Scripts.UI.InfoPopup
{
public class UIInfoPopupArrowHandler : MonoBehaviour
{
    private const string					c_arrowPrefabPath	= "UI/Animus/Widgets/InfoPopup/SelectionArrow";
    private UIWidget					m_parentWidget;
    private UIWidget					m_arrowFadeBoundsWidget;
    private UISprite					m_leftArrow;
    private UISprite					m_rightArrow;
    private Transform					m_followTransform;
    private bool						m_isActive;
    private bool						m_fadeAtBorder		= true;
    private static readonly Vector2		s_leftArrowAnchorPoint		= new Vector2(-54f, 24f);
    private static readonly Vector2		s_rightArrowAnchorPoint		= new Vector2(-24f, 54f);

	public bool IsActive
	{
		get	{ return m_isActive;   }
		set
        {
            // Turning on positions an arrow at once; turning off hides both, so Init must already
            // have created them.
            m_isActive = value;
            if (m_isActive)
            {
                UpdateArrowPosition();
            }
            else
            {
                m_leftArrow.gameObject.SetActive(false);
                m_rightArrow.gameObject.SetActive(false);
            }
        }
	}

    public bool FadeAtBorder
    {
        get { return m_fadeAtBorder; }
        set { m_fadeAtBorder = value; }
    }

	public void Init(UIWidget _parentWidget, bool _fadeAtBorder, UIWidget _arrowFadeBoundsWidgetbool)
    {
        m_parentWidget = _parentWidget;
        m_arrowFadeBoundsWidget = _arrowFadeBoundsWidgetbool != null ? _arrowFadeBoundsWidgetbool : m_parentWidget;
        FadeAtBorder = _fadeAtBorder;
        GameObject sourcePrefab = Resources.Load(c_arrowPrefabPath) as GameObject;
        UISprite leftArrow = NGUITools.AddChild(_parentWidget.gameObject, sourcePrefab).GetComponent<UISprite>();

        // Offsets are pixels from this object's left edge, so the left arrow spans from 54 outside
        // to 24 inside it; the right arrow mirrors this on the right edge.
        leftArrow.leftAnchor.Set(transform, 0, s_leftArrowAnchorPoint.x); 
        leftArrow.rightAnchor.Set(transform, 0, s_leftArrowAnchorPoint.y);
        leftArrow.flip = UIBasicSprite.Flip.Horizontally;
        leftArrow.pivot = UIWidget.Pivot.Left;
        m_leftArrow = leftArrow;
        
        UISprite rightArrow = NGUITools.AddChild(_parentWidget.gameObject, sourcePrefab).GetComponent<UISprite>();
        
        rightArrow.leftAnchor.Set(transform, 1, s_rightArrowAnchorPoint.x); 
        rightArrow.rightAnchor.Set(transform, 1, s_rightArrowAnchorPoint.y);
        rightArrow.flip = UIBasicSprite.Flip.Nothing;
        rightArrow.pivot = UIWidget.Pivot.Right;
        m_rightArrow = rightArrow;
	}

    public void ConfigContent(InfoPopUpConfiguration _config, Transform _followTransform)
    {
        m_followTransform = _followTransform;
        // A null transform deactivates the handler, hiding both arrows and leaving their color
        // unchanged.
        IsActive = !(m_followTransform == null);
        if (m_followTransform != null)
        {
            m_rightArrow.color = _config.FrameColor;
            m_leftArrow.color = _config.FrameColor;
        }
    }
	
	private void OnDestroy()
    {
        m_followTransform = null;
		NGUITools.Destroy(m_rightArrow);
		m_rightArrow = null;
        NGUITools.Destroy(m_leftArrow);
		m_leftArrow = null;
	}
	
	private void Update()
    {
		UpdateArrowPosition();
	}
	
    private void UpdateArrowPosition()
    {
        if (m_followTransform == null || !IsActive)
        {
            return;
        }
		//select the left or right arrow depending on which is closest to the target
		bool useLeft = (m_leftArrow.transform.position - m_followTransform.position).x < 0f;
        // When the target lies to the right of the left arrow, the right arrow is activated and
        // moved; otherwise the left one.
        m_leftArrow.gameObject.SetActive(!useLeft);
        m_rightArrow.gameObject.SetActive(useLeft);
		
		//this is the selected arrow
		UISprite arrow = useLeft ? m_rightArrow : m_leftArrow;

		//update position
		arrow.transform.position = new Vector3(arrow.transform.position.x, m_followTransform.position.y, arrow.transform.position.z);
		
        // update alpha depending on closeness to NGui element
        if (m_fadeAtBorder)
        {
            UpdateArrowAlpha(m_arrowFadeBoundsWidget, arrow);
        }
	}
	
    private void UpdateArrowAlpha(UIWidget _bounds, UISprite _arrow)
    {
	    Vector3 centerToCenter = _arrow.worldCenter - _bounds.worldCenter;
        // NGUI corners run bottom-left, top-left, top-right, bottom-right, so the top edge is used
        // when the arrow is above the bounds' center and the bottom edge otherwise.
        Vector3 boundCorner = centerToCenter.y >= 0 ? _bounds.worldCorners[2] : _bounds.worldCorners[3];
        float signOffset = centerToCenter.y < 0 ? -1f : 1f;
        // The arrow's top corner makes the divisor minus half its height, giving 0 when the
        // arrow's center reaches the edge and 1 at half a height inside: a 20 high arrow centered
        // 5 inside the edge gets 0.5.
        float alpha = (_arrow.worldCenter.y - boundCorner.y) / (_arrow.worldCenter.y - _arrow.worldCorners[1].y) * signOffset;
        _arrow.alpha = Mathf.Clamp01(alpha);
    }
}
}
