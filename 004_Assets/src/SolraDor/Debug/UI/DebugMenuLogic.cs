/*
 * Draws an immediate-mode debug panel named "Logic" that shows live game state and lets you edit
 * it. It covers display toggles on a debug output component that is created on first open, the
 * timer's time scale and a global logic time scale, profiling detail, crowd tuning and spawning,
 * and a stat table for the player entity. OnMenu runs once per GUI pass and lays out its sections
 * in a fixed order. Each section reads current values and writes any edits straight back to the
 * static or singleton object it read from. Between passes the panel keeps only its own fields: the
 * debug output reference, the spawn count, the stats toggle and the scroll position. OnOpen must
 * run before the display toggles can appear, because each toggle is skipped while the debug output
 * component is null.
 */
using System;
using Assets.Scripts.Crowd;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Utils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SolraDor.Debug.UI
{
    public class DebugMenuLogic : DebugMenuItem
    {
        /// <summary>
        /// Created once by OnOpen and kept for the life of this menu; every display toggle writes
        /// its flag into this component and is hidden while it is null.
        /// </summary>
        private LogicDebugOutput m_DebugOutput;

        public DebugMenuLogic()
        {
        }

        public override string GetName()
        {
            return "Logic";
        }

        /// <summary>
        /// Number of entities the Spawn button adds; kept across GUI passes so the slider position
        /// persists, starting at 25 and held to 0–100 by the slider.
        /// </summary>
        private int CrowdSpawnCount = 25;

        public override void OnMenu()
        {
            // The toggles share one horizontal row; the time, profiling, crowd and stats sections
            // follow beneath it, and crowd comes before stats because crowd may disable the GUI
            // and only re-enables it as it exits.
            GUILayout.BeginVertical();
            {
                GUILayout.BeginHorizontal();

                    OnMenuToggleShowActiveStateMachines();
                    OnMenuToggleShowActiveBuffs();
                    OnMenuToggleShowTutorialStatus();
                    OnMenuToggleShowMisc();
                    OnMenuToggleShowSkillWheelStatus();
                    OnMenuTogglePrototyping();
                    OnMenuToggleShowBehavior();
                GUILayout.EndHorizontal();
                OnMenuTimeMultiplier();
                OnMenuOptimization();
                OnMenuCrowd();
                OnMenuStats();
            }
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Draws a label, a two-decimal text field and a slider for a float; _out ends as the
        /// slider's value, so dragging the slider is what changes the number.
        /// </summary>
        private void Slider( string _title, float _in, out float _out, float _min, float _max )
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label( _title, GUILayout.Width( 200.0f ) );
            float.TryParse( GUILayout.TextField( _in.ToString( "F2" ), 10, GUILayout.Width( 50.0f ) ), out _out );
            _out = GUILayout.HorizontalSlider( _in, _min, _max );
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Integer variant: the slider works in floats and its value is rounded with
        /// Mathf.RoundToInt, so dragging to 24.6 yields 25.
        /// </summary>
        private void Slider( string _title, int _in, out int _out, int _min, int _max )
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label( _title, GUILayout.Width( 200.0f ) );
            int.TryParse( GUILayout.TextField( _in.ToString(), 10, GUILayout.Width( 50.0f ) ), out _out );
            _out = Mathf.RoundToInt( GUILayout.HorizontalSlider( (float)_in, (float)_min, (float)_max ) );
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Read-only row with a 200-pixel title and a 50-pixel value, matching the Slider widths so
        /// rows line up.
        /// </summary>
        private void Field(string _title, int _value)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(_title, GUILayout.Width(200.0f));
            GUILayout.Label(_value.ToString(), GUILayout.Width(50.0f));
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Float values are shown with two decimals, so 3.14159 displays as "3.14".
        /// </summary>
        private void Field(string _title, float _value)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(_title, GUILayout.Width(200.0f));
            GUILayout.Label(_value.ToString("F2"), GUILayout.Width(50.0f));
            GUILayout.EndHorizontal();
        }

        private void OnMenuCrowd()
        {
            GUILayout.BeginVertical("box", GUILayout.MaxWidth(600));
            {
                GUILayout.Label( "Crowd" );

                // With no crowd nodes, every control below is drawn disabled through GUI.enabled
                // until the reset at the end of this method.
                bool crowdGraphExists = CrowdGraph.Instance.CrowdNodes.Count > 0;
                if ( !crowdGraphExists )
                {
                    GUILayout.Label( "Can't spawn crowd: no CrowdGraph in level" );
                    GUI.enabled = false;
                }

                float newQuality;
                // CrowdQuality is static on Crowd, unlike the values read through Crowd.Instance;
                // the slider keeps it within 0–1.
                Slider("Quality", Crowd.CrowdQuality, out newQuality, 0.0f, 1.0f);
                Crowd.CrowdQuality = newQuality;

                // The desired spawn count is only displayed here, not editable.
                Field("Crowd to spawn", Crowd.Instance.DesiredSpawnCount);

                Field("Update period", CrowdSettings.UpdatePeriod);

                Toggle(ref CrowdAvoidance.EnableCrowdAvoidance, "Enable RVO");

                // Passing the settings fields as out arguments writes the slider result straight
                // into them on every pass; both speeds share the 0–7 range.
                Slider("Min speed", CrowdSettings.MinSpeed, out CrowdSettings.MinSpeed, 0.0f, 7.0f);
                Slider("Max speed", CrowdSettings.MaxSpeed, out CrowdSettings.MaxSpeed, 0.0f, 7.0f);

                    Slider("Crowd density", Crowd.Instance.CrowdDensity, out Crowd.Instance.CrowdDensity, 0, 2000);

                Field("Crowd entities", Crowd.Instance.CrowdBehaviors.Count );

                // Casting to float sends these through the two-decimal Field overload.
                Field("Perceived", (float)Crowd.Instance.CurrentCrowd);
                Field("Desired", (float)Crowd.Instance.DesiredCrowd);
                Field("Missing", (float)Crowd.Instance.MissingCrowd);

                Slider("Add entities:", CrowdSpawnCount, out CrowdSpawnCount, 0, 100);
                if (GUILayout.Button("Spawn"))
                {
                    // The button returns true in the pass where it is clicked, so the spawn
                    // happens once per click with the current slider count.
                    Crowd.Instance.SpawnCrowd(CrowdSpawnCount);
                }

                if (GUILayout.Button("Clear"))
                {
                    Crowd.Instance.ClearCrowd();
                }

                if (GUILayout.Button("Rebuid index"))
                {
                    // The node index is rebuilt before the station index.
                    Crowd.Instance.RebuildNodeIndex();
                    Crowd.Instance.RebuildStationIndex();
                }
            }
            GUILayout.EndVertical();

            // Restores the GUI so sections drawn after this one stay interactive even when the
            // crowd controls were disabled.
            GUI.enabled = true;
        }

        /// <summary>
        /// Immediate-mode scroll views keep no state of their own, so the position is stored here
        /// and fed back each pass.
        /// </summary>
        private Vector2 m_statsScrollPosition = Vector2.zero;

        private void OnMenuStats()
        {
            GameEntity selectedEntity = GetSelectedGameEntity();

            IEntityStatsCarrier selectedStatsCarrier = selectedEntity;
            // With no entity or no stats object, the whole section is hidden, its toggle included.
            if (selectedStatsCarrier == null || selectedStatsCarrier.EntityStats == null)
            {
                return;
            }

            IEntityStats selectedStats = selectedStatsCarrier.EntityStats;

            GUILayout.BeginVertical("box");
            {
                m_selectedShowStats = GUILayout.Toggle(m_selectedShowStats, "Show stats for " + selectedEntity.Name);
                if (m_selectedShowStats)
                {
                    GUIStyle skin1 = new GUIStyle(GUI.skin.label);
                    GUIStyle skin2 = new GUIStyle(GUI.skin.label);
                    skin1.normal.textColor = new Color(0f, 0.5f, 1f);
                    skin2.normal.textColor = new Color(0.5f, 0.8f, 1f);

                    int visibleStatsCount = 0;
                    m_statsScrollPosition = GUILayout.BeginScrollView(m_statsScrollPosition);
                    // Enum.GetValues walks every EStatType; the Invalid and Count members are
                    // skipped, and so is any stat the entity lacks.
                    foreach (EStatType eStatType in Enum.GetValues(typeof(EStatType)))
                    {
                        if (eStatType == EStatType.Invalid || eStatType == EStatType.Count)
                            continue;

                        if (!selectedStats.HasStat(eStatType))
                            continue;

                        // Stripes follow the count of rows actually shown, not the enum position;
                        // if only the first and third enum stats exist, they get skin1 and skin2,
                        // so adjacent rows never share a colour.
                        GUIStyle skin = ((visibleStatsCount % 2) == 0) ? skin1 : skin2;

                        IReadonlyStatValueBase stat = selectedStats.GetReadonlyStatValueBase(eStatType);

                        GUILayout.BeginHorizontal();
                        GUILayout.Label(eStatType.ToString(), skin, GUILayout.Width(300));
                        GUILayout.Label(stat.Category.ToString(), skin, GUILayout.Width(70));
                        GUILayout.Label(stat.ValueType.Name, skin, GUILayout.Width(90));
                        GUILayout.Label(stat.ToString(), skin);
                        GUILayout.EndHorizontal();
                        // Negative spacing pulls the next row up by 10 pixels to keep the table
                        // compact.
                        GUILayout.Space(-10);

                        visibleStatsCount += 1;
                    }
                    GUILayout.EndScrollView();
                }
            }
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Creates the debug output component on a new scene object the first time; later opens
        /// reuse it, so only one such object is created per menu.
        /// </summary>
        public override void OnOpen()
        {
            // Initialize debug output
            if (m_DebugOutput == null)
            {
                GameObject obj = new GameObject("LogicDebugOutput");
                m_DebugOutput = obj.AddComponent<LogicDebugOutput>();
            }
        }

        public override void OnApply()
        {
        }

        private void OnMenuOptimization()
        {
            GUILayout.BeginVertical("box");
            {
                GUILayout.Label( "Profiling & optimization" );

                // The toggle writes Main.ProfilingDetailed directly on each pass.
                Main.ProfilingDetailed = GUILayout.Toggle( Main.ProfilingDetailed, "Detailed Profiling (important overhead on framerate)" );

            }
            GUILayout.EndVertical();

        }

        /// <summary>
        /// The slider edits the Timer singleton's timeScale within 0.1–3, while the preset buttons
        /// set LogicMain.GlobalTimeScale, a separate value that the label does not show.
        /// </summary>
        private void OnMenuTimeMultiplier()
        {
            GUILayout.BeginVertical("box");
                GUILayout.Label("Time scale: " + Singleton<Timer>.Instance.timeScale.ToString("F2"));
                Singleton<Timer>.Instance.timeScale = GUILayout.HorizontalSlider(Singleton<Timer>.Instance.timeScale, 0.1f, 3.0f);

                GUILayout.BeginHorizontal();
                if (GUILayout.Button("x0.1", GUILayout.MinHeight(40)))
                {
                    LogicMain.GlobalTimeScale = 0.1f;
                }
                if (GUILayout.Button("x0.2", GUILayout.MinHeight(40)))
                {
                    LogicMain.GlobalTimeScale = 0.2f;
                }
                if (GUILayout.Button("x0.5", GUILayout.MinHeight(40)))
                {
                    LogicMain.GlobalTimeScale = 0.5f;
                }
                if (GUILayout.Button("x1.0", GUILayout.MinHeight(40)))
                {
                    LogicMain.GlobalTimeScale = 1.0f;
                }
                if (GUILayout.Button("x2.0", GUILayout.MinHeight(40)))
                {
                    LogicMain.GlobalTimeScale = 2.0f;
                }
                if (GUILayout.Button("x3.0", GUILayout.MinHeight(40)))
                {
                    LogicMain.GlobalTimeScale = 3.0f;
                }
                GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Each toggle method first forces the GUI enabled so it stays usable whatever earlier GUI
        /// code left behind. It then copies the flag into a local, because Toggle takes it by ref,
        /// and writes it back afterwards.
        /// </summary>
        private void OnMenuToggleShowBehavior()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool showBehavior = m_DebugOutput.ShowBehavior;
                Toggle(ref showBehavior, "Show Behavior for Id(slot):");
                m_DebugOutput.ShowBehavior = showBehavior;
                // When no slot text has been set yet, the field shows "4"; whatever is typed is
                // stored as raw text without parsing.
                m_DebugOutput.ShowBehaviorEntitySlot = GUILayout.TextField(m_DebugOutput.ShowBehaviorEntitySlot ?? "4");
            }
        }

        private void OnMenuToggleShowActiveStateMachines()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool a = m_DebugOutput.ShowActiveStateMachines;
                Toggle( ref a, "Show Active State-Machines" );
                m_DebugOutput.ShowActiveStateMachines = a;
            }
        }

        private void OnMenuToggleShowActiveBuffs()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool a = m_DebugOutput.ShowActiveBuffs;
                Toggle( ref a, "Show Active Buffs" );
                m_DebugOutput.ShowActiveBuffs = a;
            }
        }

        private void OnMenuToggleShowTutorialStatus()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool a = m_DebugOutput.ShowTutorialStatus;
                Toggle( ref a, "Show Tutorial Status" );
                m_DebugOutput.ShowTutorialStatus = a;
            }
        }

        private void OnMenuToggleShowMisc()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool a = m_DebugOutput.ShowMisc;
                Toggle( ref a, "Show Misc" );
                m_DebugOutput.ShowMisc = a;
            }
        }
        
        private void OnMenuToggleShowSkillWheelStatus()
        {
            GUI.enabled = true;
            if (m_DebugOutput != null)
            {
                bool a = m_DebugOutput.ShowSkillWheelStatus;
                Toggle( ref a, "Show SkillWheel Status" );
                m_DebugOutput.ShowSkillWheelStatus = a;
            }
        }

        private void OnMenuTogglePrototyping()
        {
            GUI.enabled = true;

            // The stored flag means disabled, so it is negated for display and negated back on
            // write: ticking the box sets Prototype_BuffTimerDisabled to false.
            bool enableBuffTimer = !LogicMain.LogicInterface.Prototype_BuffTimerDisabled;
            Toggle( ref enableBuffTimer, "Enable Buff Timers" );
            LogicMain.LogicInterface.Prototype_BuffTimerDisabled = !enableBuffTimer;
        }

        /// <summary>
        /// Keeps the stats visibility toggle across passes; it starts off.
        /// </summary>
        private bool m_selectedShowStats;
        private bool m_selectedDebugSkills;
        private int m_debugRulesSelected = -1;

        [System.Diagnostics.Conditional("UNITY_DEBUG")]
        private void OnMenuRuleTriggers()
        {
            if (m_DebugOutput == null)
                return;

            GUI.enabled = true;

            GameEntity entity = GetSelectedGameEntity();
            AssassinCharacter character = entity as AssassinCharacter;
            if (character == null)
                return;


            // rule triggers for skills

            GUILayout.BeginVertical("box");
            {
                m_selectedDebugSkills = GUILayout.Toggle(m_selectedDebugSkills, "Debug skills");
                if (m_selectedDebugSkills)
                {
                    GUILayout.BeginHorizontal();
                    {
                        int slotCount = character.Skills.SkillSlots.Length;
                        for (int i = 0; i < slotCount; ++i)
                        {
                            Enum<SkillTypes> slot = character.Skills.SkillSlots[i];
                            if (GUILayout.Button(slot.Name))
                            {
                                m_DebugOutput.SkillToDebug = slot;
                                m_debugRulesSelected = i;
                            }
                        }

                        if (m_debugRulesSelected < 0 || m_debugRulesSelected >= slotCount)
                        {
                            m_debugRulesSelected = -1;
                            m_DebugOutput.SkillToDebug = Enum<SkillTypes>.Invalid;
                        }
                    }
                    GUILayout.EndHorizontal();
                }
            }
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Always returns the player entity, so the stats section reads the player; a null player
        /// is handled by OnMenuStats hiding its section.
        /// </summary>
        private GameEntity GetSelectedGameEntity()
        {
            GameEntity entity = null;

            if (entity == null)
                entity = LogicMain.PlayerEntity;

            return entity;
        }
    }
}
