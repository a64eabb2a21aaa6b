using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;

using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    /// <summary>
    /// The base class for all behavior components.
    /// </summary>
    public abstract class BehaviorComponent
    {
        protected BehaviorComponent()
        {
            Name = "BehaviorComponent";
            BehaviorType = EBehaviorType.Invalid;
        }

        /// <summary>
        /// Gets or sets the name of this BehaviorComponent.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public AbstractComposite Parent { get; set; }

        /// <summary>
        /// Gets or sets the tree this component is attached to.
        /// </summary>
        public BehaviorTree Tree { get; set; }

        /// <summary>
        /// Returns the behavior type of this instance. It's readonly because you can not change the type
        /// during runtime.
        /// </summary>
        /// <value>
        /// The type of the behavior.
        /// </value>
        public EBehaviorType BehaviorType { get; protected set; }

        /// <summary>
        /// The behaviors might be overridden in derived types. Manually override <see cref="Behaviors" />
        /// </summary>
        /// <value>
        /// The behaviors.
        /// </value>
        public virtual BBList<BehaviorComponent> Behaviors
        {
            // Leaves have no children. Composites override this with their own list.
            get { return null; }
        }

        /// <summary>
        /// Requests the runtime data of this <see cref="BehaviorComponent"/>, registers it as ticked in the tree
        /// and behaves.
        /// </summary>
        /// <param name="_runtimeData">The tree's data.</param>
        public IBehaviorRuntimeData Behave(ITreeRuntimeData _runtimeData)
        {
            // The order matters. Registering in CurrentTicked before BehaveInternal puts a parent
            // ahead of its children. The tree then uses that list to cancel components that are
            // not ticked again.
            var data = _runtimeData.RequestBehaviorRuntimeData(this);
            Tree.CurrentTicked.Add(this);
            BehaveInternal(_runtimeData, data);
            return data;
        }

        /// <summary>
        /// Moves itself in it's parent.
        /// </summary>
        public void MoveBehavior(bool _up)
        {
            // Parent must be set; the tree root has none, so this cannot be used on it.
            Parent.MoveBehavior(this, _up);
        }

        /// <summary>
        /// Removes itself from the tree.
        /// </summary>
        public bool RemoveFromHierachy()
        {
            return Parent.RemoveBehavior(this);
        }

        #region Overrides

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0}:{1}", GetType().Name, Name);
        }

        /// <summary>
        /// Reads the element described by the current <see cref="System.Xml.XmlReader" />.
        /// </summary>
        /// <param name="_reader">The <see cref="System.Xml.XmlReader" />.</param>
        public virtual void Read(global::System.Xml.XmlReader _reader)
        {
            // This overwrites the constructor's default name. A missing Name attribute yields
            // null.
            Name = _reader.GetAttribute("Name");
        }

        protected abstract void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData);

        #endregion
    }
}
