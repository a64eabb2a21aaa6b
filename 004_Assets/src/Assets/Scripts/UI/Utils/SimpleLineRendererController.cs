/*
 * Draws a line between PointA and PointB on the required LineRenderer, copying both points into it
 * every frame at z 0. Color and width go straight to the renderer when set, and enabling or
 * disabling this component toggles the renderer.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    [RequireComponent(typeof(LineRenderer))]
    public class SimpleLineRendererController : MonoBehaviour {

        private LineRenderer m_lineRenderer;
        private Color m_color;
        private float m_width;

        public Vector2 PointA { get; set; }

        public Vector2 PointB { get; set; }

        public Color Color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
                m_lineRenderer.SetColors(m_color, m_color);
            }
        }

        public float Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
                // The width is divided by the screen's current resolution width, so 8 on a
                // 1920-wide screen gives 8 / 1920 ≈ 0.0042 at both ends.
                m_lineRenderer.SetWidth(this.m_width / Screen.currentResolution.width, this.m_width / Screen.currentResolution.width);
            }
        }

        // Use this for initialization
        void Awake () {
            m_lineRenderer = GetComponent<LineRenderer>();
            // Two vertices match the two SetPosition calls in Update. Width and Color are set only
            // after the renderer is fetched, because their setters write to it.
            m_lineRenderer.SetVertexCount(2);
            this.Width = 8.0f;
            this.Color = Color.white;
        }

        void OnEnable()
        {
            m_lineRenderer.enabled = true;
        }

        void OnDisable()
        {
            m_lineRenderer.enabled = false;
        }

        // Update is called once per frame
        void Update()
        {
            m_lineRenderer.SetPosition(0, new Vector3(PointA.x, PointA.y, 0));
            m_lineRenderer.SetPosition(1, new Vector3(PointB.x, PointB.y, 0));
        }
    }
}
