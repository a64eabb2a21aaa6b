/*
 * Enlarges a BoxCollider's x and y size. In relative mode it multiplies a recorded default size by
 * scale factors; otherwise it adds padding. On Start it records the collider's current size as the
 * default, and if every inspector value is still at its default on a small high-density screen, it
 * sets 30-unit padding. Refresh then writes the new size. OnCollisionBoxChangedExtrenally records
 * the size again after outside changes, so later refreshes start from the new base.
 */
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.ScreenManager;

using SolraDor;

using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
    [ExecuteInEditMode]
    public class UIRescaleCollision : MonoBehaviour
    {
        #region Fields

        private const float DefaultScaleX = 1f;
        private const float DefaultScaleY = 1f;
        private const bool DefaultIsRelative = false;
        private const float DefaultPaddingX = 0f;
        private const float DefaultPaddingY = 0f;

        /// <summary>
        /// When true, Refresh resizes only on small high-density screens or in the editor.
        /// </summary>
        [SerializeField]
        private bool m_onlyEnableOnSmallScreens = true;

        [SerializeField]
        private float m_scaleX = DefaultScaleX;

        [SerializeField]
        private float m_scaleY = DefaultScaleY;

        [SerializeField]
        private bool m_relative = DefaultIsRelative;

        [SerializeField]
        private float m_paddingX = DefaultPaddingX;

        [SerializeField]
        private float m_paddingY = DefaultPaddingY;

        /// <summary>
        /// The base size that scale or padding is applied to. It is recorded before this component
        /// changes the collider, so each Refresh starts from the base rather than from the last
        /// result.
        /// </summary>
        private Vector2 m_colliderDefaultSize = Vector2.one;

        private BoxCollider m_collider;

        #endregion

        #region Properties

        private BoxCollider Collider
        {
            get
            {
                if (m_collider ==  null)
                {
                    m_collider = GetComponent<BoxCollider>();
                    return GetComponent<BoxCollider>();
                }
                return m_collider;
            }
        }


        #endregion

        #region Monobehavior

        private bool m_initialized;

        private void Start()
        {
            if (!m_initialized)
            {
                Init();
                Refresh();
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Runs only once. Automatic padding is applied only when nothing was customised in the
        /// inspector, so hand-set values are never overwritten.
        /// </summary>
        private void Init()
        {
            if (!m_initialized)
            {
                m_initialized = true;
                SetDefaultSizeToCurrent();
                if (!HasCustomValues())
                {
                    SetScaleRelativeToDpi();
                }
            }
        }

        /// <summary>
        /// Uses exact equality, so any change at all, such as a scale of 1.01, counts as a custom
        /// value.
        /// </summary>
        private bool HasCustomValues()
        {
            return m_scaleX != DefaultScaleX ||
                   m_scaleY != DefaultScaleY ||
                   m_relative != DefaultIsRelative ||
                   m_paddingX != DefaultPaddingX ||
                   m_paddingY != DefaultPaddingY;
        }

        private void SetScaleRelativeToDpi()
        {
            if (IsScreenIphoneSize())
            {
                SetPaddingiPhone();
            }
        }

        /// <summary>
        /// Unity reports a dpi of 0 when it is unknown, and that case is rejected. The density test
        /// is strict: 326 passes and exactly 264 fails. The height must also be below
        /// UIUtil.ReferenceScreenHeight.
        /// </summary>
        private bool IsScreenIphoneSize()
        {
            float dpi = Screen.dpi;
            // height is here in portrait mode.
            const float minHighDensityDpi = 264f;
            bool isValidRatio = MathHelper.Approximately(dpi, 0.0f) == false && dpi > minHighDensityDpi;
            if (isValidRatio && Screen.height < UIUtil.ReferenceScreenHeight)
            {
                return true;
            }
            return false;
        }

        [ContextMenu("SetPaddingiPhone")]
        private void SetPaddingiPhone()
        {
            m_paddingX = 30f;
            m_paddingY = 30f;
        }

        [ContextMenu("SetDefaultSizeToCurrent")]
        private void SetDefaultSizeToCurrent()
        {
            m_colliderDefaultSize = Collider.size;
        }

        /// <summary>
        /// The result has z set to 0. For example, a default of 100x40 with scale 1.5 and 2 gives
        /// 150x80.
        /// </summary>
        private void SetRelative(float _defaultX, float _defaultY, float _x, float _y)
        {
            Collider.size = new Vector3(_defaultX * _x, _defaultY * _y);
        }

        /// <summary>
        /// For example, a default of 100x40 with padding 30 and 30 gives 130x70.
        /// </summary>
        private void SetAbsolute(float _defaultX, float _defaultY, float _x, float _y)
        {
            Collider.size = new Vector3(_defaultX + _x, _defaultY + _y);
        }

        [ContextMenu("Refresh")]
        private void Refresh()
        {
            // The change is skipped while the component is disabled, or when it is limited to
            // small screens and the screen is neither small nor the editor's.
            if (!enabled || (m_onlyEnableOnSmallScreens && !IsScreenIphoneSize() && !Application.isEditor))
            {
                return;
            }

            if (m_relative)
            {
                SetRelative(m_colliderDefaultSize.x, m_colliderDefaultSize.y, m_scaleX, m_scaleY);
            }
            else
            {
                SetAbsolute(m_colliderDefaultSize.x, m_colliderDefaultSize.y, m_paddingX, m_paddingY);
            }
        }

        #endregion

        /// <summary>
        /// Call this after something else has resized the box. The first call runs Init; later
        /// calls record the current size as the new default before the padding or scale is applied
        /// again.
        /// </summary>
        public void OnCollisionBoxChangedExtrenally()
        {
            if (!enabled)
            {
                return;
            }
            if (!m_initialized)
            {
                Init();
            }
            else
            {
                SetDefaultSizeToCurrent();
            }
            Refresh();
        }
    }
}
