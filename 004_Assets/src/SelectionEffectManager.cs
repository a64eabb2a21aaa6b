/*
 * Draws an animated four-corner frame around the selected UI widget, with fade-in and fade-out.
 * Awake builds a fixed pool of corner sets, and the four corners in each set share one material
 * instance. SelectElement hands the next pool slot to the new widget and marks the previous slot
 * hidden, so one frame fades out while the new one fades in. Update advances a shared pulse in
 * real time, then lets every slot place its corners around its widget and update its alpha; a slot
 * releases its widget once it has fully faded out or the widget stops being visible.
 */
using System;
using AcierProtocol;
using UnityEngine;

public class SelectionEffectManager : MonoBehaviour
{
    public float Progress { get; private set; }
    public GameObject CornerPrefab;

    /// <summary>
    /// Converts the distance settings to world units; with the defaults the outward push ranges
    /// from 0.15/768 to 0.65/768.
    /// </summary>
    private static float s_uiScale = 1f / 768f;

    public float CloseSelectionDistance = 0.15f;
    public float FarSelectionDistance   = 0.5f;
    public float AnimationTime          = 1f;
    public int PoolObjectNum            = 3;

    private int m_currentlyActiveElement     = 0;
    private int m_previousActiveElement      = -1;

    private BorderElement[] m_borderElements;

    public float FadeInTime             = 0.3f;
    public float FadeInTimeFast         = 0.09f;
    public float FadeOutTime            = 0.1f;

    private float m_progressClock = 0f;

    void Awake()
    {
        // At least two slots are needed so the slot fading out and the slot fading in are never
        // the same one.
        if ( PoolObjectNum < 2 )
        {
            PoolObjectNum = 2;
        }

        m_borderElements = new BorderElement[PoolObjectNum];

        Progress = 0f;

        SetUpElements();
    }

    public void SetUpElements()
    {
        for ( int i = 0; i < PoolObjectNum; ++i )
        {
            BorderElement curr = new BorderElement();
            // Each copy is rotated a further -90 degrees about Z, so one prefab serves all four
            // corners.
            curr.TopLeft = GameObject.Instantiate( CornerPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
            curr.TopRight = GameObject.Instantiate( CornerPrefab, Vector3.zero, Quaternion.Euler( 0, 0, -90) ) as GameObject;
            curr.BottomRight = GameObject.Instantiate( CornerPrefab, Vector3.zero, Quaternion.Euler( 0, 0, -180 ) ) as GameObject;
            curr.BottomLeft = GameObject.Instantiate( CornerPrefab, Vector3.zero, Quaternion.Euler( 0, 0, -270 ) ) as GameObject;

            curr.TopLeft.SetActive( false );
            curr.TopRight.SetActive( false );
            curr.BottomRight.SetActive( false );
            curr.BottomLeft.SetActive( false );

            curr.TopLeft.transform.parent  = transform;
            curr.TopRight.transform.parent  = transform;
            curr.BottomRight.transform.parent  = transform;
            curr.BottomLeft.transform.parent  = transform;

            // Reading .material gives this renderer its own material copy; sharing it with the
            // other three lets one SetColor tint the whole frame without touching the prefab's
            // material.
            curr.Material = curr.TopLeft.GetComponent<Renderer>().material;
            curr.TopRight.GetComponent<Renderer>().sharedMaterial = curr.Material;
            curr.BottomLeft.GetComponent<Renderer>().sharedMaterial = curr.Material;
            curr.BottomRight.GetComponent<Renderer>().sharedMaterial = curr.Material;

            m_borderElements[i] = curr;
        }
    }

    public void SelectElement( UIWidget _rect, bool _fastSelection = false )
    {
        // The old slot only loses IsVisible here, so its corners fade out over FadeOutTime instead
        // of vanishing.
        if ( m_previousActiveElement != -1 )
        {
            m_borderElements[m_previousActiveElement].IsVisible = false;
        }

        // A null widget only hides the current frame; the slot indices stay as they are.
        if ( _rect == null )
        {
            return;
        }

        m_borderElements[m_currentlyActiveElement].Widget = _rect;
        m_borderElements[m_currentlyActiveElement].IsVisible = true;
        m_borderElements[m_currentlyActiveElement].FastSelection = _fastSelection;

        m_previousActiveElement = m_currentlyActiveElement;
        // Round-robin: with 3 slots the order is 0,1,2,0, so a reused slot is the one selected two
        // calls earlier and may still be fading.
        m_currentlyActiveElement = (m_currentlyActiveElement + 1) % PoolObjectNum;
    }

    public void DeselectElementInstant( UIWidget _rect )
    {
        var element = m_borderElements.Find( (_e) => _e.Widget == _rect );
        if ( element != null )
        {
            element.DeselectInstant();
        }
    }

    public void DeselectElementsInstant()
    {
        for ( int i = 0; i < m_borderElements.Length; ++i )
        {
            m_borderElements[i].DeselectInstant();
        }
    }

    public void Update()
    {
        // Uses unscaled time so slow motion doesn't slow the pulse; with AnimationTime 1 a full
        // sine cycle takes 2π, about 6.28 real seconds.
        m_progressClock += ( Time.unscaledDeltaTime / AnimationTime );
        m_progressClock = Mathf.Repeat( m_progressClock, 2f * Mathf.PI );

        Progress = ( Mathf.Sin( m_progressClock ) + 1f ) / 2f;

        for ( int i = 0; i < m_borderElements.Length; ++i )
        {
            m_borderElements[i].Update( this );
        }
    }

    private class BorderElement
    {
        public GameObject TopLeft;
        public GameObject TopRight;
        public GameObject BottomLeft;
        public GameObject BottomRight;
        public Material Material;

        public bool IsVisible = false;
        public bool FastSelection = false;

        private float m_visibility;

        private UIWidget m_widget;
        public UIWidget Widget
        {
            get { return m_widget; }
            set
            {
                m_widget = value;
                // Records whether the slot holds a widget, so Update can tell a released slot from
                // one whose widget went away.
                m_cleanupNeeded = m_widget != null;

                if ( m_widget != null )
                {
                    var lvl = m_widget.gameObject.layer;
                    TopLeft.layer = lvl;
                    TopRight.layer = lvl;
                    BottomLeft.layer = lvl;
                    BottomRight.layer = lvl;
                }
            }
        }

        private bool m_cleanupNeeded = false;

        public void Update( SelectionEffectManager _man )
        {
            // Either the widget reference now compares as null while cleanup is still flagged, or
            // the widget is hidden; both cases drop the frame at once instead of fading it.
            if ( ( Widget == null && m_cleanupNeeded ) || ( Widget != null && !Widget.isVisible ) )
            {
                DeselectInstant();
            }

            if ( Widget == null )
            {
                return;
            }

            var corners = Widget.worldCorners;

            var bounds = new Bounds( corners[0], Vector3.zero );

            for ( int i = 1; i < corners.Length; ++i )
            {
                bounds.Encapsulate( corners[i] );
            }

            var z = bounds.center;

            // Despite the names, these are the box's top-left, top-right, bottom-left and
            // bottom-right corners, placed at the box's centre depth.
            var top = new Vector3( bounds.min.x, bounds.max.y, z.z );
            var right = new Vector3( bounds.max.x, bounds.max.y, z.z );
            var left = new Vector3( bounds.min.x, bounds.min.y, z.z );
            var bottom = new Vector3( bounds.max.x, bounds.min.y, z.z );

            var offset = s_uiScale * (_man.CloseSelectionDistance + _man.Progress * _man.FarSelectionDistance);
            // Each corner moves outward along its diagonal from the centre, so the frame pulses in
            // and out as Progress changes.
            top += (top - z).normalized * offset;
            right += (right - z).normalized * offset;
            left += (left - z).normalized * offset;
            bottom += (bottom - z).normalized * offset;

            TopLeft.transform.position = top;
            TopRight.transform.position = right;
            BottomLeft.transform.position = left;
            BottomRight.transform.position = bottom;

            // fade-in / fade-out
            float fadeTarget = IsVisible ? 1f : -1f;
            var computedFadeTime = _man.FadeOutTime;
            if ( IsVisible )
            {
                computedFadeTime = FastSelection ? _man.FadeInTimeFast : _man.FadeInTime;
            }
            // Moves visibility linearly toward 1 or 0; with FadeInTime 0.3 it reaches 0.5 after
            // 0.15 s and 1 after 0.3 s, and SmoothStep then eases both ends.
            m_visibility += fadeTarget * Time.unscaledDeltaTime / computedFadeTime;
            m_visibility = Mathf.Clamp01( m_visibility );
            var finalValue = Mathf.SmoothStep( 0f, 1f, m_visibility );

            // Alpha under half of one 8-bit step counts as invisible, so the corners are
            // deactivated instead of drawn fully transparent.
            var visible = finalValue > (0.5f / 255f);

            if ( !IsVisible && !visible )
            {
                // Releasing the widget once it has faded out frees the slot, and the setter also
                // clears m_cleanupNeeded.
                Widget = null;
            }
			
			TopLeft.SetActive( visible );
            TopRight.SetActive( visible );
            BottomRight.SetActive( visible );
            BottomLeft.SetActive( visible );
			
            if ( visible )
            {
                Material.SetColor( "_TintColor", new Color( 1, 1, 1, finalValue ) );
            }
        }

        public void DeselectInstant()
        {
            IsVisible = false;
            FastSelection = false;
            m_visibility = 0f;

            TopLeft.SetActive( false );
            TopRight.SetActive( false );
            BottomRight.SetActive( false );
            BottomLeft.SetActive( false );

            Widget = null;
        }
    }
}
