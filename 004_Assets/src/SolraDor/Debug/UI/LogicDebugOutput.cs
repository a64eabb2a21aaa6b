/*
 * Draws on-screen debug text for mission logic. Each frame OnGUI asks a series of renderers to
 * draw, and each one only draws when its Show flag is set. The renderers read live state from the
 * entity manager, the player entity, the UI subsystems and the tutorial manager, format it with a
 * StringBuilder, and draw it through DebugHelper.DrawOutlineLabel. Rule code can also send trigger
 * results for one chosen skill through the static Instance; these collect in a shared buffer that
 * is cleared by DebugTriggersReset and extended by DebugTriggersSubmit.
 */
namespace SolraDor.Debug.UI
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Text;
    using Assets.Scripts.Mission.AI.NpcBehavior;
    using Assets.Scripts.Mission.HUD;
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using Assets.Scripts.Mission.Logic.Stats;
    using Assets.Scripts.Mission.UI;
    using Assets.Scripts.Mission.Utilities;
    using Assets.Scripts.Mission.UI.LogicInterface;
    using Assets.Scripts.Mission.Logic.RuleSystem;
    using Assets.Scripts.UI.ScreenManager;
    using Assets.Scripts.UI.State;
    using Assets.Scripts.UI.Tutorial;
    using Assets.Scripts.UI.Tutorial.Flow;
    using Assets.Scripts.UI.Ingame.Implementation;
    using Assets.Scripts.UI.Ingame.Behaviours;
    using UnityEngine;

    [RequireComponent(typeof(GUIText))]
    public class LogicDebugOutput : MonoBehaviour
    {
        /// <summary>
        /// Placed in front of the category that is currently active in the tutorial category
        /// column, in place of its two-digit number.
        /// </summary>
        private const string TutorialCurrentMark = "=>";
        /// <summary>
        /// Shown in every flowable column whose flowable is missing or lies past the end of the
        /// category's Tutorials list.
        /// </summary>
        private const string TutorialNotLoaded = "not loaded";

        /// <summary>
        /// The most recently constructed component becomes Instance, and the static trigger methods
        /// reach the buffer and SkillToDebug through it.
        /// </summary>
        public LogicDebugOutput()
        {
            Instance = this;
        }

        public bool ShowBehavior { get; set; }

        /// <summary>
        /// Text form of an NPC slot number. OnRenderBehavior parses it as a uint, so it must hold
        /// digits only while ShowBehavior is on.
        /// </summary>
        public string ShowBehaviorEntitySlot { get; set; }

        public bool ShowActiveStateMachines { get; set; }

        public bool ShowActiveBuffs { get; set; }

        public bool ShowTutorialStatus { get; set; }

        public bool ShowSkillWheelStatus { get; set; }

        public bool ShowMisc { get; set; }

        /// <summary>
        /// Selects which skill's rule triggers are recorded. Enum&lt;SkillTypes&gt;.Invalid turns
        /// trigger output off in OnShowRuleTriggers.
        /// </summary>
        public Enum<SkillTypes> SkillToDebug { get; set; }

        public static LogicDebugOutput Instance { get; private set; }

        private void OnGUI()
        {
            // Unity draws GUI with lower depth on top, so -1 keeps these labels above GUI left at
            // the default depth.
            GUI.depth = -1;

            // Call order sets the draw order: where rectangles overlap, a later label is painted
            // over an earlier one. The state-machine and behaviour panels share the top-left
            // half-screen rectangle.
            this.OnRenderActiveStateMachines();
            this.OnRenderActiveBuffs();
            this.OnRenderTutorialStatus();
            this.OnRenderMisc();
            this.OnRenderShowSkillWheelStatus();
            this.OnRenderBehavior();
        }

        private void OnRenderBehavior()
        {
            // An empty slot string skips the panel entirely, which avoids a parse of empty text.
            if (this.ShowBehavior && !string.IsNullOrEmpty(this.ShowBehaviorEntitySlot))
            {
                // uint.Parse throws on non-numeric or negative text, so a slot such as "3" works
                // but "-1" or "a" fails inside OnGUI.
                uint slot = uint.Parse(this.ShowBehaviorEntitySlot);
                // The slot is looked up as an NpcCharacter entity type, so a slot that holds
                // another kind of entity yields no panel.
                EntityId id = LogicMain.EntityManager.GetEntityId(slot, (byte)EntityTypes.EType.NpcCharacter);
                GameObject obj = id != EntityId.InvalidId ? id.GameEntity.GameObject : null;

                StringBuilder sb = new StringBuilder(string.Format("Npc ({0}):\n\n", obj != null ? obj.name : "?"));
                // The header is built for any slot, but the label is drawn only inside this
                // branch, so nothing appears unless the entity is an NpcCharacter.
                if (id != EntityId.InvalidId && id.Entity is NpcCharacter)
                {
                    NpcCharacter npc = id.Entity as NpcCharacter;
                    NpcRuntimeData runtime = npc.CharacterAi.TreeRuntimeData;
                    var lastBehaviors = runtime.LastTicked;
                    // Lists the behaviours ticked most recently, each with the return code stored
                    // in its runtime data.
                    for (int i = 0; i < lastBehaviors.Count; i++)
                    {
                        var comp = lastBehaviors[i];
                        sb.AppendFormat("{0}({1}) {2}\n", comp.Name, comp.BehaviorType, runtime.RequestBehaviorRuntimeData(comp).ReturnCode);
                    }

                    sb.Append("\nPatrol:\n");
                    var patrol = npc.Patrol;
                    sb.AppendFormat("PatrolP {0} NpcP {1}\n", patrol.Position, npc.Position);
                    var patrolComponent = patrol.PatrolComponent;
                    // The iteration direction is printed twice, as its enum name and as its
                    // integer value, so both forms can be compared.
                    sb.AppendFormat("WIndex {0} WIdleT {1} WP {2} idles {3} reloadTrig {4} iterationT {5} remainingIdle {6} iterDir {7} iterDirCast {8}\n",
                        patrolComponent.CurrentWaypointIndex, patrolComponent.CurrentWaypoint.IdleTime, patrolComponent.CurrentWaypoint.Position, patrolComponent.Idles,
                        patrolComponent.IsTriggerReloadRoute, patrolComponent.IterationType, patrolComponent.RemainingIdleTime,
                        patrolComponent.MissionData.Data.IterationDirection, (int)patrolComponent.MissionData.Data.IterationDirection);

                    var approacher = patrolComponent.Approacher;
                    sb.AppendFormat("MinMemberDSqr {0} Speed {1}\n", approacher.MinMemberDeviationSqr, approacher.Speed);

                    sb.Append("\nRoute:\n");
                    // The Route heading is written even when there is no current route; only the
                    // waypoint lines are skipped.
                    if (patrolComponent.CurrentRoute != null)
                    {
                        for (int i = 0; i < patrolComponent.CurrentRoute.Count; i++)
                        {
                            var wp = patrolComponent.CurrentRoute[i];

                            sb.AppendFormat("{0} - p {1} minS {2} maxS {3} ic {4} it {5} rot {6} rt {7} warp {8} id {9}\n", i, wp.Position, wp.MinSpeed, wp.MaxSpeed, wp.IdleCategory,
                                wp.IdleTime, wp.Rotation, wp.RotationType, wp.WarpTarget, wp.ID);
                        }
                    }

                    DebugHelper.DrawOutlineLabel(new Rect(0, 0, Screen.width, Screen.height / 2), sb.ToString());
                }
            }
        }

        private void OnRenderActiveStateMachines()
        {
            if (this.ShowActiveStateMachines)
            {
                // Always the player entity when one exists, so this panel and the buff panel never
                // show NPCs.
                EntityId activeId = this.CurrentEntity;
                GameObject obj = activeId != EntityId.InvalidId ? activeId.GameEntity.GameObject : null;
                StringBuilder sb = new StringBuilder(string.Format("Active State-Machines ({0}):\n\n", obj != null ? obj.name : "?"));

                // The label is drawn only when the entity carries state machines. Otherwise the
                // header is built but nothing is shown.
                if (activeId != EntityId.InvalidId && activeId.Entity is IStateMachinesCarrier)
                {
                    IStateMachinesCarrier carrier = activeId.GetEntity<IStateMachinesCarrier>();
                    if (carrier != null)
                    {
                        ReadOnlyCollection<Assets.Scripts.Mission.Logic.StateMachines.IStateMachine> stateMachines = carrier.StateMachines.StateMachinesAccess;

                        int smCount = stateMachines.Count;
                        for (int i = 0; i < smCount; i++)
                        {
                            sb.AppendFormat("\t{0}\n", stateMachines[i].GetType().Name);
                            // Prints the current state, and adds " -> Scheduled" only when a
                            // transition is scheduled, e.g. "Idle  -> Move". An Invalid scheduled
                            // state prints nothing after the current one.
                            sb.AppendFormat("\t\t{0} {1}\n", stateMachines[i].CurrentStateType.ToString(), stateMachines[i].ScheduledStateType != Assets.Scripts.Mission.Logic.StateMachines.EStateType.Invalid ? string.Format(" -> {0}", stateMachines[i].ScheduledStateType) : string.Empty);
                            sb.Append("\n");
                        }

                        DebugHelper.DrawOutlineLabel(new Rect(0, 0, Screen.width, Screen.height / 2), sb.ToString());
                    }
                }
            }
        }

        private void OnRenderActiveBuffs()
        {
            if (this.ShowActiveBuffs)
            {
                EntityId activeId = this.CurrentEntity;
                GameObject obj = activeId != EntityId.InvalidId ? activeId.GameEntity.GameObject : null;
                // The capacity of 1000 gives room for several buffs before the builder has to
                // grow.
                StringBuilder sb = new StringBuilder(string.Format("Active Buffs ({0}):\n\n", obj != null ? obj.name : "?"), 1000);

                if (activeId != EntityId.InvalidId)
                {
                    IBuffsCarrier carrier = activeId.GetEntity<IBuffsCarrier>();
                    if (carrier != null)
                    {
                        int turnID = LogicMain.CurrentTurn;
                        Buffs buffs = carrier.Buffs;
                        ReadOnlyCollection<IBuff> buffList = buffs.SortedBuffs;
                        foreach (IBuff buff in buffList)
                        {
                            sb.AppendFormat("\t{0}\n", buff.Type);
                            // Turns elapsed since the buff began. For example, current turn 12
                            // with StartTurn 9 gives 3.
                            int turnSinceStart = turnID - buff.StartTurn;
                            switch (buff.DurationType)
                            {
                                // Only turn-based buffs show a limit. With TurnDuration 5, the
                                // example above prints "3/5", while other duration types print
                                // just the elapsed count.
                                case EBuffDurationType.Turns:
                                    sb.AppendFormat("\t\t duration type: {0} {1}/{2}\n", buff.DurationType, turnSinceStart, buff.TurnDuration);
                                    break;
                                default:
                                    sb.AppendFormat("\t\t duration type: {0} {1}\n", buff.DurationType, turnSinceStart);
                                    break;
                            }

                            sb.Append("\n");
                        }

                        // Drawn from mid-screen so it sits to the right of the state-machine panel
                        // instead of on top of it.
                        DebugHelper.DrawOutlineLabel(new Rect(Screen.width / 2, 0, Screen.width, Screen.height / 2), sb.ToString());
                    }
                }
            }
        }

        private void OnRenderTutorialStatus()
        {
            if (this.ShowTutorialStatus)
            {
                UITutorialManager tutorialManager = UiMain.Instance.TutorialManager;
                AcierProtocol.UserProfile profile = StateManager.Instance.ProfileManager.Profile;

                StringBuilder categorySb = new StringBuilder(string.Format("TutorialActive:{0}\n", tutorialManager.IsTutorialActive, 1000));
                categorySb.Append(string.Format("Category\n\n"));
                // The second column holds, for each category, the flow id and finished flag from
                // the manager, then the counter, owned-entitlement flag and finished flag from the
                // player profile.
                StringBuilder stepsSb1 = new StringBuilder(string.Format("\nTutorial\tProfile\n\n"), 1000);

                var currentTutorial = tutorialManager.CurrentCategory;
                for (int i = 0; i < tutorialManager.Categories.Length; i++)
                {
                    var tutorialCategory = tutorialManager.Categories[i];
                    string postfix = TutorialCurrentMark;
                    // Categories other than the current one are marked by their enum value padded
                    // to two digits, so value 7 shows as "07".
                    if (i != currentTutorial.Index)
                    {
                        postfix = ((int)tutorialCategory.Category).ToString("d2");
                    }

                    categorySb.AppendFormat("{0} {1}:\n", postfix, tutorialCategory.Category);
                    // No line break here: the profile part or the bare newline added below ends
                    // this row, so the two halves share one line.
                    stepsSb1.AppendFormat("{0}-{1}", (int)tutorialCategory.CurrentFlowId, tutorialCategory.Finished);

                    if (profile != null)
                    {
                        AcierProtocol.Tutorial.Category profileCategory = TutorialHelper.GetProfileTutorialCategory(profile, tutorialCategory.Category);
                        int countdown = 0;
                        bool finishedEntitlements = TutorialHelper.OwningFinishedEntitlements(tutorialCategory.Category);
                        bool finished = false;

                        // When the profile has no entry for this category, the row shows 0 and
                        // false for counter and finished.
                        if (profileCategory != null)
                        {
                            countdown = profileCategory.counter;
                            finished = profileCategory.finished;
                        }

                        stepsSb1.AppendFormat("\t{0}-{1}-{2}\n", countdown, finishedEntitlements, finished);
                    }
                    else
                    {
                        stepsSb1.Append("\n");
                    }
                }

                categorySb.AppendFormat("\nFlowables (active-allowed) Name ScreenId:{0}\n", UIScreenManager.Instance.CurrentScreenId);
                var activeCategory = tutorialManager.Categories[currentTutorial.Index];
                int maxFlowInCategory = (int)FlowIdHelper.GetMaxOfCategory(currentTutorial.Category);
                int minFlowInCategory = (int)FlowIdHelper.GetMinOfCategory(currentTutorial.Category);
                // Walks every flow id from the current category's minimum to its maximum, and uses
                // each id directly as an index into that category's Tutorials list.
                for (EFlowId id = (EFlowId)minFlowInCategory; id <= (EFlowId)maxFlowInCategory; id++)
                {
                    int index = (int)id;
                    // Ids at or beyond the list count have no flowable and show "not loaded" in
                    // all three fields.
                    ITutorialFlowable flowable = index < activeCategory.Tutorials.Count ? activeCategory.Tutorials[index] : null;
                    string active = TutorialNotLoaded;
                    string condition = TutorialNotLoaded;
                    string type = TutorialNotLoaded;

                    if (flowable != null)
                    {
                        active = flowable.IsActive.ToString();
                        condition = flowable.ConditionAllowShow().ToString();
                        type = flowable.GetType().Name;
                    }

                    // Each row reads "index: active-allowed type", where "allowed" is the result
                    // of ConditionAllowShow.
                    categorySb.AppendFormat("{0}: {1}-{2} {3}\n", index, active, condition, type);
                }

                float offset = Screen.width / 2.0f;
                // The category column is 200 pixels wide at mid-screen, and the step column starts
                // right after it.
                DebugHelper.DrawOutlineLabel(new Rect(offset, 0, 200, Screen.height), categorySb.ToString());
                DebugHelper.DrawOutlineLabel(new Rect(offset + 200, 0, Screen.width / 2 - 200, Screen.height), stepsSb1.ToString());
            }
        }

        private void OnRenderMisc()
        {
            if (this.ShowMisc)
            {
                float offset = Screen.width / 2.0f;
                int numEnemies = 0;

                // Counts only enemies that are neither dead nor about to die, so the total can
                // drop before a dying enemy is removed.
                for (int i = 0; i < LogicMain.EntityManager.EnemyCharacterCount; i++)
                {
                    if (!CharacterHelper.GetDeadOrAboutToDie(LogicMain.EntityManager.GetEnemyCharacter(i)))
                    {
                        numEnemies++;
                    }
                }

                DebugHelper.DrawOutlineLabel(new Rect(offset, 0, 200, Screen.height), "Enemy count: " + numEnemies);
            }
        }

        private void OnRenderShowSkillWheelStatus()
        {
            if (this.ShowSkillWheelStatus)
            {
                // When the skill wheel subsystem cannot be found, nothing is drawn this frame.
                var skillWheel = UiMain.Instance.GetSubSystemByType<UISkills>();
                if (skillWheel == null)
                {
                    return;
                }

                StringBuilder directionSb = new StringBuilder("Skill Wheel Buttons:\n");
                directionSb.Append("Name\n\n");
                StringBuilder statusSb = new StringBuilder("\nUIStatus\n\n", 1000);
                StringBuilder logicStatusSb = new StringBuilder("\nLogic Status\n\n", 1000);

                var buttons = skillWheel.GetAllSkillButtons();
                // Each button appends one line to all three builders, so row N of every column
                // belongs to the same button.
                for (int i = 0; i < buttons.Count; i++)
                {
                    var button = buttons[i];
                    directionSb.AppendFormat("{0}\n", button.Direction);
                    statusSb.AppendFormat("{0}\n", button.CurrentSkillStatus);
                    logicStatusSb.AppendFormat("{0}\n", button.LastLogicSubType);
                }

                float offset = Screen.width / 2.0f;
                // The three columns start at mid-screen, 150 pixels right of it and 300 pixels
                // right of it.
                DebugHelper.DrawOutlineLabel(new Rect(offset, 0, 100, Screen.height), directionSb.ToString());
                DebugHelper.DrawOutlineLabel(new Rect(offset + 150, 0, Screen.width / 2 - 100, Screen.height), statusSb.ToString());
                DebugHelper.DrawOutlineLabel(new Rect(offset + 300, 0, Screen.width / 2 - 100, Screen.height), logicStatusSb.ToString());
            }
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are compiled away unless
        /// UNITY_DEBUG is defined.
        /// </summary>
        [Conditional("UNITY_DEBUG")]
        private void OnShowRuleTriggers()
        {
            if (SkillToDebug == Enum<SkillTypes>.Invalid)
            {
                return;
            }

            // Shows whatever the trigger methods last wrote for SkillToDebug, in the bottom half
            // of the screen.
            string triggersString = m_debugTriggersBuilder.ToString();
            DebugHelper.DrawOutlineLabel(new Rect(0, Screen.height / 2f, Screen.width, Screen.height / 2f), triggersString);
        }

        public EntityId CurrentEntity
        {
            get
            {
                // Returns the player's id, or InvalidId when there is no player entity yet.
                EntityId id = EntityId.InvalidId;

                if (id == EntityId.InvalidId && LogicMain.PlayerEntity != null)
                {
                    id = LogicMain.PlayerEntity.Id;
                }

                return id;
            }
        }

#region Triggers
        /// <summary>
        /// Shared by DebugTriggersReset, which clears it, and DebugTriggersSubmit, which appends to
        /// it. It holds the report for the most recent evaluation of the chosen skill's rule.
        /// </summary>
        private readonly StringBuilder m_debugTriggersBuilder = new StringBuilder(500);

        /// <summary>
        /// Lets a rule through only when an Instance exists and the rule is an ISkillRule whose
        /// SkillType equals SkillToDebug. Any other rule returns false and leaves the buffer
        /// untouched.
        /// </summary>
        private static bool DoDebugTriggers(IRule _rule)
        {
            if (Instance == null)
            {
                return false;
            }

            var skillRule = _rule as ISkillRule;
            return skillRule != null && skillRule.SkillType == Instance.SkillToDebug;
        }

        [Conditional("UNITY_DEBUG")]
        public static void DebugTriggersReset(IRule _rule)
        {
            if (!DoDebugTriggers(_rule))
            {
                return;
            }

            // Setting Length to 0 empties the builder but keeps its capacity for the next
            // evaluation.
            Instance.m_debugTriggersBuilder.Length = 0;
            Instance.m_debugTriggersBuilder.Append("Rule: ").Append(Instance.SkillToDebug.Name).Append("\n");
        }

        [Conditional("UNITY_DEBUG")]
        public static void DebugTriggersSubmit(IRule _rule, ITrigger _trigger, bool _checked, bool _fullfilled)
        {
            if (!DoDebugTriggers(_rule))
            {
                return;
            }

            StringBuilder builder = Instance.m_debugTriggersBuilder;
            string name = _trigger.GetType().Name;
            builder.Append(name);

            if (_checked)
            {
                builder.Append(_fullfilled ? "  ACTIVE" : "  FAILED");
            }
            else
            {
                builder.Append("  NOT CHECKED");
            }

            builder.Append("\n");
        }
#endregion
    }
}
