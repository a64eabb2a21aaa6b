/*
 * Holds per-tag layout data and the family type chosen for the current device. Awake picks the
 * family from screen size and DPI. Lookups return the selected family's data for a tag. Setting a
 * different family fires OnLayoutOptionsChanged so listeners can re-apply fonts and scale.
 */
namespace Assets.Scripts.UI.ScreenManager
{
    using System.Collections.Generic;
    using Assets.Scripts.UI.ScreenManager.Layout;
    using Assets.Scripts.UI.Utils;
    using UnityEngine;

    /// <summary>
    /// Contains all actual useable DPI when running the App
    /// along with their tag and font style
    /// Awake initializes the function depending on the current architecture
    /// </summary>
    [System.Serializable]
    public class UILayoutManager : MonoBehaviour
    {
        private EFamilyType m_selectedFamilyType;
        public List<EventDelegate> OnLayoutOptionsChanged = new List<EventDelegate>();

        [SerializeField]
        private List<TagFamilyLayoutData> m_layouts = new List<TagFamilyLayoutData>();

        public EFamilyType SelectedFamilyType
        {
            get
            {
                return m_selectedFamilyType;
            }

            set
            {
                // Assigning the current value again does not notify listeners.
                if (m_selectedFamilyType == value)
                    return;

                m_selectedFamilyType = value;
                RefreshLayout();
            }
        }

        public List<TagFamilyLayoutData> LayoutData
        {
            get { return m_layouts; }
        }

        public FamilyLayoutData GetFamilyLayoutData(string _tagName)
        {
            for (int i = 0; i < m_layouts.Count; i++)
            {
                TagFamilyLayoutData tagFamilyLayout = m_layouts[i];
                // Tag names are compared in lower case, and the first tag that matches is used.
                // The result is null when no tag matches or the tag has no data for the selected
                // family.
                if (tagFamilyLayout.TagNameId.ToLower() == _tagName.ToLower())
                {
                    FamilyLayoutData familyLayoutData = tagFamilyLayout.GetFamilyLayoutData(m_selectedFamilyType);
                    return familyLayoutData;
                }
            }

            return null;
        }

        public void RefreshLayout()
        {
            EventDelegate.Execute(OnLayoutOptionsChanged);
        }

        private void Awake()
        {
            // The family depends on screen inches, and on DPI only in the middle band. Below 6.5
            // inches gives the phone family. From 6.5 to under 11 inches, DPI below 200 gives
            // IPadDPI132 and anything else IPadRetinaDPI264. Example: 9.7 inches at 132 DPI gives
            // IPadDPI132.
            float DPI = UIUtil.GetLayoutDPI();
            float screenInches = UIUtil.GetScreenInches();
            if (screenInches < 6.5f)
            {
                // Assigned to the field directly, not through the property, so no layout-changed
                // event fires during Awake.
                m_selectedFamilyType = EFamilyType.IphoneDPI326;
            }
            else if (screenInches < 11f)
            {
                if (DPI < 200)
                {
                    m_selectedFamilyType = EFamilyType.IPadDPI132;
                }
                else
                {
                    m_selectedFamilyType = EFamilyType.IPadRetinaDPI264;
                }
            }
            else
            {
                m_selectedFamilyType = EFamilyType.IPadRetinaDPI264;
            }

        }
    }
}
