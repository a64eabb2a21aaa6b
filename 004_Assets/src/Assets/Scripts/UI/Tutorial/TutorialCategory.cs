/*
 * Holds the tutorial steps of one category, kept sorted by flow id, and moves through them.
 * NextStep and SetFirstAvailableStep pick the next id that has steps. SetCurrentStep switches on
 * all steps sharing that id together, but only if each one allows showing, and saves a successful
 * switch to the player profile. SetFinished deactivates the current steps and, unless the finished
 * entitlement is already owned, reports completion over the network before clearing the current id
 * and calling back. Categories themselves are ordered by Index.
 */
using SolraDor.Utils;
using System.Collections.ObjectModel;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Tutorial.Flow;
using SharedBaseLib.Core;
using AcierProtocol;
using Assets.Scripts.UI.Network;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.Utils.Extensions;
using System;

namespace Assets.Scripts.UI.Tutorial
{
    public class TutorialCategory
    {
        public class LessComparer : System.Collections.Generic.IComparer<ITutorialFlowable>
        {
            public int Compare(ITutorialFlowable _a, ITutorialFlowable _b)
            {
                // Ascending by flow id; steps with equal ids compare as equal.
                return _a.Index < _b.Index ? -1 : ( _a.Index > _b.Index ? 1 : 0);
            }
        }

        private readonly ETutorialCategory m_category;
        /// <summary>
        /// Sorted ascending by Index after every Add and Remove, and FindNext relies on that order.
        /// </summary>
        private readonly BBList<ITutorialFlowable> m_tutorials = new BBList<ITutorialFlowable>();
        private readonly LessComparer m_comparer = new LessComparer();

        public TutorialCategory(ETutorialCategory _category)
        {
            m_category = _category;
            // -1 is the unset category position used by the comparison operators.
            Index = -1;
        }

        public ETutorialCategory Category
        {
            get { return m_category; }
        }

        public STutorialFlowId CurrentFlowId { get; private set; }
        public bool Finished { get; private set; }
        public int Index { get; set; }
        public bool AnyFlowWasActive { get; private set; }

        public ReadOnlyCollection<ITutorialFlowable> Tutorials
        {
            get { return m_tutorials.AsReadOnly(); }
        }

        public void Init(AcierProtocol.Tutorial.Category _category = null)
        {
            // Finished comes from entitlements the player already owns; the argument is not read.
            Finished = TutorialHelper.OwningFinishedEntitlements(Category);
            CurrentFlowId = STutorialFlowId.Invalid;
        }

        public void Add(ITutorialFlowable _tutorial)
        {
            m_tutorials.Add(_tutorial);
            m_tutorials.Sort(m_comparer);
        }

        public void Remove(ITutorialFlowable _tutorial)
        {
            // Deactivated before removal so a step does not stay shown after leaving the list.
            _tutorial.Deactivate();
            m_tutorials.Remove(_tutorial);
            m_tutorials.Sort(m_comparer);
        }

        public void Purge()
        {
            for (int i = 0; i < m_tutorials.Count; ++i)
            {
                if (m_tutorials[i] != null)
                {
                    m_tutorials[i].Deactivate();
                }
            }
            m_tutorials.Clear();
        }

        public bool SetFirstAvailableStep()
        {
            bool ret = NextStep(STutorialFlowId.Invalid);
            return ret;
        }

        /// <summary>
        /// Example: with current id 3 and new id 5 that has two steps, CurrentFlowId becomes 5 and
        /// the steps at 3 are deactivated. Both steps at 5 are then activated only if both allow
        /// showing.
        /// </summary>
        public bool SetCurrentStep(STutorialFlowId _index)
        {
            var currentFlow = CurrentFlowId;
            var currentFlows = FindAll(currentFlow);
            var newFlows = FindAll(_index);

            if (newFlows.Count > 0)
            {
                CurrentFlowId = _index;

                if (currentFlows.Count > 0)
                {
                    Deactivate(currentFlows);
                }

                if (Activate(newFlows))
                {
                    var currentFlowInt = CurrentFlowId;
                    var pm = Singleton<StateManager>.Instance.ProfileManager;
                    var tutorCat = TutorialHelper.GetProfileTutorialCategory(pm.Profile, Category);
                    // The profile is written only when it has no record for this category or its
                    // stored counter differs, so no request is sent for a step already saved.
                    if (tutorCat == null || tutorCat.counter != currentFlowInt)
                    {
                        pm.SetTutorialStep(Category, currentFlowInt, null, null);
                    }

                    return true;
                }
            }

            // Reached when no step has the new id or one of them refused. The previous id is
            // restored, but steps deactivated above are not reactivated.
            CurrentFlowId = currentFlow;
            return false;
        }

        public void SetFinished(AsyncCallback _callback)
        {
            var currentFlows = FindAll(CurrentFlowId);

            if (currentFlows.Count > 0)
            {
                Deactivate(currentFlows);
            }

            var profileManager = Singleton<StateManager>.Instance.ProfileManager;
            // A player who already owns the finished entitlement needs no request, so
            // OnSetFinished runs at once with a null result.
            if (!TutorialHelper.OwningFinishedEntitlements(Category))
            {
                UINetworkAdaptor.BlockedNetworkRequest(
                    _asyncCallback => profileManager.SetTutorialFinished(Category, _asyncCallback),
                    null,
                    ar => OnSetFinished(ar, _callback)
                );
            }
            else
            {
                OnSetFinished(null, _callback);
            }
        }

        private void OnSetFinished(IAsyncResult _ar, AsyncCallback _callback)
        {
            // On an error result nothing is reset and _callback is not called.
            if (_ar == null || !_ar.IsError())
            {
                CurrentFlowId = STutorialFlowId.Invalid;
                Singleton<UIScreenManager>.Instance.HideCurrentPopupScreen();
                _callback(_ar);
            }
        }

        /// <summary>
        /// Example with steps at ids 3, 5, 5 and 8: NextStep(Invalid) first tries id 0, which has
        /// no steps, then recurses to 3. If the step at 3 refuses, it tries 5 and then 8, and
        /// returns false once FindNext finds no larger id. An empty list only resets CurrentFlowId.
        /// </summary>
        public bool NextStep(STutorialFlowId _current)
        {
            bool ret = false;

            if (m_tutorials.Count > 0)
            {
                var nextId = _current == STutorialFlowId.Invalid
                    ? new STutorialFlowId(0)
                    : FindNext(_current);

                if (nextId != STutorialFlowId.Invalid)
                {
                    ret = SetCurrentStep(nextId);
                    if (!ret)
                    {
                        ret = NextStep(nextId);
                    }
                }
            }
            else
            {
                CurrentFlowId = STutorialFlowId.Invalid;
            }

            return ret;
        }

        private STutorialFlowId GetMinimumStep()
        {
            // Invalid (-1) or any negative id is clamped to 0.
            return CurrentFlowId < 0 ? new STutorialFlowId(0) : CurrentFlowId;
        }

        private STutorialFlowId GetMaximumStep()
        {
            var flowId = FlowIdHelper.GetMaxOfCategory(Category);
            return flowId.ToTutorialFlowId();
        }

        private bool Activate(BBList<ITutorialFlowable> _tutorials)
        {
            // All-or-nothing: every step is checked before any is activated, so a single refusal
            // leaves the whole group inactive.
            bool canActivate = true;
            for (int i = 0; i < _tutorials.Count; ++i)
            {
                var tut = _tutorials[i];
                if (!tut.ConditionAllowShow())
                    canActivate = false;
            }

            if (canActivate)
            {
                for (int i = 0; i < _tutorials.Count; ++i)
                {
                    _tutorials[i].Activate();
                    // Stays true once any step has been activated; nothing here resets it.
                    AnyFlowWasActive = true;
                }
            }

            return canActivate;
        }

        private void Deactivate(BBList<ITutorialFlowable> _tutorials)
        {
            for (int i = 0; i < _tutorials.Count; ++i)
            {
                _tutorials[i].Deactivate();
            }
        }

        private BBList<ITutorialFlowable> FindAll(STutorialFlowId _id)
        {
            BBList<ITutorialFlowable> ret = new BBList<ITutorialFlowable>();

            for (int i = 0; i < m_tutorials.Count; ++i)
            {
                if (m_tutorials[i].Index == _id)
                {
                    ret.Add(m_tutorials[i]);
                }
            }

            return ret;
        }

        private STutorialFlowId FindNext(STutorialFlowId _old)
        {
            for (int i = 0; i < m_tutorials.Count; ++i)
            {
                // Because the list is sorted, the first larger id is the smallest id after _old.
                if (_old < m_tutorials[i].Index)
                    return m_tutorials[i].Index;
            }

            return STutorialFlowId.Invalid;
        }

        public bool GetIsStepActive()
        {
            var anyActive = false;
            // The increment clause reads IsActive after each pass, and the condition stops the
            // loop at the first active step. An empty list returns false.
            for (var i = 0; i < m_tutorials.Count && !anyActive; anyActive = m_tutorials[i].IsActive, i++) ;
            return anyActive;
        }

        public bool IsAtFlowId(int _flowId)
        {
            // Always false once the category is finished, whatever the current id.
            return !Finished && CurrentFlowId == _flowId;
        }

        /// <summary>
        /// Equality is reference identity: two distinct instances are never equal, even for the
        /// same category.
        /// </summary>
        public static bool operator ==(TutorialCategory _a, TutorialCategory _b)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(_a, _b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)_a == null) || ((object)_b == null))
            {
                return false;
            }

            return false;
        }

        public static bool operator !=(TutorialCategory _a, TutorialCategory _b)
        {
            return !(_a == _b);
        }

        /// <summary>
        /// Null orders before any instance; otherwise categories are ordered by Index.
        /// </summary>
        public static bool operator <(TutorialCategory _a, TutorialCategory _b)
        {
            if (_a == _b)
                return false;
            if (_a == null)
                return true;
            if (_b == null)
                return false;
            return _a.Index < _b.Index;
        }

        public static bool operator >(TutorialCategory _a, TutorialCategory _b)
        {
            if (_a == _b)
                return false;
            if (_b == null)
                return true;
            if (_a == null)
                return false;
            return _a.Index > _b.Index;
        }

        public static bool operator <=(TutorialCategory _a, TutorialCategory _b) { return _a < _b || _a == _b; }
        public static bool operator >=(TutorialCategory _a, TutorialCategory _b) { return _a > _b || _a == _b; }
    }
}
