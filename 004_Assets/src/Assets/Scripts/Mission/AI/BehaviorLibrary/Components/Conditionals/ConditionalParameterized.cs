/*
 * Works like the plain conditional, but its delegate takes an IParameterContainer, so one named
 * test can be reused with different configured values. Read resolves the delegate by name, asks
 * the DelegateHolder for the container that matches the delegate's index, and lets the container
 * read its values from the XML that follows. Each tick passes that container to the delegate and
 * maps true to Success and false to Failure.
 */
using System.Xml;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Conditionals
{
    /// <summary>
    /// A conditional for, e.g., guard blocks for selectors.
    /// Returns success, if a given condition is met, failure, if not.
    /// </summary>
    public class ConditionalParameterized : BehaviorComponent, IHasDelegate, IHasDelegateParameterized
    {
        /// <summary>
        /// Index into the DelegateHolder's parameterized conditionals, resolved through the
        /// parameterized conversion methods rather than the plain conditional ones.
        /// </summary>
        private int m_delegateEnumIndex;

        public ConditionalParameterized()
        {
            Name = "ConditionalParameterized";
            BehaviorType = EBehaviorType.ConditionalParameterized;
        }

        public string DelegateEnumEntry
        {
            get
            {
                return Tree.DelegateHolder.ConvertConditionalParameterizedIndexToString(DelegateEnumIndex);
            }
            private set
            {
                DelegateEnumIndex = Tree.DelegateHolder.ConvertConditionalParameterizedStringToIndex(value);
            }
        }

        public int DelegateEnumIndex
        {
            get
            {
                return m_delegateEnumIndex;
            }
            set
            {
                // Setting the index resolves Delegate again through the name, keeping the two in
                // step.
                m_delegateEnumIndex = value;
                var delegateName = Tree.DelegateHolder.ConvertConditionalParameterizedIndexToString(value);
                Delegate = Tree.DelegateHolder.GetConditionalParameterizedDelegate(delegateName);
            }
        }

        public delegate bool DelegateType(IParameterContainer _container);
        public DelegateType Delegate { get; private set; }

        /// <summary>
        /// The setter is public, so a container can also be assigned outside Read. BehaveInternal
        /// passes whatever is set here.
        /// </summary>
        public IParameterContainer ParameterContainer { get; set; }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // The delegate is called without a null check and receives the container exactly as
            // stored.
            bool result = Delegate(this.ParameterContainer);
            _behaviorRuntimeData.ReturnCode = result ? BehaviorReturnCode.Success : BehaviorReturnCode.Failure;
        }

        public override string ToString()
        {
            if (Delegate != null)
            {
                return string.Format("{0}:{1}:{2}", GetType().Name, Name, DelegateEnumEntry);
            }
            else
            {
                return string.Format("{0}:{1}:Delegate Invalid", GetType().Name, Name);
            }
        }

        public override void Read(XmlReader _reader)
        {
            base.Read(_reader);
            string delegateString = _reader.GetAttribute("Delegate");
            DelegateEnumEntry = delegateString;
            // The container is created only after DelegateEnumEntry has been set, so its type
            // matches the chosen delegate. Swapping these two lines would create it for the
            // previous index.
            ParameterContainer = Tree.DelegateHolder.CreateConditionalParameterContainer(DelegateEnumIndex);
            // The container advances the reader to its own element, named after the container's
            // class, and takes its attributes from that element.
            this.ParameterContainer.Read(_reader);
        }
    }
}
