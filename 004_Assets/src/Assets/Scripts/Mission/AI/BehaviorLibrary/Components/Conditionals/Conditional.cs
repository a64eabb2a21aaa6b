/*
 * Wraps a parameterless bool delegate looked up by name in the tree's DelegateHolder and turns its
 * result into Success or Failure. Read takes the name from the XML Delegate attribute and stores
 * it as an index. Setting that index resolves and caches the delegate, so the delegate exists only
 * after this chain has run.
 */
using System.Xml;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Conditionals
{
    /// <summary>
    /// A conditional for, e.g., guard blocks for selectors.
    /// Returns success, if a given condition is met, failure, if not.
    /// </summary>
    public class Conditional : BehaviorComponent, IHasDelegate
    {
        /// <summary>
        /// Index into the DelegateHolder's conditional delegates; both the name and the delegate
        /// are derived from it.
        /// </summary>
        private int m_delegateEnumIndex;

        public Conditional()
        {
            Name = "Conditional";
            BehaviorType = EBehaviorType.Conditional;
        }

        public string DelegateEnumEntry
        {
            get
            {
                // The name is recomputed from the index on every read rather than stored.
                return Tree.DelegateHolder.ConvertConditionalIndexToString(DelegateEnumIndex);
            }
            private set
            {
                // Private, so only Read sets the name, and the name is kept only as its index.
                DelegateEnumIndex = Tree.DelegateHolder.ConvertConditionalStringToIndex(value);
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
                // The index is stored first, then the delegate is resolved again through its name.
                // Setting either property therefore keeps Delegate in step.
                m_delegateEnumIndex = value;
                var delegateName = Tree.DelegateHolder.ConvertConditionalIndexToString(value);
                Delegate = Tree.DelegateHolder.GetConditionalDelegate(delegateName);
            }
        }

        public delegate bool DelegateType();
        public DelegateType Delegate { get; private set; }
        
        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // The delegate is invoked without a null check. ToString reports "Delegate Invalid"
            // for a node whose delegate is null.
            bool result = Delegate();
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
            // Base attributes are read first, then the Delegate attribute is resolved through
            // DelegateEnumEntry.
            base.Read(_reader);
            string delegateString = _reader.GetAttribute("Delegate");
            DelegateEnumEntry = delegateString;
        }
    }
}
