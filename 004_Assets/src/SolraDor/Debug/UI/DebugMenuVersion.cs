/*
 * Shows a read-only debug page with build, device, quality, language, translation, UI layout, icon
 * display, static batching and player profile details. Initialize stores the build definition and
 * reads the preferred language once. OnMenu then redraws every section with immediate-mode
 * GUILayout calls on each GUI pass, so most values are queried live; only the language pair and
 * the icon camera are cached. FindStaticFlag walks two fixed scene roots recursively to report
 * whether any renderer under them is part of a static batch.
 */
namespace SolraDor.Debug.UI
{
    using SolraDor.Utils;
    using AcierProtocol;
    using Assets.Scripts;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.Native;
    using Assets.Scripts.UI.SocialScreen;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Utils;
    using SharedBaseLib.Core;
    using SolraDor.Utils;
    using UnityEngine;

    public class DebugMenuVersion : DebugMenuItem
    {
        #region Private varianbles
        /// <summary>
        /// Null until Initialize runs; OnMenu skips the build section while it is null.
        /// </summary>
        private BuildDefinition m_buildDefinition;
        private ELanguages m_language;
        private string m_languageString;
        private GameObject m_uiIconcamera;

        #endregion

        #region Properties
        /// <summary>
        /// Looks the camera up by tag on first use and caches it. A destroyed Unity object compares
        /// equal to null, so the lookup runs again after the camera is destroyed, and the result is
        /// null when no object has the tag.
        /// </summary>
        private GameObject UIIconcamera
        {
            get
            {
                if(m_uiIconcamera == null)
                {
                    m_uiIconcamera = GameObject.FindGameObjectWithTag("UiIconCamera");
                }

                return m_uiIconcamera;
            }
        }

        #endregion

        public override string GetName()
        {
            return "Version";
        }

        public void Initialize(BuildDefinition _buildDefinition)
        {
            m_buildDefinition = _buildDefinition;

            // The language is read only while the cached string is empty, so later Initialize
            // calls keep the first reading; an empty result from the native call leads to another
            // read on the next call.
            if (string.IsNullOrEmpty(m_languageString))
            {
                // Two readings are kept side by side, an enum from the static call and a raw
                // string from the instance, and OnMenu prints both so they can be compared.
                m_language = NativeTools.GetPreferredLanguage();
                m_languageString = NativeTools.Instance.GetPreferredLanguage();
            }
        }
        /// <summary>
        /// Each Begin call must be closed by its matching End in the same pass, because GUILayout
        /// rebuilds the layout from the call sequence on every GUI event.
        /// </summary>
        public override void OnMenu()
        {
            GUILayout.BeginHorizontal("Box");
            GUILayout.Label("NOTE: Select avatar & mission from the Mission tab!");
            GUILayout.EndHorizontal();
            if (m_buildDefinition != null)
            {
                GUILayout.BeginVertical();
                GUILayout.Label(m_buildDefinition.ToString(), GUILayout.Width(80), GUILayout.ExpandWidth(true));
                GUILayout.EndVertical();
            }
            GUILayout.BeginVertical();
            // The original identifier is shown only when set. The current identifier always
            // appears, either inside the quality settings summary or, when there are no quality
            // settings, after "Unknown Device".
            if(!string.IsNullOrEmpty(QualitySettingsHelper.OriginalDeviceIdentifier))
            {
                GUILayout.Label("Original Device Id: " + QualitySettingsHelper.OriginalDeviceIdentifier, GUILayout.Width(80), GUILayout.ExpandWidth(true));
            }
            if (Main.Instance.Startup.QualitySettings != null)
            {
                GUILayout.Label(QualitySettingsHelper.ToString(Main.Instance.Startup.QualitySettings, QualitySettingsHelper.GetDeviceIdentifier()), GUILayout.Width(80), GUILayout.ExpandWidth(true));
            }
            else
            {
                GUILayout.Label("Unknown Device: " + QualitySettingsHelper.GetDeviceIdentifier(), GUILayout.Width(80), GUILayout.ExpandWidth(true));
            }
			GUILayout.Label("Graphics Device Version: " + SystemInfo.graphicsDeviceVersion, GUILayout.Width(80), GUILayout.ExpandWidth(true));
			GUILayout.Label("Graphics Multi Threaded: " + SystemInfo.graphicsMultiThreaded, GUILayout.Width(80), GUILayout.ExpandWidth(true));
			GUILayout.EndVertical();
            GUILayout.BeginVertical();
            GUILayout.Label("NativeTools.GetPreferredLanguage() " + m_language, GUILayout.Width(80), GUILayout.ExpandWidth(true));
            GUILayout.Label("NativeTools.Instance.GetPreferredLanguage() " + m_languageString, GUILayout.Width(80), GUILayout.ExpandWidth(true));

            if (Main.Instance.Startup.Translation != null)
            {
                GUILayout.Label(Main.Instance.Startup.Translation.ToString(), GUILayout.Width(80), GUILayout.ExpandWidth(true));
            }
            else
            {
                GUILayout.Label("No TranslationDef selected", GUILayout.Width(80), GUILayout.ExpandWidth(true));
            }
            GUILayout.EndVertical();
            GUILayout.BeginVertical();
            
            string uiInfo = "UI: ";
            uiInfo += "\nResolution: " + Screen.currentResolution.ToString();
            uiInfo += "\nLayout Manager FamilyType: " + Singleton<UiMain>.Instance.LayoutManager.SelectedFamilyType.ToString();
            uiInfo += "\nLayout Manager DPI: " + UIUtil.GetLayoutDPI().ToString();
            uiInfo += "\nLayout Manager Inches: " + UIUtil.GetScreenInches().ToString();
            uiInfo += "\nLayout Scale Factor: " + UIUtil.CalculateScaleFactorFromDpi().ToString();
            GUILayout.Label(uiInfo, GUILayout.Width(80), GUILayout.ExpandWidth(true));
            
            GUILayout.EndVertical();

            if (IconDisplay.ReadOnlyInstances != null)
            {
                GUILayout.BeginVertical();
                uiInfo = "Icon Display: ";
                // Only active instances are listed, but the printed number is the position in the
                // whole list. With instances 0 and 2 active and 1 inactive, the label shows
                // IconDisplay 0 and IconDisplay 2.
                for (int i = 0; i < IconDisplay.ReadOnlyInstances.Count; i++)
                {
                    if (IconDisplay.ReadOnlyInstances[i].gameObject.activeSelf)
                    {
                        uiInfo += "\nIconDisplay " + i + ": " + IconDisplay.ReadOnlyInstances[i].ToString();
                    }
                }
                GUILayout.Label(uiInfo, GUILayout.Width(80), GUILayout.ExpandWidth(true));

                // The camera block sits inside the icon display section, so it appears only when
                // the instance list exists.
                if (UIIconcamera != null)
                {
                    var cameraComponent = UIIconcamera.GetComponent<Camera>();
                    uiInfo = "Icon camera: ";
                    uiInfo += "\nPos: " + UIIconcamera.transform.position;
                    uiInfo += "\nLocalScale: " + UIIconcamera.transform.localScale;
                    uiInfo += "\nOrthographicSize: " + cameraComponent.orthographicSize;
                    uiInfo += "\nAspect: " + cameraComponent.aspect;
                    GUILayout.Label(uiInfo, GUILayout.Width(80), GUILayout.ExpandWidth(true));
                }
                GUILayout.EndVertical();

            }

            // Collects each object under the two static roots that has a batched renderer in its
            // subtree. The set stores each object once, and only whether it is empty is shown. The
            // scan repeats on every GUI pass.
            var arraySlashProblem = new BBHashSet<GameObject>();
            FindStaticFlag(GameObject.Find("EnvStatic/ImportStatic"), arraySlashProblem);
            FindStaticFlag(GameObject.Find("EnvStatic/BakeStatic"), arraySlashProblem);
            var statStatic = arraySlashProblem.Count > 0;
            GUILayout.Label("Has static batched gos: " + statStatic);

            GUILayout.BeginVertical();

            var stateManager = SolraDor.Utils.Singleton<StateManager>.Instance;
            // Profile lines appear only when the state manager, its profile manager and the loaded
            // profile all exist; otherwise the vertical group stays empty.
            if (stateManager != null)
            {
                var profileManager = stateManager.ProfileManager;
                if ((profileManager != null) && (profileManager.Profile != null))
                {
                    string infoProfile = "UserID: " + profileManager.Profile.id;
                    infoProfile += "\nHashID: " + Assets.Scripts.UI.SocialScreen.FriendUtil.ToHumanReadableUserHash(profileManager.Profile.userIdHash);
                    infoProfile += "\nName: " + profileManager.Profile.userName;
                    GUILayout.Label(infoProfile, GUILayout.Width(200), GUILayout.ExpandWidth(true));
                }
            }
            GUILayout.EndVertical();
        }

        public override void OnApply()
        {
        }

        public override void OnOpen()
        {
        }

        /// <summary>
        /// For each direct child, scans every renderer in that child's subtree and adds the child
        /// if any renderer is part of a static batch, then recurses into the child. A deep batched
        /// renderer therefore marks each of its ancestors below the root. A child with several
        /// batched renderers is added repeatedly but stored once. A null root, which
        /// GameObject.Find returns when the path is missing, ends the walk.
        /// </summary>
        private static void FindStaticFlag(GameObject _go, BBHashSet<GameObject> _hashSet)
        {
            if (_go == null)
            {
                return;
            }

            foreach (Transform childTranform in _go.transform)
            {
                if ((childTranform == null) || childTranform.gameObject == null)
                    continue;

                var arrayRenderer = childTranform.GetComponentsInChildren<Renderer>();
                foreach (var renderer in arrayRenderer)
                {
                    if (renderer.isPartOfStaticBatch)
                    {
                        _hashSet.Add(childTranform.gameObject);
                    }
                }

                FindStaticFlag(childTranform.gameObject, _hashSet);
            }
        }
    }
}
