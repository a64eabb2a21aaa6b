/*
 * Runs the region introduction. The camera output follows an animated object found in the scene,
 * its clips play back to back, and the mission is started once playback stops. While it runs,
 * barriers are hidden and the scene object's own Camera is disabled, with its field of view copied
 * instead. EndState shows the barriers again and sets up a fade on the player entity.
 * OnAbortedIntroduction stops the animation, which leads UpdateState to start the mission.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Mission;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

public class CameraStateIntroduction : CameraStateBase
{
    private Animation m_animation;
    private Camera m_camera;
    private BarrierManager m_cachedBarrierMgr;

    public override bool DrawAvatar
    {
        get { return false; }
    }

    /// <summary>
    /// Null until StartState has found the animation.
    /// </summary>
    public Introduction Introduction
    {
        get
        {
            if (m_animation != null)
            {
                return m_animation.GetComponent<Introduction>();
            }

            return null;
        }
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.Introduction; }
    }

    public override void CopyFrom(Assets.Scripts.Mission.Camera.ICameraState _src)
    {
    }

    public static bool HasSceneIntroAnimation()
    {
        return FindSceneIntroAnimation() != null;
    }

    /// <summary>
    /// Looks up the Introduction tag first and falls back to the EnvScenario/Introduction path;
    /// returns null when neither exists.
    /// </summary>
    public static UnityEngine.GameObject FindSceneIntroAnimation()
    {
        UnityEngine.GameObject introAnimation = UnityEngine.GameObject.FindGameObjectWithTag("Introduction");
        if (introAnimation == null)
        {
            introAnimation = UnityEngine.GameObject.Find("EnvScenario/Introduction");
        }

        return introAnimation;
    }

    public override void StartState(Assets.Scripts.Mission.Camera.ICameraState _previous)
    {
        base.StartState(_previous);

        // StartState expects this object, its Animation and its AnimationEventListener to exist;
        // HasSceneIntroAnimation lets callers check for the object first.
        UnityEngine.GameObject introAnimation = FindSceneIntroAnimation();

        m_animation = introAnimation.GetComponent<UnityEngine.Animation>();
        m_camera = introAnimation.GetComponent<UnityEngine.Camera>();

        if (m_camera != null)
        {
            // Disabled so only the controlled camera renders; its field of view is still read each
            // frame.
            m_camera.enabled = false;
        }

        List<string> clipNames = new List<string>();
        foreach (UnityEngine.AnimationState state in m_animation)
        {
            clipNames.Add(state.name);
        }

        // The first clip starts now and the rest are queued, so all clips play in enumeration
        // order.
        if (clipNames.Count > 0)
        {
            m_animation.Play(clipNames[0]);
        }

        for (int i = 1; i < clipNames.Count; i++)
        {
            m_animation.PlayQueued(clipNames[i]);
        }

        AnimationEventListener eventListener = introAnimation.GetComponent<AnimationEventListener>();
        // Animation events are only logged.
        eventListener.OnEvent += this.OnAnimationEvent;

        AudioManager.Instance.EventManager.OnRegionIntroStarted();

        m_cachedBarrierMgr = Object.FindObjectOfType<BarrierManager>();
        if (m_cachedBarrierMgr != null)
        {
            m_cachedBarrierMgr.SetVisible(false);
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // Go is called on every frame the animation is not playing, not just once.
        if (!m_animation.isPlaying)
        {
            Singleton<MissionManager>.Instance.Go();
        }

        m_outputPosition = m_animation.transform.position;
        m_outputRotation = m_animation.transform.rotation;

        if (m_camera != null)
        {
            m_outputFieldOfView = m_camera.fieldOfView;
        }
    }

    public override void EndState()
    {
        if (LogicMain.PlayerEntity != null)
        {
            // Sets up an ObjectFade on the player's object with mode Out, a 2-second duration and
            // the OnFadeFinishedDestroySelf callback, then starts it with FadeIn.
            var fade = LogicMain.PlayerEntity.GameObject.AddComponentIfNotExist<ObjectFade>();
            fade.FadeMode = AcierProtocol.EFadeMode.Out;
            fade.FadeDuration = 2.0f;
            fade.OnFadeDoneCallback = ObjectFadeCallbacks.OnFadeFinishedDestroySelf;
            fade.FadeIn();
        }

        // Restores the barriers hidden in StartState.
        if (m_cachedBarrierMgr != null)
        {
            m_cachedBarrierMgr.SetVisible(true);
        }
    }

    public void OnAnimationEvent(string _desc)
    {
        Debug.Log("CameraStateIntroduction::OnAnimationEvent: " + _desc);
    }

    public void OnAbortedIntroduction()
    {
        // Stopping playback makes the next UpdateState see isPlaying as false and start the
        // mission.
        m_animation.Stop();

        Introduction introduction = Introduction;
        if (introduction != null)
        {
            introduction.Abort();
        }
    }
}
