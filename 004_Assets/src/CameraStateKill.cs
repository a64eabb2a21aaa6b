/*
 * Defines the kill camera as a scripted state with four preset shots. Every preset anchors the
 * camera on the player's right upper arm bone and aims at the target's spine. The presets differ
 * only in camera offset: x of 1.7 or -1.4 puts the camera on one side of the arm or the other, and
 * z of 1.0 or -2.8 puts it ahead of or behind the arm. FindTarget supplies the target, which is
 * the combat controller's final kill target.
 */
using Assets.Scripts.Mission.Logic;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Combat;

public class CameraStateKill : CameraStateScripted
{
    public CameraStateKill()
    {
        // Offset (1.7, 0.2, 1.0) is the positive-x, forward shot. Damping of 0.2 for both camera
        // and look-at is shared by every preset.
        var forwards = new ScriptValues
        {
            cameraReference   = ScriptValues.Reference.Player,
            cameraOffset      = new Vector3(1.7f, 0.2f, 1.0f),
            useCameraBone     = true,
            cameraBone        = HumanBodyBones.RightUpperArm,
            cameraDamping     = 0.2f,
            lookAtReference   = ScriptValues.Reference.Target,
            lookAtOffset      = new Vector3(0.0f, 0.2f, 0.2f),
            useLookAtBone     = true,
            lookAtBone        = HumanBodyBones.Spine,
            lookAtDamping     = 0.2f
        };

        var behind = new ScriptValues
        {
            cameraReference   = ScriptValues.Reference.Player,
            cameraOffset      = new Vector3(-1.4f, 0.2f, 1.0f),
            useCameraBone     = true,
            cameraBone        = HumanBodyBones.RightUpperArm,
            cameraDamping     = 0.2f,
            lookAtReference   = ScriptValues.Reference.Target,
            lookAtOffset      = new Vector3(0.0f, 0.2f, 0.2f),
            useLookAtBone     = true,
            lookAtBone        = HumanBodyBones.Spine,
            lookAtDamping     = 0.2f
        };

        // Same side as forwards but with z of -2.8, which pulls the camera 3.8 units further back
        // along the bone's frame.
        var forwardsBack = new ScriptValues
        {
            cameraReference   = ScriptValues.Reference.Player,
            cameraOffset      = new Vector3(1.7f, 0.2f, -2.8f),
            useCameraBone     = true,
            cameraBone        = HumanBodyBones.RightUpperArm,
            cameraDamping     = 0.2f,
            lookAtReference   = ScriptValues.Reference.Target,
            lookAtOffset      = new Vector3(0.0f, 0.2f, 0.2f),
            useLookAtBone     = true,
            lookAtBone        = HumanBodyBones.Spine,
            lookAtDamping     = 0.2f
        };

        var behindBack = new ScriptValues
        {
            cameraReference   = ScriptValues.Reference.Player,
            cameraOffset      = new Vector3(-1.4f, 0.2f, -2.8f),
            useCameraBone     = true,
            cameraBone        = HumanBodyBones.RightUpperArm,
            cameraDamping     = 0.2f,
            lookAtReference   = ScriptValues.Reference.Target,
            lookAtOffset      = new Vector3(0.0f, 0.2f, 0.2f),
            useLookAtBone     = true,
            lookAtBone        = HumanBodyBones.Spine,
            lookAtDamping     = 0.2f
        };

        // The array order is forwards, behind, forwardsBack, behindBack, and any selection by
        // index depends on this order.
        m_valuesList = new[]
        {
            forwards,
            behind,
            forwardsBack,
            behindBack
        };
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.Kill; }
    }

    protected override GameObject FindTarget()
    {
        // Expects FinalKillTarget to name a live entity when a target is requested, because its
        // game object is dereferenced with no check.
        EntityId id = CombatController.Instance.FinalKillTarget;
        return id.GameObjectEntity.GameObject;
    }
}
