using Assets.Scripts.Audio;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SharedBaseLib.System.Extensions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Database;
using AcierProtocol;

namespace Assets.Scripts.UI.Screens.CreditsScreen
{
    /// <summary>
    /// Drives the credits crawl: automatic scrolling with a pause after drags, the logo fade, and
    /// cross-fading map images held in two alternating texture slots.
    /// </summary>
    public class CreditsScreenView : UIScreenChild
    {
        /// <summary>
        /// The scroll speed in local units per second.
        /// </summary>
        [SerializeField] private float m_scrollSpeed = 100f;

        /// <summary>
        /// The time to wait after the user has manually scrolled before scrolling automatically again.
        /// </summary>
		[SerializeField] private float m_scrollRestartWaitTime = 1f;

        /// <summary>
        /// The time to accelerate to full scroll speed after scrolling was paused.
        /// </summary>
        [SerializeField] private float m_scrollAccelerateTime = 2f;

        /// <summary>
        /// The time the texture stays visible before it starts fading.
        /// </summary>
        [SerializeField] private float m_textureWaitTime = 5f;

        /// <summary>
        /// The time to fade a texture in global time.
        /// </summary>
        [SerializeField] private float m_textureFadeInTime = 1f;

        /// <summary>
        /// The time to fade a texture out in global time.
        /// Should not overlap with the fade-in of the next texture.
        /// </summary>
        [SerializeField] private float m_textureFadeOutTime = 0.5f;

        /// <summary>
        /// Extra time (multiplied by current speed) added to the image fade offset.
        /// </summary>
        [SerializeField] private float m_imageFadeTimeOffset = 0.5f;

        /// <summary>
        /// The time to fade the textures when they leave the crawl in (global time * speed).
        /// </summary>
        [SerializeField] private float m_imageFadeTime = 1f;

        /// <summary>
        /// The time to fade the logo when it leaves the crawl in (global time * speed).
        /// </summary>
        [SerializeField] private float m_logoFadeTime = 1f;

        /// <summary>
        /// The scroll position in % of the panel's height beyond which the logo fades out and the textures fade in.
        /// </summary>
        [SerializeField] private float m_initFadePosition = 0.05f;

        [SerializeField] private UIButton m_backButton;
        /// <summary>
        /// Transform to align the in-game credits layout to.
        /// </summary>
        [SerializeField] private Transform m_alignTarget;
        [SerializeField] private UIScrollView m_scrollView;
        [SerializeField] private CreditsWrapContent m_content;
        [SerializeField] private UITexture m_texture1;
        [SerializeField] private UITexture m_texture2;
        [SerializeField] private UITexture m_logo;

		/// <summary>
		/// The scroll position, relative to the crawl's origin going upwards.
		/// </summary>
		public float ScrollPosition { get { return m_scrollView.transform.localPosition.y; } }


		/// <summary>
		/// Keeps track of the time before automatically starting to scroll.
		/// </summary>
		private float m_scrollWaitClock = 0;

		/// <summary>
		/// The scroll speed that is currently used; also accounts for multiplers.
		/// </summary>
		private float m_scrollSpeedActual = 0;

        /// <summary>
        /// Keeps track of the time spent moving relative to m_scrollAccelerateTime (which is in global time).
        /// Is only 1 while actually moving with full scroll speed; in all other cases, its value should be <= 1!
        /// </summary>
        private float m_scrollAccelerateClock = 1;
		
        /// <summary>
		/// All crawl relevant updates are performed while this is set to true.
		/// </summary>
        private bool m_screenActive = false;

		/// <summary>
		/// References to the textures.
		/// </summary>
		readonly private UITexture[] m_texture = new UITexture[2];

		/// <summary>
		/// The texture that is currently on top, index into m_texture.
		/// </summary>
		private int m_curTex = 0;

		/// <summary>
		/// True if the textures are loaded and prepared.
		/// </summary>
		readonly private bool[] m_loaded = new bool[2];

		/// <summary>
		/// Indicates the texture is in the process of being fetched from the loader.
		/// </summary>
		readonly private bool[] m_loading = new bool[2];

        /// <summary>
        /// Index to current texture in map array.
        /// </summary>
        private int m_curMap;

        /// <summary>
        /// Remaining time the current texture stays fully visible.
        /// </summary>
		private float m_textureWait = 0;
		
        /// <summary>
        /// Time since the texture started to fade.
        /// </summary>
        private float m_textureFade = 0;
        /// <summary>
        /// Total length of the current cross-fade. It is set to fade-in plus fade-out when a
        /// cross-fade starts, for example 1 + 0.5 = 1.5 seconds.
        /// </summary>
        private float m_textureFadeTime = 1;

		/// <summary>
		/// Fade progress of the logo, 0 hidden to 1 visible.
		/// </summary>
		private float m_logoFade = 0;

		/// <summary>
		/// Fade progress of the textures, 0 hidden to 1 visible.
		/// </summary>
		private float m_imageFade = 0;

        /// <summary>
        /// All available maps that are eligible for the crawl.
        /// </summary>
        private BBList<UnityResource> m_maps;

        /// <summary>
        /// Maps already loaded aren't loaded again; this list is erased when exiting the crawl.
        /// </summary>
        private BBList<Texture> m_loadedTextures;


        /// <summary>
        /// The global alpha of the image.
        /// </summary>
        private float m_imageAlpha = 0f;

        /// <summary>
        /// Whether the static popup was enabled prior to entering the credits.
        /// </summary>
        private bool m_staticPopupWasEnabled = false;


        private void Update()
        {
            if (!m_screenActive)
            {
                return;
            }

            // Scrolling runs first so both fades use this frame's scroll position.
            UpdateScrolling();
            UpdateImages();
            UpdateLogo();
        }


        /// <summary>
        /// Update scrolling action.
        /// </summary>
        private void UpdateScrolling()
        {
            if (m_scrollView.isDragging)
            {
                return;
            }
            // Dragged past the start beyond the soft clip: snap back and resume at full speed with
            // no wait.
            if (ScrollPosition < -m_scrollView.panel.clipSoftness.y)
            {
                m_scrollView.ResetPosition();
                m_scrollWaitClock = 0;
                m_scrollAccelerateClock = 1;
            }

            if (m_scrollWaitClock > 0)
            {
                m_scrollWaitClock -= Time.deltaTime;
                // Held at 0 while waiting, so scrolling restarts from standstill and ramps up
                // again.
                m_scrollAccelerateClock = 0;
                return;
            }

            if (m_scrollAccelerateClock < 1)
            {
                // With an accelerate time of 2, the clock reaches 1 after 2 seconds. The clamp
                // below keeps it at or under 1 when a frame overshoots.
                m_scrollAccelerateClock += Time.deltaTime / m_scrollAccelerateTime;
            }
            m_scrollAccelerateClock = Mathf.Clamp01(m_scrollAccelerateClock);

            // SmoothStep eases the start. At clock 1 this moves m_scrollSpeedActual units per
            // second, for example 100 at font scale 1.
            float offset = Mathf.SmoothStep(0, 1, m_scrollAccelerateClock) * m_scrollSpeedActual * Time.deltaTime;

            m_scrollView.MoveRelative(new Vector3(0, offset, 0));

            // Reaching the end of the content leaves the screen, the same as pressing back.
            if (ScrollPosition >= m_content.ExitScrollPosition)
            {
                OnBackButtonClicked();
            }
        }

        /// <summary>
        /// Update image fading.
        /// </summary>
        private void UpdateImages()
        {
            int nextTex = 1 - m_curTex;
            // Runs every frame, but co_LoadTexture sets m_loading before its first yield, so only
            // one load runs per slot.
            if (!m_loading[nextTex] && !m_loaded[nextTex])
            {
                StartCoroutine(co_LoadTexture());
            }

            // Move the image a bit further away and correct for acceleration.
            float fadeOffset = m_scrollAccelerateClock * m_scrollSpeedActual * (m_imageFadeTime + m_imageFadeTimeOffset);

            // Not inverted, so images fade in above the threshold and out below it. The offset
            // raises the threshold by the distance covered during fade time plus extra. For
            // example, 100 * (1 + 0.5) = 150 units.
            UpdateFade(ref m_imageFade, m_imageFadeTime, fadeOffset, false);
            m_imageAlpha = Mathf.SmoothStep(0, 1, m_imageFade);

            // At or below the origin the current image's hold time is refilled and any cross-fade
            // restarts.
            if (ScrollPosition <= 0)
            {
                m_textureWait = m_textureWaitTime;
                m_textureFade = 0;
            }
            // An empty current slot has nothing to hold, so the cross-fade starts as soon as the
            // next slot is ready.
            if (!m_loaded[m_curTex])
            {
                m_textureWait = 0;
            }

            if (m_textureWait > 0 || !m_loaded[nextTex])
            {
                // Hold time only counts down while the images are fully faded in.
                if (m_imageFade >= 1 && m_textureWait > 0)
                {
                    m_textureWait -= Time.deltaTime;
                }
                SetTextureAlpha(1, 0);
            }
            else
            {
                if (m_textureFade >= m_textureFadeTime)
                {
                    // Alphas are set before m_curTex changes, because SetTextureAlpha indexes by
                    // it. Clearing m_loaded makes the old slot load the following map on the next
                    // frame.
                    SetTextureAlpha(0, 1);
                    m_loaded[m_curTex] = false;
                    m_curTex = nextTex;
                    m_textureWait = m_textureWaitTime;
                    m_textureFade = 0;
                }
                else
                {
                    // The first frame of a cross-fade only sets up. The next slot draws on top
                    // with the higher depth.
                    if (m_textureFade <= 0)
                    {
                        m_textureFadeTime = m_textureFadeInTime + m_textureFadeOutTime;
                        m_textureFade = 0;
                        
                        SetTextureAlpha(1, 0);

                        m_texture[m_curTex].depth = 1;
                        m_texture[nextTex].depth = 2;
                    }
                    else if (m_textureFade <= m_textureFadeInTime)
                    {
                        // Phase one: the next image fades in over the current one.
                        float alpha = Mathf.SmoothStep(0, 1, m_textureFade / m_textureFadeInTime);
                        SetTextureAlpha(1, alpha);
                    }
                    else
                    {
                        // Phase two: the current image fades out beneath the fully opaque next
                        // image.
                        float alpha = Mathf.SmoothStep(1, 0, (m_textureFade - m_textureFadeInTime) / m_textureFadeOutTime);
                        SetTextureAlpha(alpha, 1);
                    }
                    // The cross-fade clock is frozen while the images are not fully visible.
                    if (m_imageFade >= 1)
                    {
                        m_textureFade += Time.deltaTime;
                    }
                }
            }
        }

        /// <summary>
        /// Moves _fade toward 1 or 0 at a rate of one full range per _fadeTime seconds. The
        /// threshold is m_initFadePosition * PanelHeight + _fadeOffset, for example 0.05 * 1000 =
        /// 50. Inverted means the value rises below the threshold instead of above it. Returns
        /// whether the value changed. The exact comparison holds because Clamp01 returns the bound
        /// unchanged.
        /// </summary>
        private bool UpdateFade(ref float _fade, float _fadeTime, float _fadeOffset, bool _invert)
        {
            float dir = _invert ? 1 : -1;
            float scrollPosition = ScrollPosition;

            if (scrollPosition > m_initFadePosition * m_content.PanelHeight + _fadeOffset)
            {
                dir *= -1;
            }

            float oldFade = _fade;
            _fade += dir * Time.deltaTime / _fadeTime;
            _fade = Mathf.Clamp01(_fade);
            return _fade != oldFade;
        }

        /// <summary>
        /// Update afterwards to be sure the logo fade isn't in operation.
        /// </summary>
        private void UpdateLogo()
        {
            // Invert movement dir.
            float fadeOffset = -m_scrollAccelerateClock * m_scrollSpeedActual * m_logoFadeTime;

            // When the fade did not change, the logo's color and active state are left untouched.
            if (!UpdateFade(ref m_logoFade, m_logoFadeTime, fadeOffset, true))
            {
                return;
            }

            float alpha = Mathf.SmoothStep(0, 1, m_logoFade);

            // Below this alpha the logo object is disabled rather than drawn almost transparent.
            bool isVisible = alpha > 0.0019607844f;

            m_logo.gameObject.SetActive(isVisible);
            if (isVisible)
            {
                m_logo.color = ToColor(alpha);
            }
        }

        /// <summary>
        /// Register screen events.
        /// </summary>
        protected override void OnScreenInit()
        {
            // The logo is chosen once at init, not on each enter.
            m_logo.mainTexture = UIImageLocalizationHelper.GetLogoForCurrentLanguage();
            EventDelegate.Add(m_screen.onEnter, OnScreenEnter);
            EventDelegate.Add(m_screen.onExit, OnScreenExit);
        }

        /// <summary>
        /// Unregister screen events.
        /// </summary>
        protected override void OnScreenDestroy()
        {
            // m_screen can be null if the screen is destroyed before it was set.
            if (m_screen != null)
            {
                EventDelegate.Remove(m_screen.onEnter, OnScreenEnter);
                EventDelegate.Remove(m_screen.onExit, OnScreenExit);
            }
        }

        /// <summary>
        /// Start the crawl.
        /// </summary>
        private void OnScreenEnter()
        {
            AudioManager.Instance.EventManager.OnEnterCredits();

            UISceneData sd = UIScreenManager.Instance.SceneData;
            
            sd.UIMenuBars.Exclude();
            sd.BackButton.gameObject.SetActive(false);

            GameObject staticPopup = sd.StaticPopup.gameObject;
            // The popup's previous state is stored so OnScreenExit can restore it.
            m_staticPopupWasEnabled = staticPopup.activeSelf;
            staticPopup.SetActive(false);

            // Initialize texts first because m_content has to have a valid layout.
            m_content.Init();

            // Script rebuilds texts on init, so force sorting now.
            m_scrollView.ResetPosition();

            // Set up init state for fading rules.
            m_imageFade = 0;
            m_logoFade = 0;

            // Correlate actual scrolling speed with font scale.
            float fontFactor = ((m_content.FontScale - 1) * 0.3f) + 1;
            m_scrollSpeedActual = m_scrollSpeed * fontFactor;

            // Set up texture fading rules.
            m_textureWait = 0;
            m_textureFade = 0;
            m_curTex = 0;
            // co_LoadTexture increments before reading, so the first map shown is index 1 unless
            // the list has a single entry.
            m_curMap = 0;
            m_texture[0] = m_texture1;
            m_texture[1] = m_texture2;
            for (int i = 0; i < 2; ++i)
            {
                m_loaded[i] = false;
                m_loading[i] = false;
                m_texture[i].color = ToColor(0);
            }

            // Gather available map textures.
            List<KeyValuePair<GameID, DBEntry>> regions = Main.Instance.GameDB.GetItems<RegionDefinition>();
            m_maps = new BBList<UnityResource>(regions.Count);
            // Kept index-parallel to m_maps, with one null per map. The shuffle below happens
            // while every entry is still null, so the alignment survives it.
            m_loadedTextures = new BBList<Texture>(regions.Count);
            foreach (KeyValuePair<GameID, DBEntry> element in regions)
            {
                RegionDefinition region = element.Value as RegionDefinition;
                if (region == null || region.Hidden || region.Globe)
                {
                    continue;
                }

                EEra Age = region.Age;

                if (Age == EEra.EEra_None || region.Status == DBEntry.EStatus.Obsolete)
                {
                    continue;
                }

                for (int i = 0; i < region.AppearanceOptions.Count; ++i)
                {
                    // Appearance maps are added only when they have a resource path. region.Map is
                    // added without that check.
                    if (region.AppearanceOptions[i].Map != null && !string.IsNullOrEmpty(region.AppearanceOptions[i].Map.GetResourcePath()))
                    {
                        m_maps.Add(region.AppearanceOptions[i].Map);
                        m_loadedTextures.Add(null);
                    }
                }

                m_maps.Add(region.Map);
                m_loadedTextures.Add(null);
            }
            // The seed comes from real time, so the order differs on each visit.
            m_maps.Shuffle(new Random32((uint)SolraDor.Utils.Singleton<SolraDor.Utils.Timer>.Instance.realTime));

            // Set last so Update only runs once the map lists exist.
            m_screenActive = true;
        }

        /// <summary>
        /// Stop the crawl.
        /// </summary>
        private void OnScreenExit()
        {
            AudioManager.Instance.EventManager.OnLeaveCredits();
            m_content.Exit();

            UISceneData sd = UIScreenManager.Instance.SceneData;

            sd.UIMenuBars.Show();
            sd.BackButton.gameObject.SetActive(true);
            // Restores the popup state saved on enter instead of forcing it visible.
            sd.StaticPopup.gameObject.SetActive(m_staticPopupWasEnabled);

            // Free loaded map resources...
            if (m_maps != null)
            {
                m_maps.Clear();
            }
            m_maps = null;
            for (int i = 0; i < 2; ++i)
            {
                m_texture[i].ClearTexture();
            }

            // ... and all pre-loaded textures.
            if (m_loadedTextures != null)
            {
                // Every cached texture is unloaded explicitly before the list is dropped.
                for (int i = 0; i < m_loadedTextures.Count; ++i)
                {
                    if (m_loadedTextures[i] != null)
                    {
                        UnityEngine.Resources.UnloadAsset(m_loadedTextures[i]);
                        m_loadedTextures[i] = null;
                    }
                }
                m_loadedTextures = null;
            }
            // The unload request is skipped when Main is not initialized.
            if (Main.IsInitialized)
            {
                Main.Instance.RequestResourceUnload();
            }

            // Any load still in flight sees this and does not mark its slot as loaded.
            m_screenActive = false;
        }

        /// <summary>
        /// Link events.
        /// </summary>
        private void OnEnable()
        {
            EventDelegate.Add(m_backButton.onClick, OnBackButtonClicked);
            m_scrollView.onDragFinished += OnDragFinished;
        }

        /// <summary>
        /// Unlink events.
        /// </summary>
        private void OnDisable()
        {
            EventDelegate.Remove(m_backButton.onClick, OnBackButtonClicked);
            m_scrollView.onDragFinished -= OnDragFinished;
        }

        /// <summary>
        /// Back key event.
        /// </summary>
        public override void OnBackKey()
        {
            OnBackButtonClicked();
        }

        /// <summary>
        /// Switch back when back button is clicked.
        /// </summary>
        private void OnBackButtonClicked()
        {
            EScreenID screen = UIScreenManager.Instance.LastValidScreenId;
            // Creation returns to selection. The mystery box returns to the inventory unless the
            // profile still has a box open.
            if (screen == EScreenID.AssassinCreation)
            {
                screen = EScreenID.AssassinSelection;
            }
            else if (screen == EScreenID.MysteryBox)
            {
                screen = EScreenID.InventoryScreen;
                if(StateManager.Instance.ProfileManager.Profile.IsMysteryBoxOpen())
				{
					screen = EScreenID.MysteryBox;
				}            
			}

            UIScreenManager.Instance.ChangeScreen(screen, new UITweenHandle(null, null));
        }

		/// <summary>
		/// Called when the scrollView has been released.
		/// </summary>
		private void OnDragFinished()
		{
			// Release starts the pause. UpdateScrolling does nothing while dragging and then waits
			// this long before ramping up.
			m_scrollWaitClock = m_scrollRestartWaitTime;
		}

        /// <summary>
        /// Preload and prepare the next texture.
        /// </summary>
        private IEnumerator co_LoadTexture()
        {
            int nextTex = 1 - m_curTex;
            m_loading[nextTex] = true;

            // Advances before reading and wraps, cycling the shuffled list.
            m_curMap++;
            if (m_curMap >= m_maps.Count)
            {
                m_curMap = 0;
            }

            UnityResource resource = m_maps[m_curMap];

            Texture mapTexture = null;
            if (m_loadedTextures[m_curMap] == null)
            {
                // On a cache miss the resource is prepared through Main's coroutine and then
                // stored for reuse during this visit.
                yield return Main.Instance.StartCoroutine(resource.PrepareAsync());
                mapTexture = resource.AccessObject<Texture>();
                m_loadedTextures[m_curMap] = mapTexture;
            }
            else
            {
                mapTexture = m_loadedTextures[m_curMap];
            }

            m_texture[nextTex].mainTexture = mapTexture;

            m_loading[nextTex] = false;
            m_loaded[nextTex] = m_screenActive;
        }

        private static Color ToColor(float _alpha)
        {
            return new Color(1f, 1f, 1f, _alpha);
        }

        private void SetTextureAlpha(float _current, float _next)
        {
            // Both slots are capped by the global image alpha, so the pair fades with the scroll
            // threshold.
            m_texture[m_curTex].color = ToColor(Mathf.Min(m_imageAlpha, _current));
            m_texture[1 - m_curTex].color = ToColor(Mathf.Min(m_imageAlpha, _next));
        }
    }
}
