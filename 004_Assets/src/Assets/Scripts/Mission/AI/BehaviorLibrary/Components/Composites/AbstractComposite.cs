using System.Collections.Generic;
using System.Xml;

using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites
{
    /// <summary>
    /// A composite is a group of reaction components that executes them in a specific way.
    /// </summary>
    public abstract class AbstractComposite : BehaviorComponent
    {
        protected BBList<BehaviorComponent> m_behaviors;

        protected AbstractComposite()
        {
            // No limit on children unless a subclass lowers it; Full is only consulted by
            // MoveBehavior.
            MaxChildCount = int.MaxValue;
            m_behaviors = new BBList<BehaviorComponent>();
        }

        /// <summary>
        /// Gets or sets the maximum child count.
        /// </summary>
        /// <value>
        /// The maximum child count.
        /// </value>
        public int MaxChildCount { get; protected set; }

        public bool Full
        {
            get { return m_behaviors.Count >= MaxChildCount; }
        }

        public override BBList<BehaviorComponent> Behaviors
        {
            get { return m_behaviors; }
        }

        /// <summary>
        /// Cancels the specified <see cref="IBehaviorRuntimeData" />. See also <seealso cref="IHasCancelDelegate.Cancel" />.
        /// </summary>
        /// <param name="_runtimeData">The <see cref="IBehaviorRuntimeData" />.</param>
        public void Cancel(IBehaviorRuntimeData _runtimeData)
        {
            // For IndexRuntimeData, this also resets the child index, so the composite starts over
            // on its next tick.
            _runtimeData.Reset();
        }

        /// <summary>
        /// Adds the specified reaction component.
        /// </summary>
        /// <param name="_behavior">The new <see cref="BehaviorComponent"/>.</param>
        /// <param name="_inFront">if set to <c>true</c> the new [_reaction component will be added in front].</param>
        public void AddBehavior(BehaviorComponent _behavior, bool _inFront)
        {
            // The behavior is not removed from any previous parent. Callers detach it first, as
            // MoveBehavior does.
            if (_inFront)
            {
                m_behaviors.Insert(0, _behavior);
                _behavior.Parent = this;
            }
            else
            {
                m_behaviors.Add(_behavior);
                _behavior.Parent = this;
            }
        }

        /// <summary>
        /// Inserts the behaviors and adds it to the end.
        /// </summary>
        /// <param name="_behavior">The new behavior.</param>
        public void AddBehavior(BehaviorComponent _behavior)
        {
            AddBehavior(_behavior, false);
        }

        /// <summary>
        /// Inserts the <see cref="BehaviorComponent"/> at the adjusted position.
        /// </summary>
        /// <param name="_behaviorInList">The <see cref="BehaviorComponent"/> to insert at.</param>
        /// <param name="_newBehavior">The <see cref="BehaviorComponent"/> to add.</param>
        /// <param name="_before">if set to <c>true</c> [add the <see cref="BehaviorComponent"/> before the <see cref="BehaviorComponent"/> in the list] otherwise behind.</param>
        /// <returns><c>True</c> if the <see cref="BehaviorComponent"/> has been added; otherwise <c>false</c>.</returns>
        public bool InsertBehavior(BehaviorComponent _behaviorInList, BehaviorComponent _newBehavior, bool _before)
        {
            // This ignores MaxChildCount, so it can push a composite past Full.
            return InsertBehaviorIgnoreFull(_behaviorInList, _newBehavior, _before);
        }

        /// <summary>
        /// Substitutes the specified behavior in the list and removes it.
        /// </summary>
        /// <param name="_behaviorInList">The reaction component in list.</param>
        /// <param name="_newBehavior">The new reaction component.</param>
        /// <returns><c>True</c> if the instance has been substituted; otherwise <c>false</c>.</returns>
        public bool Substitute(BehaviorComponent _behaviorInList, BehaviorComponent _newBehavior)
        {
            // add it
            if (!InsertBehaviorIgnoreFull(_behaviorInList, _newBehavior, true))
            {
                return false;
            }

            // remove it
            return RemoveBehavior(_behaviorInList);
        }

        /// <summary>
        /// Removes the specified reaction component.
        /// </summary>
        /// <param name="_behavior">The <see cref="BehaviorComponent"/> to remove.</param>
        /// <returns><c>True</c> if the <see cref="BehaviorComponent"/> has been removed; otherwise <c>false</c>.</returns>
        public bool RemoveBehavior(BehaviorComponent _behavior)
        {
            if (m_behaviors.Remove(_behavior))
            {
                _behavior.Parent = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Moves the specified <see cref="BehaviorComponent"/> in the <see cref="BehaviorComponent"/> and tries to add it to the parent.
        /// </summary>
        /// <param name="_behavior">The <see cref="BehaviorComponent"/> to move.</param>
        /// <param name="_up">if set to <c>true</c> [up].</param>
        public void MoveBehavior(BehaviorComponent _behavior, bool _up)
        {
            int index = m_behaviors.IndexOf(_behavior);
            if (index < 0)
            {
                return;
            }

            int before = index;
            if (_up)
            {
                --index;
            }
            else
            {
                ++index;
            }

            // Stepping past either end moves the behavior out of this composite into the parent,
            // next to this composite: before it when moving up, after it when moving down.
            if (index < 0 || index >= m_behaviors.Count)
            {
                if (Parent == null)
                {
                    // this is the end behaviors: already root
                    return;
                }

                // try to relocate composite
                _behavior.Parent = null;
                if (Parent.InsertBehavior(this, _behavior, _up))
                {
                    // The insert went into the parent's list, so the index before is still valid
                    // in this list.
                    m_behaviors.RemoveAt(before);
                }
                else
                {
                    // reset parent
                    _behavior.Parent = this;
                }
            }
            else
            {
                // can it be inserted?
                var composite = m_behaviors[index] as AbstractComposite;
                // A neighbouring composite that is not Full takes the behavior. Moving down puts
                // it at the composite's front and moving up at its back. For example, moving A
                // down in [A, C, B], where C is a composite, puts A first inside C.
                if (composite != null && !composite.Full)
                {
                    bool addAtFront = !_up;
                    _behavior.Parent = null;
                    composite.AddBehavior(_behavior, addAtFront);
                    // AddBehavior changed the other composite's list, so the index before still
                    // points at the moved behavior here.
                    m_behaviors.RemoveAt(before);
                }
                else
                {
                    // normal switch
                    m_behaviors.RemoveAt(before);
                    m_behaviors.Insert(index, _behavior);
                }
            }
        }

        /// <summary>
        /// Reads the element descripted by the <paramref name="_reader" />.
        /// </summary>
        /// <param name="_reader">The <see cref="System.Xml.XmlReader" />.</param>
        public override void Read(XmlReader _reader)
        {
            base.Read(_reader);

            // This scans forward to the first Children element after this Behavior's start tag.
            while (_reader.Read())
            {
                if (_reader.NodeType == XmlNodeType.Element && _reader.Name == "Children")
                {
                    int composingLevel = _reader.Depth;
                    // This stops at the first node shallower than Children. A nested composite
                    // reads through its own Children before returning, so only direct children are
                    // added here.
                    while (_reader.Read() && _reader.Depth >= composingLevel)
                    {
                        if (_reader.NodeType == XmlNodeType.Element && _reader.Name == "Behavior")
                        {
                            BehaviorComponent newBehavior = Tree.ReadBehavior(_reader);
                            AddBehavior(newBehavior);
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Inserts the behaviors ignore full.
        /// </summary>
        /// <param name="_behaviorInList">The behaviors in list.</param>
        /// <param name="_newBehavior">The new behaviors.</param>
        /// <param name="_before">if set to <c>true</c> [before].</param>
        /// <returns>True if the behavior has been inserted.</returns>
        private bool InsertBehaviorIgnoreFull(BehaviorComponent _behaviorInList, BehaviorComponent _newBehavior, bool _before)
        {
            int index = m_behaviors.IndexOf(_behaviorInList);

            // insert behind
            if (!_before)
            {
                ++index;
            }

            m_behaviors.Insert(index, _newBehavior);
            _newBehavior.Parent = this;
            return true;
        }
    }
}
