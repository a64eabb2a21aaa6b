/*
 * Plays the skill wheel's entry animation and its sounds. The hit and enter sounds are loaded
 * while the object is enabled and unloaded when it is disabled. GetElementsAndPlayAnimations
 * restarts every tween group: the first outer group slides in from x = -2000, the second from x =
 * 2000 after 0.4 s, the inner scale tweens play staggered with a hit sound, and the independent
 * tweens replay with their own settings. The enter sound plays once for the first element of each
 * positional group.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;

public class SkillWheelAnimationHandler : MonoBehaviour
{
    [SerializeField]
    private List<TweenScale> innerElements;
    [SerializeField]
    private List<TweenPosition> outerElements1;
    [SerializeField]
    private List<TweenPosition> outerElements2;
    [SerializeField]
    private List<TweenPosition> m_idependentElements1;
    [SerializeField]
    private List<TweenAlpha> m_idependentElements2;
    static EventDelegate.Callback dgf;


    public void GetElementsAndPlayAnimations()
    {
        InitializeElements();

    }

    void OnEnable()
    {
        AudioManager.Instance.Load(Singleton<AudioGameIds>.Instance.ac_sfx_ui_skillwheel_hitwheel);
        AudioManager.Instance.Load(Singleton<AudioGameIds>.Instance.ac_sfx_ui_skillwheel_screen_enter);
    }

    void OnDisable()
    {
        AudioManager.Instance.Unload(Singleton<AudioGameIds>.Instance.ac_sfx_ui_skillwheel_hitwheel);
        AudioManager.Instance.Unload(Singleton<AudioGameIds>.Instance.ac_sfx_ui_skillwheel_screen_enter);
    }

    void InitializeElements()
    {
        for (int idx = 0; idx < outerElements1.Count; ++idx)
        {
            TweenPosition tween = outerElements1[idx];

            // The tween ends at the element's local position as read at call time, with z forced
            // to 1.
            tween.from = new Vector3(-2000, tween.transform.localPosition.y, 1);
            tween.to = new Vector3(tween.transform.localPosition.x, tween.transform.localPosition.y, 1);

            // Staggers the slide-ins: elements 0, 1 and 2 start after 0, 0.1 and 0.2 seconds.
            tween.delay = idx * .1f;
            tween.ResetToBeginning();
            tween.PlayForward();
            // Only the first element triggers the enter sound, timed to its delay.
            if (idx == 0)
                StartCoroutine(PlayOnEnterDelayed(tween.delay));
        }

        for (int idx = 0; idx < outerElements2.Count; ++idx)
        {
            TweenPosition tween = outerElements2[idx];

            tween.from = new Vector3(2000, tween.transform.localPosition.y, 1);
            tween.to = new Vector3(tween.transform.localPosition.x, tween.transform.localPosition.y, 1);

            // Starts after the first group: element 2 waits 0.4 + 0.2 = 0.6 seconds.
            tween.delay = .4f + idx * .1f;
            tween.ResetToBeginning();
            tween.PlayForward();
            if (idx == 0)
                StartCoroutine(PlayOnEnterDelayed(tween.delay));
        }

        for (int idx = 0; idx < innerElements.Count; ++idx)
        {
            var tween = innerElements[idx];
            tween.delay = idx * .1f;
            // A BBTweenCustom is added once per object and mirrors the scale tween at 84% of its
            // duration, so its finish fires the hit sound before the scale ends: a 0.5 s tween
            // gives 0.42 s.
            var custom = tween.gameObject.AddComponentIfNotExist<BBTweenCustom>();

            custom.animationCurve = tween.animationCurve;
            custom.delay = tween.delay;
            custom.duration = tween.duration * .84f;
            // Registered as one-shot, so the callback removes itself after firing and replays do
            // not stack sounds.
            EventDelegate.Add(custom.onFinished, () => {AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_skillwheel_hitwheel);}, true);
            custom.StartTweenPlayForward();

            tween.ResetToBeginning();
            tween.PlayForward();
        }

        for (int idx = 0; idx < m_idependentElements1.Count; ++idx)
        {
            var tween = m_idependentElements1[idx];
            tween.ResetToBeginning();
            tween.PlayForward();
            // Uses the delay already set on this tween, since this loop does not assign one.
            if (idx == 0)
                StartCoroutine(PlayOnEnterDelayed(tween.delay));

        }

        for (int idx = 0; idx < m_idependentElements2.Count; ++idx)
        {
            var tween = m_idependentElements2[idx];
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }

    IEnumerator PlayOnEnterDelayed(float _delay)
    {
        // WaitForSeconds runs on scaled time, so the sound stays in step with the tween delays.
        yield return new WaitForSeconds(_delay);
        AudioManager.Instance.Play(Singleton<AudioGameIds>.Instance.ac_sfx_ui_skillwheel_screen_enter);
    }
}
