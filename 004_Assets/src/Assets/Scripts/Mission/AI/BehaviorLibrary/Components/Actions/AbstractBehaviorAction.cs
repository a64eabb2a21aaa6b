using System;

using UnityEngine;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Actions
{
    /// <summary>
    /// The behavior action calls a C# delegate that does whatever it wants.
    /// </summary>
    public abstract class AbstractBehaviorAction : BehaviorComponent, IHasDelegate, IHasCancelDelegate, IHasAttachDelegate
    {
        /// <summary>
        /// Gets or sets the type of the delegate, that is assigned to this action.
        /// </summary>
        /// <value>
        /// The type of the delegate.
        /// </value>
        public abstract string DelegateEnumEntry { get; protected set; }

        /// <summary>
        /// Attaches this instance.
        /// </summary>
        public abstract void Attach();

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractBehaviorAction"/> class.
        /// </summary>
        protected AbstractBehaviorAction()
        {
        }

        #region State

        /// <summary>
        /// Gets or sets the index of the <see cref="DelegateEnumEntry" /> that then gets rersolved by <see cref="DelegateEnumEntry"/>.
        /// </summary>
        /// <value>
        /// The <see cref="DelegateEnumEntry"/>'s index.
        /// </value>
        public virtual int DelegateEnumIndex { get; set; }
        #endregion

        /// <summary>
        /// Cancels the specified <see cref="IBehaviorRuntimeData" />. See also <seealso cref="IHasCancelDelegate.Cancel" />.
        /// </summary>
        /// <param name="_runtimeData">The <see cref="IBehaviorRuntimeData" />.</param>
        public virtual void Cancel(IBehaviorRuntimeData _runtimeData)
        {
            // Resetting the runtime data puts the return code back to NotCalled, so the next tick
            // starts this action fresh instead of resuming a Running state. Derived actions call
            // this before their own cancel delegate.
            _runtimeData.Reset();
        }
    }

    /// <summary>
    /// The behavior action calls a C# delegate that does whatever it wants.
    /// </summary>
    public class BehaviorAction : AbstractBehaviorAction
    {
        /// <summary>
        /// Type of the Action.
        /// </summary>
        private int m_delegateEnumIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorAction"/> class.
        /// </summary>
        public BehaviorAction()
        {
            Name = "BehaviorAction";
            BehaviorType = EBehaviorType.BehaviorAction;
        }

        /// <summary>
        /// Gets or sets the type of the delegate, that is assigned to this action.
        /// </summary>
        /// <value>
        /// The type of the delegate.
        /// </value>
        public override string DelegateEnumEntry
        {
            get
            {
                // Resolved through the tree's delegate holder on every read, so Tree must be set
                // before this is used, including by ToString.
                return Tree.DelegateHolder.ConvertActionIndexToString(DelegateEnumIndex);
            }

            protected set
            {
                // Goes through the DelegateEnumIndex setter, so assigning a name also resolves all
                // three delegates.
                DelegateEnumIndex = Tree.DelegateHolder.ConvertActionStringToIndex(value);
            }
        }

        #region State

        /// <summary>
        /// Gets or sets the resolved index of the delegate. Is needed otherwise we cannot resolve the string to find the right delegate.
        /// </summary>
        /// <value>
        /// The action type resolved.
        /// </value>
        public override int DelegateEnumIndex
        {
            get
            {
                return m_delegateEnumIndex;
            }

            set
            {
                // The index is stored first; the three delegates below are then looked up again
                // from that index, so changing the index always replaces the whole set.
                m_delegateEnumIndex = value;
                var enumEntry = Tree.DelegateHolder.ConvertActionIndexToString(value);
                Delegate = Tree.DelegateHolder.GetActionDelegate(enumEntry);
                // The cancel and attach delegates may come back null; Cancel and Attach check for
                // that. Delegate is called without a check in BehaveInternal.
                CancelDelegate = Tree.DelegateHolder.GetActionCancelDelegate(enumEntry);
                AttachDelegate = Tree.DelegateHolder.GetActionAttachDelegate(enumEntry);
            }
        }

        /// <summary>
        /// Gets the delegate.
        /// </summary>
        /// <value>
        /// The delegate.
        /// </value>
        public DelegateType Delegate { get; private set; }

        /// <summary>
        /// Gets the cancel delegate.
        /// </summary>
        /// <value>
        /// The cancel delegate.
        /// </value>
        public CancelDelegateType CancelDelegate { get; protected set; }

        /// <summary>
        /// Gets the attach delegate.
        /// </summary>
        /// <value>
        /// The attach delegate.
        /// </value>
        public AttachDelegateType AttachDelegate { get; protected set; }

        #endregion

        #region Delegates

        /// <summary>
        /// We have to use a delegate that returns a <see cref="BehaviorReturnCode"/>, because we want to be able to support Running.
        /// If we would return a bool we would have only two choices- Success or Failure. But because we need three states, we
        /// need our own return type.
        /// </summary>
        /// <param name="_lastReturnCode">The last return code.</param>
        /// <returns>Success, Failure, Running</returns>
        public delegate BehaviorReturnCode DelegateType(BehaviorReturnCode _lastReturnCode);

        /// <summary>
        /// The attach delegate type.
        /// </summary>
        public delegate void AttachDelegateType();

        /// <summary>
        /// The cancel delegate type.
        /// </summary>
        public delegate void CancelDelegateType();
        #endregion

        #region Overrides

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            // The previous return code is passed in, so the delegate sees Running while it keeps
            // running, and NotCalled on its first tick after a reset or cancel.
            _behaviorRuntimeData.ReturnCode = Delegate(_behaviorRuntimeData.ReturnCode);
        }

        /// <summary>
        /// Cancels the specified <see cref="IBehaviorRuntimeData"/>. See also <seealso cref="IHasCancelDelegate.Cancel"/>.
        /// </summary>
        /// <param name="_runtimeData">The <see cref="IBehaviorRuntimeData"/>.</param>
        public override void Cancel(IBehaviorRuntimeData _runtimeData)
        {
            // The reset runs before the cancel delegate, so the runtime data already reads
            // NotCalled when the delegate is called.
            base.Cancel(_runtimeData);
            if (CancelDelegate != null)
            {
                CancelDelegate();
            }
        }

        /// <summary>
        /// Attaches this instance.
        /// </summary>
        public override void Attach()
        {
            if (AttachDelegate != null)
            {
                AttachDelegate();
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}", GetType().Name, Name, DelegateEnumEntry);
        }

        /// <summary>
        /// Reads the element descripted by the <paramref name="_reader" />.
        /// </summary>
        /// <param name="_reader">The <see cref="System.Xml.XmlReader" />.</param>
        public override void Read(global::System.Xml.XmlReader _reader)
        {
            base.Read(_reader);
            var funcName = _reader.GetAttribute("Delegate");
            // Setting the name resolves the index and delegates. This needs Tree and its
            // DelegateHolder, which CreateBehavior and Init provide before Read is called.
            DelegateEnumEntry = funcName;

            // set pre start action
            if (Tree.PreStartAction == null)
            {
                // Only the first matching action in reading order becomes PreStartAction; later
                // matches are ignored once it is set.
                int preStartIndex = Tree.PreStartActionIndex;

                // The check requires an index above zero, so the default of -1 and index 0 never
                // select a pre-start action.
                if (preStartIndex > 0 && preStartIndex == DelegateEnumIndex)
                {
                    Tree.PreStartAction = this;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// The parameterized behavior action calls a C# delegate (like <see cref="BehaviorAction"/>), that 
    /// can support parameterization with a <see cref="IParameterContainer"/>.
    /// <para />
    /// The parameter container is generic - different signatures of parameters are supported.
    /// </summary>
    public class BehaviorActionParameterized : AbstractBehaviorAction, IHasDelegate, IHasDelegateParameterized
    {
        /// <summary>
        /// The delegate enum index.
        /// </summary>
        private int m_delegateEnumIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="BehaviorActionParameterized"/> class.
        /// </summary>
        public BehaviorActionParameterized()
        {
            Name = "BehaviorActionParameterized";
            BehaviorType = EBehaviorType.BehaviorActionParameterized;
        }

        /// <summary>
        /// Gets or sets the container that holds parameters.
        /// </summary>
        public IParameterContainer ParameterContainer { get; set; }

        #region State

        /// <summary>
        /// Gets the delegate.
        /// </summary>
        /// <value>
        /// The delegate.
        /// </value>
        public DelegateType Delegate { get; private set; }

        /// <summary>
        /// Gets the cancel delegate.
        /// </summary>
        /// <value>
        /// The cancel delegate.
        /// </value>
        public CancelDelegateType CancelDelegate { get; protected set; }

        /// <summary>
        /// Gets the attach delegate.
        /// </summary>
        /// <value>
        /// The attach delegate.
        /// </value>
        public AttachDelegateType AttachDelegate { get; protected set; }

        #endregion

        #region Delegates

        /// <summary>
        /// We have to use a delegate that returns an <see cref="BehaviorReturnCode" />, because we want to be able to support Running.
        /// If we would return a bool we would have only two choices: Success or Failure. But because we need three states, we
        /// need our own return type.
        /// </summary>
        /// <param name="_container">The parameter container.</param>
        /// <param name="_lastReturnCode">The last return code.</param>
        /// <returns>Success, Failure or Running.</returns>
        public delegate BehaviorReturnCode DelegateType(IParameterContainer _container, BehaviorReturnCode _lastReturnCode);

        /// <summary>
        /// The attach delegate type.
        /// </summary>
        /// <param name="_container">The parameter container.</param>
        public delegate void AttachDelegateType(IParameterContainer _container);

        /// <summary>
        /// The cancel delegate type.
        /// </summary>
        /// <param name="_container">The parameter container.</param>
        public delegate void CancelDelegateType(IParameterContainer _container);

        #endregion

        public override string DelegateEnumEntry
        {
            get
            {
                return Tree.DelegateHolder.ConvertActionParameterizedIndexToString(DelegateEnumIndex);
            }

            protected set
            {
                DelegateEnumIndex = Tree.DelegateHolder.ConvertActionParameterizedStringToIndex(value);
            }
        }

        /// <summary>
        /// Gets or sets the index of the delegate. Is needed otherwise we cannot resolve the string to find the right delegate.
        /// </summary>
        /// <value>
        /// The action type resolved.
        /// </value>
        public override int DelegateEnumIndex
        {
            get
            {
                return m_delegateEnumIndex;
            }

            set
            {
                m_delegateEnumIndex = value;
                var enumEntry = Tree.DelegateHolder.ConvertActionParameterizedIndexToString(value);
                Delegate = Tree.DelegateHolder.GetActionParameterizedDelegate(enumEntry);
                CancelDelegate = Tree.DelegateHolder.GetActionParameterizedCancelDelegate(enumEntry);
                AttachDelegate = Tree.DelegateHolder.GetActionParameterizedAttachDelegate(enumEntry);
            }
        }

        #region Overrides

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            _behaviorRuntimeData.ReturnCode = Delegate(ParameterContainer, _behaviorRuntimeData.ReturnCode);
        }

        /// <summary>
        /// Cancels the specified <see cref="IBehaviorRuntimeData" />. See also <seealso cref="IHasCancelDelegate.Cancel" />.
        /// </summary>
        /// <param name="_runtimeData">The <see cref="IBehaviorRuntimeData" />.</param>
        public override void Cancel(IBehaviorRuntimeData _runtimeData)
        {
            // The reset comes first here too, so the parameterized cancel delegate runs against
            // runtime data that already reads NotCalled.
            base.Cancel(_runtimeData);
            if (CancelDelegate != null)
            {
                CancelDelegate(ParameterContainer);
            }
        }

        /// <summary>
        /// Attaches this instance.
        /// </summary>
        public override void Attach()
        {
            if (AttachDelegate != null)
            {
                AttachDelegate(ParameterContainer);
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}", GetType().Name, Name, DelegateEnumEntry);
        }

        /// <summary>
        /// Reads the element descripted by the <paramref name="_reader" />.
        /// </summary>
        /// <param name="_reader">The <see cref="System.Xml.XmlReader" />.</param>
        public override void Read(global::System.Xml.XmlReader _reader)
        {
            base.Read(_reader);
            string funcName = _reader.GetAttribute("Delegate");
            DelegateEnumEntry = funcName;

            // Must come after DelegateEnumEntry is set, because the container is created from the
            // resolved DelegateEnumIndex.
            ParameterContainer = Tree.DelegateHolder.CreateActionParameterContainer(DelegateEnumIndex);
            // The subtree reader limits the container to this Behavior element. Closing it leaves
            // _reader on this element's end tag, so the composite's loop continues with the next
            // sibling.
            using (var subReader = _reader.ReadSubtree()) 
            {
                ParameterContainer.Read(subReader);
                subReader.Close();
            }
        }

        #endregion
    }
}
