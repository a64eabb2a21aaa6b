/*
 * Draws a debug panel of immediate-mode GUI controls that read and write global debug switches,
 * scroll tuning values, quality overrides and simulated request errors. OnMenu is the single
 * drawing entry point and calls each private section in a fixed order inside one vertical box. The
 * sections do not share results with each other. OnOpen must run before the frame-graph and memory
 * toggles appear, because it creates the SystemDebugOutput they drive. OnOpen also subscribes
 * OnForceExceptionChanged, which copies the profile manager's forced-error settings into the
 * selector fields so that the error section starts from the stored state.
 */
using System;
using System.IO;
using Assets.Scripts.Database;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Screens.Popup.AppRatingPopup;
using AcierProtocol;
using SharedBaseLib.Core;
using SharedBaseLib.System;
using SharedBaseLib.System.Extensions;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.UI.ScreenManager;

namespace SolraDor.Debug.UI
{
    public class DebugMenuSystem : DebugMenuItem
    {
        /// <summary>
        /// Created lazily in OnOpen and then reused; while it is null, every toggle that depends on
        /// it is skipped.
        /// </summary>
        private SystemDebugOutput m_DebugOutput;
        /// <summary>
        /// One scroll position shared by both the category list and the code list drawn in
        /// DrawExceptionSelector.
        /// </summary>
        private Vector2 m_exceptionScrollPosition;
        /// <summary>
        /// Index into the code list that has "None" inserted at position 0, so it runs one ahead of
        /// ErrorCodeNames. Value 0 means no error code, which is sent as -1.
        /// </summary>
        private int m_selectedExceptionIndex;
        private bool m_showExceptionSelectionBox;
        private readonly string[] ErrorCodeNames = Enum.GetNames(typeof(ErrorCode));
        private int m_selectedExceptionCatIndex;
        private bool m_showExceptionCatSelectionBox;
        /// <summary>
        /// Holds only text that was empty or parsed as an int when typed. Rejected input leaves the
        /// previous value, so the text field shows that value again on the next frame.
        /// </summary>
        private string m_errorCount = string.Empty;
        private readonly string[] ErrorCategoryNames = Enum.GetNames(typeof(ErrorCategory));
        /// <summary>
        /// Passed as the last argument of ForceException and reloaded from ForceErrorDuringSync
        /// whenever the forced-error settings change.
        /// </summary>
        private bool m_forceDuringSync = false;
        private UnityEngine.Vector2 m_atlasPosition;
        /// <summary>
        /// Entries shown in the quality override list. The chosen string is stored as
        /// LocalStorage.QualityDeviceProfileName exactly as written, including the wildcard and
        /// escaped characters.
        /// </summary>
        private string[] m_deviceIds = {
                                            "iPad2,*",              // iPad2
                                            "iPad3,1_*",            // iPad3
                                            "iPad3,2_*",            // iPad3_CDMA
                                            "iPad3,4_*",            // iPad4
                                            "iPad3,5_*",            // iPad4_CDMA
                                            "iPad3,6_*",            // iPad4_LTE
                                            "iPad4,*",              // iPadAir
                                            "iPad5,*",              // iPadAir2
                                            "iPod5,*",              // iPodTouch5
                                            "iPhone7,*",            // iPhone6 (5s)
                                            "iPad3,3_*",            // not officially supported. its iPad3_Verizon.
                                            "iPhone4,*",            // iPhone4
                                            "iPhone5,*",            // iPhone5
                                            "iPhone6,*",            // iPhone5S
                                            "iPhone8,*",              // iPhone6 plus
											"Intel\\(R\\) Core*",	// Intel graphic chipset
                                            "Auto_Quality_1", // Quality Level none
                                            "Auto_Quality_2", // Quality Level very low
                                            "Auto_Quality_3", // Quality Level low
                                            "Auto_Quality_4", // Quality Level mid
                                            "Auto_Quality_5", // Quality Level high
                                            "samsung SM-N910G", //galaxy note4
                                            "samsung GT-N8010" //galaxy note 10.1 16GB
                                            };
        /// <summary>
        /// Not loaded from the stored profile name, so it starts at entry 0 every time this object
        /// is created.
        /// </summary>
        private int m_selectedDeviceIndex = 0;
        private bool m_showDeviceSelectionBox = false;
        private Vector2 m_selectedDeviceScrollPosition;

        public DebugMenuSystem()
            : base()
        {
        }

        public override string GetName()
        {
            return "System";
        }

        public override void OnApply()
        {
        }

        /// <summary>
        /// The draw order of the sections sets their on-screen order; GUILayout needs the same
        /// Begin/End pairing on every call within a frame.
        /// </summary>
        public override void OnMenu()
        {
            GUILayout.BeginVertical(GUI.skin.box);

            OnMenuToggleShowFrameTimeGraphAnnotations();
            OnMenuToggleShowFrameTimeGraph();
            OnMenuToggleGCStats();
            OnMenuToggleFreeMemoryPages();
            OnMenuToggleFreeMemoryBytes();
            OnMenuToggleUsedMemoryBytes();
            OnMenuToggleCPUStats();
            OnMenuToggleUIAlignment();
            OnMenuHideFleeButton();
            OnMenuForceShowSkillWheel();
            OnMenuToggleShowShopOptions();
            OnMenuToggleUseTVOpenURL();
            OnMenuForceLodForMap();
            OnMenuForceException();
            OnNetworkInfo();
            OnScrollview();
            OnAtlasInfo();
            OnLabelInfo();
            OnShowCameraDebugInfo();
            OnQualitySettings();
            GUILayout.EndVertical();

            GUILayout.Space(20);

            GUILayout.BeginHorizontal(GUI.skin.box);
            // The dump button appears only while the tracker is enabled; the short-circuit stops
            // the button from being created otherwise.
            if (BBCollectionsTracker.Enabled
                && GUILayout.Button("Dump Collection tracking data"))
            {
                try
                {
                    DateTime t = DateTime.Now;
                    // The file name is built from the year followed by month, day, hour, minute
                    // and second, each padded to two digits, so dumps sort by time and each second
                    // gets its own name.
                    string traceLogName = Main.LoadSavedDataPath() + "/CollectionTracker_" + String.Format("{0:}{1:00}{2:00}_{3:00}{4:00}{5:00}", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second) + ".log";
                    // Any exception while creating or writing the file is swallowed, so the rest
                    // of the menu still draws this frame.
                    using (StreamWriter sw = File.CreateText(traceLogName)) { BBCollectionsTracker.Dump(sw, Assets.Scripts.Engine.Helpers.GetBuildType()); }
                }
                catch (Exception)
                {
                }
            }

            if (GUILayout.Button("Clear LocalStorage"))
            {
                LocalStorage.Instance.Clear();
            }

            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal(GUI.skin.box);

            // The app rating controls are disabled while a modal screen is open; GUI.enabled is
            // set back to true at the end of OnMenu so later GUI is not left disabled.
            GUI.enabled = UIScreenManager.Instance.CurrentModalScreen == null;
            if (GUILayout.Button("App Rating: Simulate mission"))
            {
                AppRatingPopup.LastMissionWasSuccess = true;
                AppRatingPopup.Show();
            }
            object missionCounter = LocalStorage.Instance.GPGetValue(LocalStorage.GPKeyAppRatingMissions);
            // Only a stored long is shown as a number; a missing value or any other type reads as
            // "not set".
            string missionCounterString = missionCounter is long ? ((long)missionCounter).ToString() : "not set";
            GUILayout.Label("MissionCounter: " + missionCounterString);

            GUILayout.EndHorizontal();
            GUI.enabled = true;
        }

        /// <summary>
        /// Each row edits a static UIScrollView field in place, one step per click, with no
        /// clamping, so values can go negative.
        /// </summary>
        private void OnScrollview()
        {
            var guiStyle = GUI.skin.GetStyle("Label");

            GUILayout.BeginHorizontal();
            GUILayout.Label("Scrollview Momentum", guiStyle, GUILayout.Width(300));
            GUILayout.Space(10);
            if (GUILayout.Button("-1", GUILayout.Width(80)))
            {
                UIScrollView.s_momentumOffset--;
            }
            // The displayed momentum is the global mapper value plus the local offset; only the
            // offset changes, so with a global value of 10 and two "+1" clicks the label reads 12.
            GUILayout.Label((UIDataMapper.GlobalScrollViewMomentum + UIScrollView.s_momentumOffset) + "", guiStyle, GUILayout.Width(100));
            if (GUILayout.Button("+1", GUILayout.Width(80)))
            {
                UIScrollView.s_momentumOffset++;
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Damp Strength", guiStyle, GUILayout.Width(300));
            GUILayout.Space(10);
            if (GUILayout.Button("-1", GUILayout.Width(80)))
            {
                UIScrollView.s_dampstrength--;
            }
            GUILayout.Label(UIScrollView.s_dampstrength + "", guiStyle, GUILayout.Width(100));
            if (GUILayout.Button("+1", GUILayout.Width(80)))
            {
                UIScrollView.s_dampstrength++;
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.Label("Drag end delay", guiStyle, GUILayout.Width(300));
            GUILayout.Space(10);
            if (GUILayout.Button("-0.01f", GUILayout.Width(80)))
            {
                UIScrollView.s_delayPressedWhenDraging -= 0.01f;
            }
            GUILayout.Label(UIScrollView.s_delayPressedWhenDraging + "", guiStyle, GUILayout.Width(100));
            if (GUILayout.Button("+0.01f", GUILayout.Width(80)))
            {
                UIScrollView.s_delayPressedWhenDraging += 0.01f;
            }
            GUILayout.EndHorizontal();
        }

        private void OnShowCameraDebugInfo()
        {
            GUILayout.Space(10);
            GUILayout.BeginVertical("box", GUILayout.MinHeight(100));

            GUILayout.Label("UI Camera Debug:");
            // The property is copied into a local because a property cannot be passed by ref;
            // whatever Toggle leaves in the local is written back every frame.
            bool newValue = NGUIDebug.debugRaycast;
            this.Toggle(ref newValue, "Active");
            NGUIDebug.debugRaycast = newValue;

            GUILayout.EndVertical();
        }

        private void OnLabelInfo()
        {
            GUILayout.Space(10);
            GUILayout.BeginVertical("box", GUILayout.MinHeight(100));

            GUILayout.Label("Translation:");
            bool newValue = LocalizationManager.Instance.ShowStringId;
            this.Toggle(ref newValue, "Show string id");
            LocalizationManager.Instance.ShowStringId = newValue;

            GUILayout.Label("Label Info:");
            newValue = UILabel.ShowLabelInfo;
            this.Toggle(ref newValue, "Show Label Info");
            UILabel.ShowLabelInfo = newValue;

            GUILayout.EndVertical();
        }

        private void OnAtlasInfo()
        {
            GUILayout.Space(10);
            GUILayout.BeginVertical("box", GUILayout.MinHeight(200));
            GUILayout.Label("Loaded Atlases:");

            // Only atlases with a non-null replacement add a label, so loaded atlases without one
            // are not listed.
            var array = UIAtlasHelper.GetLoadedAtlases();

            m_atlasPosition = GUILayout.BeginScrollView(m_atlasPosition);
            
            foreach (var atlas in array)
            {
                if (atlas.replacement != null) GUILayout.Label(UIAtlasHelper.GetDisplayName(atlas.replacement));
            }

            GUILayout.EndScrollView();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Writes the override only on frames where a control inside this block changed. Leaving
        /// the override on does not rewrite the stored name.
        /// </summary>
        private void OnQualitySettings()
        {
            // GUI.changed is cleared so that edits made earlier in the frame do not trigger a
            // write. The saved value is restored afterwards, so the outer code sees the same flag
            // it had before.
            var oldchanged = GUI.changed;
            GUI.changed = false;

            var old = LocalStorage.Instance.QualityDeviceProfileName;
            // The toggle shows as on whenever a non-empty profile name is stored, so the on/off
            // state survives reopening the menu.
            bool active = GUILayout.Toggle(!string.IsNullOrEmpty(old), "Activate Override Quality".ToString());

            if(active)
            {
                GUILayout.BeginVertical("Box", GUILayout.MinWidth(300));
                m_selectedDeviceScrollPosition = GUILayout.BeginScrollView(m_selectedDeviceScrollPosition, GUILayout.MinHeight(200));
                m_selectedDeviceIndex = GUILayout.SelectionGrid(m_selectedDeviceIndex, m_deviceIds, 1, "toggle");
                GUILayout.EndScrollView();
                GUILayout.EndVertical();
            }

            if(GUI.changed)
            {
                // Turning the toggle off stores an empty string. Turning it on, or picking an
                // entry, stores the entry at m_selectedDeviceIndex, which is entry 0 until another
                // one is picked.
                LocalStorage.Instance.QualityDeviceProfileName = active ? m_deviceIds[m_selectedDeviceIndex] : String.Empty;
            }

            GUI.changed = oldchanged;
        }

        /// <summary>
        /// The null check makes setup run once. Later opens neither create a second output object
        /// nor subscribe the handler again.
        /// </summary>
        public override void OnOpen()
        {
            if (m_DebugOutput == null)
            {
                var go = new GameObject("SystemDebugOutput");
                m_DebugOutput = go.AddComponent<SystemDebugOutput>();
                EventDelegate.Add(StateManager.Instance.ProfileManager.onForceExceptionChange, OnForceExceptionChanged);
                // Called once right after subscribing, so the selectors reflect settings that were
                // forced before the menu first opened.
                this.OnForceExceptionChanged();
            }
        }

        public void OnDestroy()
        {
            // Removes the handler added in OnOpen so the profile manager's event no longer refers
            // to this menu.
            EventDelegate.Remove(StateManager.Instance.ProfileManager.onForceExceptionChange, OnForceExceptionChanged);
        }

        /// <summary>
        /// The frame-graph and GC toggles appear on any platform once the output object exists.
        /// </summary>
        private void OnMenuToggleShowFrameTimeGraph()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool newValue = m_DebugOutput.ShowFrameTimeGraph;
                this.Toggle(ref newValue, "Show Frame Time Graph");
                m_DebugOutput.ShowFrameTimeGraph = newValue;
            }
        }

        private void OnMenuToggleShowFrameTimeGraphAnnotations()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool newValue = m_DebugOutput.ShowFrameTimeGraphAnnotations;
                this.Toggle(ref newValue, "Show Frame Time Graph Annotations");
                m_DebugOutput.ShowFrameTimeGraphAnnotations = newValue;
            }
        }

        private void OnMenuToggleGCStats()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool newValue = m_DebugOutput.ShowGCStats;
                this.Toggle(ref newValue, "Show GC stats");
                m_DebugOutput.ShowGCStats = newValue;
            }
        }

        private void OnMenuToggleFreeMemoryPages()
        {
            GUI.enabled = true;
            // The memory and CPU toggles are drawn only when the app runs as an iPhone player; on
            // other platforms these sections draw nothing.
            if (m_DebugOutput != null && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                bool newValue = m_DebugOutput.ShowFreeMemoryPages;
                this.Toggle(ref newValue, "Show Free Memory Pages");
                m_DebugOutput.ShowFreeMemoryPages = newValue;
            }
        }

        private void OnMenuToggleFreeMemoryBytes()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                bool newValue = m_DebugOutput.ShowFreeMemoryBytes;
                this.Toggle(ref newValue, "Show Free Memory Bytes");
                m_DebugOutput.ShowFreeMemoryBytes = newValue;
            }
        }

        private void OnMenuToggleUsedMemoryBytes()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                bool newValue = m_DebugOutput.ShowUsedMemoryBytes;
                this.Toggle(ref newValue, "Show Used Memory Bytes");
                m_DebugOutput.ShowUsedMemoryBytes = newValue;
            }
        }

        private void OnMenuToggleCPUStats()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                bool newValue = m_DebugOutput.ShowCPUStats;
                this.Toggle(ref newValue, "Show CPU stats");
                m_DebugOutput.ShowCPUStats = newValue;
            }
        }

        private void OnMenuToggleUIAlignment()
        {
            GUI.enabled = true;
        }

        private void OnMenuHideFleeButton()
        {
            GUI.enabled = true;
            // Writes straight to the static UiMain option, so the setting applies wherever that
            // option is read.
            bool newValue = UiMain.UIHideFleeOption;
            this.Toggle(ref newValue, "Hide Fleebutton in combat");
            UiMain.UIHideFleeOption = newValue;
        }

        private void OnMenuForceShowSkillWheel()
        {
            GUI.enabled = true;
            bool newValue = UiMain.UIForceShowSkillWheelInAnimus;
            this.Toggle(ref newValue, "Force show skillwheel in animus");
            UiMain.UIForceShowSkillWheelInAnimus = newValue;
        }

        private void OnMenuToggleShowShopOptions()
        {
            GUI.enabled = true;
        }

        private void OnMenuToggleUseTVOpenURL()
        {
            GUI.enabled = true;
        }

        /// <summary>
        /// Affects only LODGroup components under objects named EnvScenario and EnvStatic that
        /// GameObject.Find can locate; a root that is not found is skipped.
        /// </summary>
        private void OnMenuForceLodForMap()
        {
            GUILayout.BeginHorizontal("box");
            GUILayout.Label("Force LOD");
            // -2 is a local marker for "no button pressed this frame". It is never passed on; -1
            // is passed to ForceLOD to stop forcing, and 0 or 1 force that level.
            int lodLevel = -2;

            if (GUILayout.Button("Disable"))
            {
                lodLevel = -1;
            }

            if (GUILayout.Button("Lod 0"))
            {
                lodLevel = 0;
            }

            if (GUILayout.Button("Lod 1"))
            {
                lodLevel = 1;
            }

            if (lodLevel != -2)
            {
                // The search runs only on the frame a button is clicked, because a scene-wide Find
                // and a child search every frame would be costly.
                GameObject[] roots = { GameObject.Find("EnvScenario"), GameObject.Find("EnvStatic") };
                foreach (var root in roots)
                {
                    if (root != null)
                    {
                        var LODs = root.GetComponentsInChildren<LODGroup>();
                        foreach (var lodObject in LODs)
                        {
                            lodObject.ForceLOD(lodLevel);
                        }
                    }
                }
            }

            GUILayout.EndHorizontal();
        }

        private void OnNetworkInfo()
        {
            GUI.enabled = true;
            GUILayout.BeginVertical(("Box"));
            GUILayout.Label("Network Information");
            GUILayout.BeginHorizontal();
            GUILayout.Label("Session Token:");
            // Both tokens are read again from the profile manager on each frame, so the labels
            // follow any change without refreshing.
            GUILayout.Label(StateManager.Instance.ProfileManager.SessionToken);
            if (GUILayout.Button("Copy", GUILayout.MaxWidth(150)))
            {
                ToClipBoard(StateManager.Instance.ProfileManager.SessionToken);
            }
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Request Token:");
            GUILayout.Label(StateManager.Instance.ProfileManager.RequestToken);
            if (GUILayout.Button("Copy", GUILayout.MaxWidth(150)))
            {
                ToClipBoard(StateManager.Instance.ProfileManager.RequestToken);
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Lets the user pick an error category, an error code and a count, then hands them to
        /// ProfileManager.ForceException with the sync flag.
        /// </summary>
        private void OnMenuForceException()
        {
            GUI.enabled = true;
            GUILayout.BeginVertical("Box");
            GUILayout.Label("Simulate request errors (for the next x requests)");
            GUILayout.BeginHorizontal();
            // A toggle drawn in button style acts as an expander. The arrow text shows whether the
            // category list below is open.
            this.m_showExceptionCatSelectionBox = GUILayout.Toggle(this.m_showExceptionCatSelectionBox, (this.m_showExceptionCatSelectionBox ? "^" : ">") + " Error Category (" + this.ErrorCategoryNames[this.m_selectedExceptionCatIndex] + ")", "button", GUILayout.Width(300f));

            // The code list is rebuilt each frame with "None" first, so m_selectedExceptionIndex
            // lines up with what DrawExceptionSelector shows.
            var errorCodeList = this.ErrorCodeNames.ToList();
            errorCodeList.Insert(0, "None");
            this.m_showExceptionSelectionBox = GUILayout.Toggle(this.m_showExceptionSelectionBox, (this.m_showExceptionSelectionBox ? "^" : ">") + " Error Code (" + errorCodeList[this.m_selectedExceptionIndex] + ")", "button", GUILayout.Width(300f));
            GUILayout.Label("count");
            var count = GUILayout.TextField(this.m_errorCount);
            // An empty field is accepted so the user can clear it. Non-empty text is kept only if
            // it parses as an int, so typing "12a" leaves the previous count.
            if (count.Length == 0)
            {
                this.m_errorCount = string.Empty;
            }
            else
            {
                int result;
                if (int.TryParse(count, out result))
                {
                    this.m_errorCount = count;
                }
            }
            this.m_forceDuringSync = GUILayout.Toggle(this.m_forceDuringSync, "force during sync.");
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (m_showExceptionCatSelectionBox)
            {
                this.DrawExceptionSelector(false);
            }
            if (m_showExceptionSelectionBox)
            {
                if (!m_showExceptionCatSelectionBox)
                {
                    // When only the code list is open, a 300-pixel gap takes the place of the
                    // category list so the code list lines up under its own 300-wide header
                    // button.
                    GUILayout.Space(300);
                }
                this.DrawExceptionSelector(true);
            }
            
            GUILayout.EndHorizontal();

            var old = GUI.enabled;

            // The Set button is disabled while the count is empty. The earlier enabled state is
            // restored right after it so later controls are not affected.
            GUI.enabled = this.m_errorCount.Length > 0;

            if (GUILayout.Button("Set"))
            {
                // Index 0 ("None") becomes -1. Any other index is shifted back by one before the
                // name lookup, so index 3 parses ErrorCodeNames[2] into its enum value.
                var errorCode = this.m_selectedExceptionIndex == 0 ? -1 : (int)System.Enum.Parse(typeof(ErrorCode), this.ErrorCodeNames[this.m_selectedExceptionIndex-1]);
                var errorCategory = (int)System.Enum.Parse(typeof(ErrorCategory), this.ErrorCategoryNames[this.m_selectedExceptionCatIndex]);
                int result;
                if (int.TryParse(this.m_errorCount, out result))
                {
                    StateManager.Instance.ProfileManager.ForceException(errorCategory, errorCode, result, this.m_forceDuringSync);
                    // Reloads the selector fields from the profile manager, so the menu shows the
                    // stored settings rather than the raw input.
                    OnForceExceptionChanged();
                }
            }

            GUI.enabled = old;

            GUILayout.EndVertical();
        }

        /// <summary>
        /// With drawCodes true it lists the error codes (with "None" first), otherwise the
        /// categories. Picking a different entry closes that list by clearing its expander flag.
        /// </summary>
        private void DrawExceptionSelector(bool drawCodes)
        {
            GUILayout.BeginVertical("Box", GUILayout.MinWidth(300));
            this.m_exceptionScrollPosition = GUILayout.BeginScrollView(this.m_exceptionScrollPosition, GUILayout.MinHeight(200));
            if (drawCodes)
            {
                var errorCodeList = this.ErrorCodeNames.ToList();
                errorCodeList.Insert(0, "None");
                var errorCodeNames = errorCodeList.ToArray();
                var old = this.m_selectedExceptionIndex;
                this.m_selectedExceptionIndex = GUILayout.SelectionGrid(this.m_selectedExceptionIndex, errorCodeNames, 1, "toggle");
                // Only a real change of selection closes the list; clicking the entry that is
                // already selected keeps it open.
                if (old != this.m_selectedExceptionIndex)
                {
                    this.m_showExceptionSelectionBox = false;
                }
            }
            else
            {
                var old = this.m_selectedExceptionCatIndex;
                this.m_selectedExceptionCatIndex = GUILayout.SelectionGrid(this.m_selectedExceptionCatIndex, this.ErrorCategoryNames, 1, "toggle");
                if (old != this.m_selectedExceptionCatIndex)
                {
                    this.m_showExceptionCatSelectionBox = false;
                }
            }
            GUILayout.EndScrollView();
            GUILayout.EndVertical();
        }

        private void ToClipBoard(string _copy)
        {
        }

        /// <summary>
        /// Maps the stored error code back to a list index. A negative code selects "None". A value
        /// with no name in ErrorCode turns into its number as a string, which IndexOf does not
        /// find, so -1 plus 1 also selects "None".
        /// </summary>
        private void OnForceExceptionChanged()
        {
            var forceErrorCode = StateManager.Instance.ProfileManager.ForceErrorCode;
            this.m_selectedExceptionIndex = forceErrorCode < 0 ? 0 : Array.IndexOf(this.ErrorCodeNames, ((ErrorCode)forceErrorCode).ToString()) + 1;
            // The stored count is always turned into text, so after a sync the count field is
            // never empty and the Set button stays enabled.
            this.m_errorCount = StateManager.Instance.ProfileManager.ForceErrorCount.ToString();
            this.m_forceDuringSync = StateManager.Instance.ProfileManager.ForceErrorDuringSync;
        }
    }
}
