/*
 * A scripted camera for NPC interaction. One preset places the camera off the player's right upper
 * arm and aims at the interacting NPC's head bone. FindTarget also caches that NPC's Animator,
 * which lets the raycast start sit just above the same bone.
 */
using System;
using Assets.Scripts.Mission.Logic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CameraStateNPC : CameraStateScripted
{
    private Animator m_animator;

    public CameraStateNPC()
    {
        var forwards = new ScriptValues
        {
            cameraReference   = ScriptValues.Reference.Player,
            cameraOffset      = new Vector3(-1.0f, 0.5f, 0.8f),
            useCameraBone     = true,
            cameraBone        = HumanBodyBones.RightUpperArm,
            cameraDamping     = 1.5f,
            lookAtReference   = ScriptValues.Reference.Target,
            lookAtOffset      = new Vector3(0.95f, -0.8f, -0.18f),
            useLookAtBone     = true,
            lookAtBone        = HumanBodyBones.Head,
            lookAtDamping     = 1.5f
        };

        m_valuesList = new[]
        {
            forwards
        };
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.NPC; }
    }

    protected override GameObject FindTarget()
    {
        // Returns null when the interaction id is not valid. In that case m_animator keeps
        // whatever it held from an earlier call.
        EntityId id = PlayerHelper.CurrentInteractionNpc;
        if (id.IsValid)
        {
            m_animator = id.GameEntity.GameObject.GetComponent<Animator>();
            return id.GameEntity.GameObject;
        }
        return null;
    }

    protected override Vector3 CalculateRaycastStart()
    {
        // Starts the raycast 0.6 units above the preset's look-at bone on the NPC. With no cached
        // animator, it falls back to the damped look-at position.
        if (m_animator != null)
        {
            return m_animator.GetBoneTransform(m_values.lookAtBone).position + Vector3.up * 0.6f;
        }
        return m_lookAtDampedPosition;
    }
}
