/*
 * Scripted camera for the air assassination. It offers two setups at the player's right upper arm,
 * one on each side, both looking at the target's spine. Its target comes from the player's current
 * base-layer animation task.
 */
using UnityEngine;

public class CameraStateScriptedAirAssassination : CameraStateScripted
{
    public CameraStateScriptedAirAssassination()
    {
        // Offsets are in m_orientation, whose forward runs from the target toward the player. So z
        // 1 places the camera one unit beyond the arm, away from the target, and x 1.7 puts it to
        // that frame's right. The second setup uses x -1.4, on the left.
        ScriptValues scriptValues = new ScriptValues();
        scriptValues.cameraReference = ScriptValues.Reference.Player;
        scriptValues.cameraOffset = new Vector3(1.7f, 0.2f, 1f);
        scriptValues.useCameraBone = true;
        scriptValues.cameraBone = HumanBodyBones.RightUpperArm;
        scriptValues.cameraDamping = 0.2f;
        scriptValues.lookAtReference = ScriptValues.Reference.Target;
        scriptValues.lookAtOffset = new Vector3(0f, 0.2f, 0.2f);
        scriptValues.useLookAtBone = true;
        scriptValues.lookAtBone = HumanBodyBones.Spine;
        scriptValues.lookAtDamping = 0.2f;
        ScriptValues scriptValues2 = new ScriptValues();
        scriptValues2.cameraReference = ScriptValues.Reference.Player;
        scriptValues2.cameraOffset = new Vector3(-1.4f, 0.2f, 1f);
        scriptValues2.useCameraBone = true;
        scriptValues2.cameraBone = HumanBodyBones.RightUpperArm;
        scriptValues2.cameraDamping = 0.2f;
        scriptValues2.lookAtReference = ScriptValues.Reference.Target;
        scriptValues2.lookAtOffset = new Vector3(0f, 0.2f, 0.2f);
        scriptValues2.useLookAtBone = true;
        scriptValues2.lookAtBone = HumanBodyBones.Spine;
        scriptValues2.lookAtDamping = 0.2f;
        m_valuesList = new ScriptValues[2]
        {
            scriptValues,
            scriptValues2
        };
    }

    public override AcierCameraController.ECameraState StateType
    {
        get
        {
            return AcierCameraController.ECameraState.AirAssassination;
        }
    }

    protected override GameObject FindTarget()
    {
        AnimationTaskManager taskManager = LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager;
        // The current base-layer task must be an AnimationTaskAssassinateAirInstigator; the cast
        // throws for any other task type.
        AnimationTaskAssassinateAirInstigator animationTaskAssassinateAirInstigator = (AnimationTaskAssassinateAirInstigator)taskManager.GetCurrentTask(AnimationTaskManager.ELayer.Base);
        return animationTaskAssassinateAirInstigator.Target;
    }
}
