using System;
using System.IO;
using System.Xml;

using Assets.Scripts.Engine;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Actions;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Conditionals;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators;

using SharedBaseLib.Core;

using SolraDor.Debug;

using UnityEngine;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    /// <summary>
    /// A BehaviorTree is the at the same time the root and container of all <see cref="BehaviorComponent">BehaviorComponents</see>.
    /// </summary>
    public class BehaviorTree
    {
        /// <summary>
        /// This flag is per tree instance, not per runtime data, so the initial Behave in
        /// OnAttachedAndInitialized runs only once for this tree.
        /// </summary>
        private bool m_inititializedHandled = false;

        /// <summary>
        /// Initializes a new instance of the BehaviorTree class.
        /// </summary>
        public BehaviorTree()
        {
        }

        /// <summary>
        /// Gets or sets the tree root.
        /// </summary>
        /// <value>
        /// The tree root.
        /// </value>
        public AbstractComposite TreeRoot { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets the delegate holder.
        /// </summary>
        /// <value>
        /// The delegate holder.
        /// </value>
        public IDelegateHolder DelegateHolder { get; private set; }

        /// <summary>
        /// Gets or sets the executed behaviors in the last tick.
        /// </summary>
        /// <value>
        /// The last ticked.
        /// </value>
        public BBList<BehaviorComponent> CurrentTicked { get; set; }

        /// <summary>
        /// Gets the pre start action index.
        /// </summary>
        /// <value>
        /// The pre start action index.
        /// </value>
        internal int PreStartActionIndex { get; private set; }

        /// <summary>
        /// Gets or sets the pre start action.
        /// </summary>
        /// <value>
        /// The pre start action.
        /// </value>
        internal BehaviorAction PreStartAction { get; set; }

        /// <summary>
        /// Initializes this instance using the delegateHolder with the specified name.
        /// </summary>
        /// <param name="_delegateHolder">The delegate holder class</param>
        /// <param name="_xmlFile">The xml file that holds the tree description (can be null, if it is a new XML)</param>
        /// <param name="_preStartActionIndex">Index of the pre start action.</param>
        public void Init(IDelegateHolder _delegateHolder, TextAsset _xmlFile = null, int _preStartActionIndex = -1)
        {
            // DelegateHolder and PreStartActionIndex must be assigned before Read, because actions
            // resolve their delegates and the pre-start action while they are being read.
            DelegateHolder = _delegateHolder;
            PreStartActionIndex = _preStartActionIndex;
            if (_xmlFile != null)
            {
                Read(_xmlFile);
            }
            else
            {
                // A tree without XML gets an empty Selector root named Root.
                TreeRoot = CreateBehavior(EBehaviorType.Selector) as AbstractComposite;
                TreeRoot.Name = "Root";
            }

            // Behave adds to CurrentTicked, so the tree cannot be ticked before Init has run.
            CurrentTicked = new BBList<BehaviorComponent>();
        }

        /// <summary>
        /// Called when the tree is attached and initialized.
        /// </summary>
        /// <param name="_runtimeData">The runtime data.</param>
        public virtual void OnAttachedAndInitialized(ITreeRuntimeData _runtimeData)
        {
            if (!m_inititializedHandled)
            {
                // start tree
                Behave(_runtimeData);
                m_inititializedHandled = true;
            }

            // This runs on every call, including the first. After the initial Behave, LastTicked
            // already holds that tick's components.
            CallAttachOnRunningActions(_runtimeData);
        }

        /// <summary>
        /// Behaves the specified <see cref="ITreeRuntimeData"/>. If <paramref name="_behaviorComponent"/> then start at the node given, else take <see cref="TreeRoot"/>.
        /// </summary>
        /// <param name="_runtimeData">The <see cref="ITreeRuntimeData"/>.</param>
        /// <param name="_behaviorComponent">The behavior component to start at. If null the tree start at <see cref="TreeRoot"/>.</param>
        public void Behave(ITreeRuntimeData _runtimeData, BehaviorComponent _behaviorComponent = null)
        {
            _behaviorComponent = _behaviorComponent ?? TreeRoot;

            Profiling.Start("BehaviorTree::Behave()", float.MaxValue);

            // call tick-function
            Profiling.Start("TreeRoot::Behave()", float.MaxValue);
            _behaviorComponent.Behave(_runtimeData);
            Profiling.Stop();

            Profiling.Start("Cancel behaviors", float.MaxValue);
            // The set becomes this tick's components. CancelNoLongerRunning then cancels
            // everything ticked last time that is missing from it.
            _runtimeData.LastTickedSet.Clear();
            for (int i = CurrentTicked.Count, j = 0; j < i; j++)
            {
                _runtimeData.LastTickedSet.Add(CurrentTicked[j]);
            }

            // This must run before the swap, while LastTicked still holds the previous tick.
            CancelNoLongerRunning(_runtimeData);

            // swap lastActionEvaluate with returnedActions
            var tmp = _runtimeData.LastTicked;
            _runtimeData.LastTicked = CurrentTicked;
            CurrentTicked = tmp;
            CurrentTicked.Clear();
            Profiling.Stop();

            Profiling.Stop();
        }

        /// <summary>
        /// Cancels all running behaviors
        /// </summary>
        public void CancelRunning(ITreeRuntimeData _runtimeData)
        {
            // With an empty set, every component ticked last time counts as no longer running, so
            // all Running ones get cancelled.
            _runtimeData.LastTickedSet.Clear(); // Clear so nothing will be filtered
            CancelNoLongerRunning(_runtimeData);
            // Clearing LastTicked also means the next CallAttachOnRunningActions ticks the tree
            // once before attaching.
            _runtimeData.LastTicked.Clear(); // Reset so next execution will start in a clean tree
        }

        /// <summary>
        /// Gets the delegate return type from behavior.
        /// </summary>
        /// <param name="_behaviorType">Type of the behavior.</param>
        /// <returns>The type the behavior's delegate should return.</returns>
        /// <remarks>
        /// If you derive your own delegate, be sure to write a handler of your result type in this function.
        /// </remarks>
        public static Type GetDelegateReturnTypeFromBehavior(Type _behaviorType)
        {
            // Returns null for any behavior type not listed here, including composites and
            // decorators.
            if (typeof(BehaviorAction).IsAssignableFrom(_behaviorType))
            {
                return typeof(BehaviorReturnCode);
            }

            if (typeof(Conditional).IsAssignableFrom(_behaviorType))
            {
                return typeof(bool);
            }

            if (typeof(ConditionalParameterized).IsAssignableFrom(_behaviorType))
            {
                return typeof(bool);
            }

            if (typeof(BehaviorActionParameterized).IsAssignableFrom(_behaviorType))
            {
                return typeof(BehaviorReturnCode);
            }

            return null;
        }

        /// <summary>
        /// Creates a new <see cref="BehaviorComponent"/> with the specified behavior type.
        /// </summary>
        /// <param name="_behaviorType">Type of the behavior.</param>
        /// <returns>A new <see cref="BehaviorComponent"/>.</returns>
        public BehaviorComponent CreateBehavior(EBehaviorType _behaviorType)
        {
            BehaviorComponent result = null;

            switch (_behaviorType)
            {
                case EBehaviorType.BehaviorAction:
                    result = new BehaviorAction();
                    break;
                case EBehaviorType.BehaviorActionParameterized:
                    result = new BehaviorActionParameterized();
                    break;
                case EBehaviorType.ParallelSelector:
                    result = new ParallelSelector();
                    break;
                case EBehaviorType.ParallelSequence:
                    result = new ParallelSequence();
                    break;
                case EBehaviorType.RandomSelector:
                    result = new RandomSelector();
                    break;
                case EBehaviorType.Selector:
                    result = new Selector();
                    break;
                case EBehaviorType.Sequence:
                    result = new Sequence();
                    break;
                case EBehaviorType.Conditional:
                    result = new Conditional();
                    break;
                case EBehaviorType.ConditionalParameterized:
                    result = new ConditionalParameterized();
                    break;
                case EBehaviorType.Counter:
                    result = new Counter();
                    break;
                case EBehaviorType.Inverter:
                    result = new Inverter();
                    break;
                case EBehaviorType.Timer:
                    result = new Timer();
                    break;
                case EBehaviorType.Enforcer:
                    result = new Enforcer();
                    break;
                case EBehaviorType.Branch:
                    result = new Branch();
                    break;
                case EBehaviorType.Wait:
                    result = new Wait();
                    break;
                case EBehaviorType.Prolongator:
                    result = new Prolongator();
                    break;
            }

            // Tree is set before the caller invokes Read, because reading resolves delegates
            // through Tree.DelegateHolder.
            result.Tree = this;
            return result;
        }

        private void Read(TextAsset _xmlFile)
        {
            Profiling.Start("BehaviorTree::Read()", float.MaxValue);
            using (var stringReader = new StringReader(_xmlFile.text))
            {
                using (var reader = XmlReader.Create(stringReader))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // Only the first Behaviors element is used; the loop stops after it.
                            if (reader.Name == "Behaviors")
                            {
                                // get data
                                Title = reader.GetAttribute("Title");
                                if (Title == string.Empty)
                                    Title = _xmlFile.name;

                                Description = reader.GetAttribute("Description");
                                if (Description == string.Empty)
                                    Description = "Enter description...";

                                // skip to children node
                                while (reader.Read() && (reader.NodeType != XmlNodeType.Element || reader.Name != "Behavior")) ;

                                // start to read first behavior
                                if (global::Assets.Scripts.Engine.Helpers.Verify(!reader.EOF, "Invalid Behaviourtree {0} - no Behavior node found!", _xmlFile.name))
                                {
                                    // A root that is not a composite makes this cast yield null.
                                    TreeRoot = ReadBehavior(reader) as AbstractComposite;
                                }

                                // done
                                break;
                            }
                        }
                    }

                    reader.Close();
                }
            }

            Profiling.Stop();
        }

        /// <summary>
        /// Reads the behavior given by the xml reader.
        /// </summary>
        /// <param name="_reader">The <see cref="XmlReader"/>.</param>
        /// <returns>A new <see cref="BehaviorComponent"/> read from the <see cref="XmlReader"/>.</returns>
        public BehaviorComponent ReadBehavior(XmlReader _reader)
        {
            // read behavior type
            var behaviorType = (EBehaviorType)Enum.Parse(typeof(EBehaviorType), _reader.GetAttribute("BehaviorType"));

            // create new behavior
            BehaviorComponent result = CreateBehavior(behaviorType);
            // Composites read their Children here, recursing back into ReadBehavior for each
            // child.
            result.Read(_reader);

            return result;
        }

        /// <summary>
        /// Calls the attach if actions are <see cref="BehaviorReturnCode.Running"/>.
        /// </summary>
        /// <param name="_runtimeData">The runtime data.</param>
        private void CallAttachOnRunningActions(ITreeRuntimeData _runtimeData)
        {
            // if no executed evaluate available, take the first run ones
            int i = _runtimeData.LastTicked.Count;
            // With nothing ticked yet, the tree is ticked once so there is something to attach to.
            if (i == 0)
            {
                Behave(_runtimeData);
                i = _runtimeData.LastTicked.Count;
            }

            bool attachable = false;
            bool attached = false;
            for (int j = 0; j < i; j++)
            {
                var reactionComponent = _runtimeData.LastTicked[j];
                if (reactionComponent is IHasAttachDelegate)
                {
                    attachable = true;
                    // Only actions still Running get Attach; finished ones are skipped.
                    if (_runtimeData.RequestBehaviorRuntimeData(reactionComponent).ReturnCode == BehaviorReturnCode.Running)
                    {
                        (reactionComponent as IHasAttachDelegate).Attach();
                        attached = true;
                    }
                }
            }

            // if none attached call default attach method
            if (attachable && !attached)
            {
                // The default attach runs only when at least one attachable action was ticked and
                // none of them is Running. A tick with no attachable actions calls nothing.
                DelegateHolder.GetDefaultAttachDelegate()();
            }
        }

        /// <summary>
        /// Cancels the no longer running actions.
        /// </summary>
        /// <param name="_runtimeData">The runtime data.</param>
        private void CancelNoLongerRunning(ITreeRuntimeData _runtimeData)
        {
            for (int i = _runtimeData.LastTicked.Count, j = 0; j < i; j++)
            {
                BehaviorComponent behaviorComponent = _runtimeData.LastTicked[j];
                if (!_runtimeData.LastTickedSet.Contains(behaviorComponent))
                {
                    IBehaviorRuntimeData data = _runtimeData.RequestBehaviorRuntimeData(behaviorComponent);
                    var cancelableReactionComponent = behaviorComponent as IHasCancelDelegate;
                    // IHasCancelDelegate components are only cancelled if they were Running, so
                    // finished actions keep their return code.
                    if (cancelableReactionComponent != null && data.ReturnCode == BehaviorReturnCode.Running)
                    {
                        cancelableReactionComponent.Cancel(data);
                    }

                    var reactionComposite = behaviorComponent as AbstractComposite;
                    if (reactionComposite != null)
                    {
                        // Composites are reset whatever their return code, which drops a
                        // Selector's resume index.
                        reactionComposite.Cancel(data);
                    }
                }
            }
        }
    }
}
