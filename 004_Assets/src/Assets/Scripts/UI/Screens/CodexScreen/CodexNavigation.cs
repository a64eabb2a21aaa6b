/*
 * Drives the codex screen's tab tree and content panel. Initialize takes the tab lists and root
 * table from the caller, wires every tab button to OnClickedTab and CodexData.UpdateReadStatus,
 * collapses the non-entry subtab tables and opens the configured start era, category and entry.
 * Each click sets currentTab and runs UpdateTabs, which compares it with lastTab to decide whether
 * to swap highlights, reload the image layout and localized text, and which expand or collapse
 * animation to play. Expanding or collapsing a group starts AlignElements, a coroutine that
 * re-lays out the tables while the tweens run. Images load through a LoadAnimationManager created
 * in Awake, and ClearImage releases them before the next tab's image loads.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Database;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.ScreenManager.Layout;
using Database;
using SolraDor.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.UI.Loading;
using SolraDor.Utils;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Screens.CodexScreen
{
    public class CodexNavigation : MonoBehaviour
    {
        /// <summary>
        /// Atlas textures shorter than this many pixels get their image drawn at twice its
        /// pixel-perfect size in LoadCodexImage.
        /// </summary>
        private const int m_highQualityAtlasSize = 1024;

        /// <summary>
        /// Panel chosen by the last layout switch in UpdateTabs; a Layout value with no matching
        /// case leaves it unchanged.
        /// </summary>
        private CodexLayout layout;

        [SerializeField]
        private CodexLayout m_portrait;

        [SerializeField]
        private CodexLayout m_Landscape;

        [SerializeField]
        private CodexLayout m_landscapeCutout;

        [SerializeField]
        private CodexLayout m_plainText;

        [SerializeField]
        private UIExtendedLabel m_header;

        [SerializeField]
        private UIWidget m_headerContainer;

        [SerializeField]
        private UISprite m_MoveableHighlight;

        [SerializeField]
        private UIScrollBar m_scrollBar;

        [SerializeField]
        private UIScrollView m_scrollViewTable;

        [SerializeField]
        private UIScrollView m_scrollViewContent;

        private List<GenericTab> m_tabs = new List<GenericTab>();// all body tabs

        private List<GenericTab> m_EraTabs = new List<GenericTab>();// era body

        private List<GenericTab> m_CategoryTabs = new List<GenericTab>();// category body

        private List<GenericTab> m_EntryTabs = new List<GenericTab>();// entry body

        private UITable m_rootContainer;

        private GenericTab currentTab = null;

        private GenericTab lastTab = null;

        private LoadAnimationManager m_loadAnimMgr;

        /// <summary>
        /// Header height as laid out at Start, kept so UpdateHeaderSize always scales from the
        /// unscaled value and repeated calls don't compound.
        /// </summary>
        int m_originalHeight;

        void Awake()
        {
            m_loadAnimMgr = LoadAnimationManager.CreateNewInstance(transform);
        }

        void Start ()
        {
            m_headerContainer.Update();
            m_originalHeight = m_headerContainer.height;

            UpdateHeaderSize();
        }

        private void OnDestroy()
        {
            // Unhooks both click handlers that Initialize added to each tab button; tabs or
            // objects already destroyed are skipped.
            for (int i = 0; i < m_tabs.Count; i++)
            {
                if (m_tabs[i] != null && m_tabs[i].gameObject != null)
                {
                    UIButton button = m_tabs[i].gameObject.GetComponent<UIButton>();

                    if (button != null)
                    {
                        EventDelegate.Remove(button.onClick, OnClickedTab);
                        EventDelegate.Remove(m_tabs[i].gameObject.AddComponentIfNotExist<UIButton>().onClick, gameObject.GetComponent<CodexData>().UpdateReadStatus);
                    }
                }
            }

            // These fields hold the same list objects passed to Initialize, so clearing them also
            // empties the caller's lists.
            m_tabs.Clear();
            m_EntryTabs.Clear();
            m_CategoryTabs.Clear();
            m_EraTabs.Clear();

            lastTab = null;
        }

        private void UpdateHeaderSize()
        {
            if (UiMain.IsAvailable)
            {
                UILayoutManager layoutMgr = UiMain.Instance.LayoutManager;

                if (layoutMgr.SelectedFamilyType == EFamilyType.IphoneDPI326)
                {
                    // On the IphoneDPI326 family the header is 1.6 times its base height, e.g. 100
                    // becomes 160; other families get the base height back.
                    m_headerContainer.height = System.Convert.ToInt32(m_originalHeight * 1.6f);
                }
                else
                {
                    m_headerContainer.height = m_originalHeight;
                }
            }
        }

        // Init the body tabs for later use
        public void Initialize(List<GenericTab> getList,List<GenericTab> getListEra, List<GenericTab> getListCategory, List<GenericTab> getListEntry, UITable getContainer)
        {           
            // Keeps references to the caller's lists, not copies. Both handlers go on each tab's
            // button, OnClickedTab first, and a CodexData component must sit on this same
            // GameObject.
            m_tabs = getList;
            m_EraTabs = getListEra;
            m_CategoryTabs = getListCategory;
            m_EntryTabs = getListEntry;

            m_rootContainer = getContainer;

            for (int i = 0; i < m_tabs.Count; i++)
            {
                EventDelegate.Add(m_tabs[i].gameObject.AddComponentIfNotExist<UIButton>().onClick, OnClickedTab);
                EventDelegate.Add(m_tabs[i].gameObject.AddComponentIfNotExist<UIButton>().onClick, gameObject.GetComponent<CodexData>().UpdateReadStatus);
            }

            // deactivate subtabs
            for (int i = 0; i < m_tabs.Count; i++)
            {
                // Group tabs start collapsed: the subtab table is hidden and scaled to zero
                // height, matching the from value of GenericTab.ActivationAnimation so the first
                // expand grows from nothing.
                if(m_tabs[i].data.StructureType != CodexDefinition.EStructureType.Entry)
                {
                    m_tabs[i].SubTabContainer.gameObject.SetActive(false);
                    m_tabs[i].SubTabContainer.Reposition();

                    m_tabs[i].SubTabContainer.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
                }
            }

            m_rootContainer.Reposition();

            m_MoveableHighlight.enabled = false;

            // Opens the start tabs, which needs the lists and root container set above.
            UpdateOnScreenEnter();
        }

        /// <summary>
        /// Waits for the load animation manager to load the atlas, then shows the region given by
        /// AtlasPosition. Sizing example: a region that is 200 by 100 at pixel-perfect size in a
        /// 512-high atlas becomes 400 by 200, and on IphoneDPI326 then 640 by 320.
        /// </summary>
        private IEnumerator LoadCodexImage(CodexDefinition _data, CodexLayout _layout, CodexDefinition.ELayout _layoutType)
        {
            UnityResource resource = _data.AtlasTexture;

            yield return StartCoroutine(m_loadAnimMgr.BeginLoadUnityResource(resource, new LoadAnimationManager.SLoadObjectInfo(_layout.Image)));

            _layout.ImageResource = resource;
            _layout.Image.mainTexture = resource.AccessObject<Texture>();
            _layout.Image.uvRect = _data.AtlasPosition;

            _layout.Image.MakePixelPerfect();

            if (_layout.Image.mainTexture.height < m_highQualityAtlasSize)
            {
                _layout.Image.width *= 2;
                _layout.Image.height *= 2;
            }

            if (UiMain.IsAvailable)
            {
                UILayoutManager layoutMgr = UiMain.Instance.LayoutManager;

                if (layoutMgr.SelectedFamilyType == EFamilyType.IphoneDPI326)
                {
                    _layout.Image.width = System.Convert.ToInt32(_layout.Image.width * 1.6f);
                    _layout.Image.height = System.Convert.ToInt32(_layout.Image.height * 1.6f);
                }
            }
        }

        /// <summary>
        /// Leaves the panel empty and hidden so the next tab starts fresh; the resource unload
        /// request is only sent when Main is initialized.
        /// </summary>
        private void ClearImage(CodexLayout _layout)
        {
            if (_layout.ImageResource != null)
            {
                _layout.ImageResource.ClearCache();
            }

            if (Main.IsInitialized)
            {
                Main.Instance.RequestResourceUnload();
            }

            _layout.ImageResource = null;
            _layout.Image.ClearTexture();

            _layout.gameObject.SetActive(false);
        }

        /// <summary>
        /// Places the moving highlight at fixed world offsets to the left of and slightly below
        /// currentTab; it reads currentTab when it runs, not when it was started.
        /// </summary>
        private IEnumerator SetHighLight(bool _delayed)
        {
            // if an entry gets click, the position of the active highlight has to be adjusted. 
            // Yet the tabs need a short time to recalculate their positions to the updated subtab position
            if (_delayed)
            {
                yield return new WaitForSeconds(0.4f);
            }
           
            m_MoveableHighlight.enabled = true;
            m_MoveableHighlight.transform.position = new Vector3(currentTab.transform.position.x - 0.9f, currentTab.transform.position.y - 0.01f, currentTab.transform.position.z);
        }

        /// <summary>
        /// Assumes currentTab is already the tab being opened and lastTab the one before; tab
        /// supplies only layout and text data, and callers pass the same tab as currentTab.
        /// </summary>
        private void UpdateTabs(GenericTab tab, bool delayHighLight = false)
        {
            // Activation logic //////////////////////////////////////////////////////
            if (!currentTab.activated)
            {
                // Enables the subtab table before it is scaled open; entry tabs never take the
                // second branch.
                currentTab.ActivateChildren();
            }
            else if (currentTab.activated && !m_EntryTabs.Contains(currentTab))
            {
                currentTab.DeActivateChildren();
            }

            // visuals update here
            if (currentTab.data.StructureType == CodexDefinition.EStructureType.Entry)
            {
                // Updates entry to read and sets the marker to invisible
                currentTab.readMarker.gameObject.SetActive(false);
                // Entry tabs mark their entry read in local storage and move the highlight next to
                // them; group tabs instead start the relayout loop.
                LocalStorage.Instance.CodexSetEntryReadFlag(currentTab.GameId, true);

                StartCoroutine(SetHighLight(delayHighLight));
            }
            else
            {
                // run the animation
                StartAlignment();
            }

            // logic for picture container
            // only if the current tab is different to the last tab, otherwise the container will stay the same with same image etc
            if (currentTab != lastTab)
            {
                // Highlight colors only swap when the selection changes, so clicking the same tab
                // twice leaves them as they are.
                currentTab.ActivationHighlight();

                if (lastTab != null)
                {
                    lastTab.DeactivationHighlight();
                }
            }

            if (currentTab.data.StructureType == CodexDefinition.EStructureType.CategoryOverview)
            {
                // Overview tabs show no moving highlight.
                m_MoveableHighlight.enabled =  false;
            }

            if (currentTab.data.StructureType == CodexDefinition.EStructureType.EraOverview)
            {
                m_MoveableHighlight.enabled = false;
            }

            // reset scroll position
            m_scrollBar.value = 0;

            // Same-tab clicks keep the loaded image and text. Otherwise all three image panels are
            // cleared and plain text hidden, then one panel is picked: Banner and LeftPicture
            // reuse the landscape panel without loading an image, and Plain_Text shows only text.
            // StartAlignment above runs before these loads start, so its StopAllCoroutines can't
            // cancel them.
            if (currentTab != lastTab)
            {
                ClearImage(m_Landscape);
                ClearImage(m_landscapeCutout);
                ClearImage(m_portrait);
                m_plainText.gameObject.SetActive(false);

                switch (tab.data.Layout)
                {
                    case CodexDefinition.ELayout.Landscape:

                        layout = m_Landscape;
                        StartCoroutine(LoadCodexImage(tab.data, layout, tab.data.Layout));
                        break;
                    case CodexDefinition.ELayout.Landscape_cutout:

                        layout = m_landscapeCutout;
                        StartCoroutine(LoadCodexImage(tab.data, layout, tab.data.Layout));
                        break;
                    case CodexDefinition.ELayout.Portrait:

                        layout = m_portrait;
                        StartCoroutine(LoadCodexImage(tab.data, layout, tab.data.Layout));
                        break;
                    case CodexDefinition.ELayout.Plain_Text:

                        layout = m_plainText;

                        break;
                    case CodexDefinition.ELayout.Banner:

                        layout = m_Landscape;
                        break;
                    case CodexDefinition.ELayout.LeftPicture:

                        layout = m_Landscape;
                        break;
                }

                layout.gameObject.SetActive(true);
                layout.text.LocalizationKey = (StringId)tab.data.BodyLocaKey.Key;

                // to notify no locakey js defined
                if (tab.data.BodyLocaKey.Key == 0)
                {
                    // A key of zero means the body has no localized text; this message replaces it
                    // after the key is set.
                    layout.text.text = "No LocaKey available";
                }

                m_header.LocalizationKey = (StringId)tab.data.HeaderLocaKey.Key;
            }

            // scrollbox update
            m_scrollViewContent.UpdateScrollbars(true);
            // Both scroll views recompute their bars after the content or the tree changed.
            m_scrollViewTable.UpdateScrollbars(true);

            // An unopened tab plays its expand animation, an opened one its collapse; for groups
            // GenericTab flips activated when the tween starts or ends, not here.
            if (!currentTab.activated)
            {
                currentTab.ActivationAnimation();
            }
            else if(currentTab.activated)
            {
                currentTab.DeactivationAnimation();
            }

            // deactivate subtab animation if category is changed
            if (m_EntryTabs.Contains(lastTab))
            {
                // When the previous selection was an entry and a different tab is now chosen, that
                // entry's widened scale is animated back.
                if (currentTab != lastTab && lastTab != null)
                {
                    lastTab.DeactivationAnimation();
                }
            }
        }

        private void OnClickedTab()
        {
            // UIButton.current is the button whose click is being handled. lastTab is set only
            // after UpdateTabs so the comparison is with the previous click.
            currentTab = UIButton.current.GetComponent<GenericTab>();

            UpdateTabs(currentTab);

            lastTab = currentTab;
        }

        private void StartAlignment()
        {
            // StopAllCoroutines ends every coroutine this component started, including a running
            // alignment loop, a pending delayed highlight or an image still loading, so only one
            // alignment loop runs at a time.
            StopAllCoroutines();
            StartCoroutine(AlignElements());     
        }

        // reposition until animation is done
        private IEnumerator AlignElements()
        {
            // Each pass waits for the end of the frame, repositions the group subtab tables and
            // then the root table, rounds tab positions to whole units and keeps the tree in
            // bounds; the loop stops once more than 0.8 s of frame time has accumulated.
            float timer = 0;

            while (true)
            {
                yield return new WaitForEndOfFrame();

                timer += Time.deltaTime;

                for (int i = 0; i < m_tabs.Count; i++)
                {
                    if (m_tabs[i].data.StructureType != CodexDefinition.EStructureType.Entry)
                    {
                        m_tabs[i].SubTabContainer.Reposition();
                    }
                }

                m_rootContainer.Reposition();

                for (int i = 0; i < m_tabs.Count; i++)
                {
                    m_tabs[i].transform.localPosition = new Vector3(Mathf.Round(m_tabs[i].transform.localPosition.x), Mathf.Round(m_tabs[i].transform.localPosition.y), Mathf.Round(m_tabs[i].transform.localPosition.z));
                }

                RepositionScrollViewifOutofBounds();

                if (timer > 0.8)
                {
                    break;
                }

                yield return null;
            }
        }

        // when category gets deactivated, block scrolling out of bounds
        private void RepositionScrollViewifOutofBounds()
        {
            m_scrollViewTable.UpdateScrollbars(true);

            // When the tree is scrollable but its content now fits, as after a group collapses,
            // the view is pulled back inside its bounds; false asks for an animated rather than
            // instant move.
            if (m_scrollViewTable.canMoveVertically == true && m_scrollViewTable.shouldMoveVertically == false)
            {
                m_scrollViewTable.RestrictWithinBounds(false);
            }
        }

        /// <summary>
        /// Opens the start era, then the start category, then the start entry by GameId, setting
        /// lastTab after each so every step sees the previous one. lastTab is cleared first so the
        /// era counts as a new selection and loads its content. If no tab has a given id,
        /// currentTab keeps the tab found before. The entry uses the delayed highlight because the
        /// category's subtabs are still moving.
        /// </summary>
        public void UpdateOnScreenEnter()
        {
            lastTab = null;

            // start window
            for (int i = 0; i < m_tabs.Count; i++)
            {
                if (m_tabs[i].GameId == GlobalGameIDs.Instance.m_startCodexEntryEra)
                {
                    currentTab = m_tabs[i];
                    break;
                }
            }

            UpdateTabs(currentTab);

            lastTab = currentTab;

            // start category
            for (int i = 0; i < m_tabs.Count; i++)
            {
                if (m_tabs[i].GameId == GlobalGameIDs.Instance.m_startCodexEntryCategory)
                {
                    currentTab = m_tabs[i];
                    break;
                }
            }

            UpdateTabs(currentTab);

            lastTab = currentTab;

            // start entry

            for (int i = 0; i < m_tabs.Count; i++)
            {
                if (m_tabs[i].GameId == GlobalGameIDs.Instance.m_startCodexEntryEntry)
                {
                    currentTab = m_tabs[i];
                    break;
                }
            }

            UpdateTabs(currentTab,true);

            lastTab = currentTab;

            // force to update scroll bvar position
            m_scrollViewTable.verticalScrollBar.value = 0;
            // Puts the tree back at its top after the three openings moved it.
            m_scrollViewTable.ResetPosition();
        }

        private void OnApplicationPause(bool pause)
        {
            // On resume the content scrollbar returns to the top, only while both scroll views
            // still exist.
            if (!pause)
            {
                if (m_scrollViewContent != null && m_scrollViewTable != null)
                {
                    m_scrollBar.value = 0;
                }
            }
        }
    }
}
