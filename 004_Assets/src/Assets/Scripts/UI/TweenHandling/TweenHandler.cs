/*
 * Plays groups of BBTargetedTween components one group after another: forward in ascending group
 * id order, or in reverse in descending order. Each serialized reference entry expands into every
 * BBTargetedTween on the same game object. Each of those tweens gets the entry's group id and
 * finish setting, is validated and disabled, and its group id joins a list of distinct groups. A
 * start call resets state and either starts the first group at once or waits out the start delay,
 * after which LateUpdate drives the run. Each started group hooks OnFinished on the tweens it
 * waits for; once that count reaches zero a flag is set, and the next LateUpdate starts the next
 * group, until the list ends and the OnTweeningFinished callbacks run.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using UnityEngine;

namespace Assets.Scripts.UI.TweenHandling
{
    [Serializable]
    public class TweenHandler : MonoBehaviour
    {
        /// <summary>
        /// Real-time seconds between a start call and the first group; zero or less starts the
        /// first group inside the start call itself.
        /// </summary>
        [SerializeField]
        private float                                   m_startTimeDelay;
        /// <summary>
        /// Real time at which a delayed start is due; ResetTweenHandler sets it to zero, so
        /// StartNextTweenGroup does not wait on it after the delay has been served.
        /// </summary>
        private float                                   m_startTime;
        /// <summary>
        /// Started tweens of the current group still expected to raise onFinished; tweens marked
        /// IgnoreOnFinish are never counted.
        /// </summary>
        private int                                     m_activeTweens;
        /// <summary>
        /// Index into m_tweenGroups of the group now playing, -1 when idle; IsTweening and
        /// ResetTweenHandler both decide on it.
        /// </summary>
        private int                                     m_currentTweenGroupIndex = -1;
        private bool                                    m_tweeningPausedAtGroupFinished;
        /// <summary>
        /// Request for the next group, served in LateUpdate, so a group that finishes inside a
        /// tween callback leads to the next group starting in the following LateUpdate rather than
        /// re-entrantly.
        /// </summary>
        private bool                                    m_startNextTweenPhase;
        /// <summary>
        /// Picks StartTweenPlayForward or StartTweenPlayReverse for every tween and decides whether
        /// finished groups are re-prepared.
        /// </summary>
        private EPlayDirection                          m_playingDirection;
        // We have some animation events, which might trigger tweens together with the onFinished event of the predecessor tween.
        // Because of this, we could start a tween phase, while starting the next one frame.
        // We track this state
        private bool                                    m_isStartingTweenGroup;

        [SerializeField]
        // This List contents only the TweenObjects which are the references for each Animation. The m_allBBTweensOnTweenTarget
        // is filled by them by iterating through their attached components and adding their sibling components
        private List<TweenData>                   m_tweenRefContainer = new List<TweenData>();

        // This list contentes all TweenObjects which are priorly filled by m_tweenRefContainer.
        // this list gets reconstructed every play/reverse start to support dynamic added components without changing the component reference
        private readonly List<TweenData>          m_allBBTweensOnTweenTarget = new List<TweenData>();
        /// <summary>
        /// Distinct group ids in play order; e.g. ids 5, 0, 2 play as 0, 2, 5 forward and as 5, 2,
        /// 0 in reverse.
        /// </summary>
        private readonly List<int>                m_tweenGroups = new List<int>();
        
        /// <summary>
        /// Run once a whole run has gone past its last group.
        /// </summary>
        private List<EventDelegate>               m_onTweeningFinished = new List<EventDelegate>();

        #region For mono behavior Editor implementation

        private enum EPlayDirection
        {
            None,
            Forward,
            Reverse
        }

        /// <summary>
        /// Editor menu entry that orders the reference entries by group id and then rebuilds the
        /// expanded tween list and group ids from them.
        /// </summary>
        [ContextMenu("SortList by GroupId")]
        public void SortListByGroupId()
        {
            TweenRefContainer.Sort(CompareGroupId);
            ValidateTweens();
        }
#endregion
        private bool IsStarting { get; set; }

        public float StartTimeDelay
        {
            get { return m_startTimeDelay; }
            set { m_startTimeDelay = value; }
        }

        // returns the state of the tween
        public bool IsTweening
        {
            // True from a start call, through any start delay, until the last group finishes or a
            // reset returns the index to -1.
            get { return m_currentTweenGroupIndex >= 0 || IsStarting; }
        }

        // In order to support manually triggered tween groups, this function pauses to start the next tween group.
        // If the event OnFinish evokes IsTweeningPaused = false, it will automatically play the next group
        public bool IsTweeningPaused
        {
            get { return m_tweeningPausedAtGroupFinished; }
            // Setting true lets the playing group finish without starting the next; setting false
            // asks for the next group at once if the current one is already done. Start calls and
            // resets clear this flag, so it must be set after starting.
            set
            {
                m_tweeningPausedAtGroupFinished = value;
                if (m_currentTweenGroupIndex >= 0)
                {
                    TryStartNextTweenGroup();
                }
            }
        }

        public List<EventDelegate> OnTweeningFinished
        {
            get { return m_onTweeningFinished; }
        }

        public List<TweenData> TweenRefContainer
        {
            get { return m_tweenRefContainer; }
        }

        /// <summary>
        /// The tweens actually played; rebuilt from TweenRefContainer by ValidateTweens and also
        /// filled directly by AddTweens and AddAllSiblingsAttachedToTween.
        /// </summary>
        public List<TweenData> AllBBTweensOnTweensContainer
        {
            get { return m_allBBTweensOnTweenTarget; }
        }

        /// <summary>
        /// When true, tweens whose game object is inactive in the hierarchy are neither started nor
        /// waited for.
        /// </summary>
        public bool           IgnoreInactive { get; set; }

        #region public interface
        /// <summary>
        /// Prepares every known tween before resetting state, then begins at the lowest group id:
        /// either within this call or, with a delay, in LateUpdate once RealTime.time passes the
        /// due time.
        /// </summary>
        public void StartTweeningForward()
        {
            m_playingDirection = EPlayDirection.Forward;
            m_tweenGroups.Sort(SortAscending);
            for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
            {
                TweenData data = AllBBTweensOnTweensContainer[i];
                if (data.Tween != null)
                {
                    data.Tween.PrepareTweenForStart();
                }
            }

            ResetTweenHandler();
            if (m_startTimeDelay <= 0)
            {
                UpdateTweenPhase();
            }
            else
            {
                IsStarting = true;
                m_startTime = RealTime.time + m_startTimeDelay;
            }
        }

        /// <summary>
        /// Like the forward start, but in descending order and without preparing every tween up
        /// front; ResetFinnishedTweensStartState re-prepares each group after it has played.
        /// </summary>
        public void StartTweeningReverse()
        {
            m_playingDirection = EPlayDirection.Reverse;
            m_tweenGroups.Sort(SortDescending);

            ResetTweenHandler();
            if (m_startTimeDelay <= 0)
            {
                UpdateTweenPhase();
            }
            else
            {
                IsStarting = true;
                m_startTime = RealTime.time + m_startTimeDelay;
            }
        }

        public void ResetToBeginning()
        {
            ResetTweenHandler();
            for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
            {
                TweenData data = AllBBTweensOnTweensContainer[i];
                if (data.Tween != null)
                {
                    data.Tween.SetTweenToBeginning();
                }
            }
        }

        public void ResetToEnd()
        {
            ResetTweenHandler();
            for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
            {
                TweenData data = AllBBTweensOnTweensContainer[i];
                if (data.Tween != null)
                {
                    data.Tween.SetTweenToEnd();
                }
            }
        }

        /// <summary>
        /// Clears every list, including the OnTweeningFinished listeners, but leaves the tween
        /// components alone and does not unhook OnFinished from tweens that are still running.
        /// </summary>
        public void RemoveAllTweendReferences()
        {
            m_onTweeningFinished.Clear();
            m_tweenGroups.Clear();
            AllBBTweensOnTweensContainer.Clear();
            TweenRefContainer.Clear();
        }

        /// <summary>
        /// Destroys each tween component, which Unity completes at the end of the frame, and then
        /// drops all references.
        /// </summary>
        public void DestroyAllTweenedReferences()
        {
            for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
            {
                TweenData data = AllBBTweensOnTweensContainer[i];
                if (data.Tween != null)
                {
                    UnityEngine.Object.Destroy(data.Tween);
                }
            }

            RemoveAllTweendReferences();
        }

        /// <summary>
        /// Adds a reference entry for _checkingTween, even when it is null. It then adds every
        /// BBTargetedTween on the same game object, the given tween included, with the same group
        /// id and finish setting. Group ids added here stay unsorted until the next start call
        /// sorts them.
        /// </summary>
        public void AddAllSiblingsAttachedToTween(BBTargetedTween _checkingTween, int _groupId, bool _ignoreOnFinish)
        {
            TweenData newbbTween = new TweenData
            {
                GroupId = _groupId,
                IgnoreOnFinish = _ignoreOnFinish,
                Tween = _checkingTween
            };
            TweenRefContainer.Add(newbbTween);
            if (newbbTween.Tween != null)
            {
                BBTargetedTween[] tweens = newbbTween.Tween.GetComponents<BBTargetedTween>();

                for (int i = 0; i < tweens.Length; i++)
                {
                    newbbTween = new TweenData {Tween = tweens[i], GroupId = newbbTween.GroupId, IgnoreOnFinish = newbbTween.IgnoreOnFinish};
                    newbbTween.Tween.ValidateTween();
                    newbbTween.Tween.enabled = false;
                    AddNewTweenGroupIfNotFound(newbbTween.GroupId);
                    AllBBTweensOnTweensContainer.Add(newbbTween);
                }
            }
        }
            
        /// <summary>
        /// Adds each given tween itself, not its siblings, all in _groupId. Only the first tween
        /// becomes a reference entry, so a later ValidateTweens rebuild keeps only the tweens on
        /// that first tween's game object. A null or empty array adds nothing.
        /// </summary>
        public void AddTweens(BBTargetedTween[] _connectedTweens, int _groupId, bool _ignoreOnFinish = false)
        {
            if (!(_connectedTweens != null && _connectedTweens.Length > 0))
            {
                return;
            }

            for (int i = 0; i < _connectedTweens.Length; i++)
            {
                TweenData newbbTween = new TweenData
                {
                    Tween = _connectedTweens[i],
                    GroupId = _groupId,
                    IgnoreOnFinish = _ignoreOnFinish
                };
                newbbTween.Tween.ValidateTween();
                newbbTween.Tween.enabled = false;

                if (i == 0)
                {
                    TweenRefContainer.Add(newbbTween);
                }
                    
                AddNewTweenGroupIfNotFound(newbbTween.GroupId);
                AllBBTweensOnTweensContainer.Add(newbbTween);
            }
        }

        public void ValidateAllTweens()
        {
            if (AllBBTweensOnTweensContainer != null)
            {
                for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
                {
                    TweenData data = AllBBTweensOnTweensContainer[i];
                    if (data != null && data.Tween != null)
                    {
                        data.Tween.ValidateTween();
                    }
                }
            }
        }

        public void SetStartToCurrentValue()
        {
            if (AllBBTweensOnTweensContainer != null)
            {
                for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
                {
                    TweenData data = AllBBTweensOnTweensContainer[i];
                    if (data != null && data.Tween != null)
                    {
                        data.Tween.SetStartToCurrentValue();
                    }
                }
            }
        }

        #endregion

        #region helper functions
        protected static int SortAscending(int a, int b)
        {
            return a.CompareTo(b);
        }

        /// <summary>
        /// Negates the comparison so List.Sort yields descending order; int.CompareTo returns -1, 0
        /// or 1 here, so the negation cannot overflow.
        /// </summary>
        protected static int SortDescending(int a, int b)
        {
            return -1 * a.CompareTo(b);
        }
        #endregion

        #region Unity lifecycle
        /// <summary>
        /// Builds the expanded list and the group ids from the serialized reference entries before
        /// any start call needs them.
        /// </summary>
        private void Awake() 
        {
            ValidateTweens();
        }

        /// <summary>
        /// An interrupted run ends without OnTweeningFinished, and a new start begins again from
        /// the first group.
        /// </summary>
        private void OnDisable()
        {
            ResetTweenHandler();
        }

        private void OnDestroy()
        {
            AllBBTweensOnTweensContainer.Clear();
            m_tweenGroups.Clear();
        }
        #endregion

        #region Private interface

        private int CompareGroupId(TweenData _tweenDataA, TweenData _tweenDataB)
        {
            return _tweenDataA.GroupId.CompareTo(_tweenDataB.GroupId);
        }

        /// <summary>
        /// Clears first so that repeated calls do not duplicate entries, and skips reference
        /// entries with a null tween. Each found tween is disabled so it does not run until its
        /// group starts.
        /// </summary>
        private void ValidateTweens()
        {
            m_tweenGroups.Clear();
            AllBBTweensOnTweensContainer.Clear();

            for (int i = 0; i < TweenRefContainer.Count; i++)
            {
                TweenData data = TweenRefContainer[i];
                if (data.Tween == null)
                {
                    continue;
                }

                BBTargetedTween[] tweens = data.Tween.GetComponents<BBTargetedTween>();

                for (int j = 0; j < tweens.Length; j++)
                {
                    TweenData newbbTween = new TweenData { Tween = tweens[j], GroupId = data.GroupId, IgnoreOnFinish = data.IgnoreOnFinish};
                    newbbTween.Tween.ValidateTween();
                    newbbTween.Tween.enabled = false;
                    AddNewTweenGroupIfNotFound(newbbTween.GroupId);
                    AllBBTweensOnTweensContainer.Add(newbbTween);
                }
            }
            m_tweenGroups.Sort();
        }

        /// <summary>
        /// Unhooks OnFinished only while a run is active, so late callbacks cannot decrement
        /// m_activeTweens of a new run; it then clears the counters, the delay and the pause flag.
        /// </summary>
        private void ResetTweenHandler()
        {
            if (m_currentTweenGroupIndex >= 0)
            {
                for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
                {
                    TweenData data = AllBBTweensOnTweensContainer[i];
                    if (data.Tween != null)
                    {
                        EventDelegate.Remove(data.Tween.onFinished, OnFinished);
                    }
                }
            }
            IsStarting = false;
            m_startTime = 0;
            m_activeTweens = 0;
            m_currentTweenGroupIndex = -1;
            m_startNextTweenPhase = false;
            m_tweeningPausedAtGroupFinished = false;
        }

        /// <summary>
        /// Keeps each group id once, however many tweens share it.
        /// </summary>
        private void AddNewTweenGroupIfNotFound(int _id)
        {
            for (int i = 0; i < m_tweenGroups.Count; i++)
            {
                if (m_tweenGroups[i] == _id)
                {
                    return;
                }
            }
            m_tweenGroups.Add(_id);
        }

        /// <summary>
        /// When the count reaches zero the next group is requested, except while
        /// StartNextTweenGroup is still starting the current group; that method checks the count
        /// itself after its loop.
        /// </summary>
        private void OnFinished()
        {
            m_activeTweens--;
            if (m_activeTweens <= 0 && !m_isStartingTweenGroup)
            {
               TryStartNextTweenGroup();
            }
        }

        /// <summary>
        /// Only raises the request; the group actually starts in LateUpdate.
        /// </summary>
        private void TryStartNextTweenGroup()
        {
            if (m_activeTweens <= 0 && !IsTweeningPaused)
            {
                m_startNextTweenPhase = true;
            }
        }

        /// <summary>
        /// Returns true while the run goes on, and also while a delayed start is not yet due,
        /// without advancing; it returns false once the index passes the last group. A group with
        /// no counted tween, e.g. all IgnoreOnFinish, inactive or deactivated, is skipped by
        /// recursion: with groups 0, 1, 2 where group 1 counts nothing, group 2 starts in the same
        /// call.
        /// </summary>
        private bool StartNextTweenGroup()
        {
            if (RealTime.time < m_startTime)
            {
                return true;
            }
            m_currentTweenGroupIndex++;
            if (m_currentTweenGroupIndex >= m_tweenGroups.Count)
            {
                // Stop Tweening, we are done
                return false;
            }

            m_isStartingTweenGroup = true;
            m_activeTweens = 0;

            int currentGroup = m_tweenGroups[m_currentTweenGroupIndex];

            for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
            {
                TweenData data = AllBBTweensOnTweensContainer[i];
                if (data.Tween == null || IgnoreInactive && !data.Tween.gameObject.activeInHierarchy)
                {
                    continue;
                }
                BBTargetedTween tween = data.Tween;
                if (data.GroupId != currentGroup || tween.IsDeactivated)
                {
                    continue;
                }

                // IgnoreOnFinish tweens still start with their group but never hold back the next
                // one.
                if (!data.IgnoreOnFinish)
                {                
                    m_activeTweens++;
                    EventDelegate.Add(tween.onFinished, OnFinished, true);
                }

                if (m_playingDirection == EPlayDirection.Forward)
                {
                    tween.StartTweenPlayForward();
                }
                else
                {
                    tween.StartTweenPlayReverse();
                }
            }
            m_isStartingTweenGroup = false;
            if (m_activeTweens <= 0)
            {
                return StartNextTweenGroup();
            }
            return true;
        }

        // Needed to fix the For Effect: Play Current and Reverse usage at the same time
        // If we start a tween forward/backward and let it run forever without scheduling, by using [For Effect] -> [Play Current and Reverse], 
        // we cant end this tween without destroying it. We prepare the tween for next start, by resetting it to the first keyframe, by finishing it (without onFinish event execution).
        private void ResetFinnishedTweensStartState()
        {
            // Acts only in reverse and only when the index points at a real group, which here is
            // the group that has just played; on the first call of a run the index is -1, so
            // nothing happens.
            if (m_playingDirection == EPlayDirection.Reverse && m_currentTweenGroupIndex >= 0 && m_currentTweenGroupIndex < m_tweenGroups.Count)
            {
                int currentGroup = m_tweenGroups[m_currentTweenGroupIndex];
                for (int i = 0; i < AllBBTweensOnTweensContainer.Count; i++)
                {
                    TweenData data = AllBBTweensOnTweensContainer[i];
                    if (data.Tween == null)
                    {
                        continue;
                    }
                    BBTargetedTween tween = data.Tween;
                    if (data.GroupId != currentGroup || tween.IsDeactivated)
                    {
                        continue;
                    }
                    if (tween != null)
                    {
                        tween.PrepareTweenForStart();
                    }
                }
            }
        }

        private void UpdateTweenPhase()
        {
            ResetFinnishedTweensStartState();
            // Cleared before starting, so a request raised during the start survives until the
            // next LateUpdate.
            m_startNextTweenPhase = false;
            bool isTweening = StartNextTweenGroup();
            if (!isTweening)
            {
                // The handler is idle again before the callbacks run, so a callback that calls a
                // start method begins a fresh run.
                m_currentTweenGroupIndex = -1;
                if (m_onTweeningFinished != null)
                {
                    // Copy to NOT reset the event notifications list
                    List<EventDelegate> tmpList = m_onTweeningFinished;
                    m_onTweeningFinished = new List<EventDelegate>();
                    EventDelegate.Execute(tmpList);

                    // Entries still in the old list after execution go back into the fresh list,
                    // so listeners persist across runs, and any that a callback registered during
                    // execution are kept as well.
                    for (int i = 0; i < tmpList.Count; i++)
                    {
                        EventDelegate.Add(m_onTweeningFinished, tmpList[i]);
                    }
                }
            }
        }
        #endregion

        #region Unity lifecycle
        private void LateUpdate()
        {
            if (IsStarting)
            {
                // Strictly greater: the delay counts as served only once real time is past the due
                // time.
                if (RealTime.time > m_startTime)
                {
                    IsStarting = false;
                    m_startNextTweenPhase = true;
                }
            }

            if (m_startNextTweenPhase)
            {
                UpdateTweenPhase();
            }
        }
        #endregion

        /// <summary>
        /// One played tween and its group id; with IgnoreOnFinish the tween starts with its group
        /// but the group does not wait for its onFinished.
        /// </summary>
        [Serializable]
        public class TweenData
        {
            [SerializeField]
            public int GroupId;
            [SerializeField]
            public BBTargetedTween Tween;
            [SerializeField]
            public bool IgnoreOnFinish;
        }
    }
}
