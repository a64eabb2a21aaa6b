/*
 * Draws on-screen text panels and scene gizmos that show the animation state of one character. The
 * character comes from the logic selection when that is enabled, and otherwise from the player.
 * Each Show flag switches one panel; its setter also recomputes the component's enabled state, so
 * Unity stops calling Update and OnGUI once every flag is off. Update samples the animator root
 * position each frame, and OnGUI compares it against the current position to show a root-motion
 * delta. OnGUI then builds each active panel as a formatted string and draws it with
 * DebugHelper.DrawOutlineLabel in a fixed part of the screen.
 */
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.StateMachines;
using Assets.Scripts.Mission.Selection;
using SharedBaseLib.System.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SolraDor.Utils;
using UnityEngine;

namespace SolraDor.Debug.UI
{
    /// <summary>
    /// Shows Animation related output - used for debugging purposes
    /// </summary>
    [RequireComponent(typeof(GUIText))]
    public class AnimationDebugOutput : MonoBehaviour
    {
        #region Properties
        /// <summary>
        /// Backing fields for the Show properties; GetIsEnabled combines all seven of them, so a
        /// new panel flag must be added there too.
        /// </summary>
        private bool m_ShowPendingAnimationTasks = false;
        private bool m_ShowActiveTasks = false;
        private bool m_ShowStateMachineInfo = false;
        private bool m_ShowGeneralStateInfo = false;
        private bool m_ShowBoneLocation = false;
        private bool m_ShowCurrentParameters = false;
        private bool m_ShowGameObjectAndAgentPositions = false;
        
        /// <summary>
        /// Gets the current AnimationController. If UseLogicSelection = true, selected object has precedence.
        /// </summary>
        public AnimationController AnimationController
        {
            get 
            {
                // The selected entity is tried first, and the player's controller is only a
                // fallback; the result is null when neither yields a controller.
                AnimationController __result = null;
                if (UseLogicSelection && SelectionManager.IsAvailable)
                {
                    ISelectable __selectable = SelectionManager.Instance.Selection;
                    // Only selections that are GameObjectEntity instances carry a component cache;
                    // any other ISelectable leaves the result null and falls through to the
                    // player.
                    GameObjectEntity __goEntity = __selectable as GameObjectEntity;
                    if (__goEntity != null)
                    {
                        __result = __goEntity.UnityComponentCache.AnimationController;
                    }
                }

                if(__result == null && LogicMain.PlayerEntity != null)
                {
                    // The player's controller is fetched with GetComponent only while the cached
                    // field is empty; once found, it is reused and not looked up again.
                    if ((m_PlayerAnimationController == null) && (LogicMain.PlayerEntity != null) && (LogicMain.PlayerEntity.GameObjectProxy != null) && (LogicMain.PlayerEntity.GameObjectProxy.GameObject != null))
                    {
                        m_PlayerAnimationController = LogicMain.PlayerEntity.GameObjectProxy.GameObject.GetComponent<AnimationController>();
                    }

                    // If the player's GameObject is not yet available, the cache is still null
                    // here, so the property returns null and the lookup is retried on the next
                    // access.
                    __result = m_PlayerAnimationController;
                }

                return __result; 
            }
        }

        /// <summary>
        /// Gets or sets whether active tasks should be shown
        /// </summary>
        public bool ShowActiveTasks
        {
            get
            {
                return m_ShowActiveTasks;
            }
            set
            {
                m_ShowActiveTasks = value;
                // Assigning enabled here means that turning any panel on reactivates Update and
                // OnGUI, and turning the last one off stops them.
                enabled = GetIsEnabled();
            }
        }

        /// <summary>
        /// Gets or sets whether pending animation tasks should be shown
        /// </summary>
        public bool ShowPendingAnimationTasks
        {
            get
            {
                return m_ShowPendingAnimationTasks;
            }
            set
            {
                m_ShowPendingAnimationTasks = value;
                enabled = GetIsEnabled();
            }
        }
        /// <summary>
        /// Gets or sets whether state machine information should be shown
        /// </summary>
        public bool ShowStateMachineInfo
        {
            get
            {
                return m_ShowStateMachineInfo;
            }
            set
            {
                m_ShowStateMachineInfo = value;
                enabled = GetIsEnabled();
            }
        }
        /// <summary>
        /// Gets or sets whether general state information should be shown
        /// </summary>
        public bool ShowGeneralStateInfo
        {
            get
            {
                return m_ShowGeneralStateInfo;
            }
            set
            {
                m_ShowGeneralStateInfo = value;
                enabled = GetIsEnabled();
            }
        }
        /// <summary>
        /// Gets or sets whether the bone location should be shown
        /// </summary>
        public bool ShowBoneLocation
        {
            get
            {
                return m_ShowBoneLocation;
            }
            set
            {
                m_ShowBoneLocation = value;
                enabled = GetIsEnabled();
            }
        }

        /// <summary>
        /// Gets or sets whether the game object and agent positions should be shown
        /// </summary>
        public bool ShowGameObjectAndAgentPositions
        {
            get
            {
                return m_ShowGameObjectAndAgentPositions;
            }
            set
            {
                m_ShowGameObjectAndAgentPositions = value;
                enabled = GetIsEnabled();
            }
        }
        
        /// <summary>
        /// Gets or sets whether the current animator parameter should be shown
        /// </summary>
        public bool ShowCurrentParameters
        {
            get
            {
                return m_ShowCurrentParameters;
            }
            set
            {
                m_ShowCurrentParameters = value;
                enabled = GetIsEnabled();
            }
        }

        /// <summary>
        /// Gets or sets whether the currently selected entity should be used as animation source. If not, the players animation controller is used
        /// </summary>
        public bool UseLogicSelection
        {
            // Unlike the Show flags, this setter does not touch enabled; it only changes which
            // controller the AnimationController getter resolves on its next access.
            get;
            set;
        }
        #endregion // Properties

        #region Members
        /// <summary>
        /// Reused by OnRenderCurrentParameters for every parameter column, so no new Rect is built
        /// per column.
        /// </summary>
        private Rect m_Rect = new Rect();
        /// <summary>
        /// Cache for the player's AnimationController, filled lazily by the AnimationController
        /// getter.
        /// </summary>
        private AnimationController m_PlayerAnimationController = null;
        /// <summary>
        /// Root position read in the previous Update; OnRenderGeneralStateInfo subtracts it from
        /// the current root position to show the per-frame delta.
        /// </summary>
        private Vector3 m_LastRootMotionTranslate = Vector3.zero;
        private Vector3 m_CurrentRootMotionTranslate = Vector3.zero;
        /// <summary>
        /// Sorted copy of the state machine's default parameters. It is rebuilt only when the
        /// displayed controller changes, so the dictionary is not copied on every GUI pass.
        /// </summary>
        private List<AnimatorStateMachineStatic.Parameter> m_Parameters = new List<AnimatorStateMachineStatic.Parameter>();
        /// <summary>
        /// Controller that m_Parameters was built from; a mismatch with the current controller
        /// triggers the rebuild.
        /// </summary>
        private AnimationController m_PreviousController = null;
        #endregion // Members

        #region Methods
        private void Start()
        {
            // GUIText positions are in viewport space, so this anchors the text near the top-left
            // corner, 2.5% in from the left and top edges.
            this.transform.position = new Vector3(0.025f, 0.975f, 0);
            this.transform.parent = this.transform;
            this.GetComponent<GUIText>().fontSize = 12;
            // If the named font asset cannot be loaded from Resources, the as-cast yields null
            // instead of throwing.
            this.GetComponent<GUIText>().font = Resources.Load("UBIGAME TEXT L BOLD 32") as Font;
        }

        private void OnGUI()
        {
            // A depth of -1 draws these labels in front of GUI code that uses the default depth of
            // 0.
            GUI.depth = -1;
            // Each access of the AnimationController property repeats the selection and player
            // lookup. Panels are skipped entirely when no controller exists or its GameObject is
            // inactive, so the render methods can assume a non-null controller.
            if ((this.AnimationController != null) && (this.AnimationController.gameObject != null) && ((this.AnimationController.gameObject.activeInHierarchy)))
            {
                // The panels are drawn in this order. The pending-task panel comes last and covers
                // the whole screen, so it is drawn over the others.
                OnRenderActiveTasks();
                OnRenderStateMachineInfo();
                OnRenderGeneralStateInfo();
                OnRenderCurrentParameters();
                OnRenderPendingAnimationTasks();
            }
        }

        /// <summary>
        /// Lists the task manager's current tasks layer by layer, with each task's states. The
        /// active state is marked with "*" and disabled states with " - Disabled". The character
        /// condition is appended when the entity provides one. Drawn across the top half of the
        /// screen.
        /// </summary>
        private void OnRenderActiveTasks()
        {
            if (ShowActiveTasks)
            {
                string __text = string.Format("Active Tasks ({0}):\n\n", this.AnimationController.gameObject.name);

                if(this.AnimationController.TaskManager != null)
                {
                    for (int __layers = 0; __layers < this.AnimationController.Animator.layerCount; __layers++)
                    {
                        // The animator layer index is cast straight to ELayer, so this relies on
                        // the enum values matching animator layer indices 0, 1 and so on.
                        AnimationTaskManager.ELayer __layer = (AnimationTaskManager.ELayer)__layers;

                        __text += string.Format("Layer {0}:\n", __layers);

                        ReadOnlyCollection<AnimationTaskBase> __tasks = this.AnimationController.TaskManager.GetCurrentTasks(__layer);

                        for (int ___tasks = 0; ___tasks < __tasks.Count; ___tasks++)
                        {
                            __text += string.Format("{0}\n", __tasks[___tasks].ToString());

                            for (int ___states = 0; ___states < __tasks[___tasks].StateCount; ___states++)
                            {
                                // Example: for a task in its second state, index 1 prints as "
                                // <name> *" and every other state gets an empty marker.
                                __text += string.Format("  {0} {1} {2}\n", __tasks[___tasks].GetStateName(___states), __tasks[___tasks].CurrentStateIndex == ___states ? "*" : string.Empty, __tasks[___tasks].GetIsStateEnabled(___states)? string.Empty : " - Disabled");
                            }
                        }
                    }
                }

                // The condition line is added only when the controller maps to an entity that
                // carries state machines and those state machines also carry a character
                // condition; otherwise it is silently omitted.
                IStateMachinesCarrier __stateMachinesCarrier = Assets.Scripts.Mission.Logic.Helpers.TryGetEntity<IStateMachinesCarrier>(this.AnimationController);
                if(__stateMachinesCarrier != null)
                {
                    ICharacterConditionCarrier __characterConditionCarrier = __stateMachinesCarrier.StateMachines as ICharacterConditionCarrier;
                    if(__characterConditionCarrier != null)
                    {
                        __text += string.Format("\n\nCondition: {0}\n\n", __characterConditionCarrier.CharacterCondition.CurrentStateType);
                    }
                }

                DebugHelper.DrawOutlineLabel(new Rect(0, 0, Screen.width, Screen.height / 2), __text);
            }
        }

        /// <summary>
        /// Describes, for every animator layer, the current state, the active transition and the
        /// next state, along with their clips. Drawn in the right half of the screen at full
        /// height.
        /// </summary>
        private void OnRenderStateMachineInfo()
        {
            if (ShowStateMachineInfo)
            {
                string __text = string.Format("State Machine ({0}):\n\n", this.AnimationController.gameObject.name);
                Animator __animator = this.AnimationController.GetComponent<Animator>();

                if ((__animator != null) && (this.AnimationController.StateMachine != null))
                {
                    for (int __layers = 0; __layers < __animator.layerCount; __layers++)
                    {
                        // Current Animator State
                        AnimatorStateInfo __animationState = __animator.GetCurrentAnimatorStateInfo(__layers);
                        // Current clips come from the controller's DataController, while the next
                        // state's clips below come straight from the animator.
                        AnimatorClipInfo[] __clipState = this.AnimationController.DataController.GetCurrentAnimationClipState(__layers);
                        __text += string.Format("Current State: {0}\n", this.AnimationController.StateMachine.GetStateNameByNameHash(__animationState.fullPathHash));
                        // normalizedTime counts completed loops in its integer part. For example,
                        // 2.35 shows here as 0.35, and the loop-count line below shows 2.
                        __text += string.Format("  Normalized Time: {0:0.00}\n", __animationState.normalizedTime - (int)__animationState.normalizedTime);
                        __text += string.Format("  Duration (s): {0:0.00}\n", __animationState.length);
                        __text += string.Format("  Loop Count: {0}\n", (int)__animationState.normalizedTime);
                        __text += string.Format("  Clips:\n", (int)__animationState.normalizedTime);
                        for (int ___clips = 0; ___clips < __clipState.Length; ___clips++)
                        {
                            // Each clip line shows its blend weight with one decimal. For example,
                            // two blended clips might read 0.7 and 0.3.
                            __text += string.Format("    {0} - Weight: {1:0.0}\n", __clipState[___clips].clip.name, __clipState[___clips].weight);
                        }

                        // Transition
                        if (__animator.IsInTransition(__layers))
                        {
                            AnimatorTransitionInfo __animatorTransitionInfo = __animator.GetAnimatorTransitionInfo(__layers);
                            // The transition is resolved by full-path hash against the static
                            // state machine description. Transitions not found there fall into the
                            // unknown branch below.
                            AnimatorStateMachineStatic.Transition __currentTransition = this.AnimationController.StateMachine.GetTransition(__animatorTransitionInfo.fullPathHash);
                            if (__currentTransition != null)
                            {
                                __text += string.Format("\nTransition ({1}): {0:0.00}\n\tName: {2}\n", __animatorTransitionInfo.normalizedTime, __currentTransition.Atomic ? "Atomic" : "Non-Atomic", __currentTransition.Name);
                            }
                            else
                            {
                                // A zero hash is flagged as a possible CrossFade or Play call,
                                // which suggests the blend was started from code rather than by a
                                // defined transition.
                                __text += string.Format("\nTransition unknown: Hash {0} {1}\n", __animatorTransitionInfo.fullPathHash, __animatorTransitionInfo.fullPathHash == 0 ? "(CrossFade/Play active?)" : string.Empty);
                            }
                        }
                        else
                        {
                            __text += "\nTransition: -\n";
                        }

                        // Next Animator State
                        AnimatorStateInfo __nextAnimationState = __animator.GetNextAnimatorStateInfo(__layers);
                        // Unity only fills the next state info while the layer is transitioning,
                        // so outside a transition this section shows an empty state.
                        AnimatorClipInfo[] __nextClipState = __animator.GetNextAnimatorClipInfo(__layers);
                        __text += string.Format("\nNext State: {0}\n", this.AnimationController.StateMachine.GetStateNameByNameHash(__nextAnimationState.fullPathHash));
                        __text += string.Format("  Normalized Time: {0:0.00}\n", __nextAnimationState.normalizedTime - (int)__nextAnimationState.normalizedTime);
                        __text += string.Format("  Duration (s): {0:0.00}\n", __nextAnimationState.length);
                        __text += string.Format("  Loop Count: {0}\n", (int)__nextAnimationState.normalizedTime);
                        __text += string.Format("  Clips:\n", (int)__nextAnimationState.normalizedTime);
                        for (int ___clips = 0; ___clips < __nextClipState.Length; ___clips++)
                        {
                            __text += string.Format("    {0} - Weight: {1:0.0}\n", __nextClipState[___clips].clip.name, __nextClipState[___clips].weight);
                        }

                        // A separator is written between layers but not after the last one. For
                        // example, three layers get two "---" lines.
                        if (__layers < (__animator.layerCount - 1))
                        {
                            __text += string.Format("---\n", (int)__nextAnimationState.normalizedTime);
                        }
                    }
                }                

                DebugHelper.DrawOutlineLabel(new Rect(Screen.width/2, 1, Screen.width / 2, Screen.height), __text);
            }
        }

        /// <summary>
        /// Shows root-motion, NavMeshAgent and off-mesh-link data for the controller, along with
        /// the corners of the agent's current path. Drawn across the bottom half of the screen.
        /// </summary>
        private void OnRenderGeneralStateInfo()
        {
            if (ShowGeneralStateInfo && (this.AnimationController.Animator != null))
            {
                string __text = string.Format("General State ({0}):\n\n", this.AnimationController.gameObject.name);

                
                // Update copied the previous sample into m_LastRootMotionTranslate, so this covers
                // roughly one frame. For example, a root x of 1.05 against a last sample of 1.00
                // shows a delta of 0.05.
                Vector3 __translationDelta = this.AnimationController.Animator.rootPosition - m_LastRootMotionTranslate;

                __text += string.Format("Match Target: {0}\n", this.AnimationController.Animator.isMatchingTarget);
                __text += string.Format("Root Motion (Animator): {0}\n", this.AnimationController.Animator.applyRootMotion);
                // Printed next to the Animator's own applyRootMotion flag so the two settings can
                // be compared side by side.
                __text += string.Format("Root Motion (AnimationController): {0}\n", this.AnimationController.ApplyRootMotion);
                __text += string.Format("\tTranslation: {0} Delta: {1}\n", this.AnimationController.Animator.rootPosition, __translationDelta);
                __text += string.Format("\tRotation: {0}\n", this.AnimationController.Animator.rootRotation.eulerAngles);
                __text += string.Format("Auto Traverse: {0}\n", this.AnimationController.Agent.autoTraverseOffMeshLink);
                __text += string.Format("Agent enabled: {0}\n", this.AnimationController.Agent.enabled);
                __text += string.Format("Update Position: {0}\n", this.AnimationController.Agent.updatePosition);
                __text += string.Format("Update Rotation: {0}\n", this.AnimationController.Agent.updateRotation);
                // Layer index 1 is hard-coded and labelled as the upper-body layer. With fewer
                // layers, the reported weight does not refer to such a layer.
                __text += string.Format("Upper Body Layer Weight: {0}\n", this.AnimationController.Animator.GetLayerWeight(1));
                __text += string.Format("On link: {0}\n", this.AnimationController.Agent.isOnOffMeshLink);
                __text += string.Format("Current link: {0} - Start {1} - End: {2}\n", this.AnimationController.Agent.currentOffMeshLinkData.offMeshLink, this.AnimationController.Agent.currentOffMeshLinkData.startPos, this.AnimationController.Agent.currentOffMeshLinkData.endPos);
                __text += string.Format("Next link: {0} - Start {1} - End: {2}\n", this.AnimationController.Agent.nextOffMeshLinkData.offMeshLink, this.AnimationController.Agent.nextOffMeshLinkData.startPos, this.AnimationController.Agent.nextOffMeshLinkData.endPos);
                __text += string.Format("GameObject Pos.: {0}\n", this.AnimationController.gameObject.transform.position);
                __text += string.Format("Agent Pos.: {0}\n", this.AnimationController.Agent.transform.position);
                __text += string.Format("Agent Speed: {0}\n", this.AnimationController.Agent.speed);
                __text += string.Format("Agent Velocity: {0}\n", this.AnimationController.Agent.velocity);
                __text += string.Format("Steering Target: {0}\n", this.AnimationController.Agent.steeringTarget);
                __text += string.Format("Has Path: {0}\n", this.AnimationController.Agent.hasPath);
                NavMeshPath __path = this.AnimationController.Agent.path;
                Vector3[] __corners = __path.corners;
                for (int i = 0; i < __corners.Length; i++)
                {
                    __text += string.Format("\t{0}: {1}\n", i, __corners[i]);
                }

                DebugHelper.DrawOutlineLabel(new Rect(0, Screen.height / 2, Screen.width, Screen.height / 2), __text);
            }
        }

        /// <summary>
        /// Lists every animator parameter with its live value, flowing into columns that start at
        /// mid-screen in the lower half. Known integer parameters are printed as their enum names
        /// instead of raw numbers.
        /// </summary>
        private void OnRenderCurrentParameters()
        {
            if (ShowCurrentParameters && (this.AnimationController.StateMachine != null))
            {
                // Screen.width is an int, so these divisions are integer divisions. On a
                // 1920-pixel screen, columns start at x = 960, 1280 and 1600.
                float __xPos = Screen.width / 2;
                float __stride = Screen.width / 6;
                int __linesInColumn = 0;                

                string __paramText = "Parameters:\n\n";
                
                // The parameter list is rebuilt only when the displayed controller differs from
                // the one it was built for, for example after the selection changes.
                if(this.AnimationController != m_PreviousController)
                {
                    Dictionary<int, AnimatorStateMachineStatic.Parameter> __params = this.AnimationController.StateMachine.DefaultParameters;
                    m_Parameters.Clear();
                    foreach (AnimatorStateMachineStatic.Parameter __param in __params.Values)
                    {
                        m_Parameters.Add(__param);
                    }

                    m_Parameters.OrderBy(p => p.Name, (a, b) => string.Compare(a, b, System.StringComparison.Ordinal));

                    m_PreviousController = this.AnimationController;
                }

                int __paramsCount = m_Parameters.Count;
                for (int ___params = 0; ___params < __paramsCount; ___params++ )
                {
                    AnimatorStateMachineStatic.Parameter __param = m_Parameters[___params];
                        
                        // Only Bool, Float and Integer parameters produce text; any other type
                        // falls to the default case and adds no line.
                        switch (__param.Type)
                        {
                            case AnimatorStateMachineStatic.Parameter.EType.Bool:
                            {
                                __paramText += string.Format("{0}: {1}\n", __param.Name, this.AnimationController.Animator.GetBool(__param.NameHash));
                            }
                            break;
                            case AnimatorStateMachineStatic.Parameter.EType.Float:
                            {
                                __paramText += string.Format("{0}: {1:0.00}\n", __param.Name, this.AnimationController.Animator.GetFloat(__param.NameHash));
                            }
                            break;
                            case AnimatorStateMachineStatic.Parameter.EType.Integer:
                            {
                                string __intText;
                                // Integer parameters whose hash matches one of these known
                                // AnimatorParameters hashes are cast to their enum. The value then
                                // reads as a name, with the plain number printed only for
                                // unmatched hashes.
                                if(__param.NameHash == AnimatorParameters.MovementState)
                                {
                                    __intText = ((Assets.Scripts.Animation.MovementState)this.AnimationController.Animator.GetInteger(__param.NameHash)).ToString();
                                }
                                else if(__param.NameHash == AnimatorParameters.GeneralState)
                                {
                                    __intText = ((Assets.Scripts.Animation.GeneralState)this.AnimationController.Animator.GetInteger(__param.NameHash)).ToString();
                                }
                                else if(__param.NameHash == AnimatorParameters.ActionType)
                                {
                                    __intText = ((Assets.Scripts.Animation.ActionType)this.AnimationController.Animator.GetInteger(__param.NameHash)).ToString();
                                }
                                else if(__param.NameHash == AnimatorParameters.ClimbDirectionHash)
                                {
                                    __intText = ((eDirection)this.AnimationController.Animator.GetInteger(__param.NameHash)).ToString();
                                }
                                else if(__param.NameHash == AnimatorParameters.CurrentLinkTypeHash)
                                {
                                    __intText = ((eLinkType)this.AnimationController.Animator.GetInteger(__param.NameHash)).ToString();
                                }
                                else if(__param.NameHash == AnimatorParameters.ReactionType)
                                {
                                    __intText = ((Assets.Scripts.Animation.ReactionType)this.AnimationController.Animator.GetInteger(__param.NameHash)).ToString();
                                }
                                else if(__param.NameHash == AnimatorParameters.TurnDirectionHash)
                                {
                                    __intText = ((SolraDor.Utils.Extensions.TurnDirection)this.AnimationController.Animator.GetInteger(__param.NameHash)).ToString();
                                }
								else if (__param.NameHash == AnimatorParameters.ActionTypeUpperBody)
								{
									__intText = ((Assets.Scripts.Animation.ActionTypeUpperBody)this.AnimationController.Animator.GetInteger(__param.NameHash)).ToString();
								}
								else
                                {
                                    __intText = this.AnimationController.Animator.GetInteger(__param.NameHash).ToString();
                                }

                                __paramText += string.Format("{0}: {1}\n", __param.Name, __intText);
                            }
                            break;
                            default:
                                break;
                    }

                    // The counter advances after every parameter, including those the switch
                    // skipped. Tracing from 0: the check fails for parameters 1 to 20 and passes
                    // on the 21st, so the first column holds the header plus 21 parameters.
                    if (__linesInColumn >= 20)
                    {
                        m_Rect.x = __xPos;
                        m_Rect.y = Screen.height / 2;
                        m_Rect.width = Screen.width;
                        m_Rect.height = Screen.height / 2;
                        
                        DebugHelper.DrawOutlineLabel(m_Rect, __paramText);
                        // Each following column restarts with two blank lines so its entries line
                        // up below the "Parameters:" header of the first column.
                        __paramText = "\n\n";
                        __linesInColumn = 0;
                        // Shifts the next column right by one sixth of the screen width.
                        __xPos += __stride;
                    }
                    else
                    {
                        __linesInColumn++;
                    }
                }

                // Draws whatever is left after the last full column. When the count lands exactly
                // on a column break, this is only the two blank lines.
                m_Rect.x = __xPos;
                m_Rect.y = Screen.height / 2;
                m_Rect.width = Screen.width;
                m_Rect.height = Screen.height / 2;

                DebugHelper.DrawOutlineLabel(m_Rect, __paramText);
            }            
        }

        /// <summary>
        /// Lists every pending animation task, sorted by ascending id, with its type, owner and
        /// exited/disposed flags. It reads the static AnimationPendingTasks.Pending collection, so
        /// it does not depend on which controller is shown.
        /// </summary>
        private void OnRenderPendingAnimationTasks()
        {
            if (ShowPendingAnimationTasks)
            {
                // Sorting a copy leaves the order of the shared Pending collection untouched.
                List<AnimationPendingTasks.PendingAnimation> __pending = AnimationPendingTasks.Pending.ToList();
                __pending.Sort(SortByAnimationTaskIdAsc);
                string __text = string.Format("# Pending Animation Tasks ({0}):\n\n", __pending.Count);

                for (int i = 0; i < __pending.Count; i++)
                {
                    __text += string.Format("Task: Id: {0} - Type: {1} - Owner: {2} ({3}) - Exited: {4} - Disposed: {5}\n", __pending[i].Id, __pending[i].Type, __pending[i].Owner, __pending[i].OwnerType, __pending[i].Exited, __pending[i].Disposed);
                }

                DebugHelper.DrawOutlineLabel(new Rect(0, 0, Screen.width, Screen.height), __text);
            }
        }

        /// <summary>
        /// A Comparison delegate for List.Sort. For example, ids 7 and 3 compare as positive, so 3
        /// sorts first.
        /// </summary>
        private static int SortByAnimationTaskIdAsc(AnimationPendingTasks.PendingAnimation _left, AnimationPendingTasks.PendingAnimation _right)
        {
            return _left.Id.CompareTo(_right.Id);
        }
        
        /// <summary>
        /// Marks both hands and both feet with yellow spheres. The agent's position gets a red cube
        /// and the GameObject's position a yellow sphere, so the two can be told apart when the
        /// agent and the model drift apart.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (ShowBoneLocation)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(this.AnimationController.Animator.GetBoneTransform(HumanBodyBones.LeftHand).position, 0.15f);
                Gizmos.DrawSphere(this.AnimationController.Animator.GetBoneTransform(HumanBodyBones.RightHand).position, 0.15f);
                Gizmos.DrawSphere(this.AnimationController.Animator.GetBoneTransform(HumanBodyBones.LeftFoot).position, 0.15f);
                Gizmos.DrawSphere(this.AnimationController.Animator.GetBoneTransform(HumanBodyBones.RightFoot).position, 0.15f);
            }

            if (ShowGameObjectAndAgentPositions)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawCube(AnimationController.Agent.transform.position, new Vector3(0.4f, 0.4f, 0.4f));
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(AnimationController.gameObject.transform.position, 0.25f);
            }
        }

        /// <summary>
        /// Returns true when at least one panel or gizmo flag is set. UseLogicSelection is not part
        /// of this check.
        /// </summary>
        private bool GetIsEnabled()
        {
            return m_ShowActiveTasks || m_ShowStateMachineInfo || m_ShowGeneralStateInfo || m_ShowBoneLocation || m_ShowCurrentParameters || m_ShowGameObjectAndAgentPositions || m_ShowPendingAnimationTasks;
        }       

        private void Update()
        {
            // The previous sample is shifted first so that, at OnGUI time, the last and current
            // samples are one Update apart.
            m_LastRootMotionTranslate = m_CurrentRootMotionTranslate;

            // When there is no controller or animator, the current sample keeps its old value. The
            // next delta is then measured against that stale position.
            if ((this.AnimationController != null) && (this.AnimationController.Animator != null))
            {
                m_CurrentRootMotionTranslate = this.AnimationController.Animator.rootPosition;
            }
        }
        #endregion // Methods
    }
}
