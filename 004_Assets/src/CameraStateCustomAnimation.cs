/*
 * Plays a camera animation clip supplied by CameraCustomAnimationHelper and copies the animated
 * transform into the camera output each frame. StartState installs and samples the clip.
 * UpdateState follows the transform, reads field of view from its x scale, and clears
 * ShouldActivateCamera once playback ends.
 */
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;

public class CameraStateCustomAnimation : CameraStateBase
{
    private Animation m_animation;

    public CameraStateCustomAnimation()
    {
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.CustomAnimated; }
    }

    /// <summary>
    /// Nothing is copied; all state comes from the helper at StartState.
    /// </summary>
    public override void CopyFrom(ICameraState _src)
    {
    }

    public override void StartState(ICameraState _previous)
    {
        base.StartState(_previous);

        CameraCustomAnimationHelper helper = Main.Instance.CameraCustomAnimationHelper;

        Transform animationTransform = helper.Animation.transform;
        if (animationTransform != null && helper.CurrentClip != null)
        {
            m_animation = helper.Animation;
            m_animation.RemoveAnimationClip();

            if (m_animation != null)
            {
                m_animation.AddClip(helper.CurrentClip, helper.CurrentClip.name);
                m_animation.Play(helper.CurrentClip.name);
                // Sampling applies the clip's first frame now, so the output read below is already
                // the animated pose.
                m_animation.Sample();

                // The clip carries the field of view in the animated transform's x scale.
                m_outputFieldOfView = animationTransform.localScale.x;
            }
            m_outputPosition = animationTransform.position;
            m_outputRotation = animationTransform.rotation;
        }
    }

    public override void EndState()
    {
        // Do not remove the animation when ending state.
        // Because this callback is called in the next camera state startup.
        // Sometimes it may removes the next camera animation or clip.
    }

    public override void UpdateState()
    {
        base.UpdateState();

        if (m_animation != null)
        {
            m_outputPosition = m_animation.transform.position;
            m_outputRotation = m_animation.transform.rotation;
            
            var scale = m_animation.transform.localScale.x;
            // Scales of 1 or less are ignored, keeping the previous field of view.
            m_outputFieldOfView = (scale > 1.0f) ? scale : m_outputFieldOfView;

            if (!m_animation.isPlaying)
            {
                CameraCustomAnimationHelper.ShouldActivateCamera = false;
            }
        }
    }
}
