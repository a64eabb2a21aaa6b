/*
 * A plot state that finishes once every listed animator has zero root-motion displacement, or once
 * its wait budget runs out. OnStart launches a coroutine on Main.Instance that checks at once and
 * then every 0.2 seconds until CheckIfFinished reports done.
 */
using System.Collections;
using SharedBaseLib.Core;
using SolraDor;
using UnityEngine;

public class AnimationPlotStateWaitForMovementStopped : AnimationPlotStateBase
{
    private float m_maxWaitTimeSec = 2.0f;
    private float m_checkFrequencySec = 0.2f;
    private BBList<AnimationController> m_animationControllers;

    public AnimationPlotStateWaitForMovementStopped(BBList<AnimationController> _animationControllers)
    {
        this.m_animationControllers = _animationControllers;
    }

    public override void OnStart()
    {
        base.OnStart();
        Main.Instance.StartCoroutine(WaitForStop(this, m_checkFrequencySec));
    }

    public bool CheckIfFinished()
    {
        bool _allStopped = true;

        // Each check spends 0.2 of the 2-second budget no matter how much real time passed. After
        // roughly ten checks the budget is used up, the loop is skipped and the state finishes
        // unconditionally.
        if (m_maxWaitTimeSec > 0)
        {
            for (int _index = 0; _index < m_animationControllers.Count; _index++)
            {
                AnimationController _ac = m_animationControllers[_index];
                if (MathHelper.Approximately(0, _ac.Animator.deltaPosition.magnitude) == false)
                {
                    _allStopped = false;
                    break;
                }
            }
            m_maxWaitTimeSec -= m_checkFrequencySec;
        }

        // The owner is notified on every call that returns true, but the coroutine stops calling
        // after the first.
        if (_allStopped)
        {
            Finished = true;
            Owner.OnStateFinished(this);
        }

        return _allStopped;
    }

    private IEnumerator WaitForStop(AnimationPlotStateWaitForMovementStopped _state, float _waitSec)
    {
        bool _done = false;
        while (!_done)
        {
            _done = _state.CheckIfFinished();
            if (!_done)
            {
                yield return new WaitForSeconds(_waitSec);
            }
        }
    }
}
