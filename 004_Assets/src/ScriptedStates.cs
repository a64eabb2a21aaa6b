/*
 * Defines scripted camera states for assassinations, chests and a pigeon coop. Each constructor
 * fills m_valuesList with one or two ScriptValues entries. An entry names a camera reference and a
 * look-at reference, offsets for each, optional humanoid bones and dampings, and in some states a
 * constant velocity and angular speeds. Each state also overrides StateType and FindTarget.
 * Assassination states read the target from the player's current base-layer animation task after
 * casting it to the matching instigator type. Chest and pigeon-coop states return the current
 * interaction object, or null when there is none. Two-entry lists hold side variants whose x
 * offsets differ in sign.
 */
using UnityEngine;
using SolraDor.Utils;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.UI;

/// <summary>
/// Single-entry setup: the camera hangs off the player root's spine and aims at the target root's
/// spine.
/// </summary>
public class CameraStateScriptedBenchAssassination : CameraStateScripted
{
    public CameraStateScriptedBenchAssassination() : base()
    {
        ScriptValues values = new ScriptValues();

        values.cameraReference = ScriptValues.Reference.PlayerRoot;
        // The camera sits 2.5 out on negative x, 1.7 up and 0.5 along z from the player reference.
        values.cameraOffset = new Vector3(-2.5f, 1.7f, 0.5f);
        values.useCameraBone = true;
        values.cameraBone = HumanBodyBones.Spine;
        values.cameraDamping = 0.2f;

        values.lookAtReference = ScriptValues.Reference.TargetRoot;
        // At 1.2 up, the look-at point is 0.5 below the camera height, with both measured from
        // their own references.
        values.lookAtOffset = new Vector3(0.0f, 1.2f, 0.0f);
        values.useLookAtBone = true;
        values.lookAtBone = HumanBodyBones.Spine;
        values.lookAtDamping = 0.2f;

        // With one entry there is no side variant to choose from.
        m_valuesList = new ScriptValues[] { values } ;
    }
    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.BenchAssassination; } }
    protected override GameObject FindTarget()
    {
        // Precondition: the bench-kill instigator task must be current on the base layer.
        // Otherwise the explicit cast below throws InvalidCastException, and a null task makes the
        // Target access throw NullReferenceException.
        AnimationTaskManager tm = LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager;
        AnimationTaskBenchKillInstigator task = (AnimationTaskBenchKillInstigator)tm.GetCurrentTask(AnimationTaskManager.ELayer.Base);
        return task.Target;
    }
}
public class CameraStateScriptedChest : CameraStateScripted
{
    public CameraStateScriptedChest() : base()
    {
        // Right variant: positive x offset and positive angular target speed.
        ScriptValues valuesRight = new ScriptValues();
        valuesRight.cameraReference = ScriptValues.Reference.Player;
        valuesRight.cameraOffset = new Vector3(1.7f, 1.8f, 1.4f);

        valuesRight.useCameraBone = true;
        valuesRight.cameraBone = HumanBodyBones.Spine;
        valuesRight.cameraDamping = 1.5f;
        // Both chest variants share this downward velocity of 0.2.
        valuesRight.cameraVelocity = new Vector3(0, -0.2f, 0); // gravity

        valuesRight.lookAtReference = ScriptValues.Reference.Target;
        // The look-at point is 0.6 above the target and uses no bone, because useLookAtBone is
        // false.
        valuesRight.lookAtOffset = new Vector3(0, 0.6f, 0.0f);

        valuesRight.useLookAtBone = false;
        valuesRight.lookAtDamping = 1.5f;

        // Angular speed starts at 0 and heads for 15 with damping 3. The left entry uses -15
        // instead, so the two variants turn in opposite directions.
        valuesRight.angularStartSpeed = 0;
        valuesRight.angularTargetSpeed = 15;
        valuesRight.angularDamping = 3;

        ScriptValues valuesLeft = new ScriptValues();
        valuesLeft.cameraReference = ScriptValues.Reference.Player;
        // Left variant: x is -1.4, not the exact mirror of the right variant's 1.7, while y and z
        // match.
        valuesLeft.cameraOffset = new Vector3(-1.4f, 1.8f, 1.4f);

        valuesLeft.useCameraBone = true;
        valuesLeft.cameraBone = HumanBodyBones.Spine;
        valuesLeft.cameraDamping = 1.5f;
        valuesLeft.cameraVelocity = new Vector3(0, -0.2f, 0); // gravity

        valuesLeft.lookAtReference = ScriptValues.Reference.Target;
        valuesLeft.lookAtOffset = new Vector3(0, 0.6f, 0.0f);

        valuesLeft.useLookAtBone = false;
        valuesLeft.lookAtDamping = 1.5f;

        valuesLeft.angularStartSpeed = 0;
        valuesLeft.angularTargetSpeed = -15;
        valuesLeft.angularDamping = 3;

        m_valuesList = new ScriptValues[] { valuesRight, valuesLeft };
    }
    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.Chest; } }
    protected override GameObject FindTarget()
    {
        // Returns null when no interaction object is current, so callers of FindTarget must accept
        // a null target.
        EntityId interactEntity = Singleton<UiMain>.Instance.LogicInterface.CurrentInteractionObject;
        if (interactEntity == EntityId.InvalidId)
            return null;

        return interactEntity.GameEntity.GameObject;
    }
}
public class CameraStateScriptedHaystackAssassination : CameraStateScripted
{
    public CameraStateScriptedHaystackAssassination() : base()
    {
        ScriptValues values = new ScriptValues();

        values.cameraReference = ScriptValues.Reference.PlayerRoot;
        // A single entry that places the camera 2.0 out on negative x, 1.7 up and 2.0 back along
        // negative z from the player root.
        values.cameraOffset = new Vector3(-2.0f, 1.7f, -2.0f);
        values.useCameraBone = true;
        values.cameraBone = HumanBodyBones.Spine;
        values.cameraDamping = 0.2f;

        values.lookAtReference = ScriptValues.Reference.TargetRoot;
        values.lookAtOffset = new Vector3(0.0f, 1.2f, 0.0f);
        values.useLookAtBone = true;
        values.lookAtBone = HumanBodyBones.Spine;
        values.lookAtDamping = 0.2f;


        m_valuesList = new ScriptValues[] { values };
    }
    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.HaystackAssassination; } }
    protected override GameObject FindTarget()
    {
        // Requires the haystack-kill instigator task to be current on the base layer; any other
        // task type makes the cast throw.
        AnimationTaskManager tm = LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager;
        AnimationTaskHayStackKillInstigator task = (AnimationTaskHayStackKillInstigator)tm.GetCurrentTask(AnimationTaskManager.ELayer.Base);
        return task.Target;
    }
}
public class CameraStateScriptedLeapAssassination : CameraStateScripted
{
    public CameraStateScriptedLeapAssassination() : base()
    {
        ScriptValues valuesRight = new ScriptValues();

        valuesRight.cameraReference = ScriptValues.Reference.Player;
        // Anchored on the right upper arm: x is 2.0, y is 0.2 and z is 1.6, whereas the left
        // variant uses -1.8 and 1.5.
        valuesRight.cameraOffset = new Vector3(2.0f, 0.2f, 1.6f);
        valuesRight.useCameraBone = true;
        valuesRight.cameraBone = HumanBodyBones.RightUpperArm;
        valuesRight.cameraDamping = 0.2f;

        valuesRight.lookAtReference = ScriptValues.Reference.Target;
        // The look-at point sits 0.2 up and 0.2 along z from the target's spine bone.
        valuesRight.lookAtOffset = new Vector3(0.0f, 0.2f, 0.2f);
        valuesRight.useLookAtBone = true;
        valuesRight.lookAtBone = HumanBodyBones.Spine;
        valuesRight.lookAtDamping = 0.2f;

        ScriptValues valuesLeft = new ScriptValues();

        valuesLeft.cameraReference = ScriptValues.Reference.Player;
        valuesLeft.cameraOffset = new Vector3(-1.8f, 0.2f, 1.5f);
        valuesLeft.useCameraBone = true;
        valuesLeft.cameraBone = HumanBodyBones.RightUpperArm;
        valuesLeft.cameraDamping = 0.2f;

        valuesLeft.lookAtReference = ScriptValues.Reference.Target;
        valuesLeft.lookAtOffset = new Vector3(0.0f, 0.2f, 0.2f);
        valuesLeft.useLookAtBone = true;
        valuesLeft.lookAtBone = HumanBodyBones.Spine;
        valuesLeft.lookAtDamping = 0.2f;

        m_valuesList = new ScriptValues[] { valuesRight, valuesLeft };
    }
    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.LeapAssassination; } }
    protected override GameObject FindTarget()
    {
        AnimationTaskManager tm = LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager;
        // Requires the leap-assassination instigator task to be current on the base layer; any
        // other task type makes the cast throw.
        AnimationTaskAssassinateLeapInstigator task = (AnimationTaskAssassinateLeapInstigator)tm.GetCurrentTask(AnimationTaskManager.ELayer.Base);
        return task.Target;
    }
}
public class CameraStateScriptedPigeonCoop : CameraStateScripted
{
    public CameraStateScriptedPigeonCoop() : base()
    {
        ScriptValues valuesRight = new ScriptValues();
        valuesRight.cameraReference = ScriptValues.Reference.Player;

        valuesRight.useCameraBone = true;
        valuesRight.cameraBone = HumanBodyBones.Spine;
        valuesRight.cameraDamping = 1.5f;

        // The offsets mirror exactly: 1.8 here and -1.8 in the left entry, with the same height
        // and depth.
        valuesRight.cameraOffset = new Vector3(1.8f, 1.5f, 1.8f);
        valuesRight.cameraVelocity = new Vector3(0, -0.1f, 0); // gravity

        // Both camera and look-at follow the player, so the camera tracks the player's own left
        // hand. lookAtOffset is not set and keeps its ScriptValues default.
        valuesRight.lookAtReference = ScriptValues.Reference.Player;
        valuesRight.useLookAtBone = true;
        valuesRight.lookAtBone = HumanBodyBones.LeftHand;
        valuesRight.lookAtDamping = 2.5f;

        // Ramps from 0 toward 15 with damping 1, lower than the chest's 3; the left entry aims for
        // -15.
        valuesRight.angularStartSpeed = 0;
        valuesRight.angularTargetSpeed = 15;
        valuesRight.angularDamping = 1;

        ScriptValues valuesLeft = new ScriptValues();
        valuesLeft.cameraReference = ScriptValues.Reference.Player;

        valuesLeft.useCameraBone = true;
        valuesLeft.cameraBone = HumanBodyBones.Spine;
        valuesLeft.cameraDamping = 1.5f;

        valuesLeft.cameraOffset = new Vector3(-1.8f, 1.5f, 1.8f);
        valuesLeft.cameraVelocity = new Vector3(0, -0.1f, 0); // gravity

        valuesLeft.lookAtReference = ScriptValues.Reference.Player;
        valuesLeft.useLookAtBone = true;
        valuesLeft.lookAtBone = HumanBodyBones.LeftHand;
        valuesLeft.lookAtDamping = 2.5f;

        valuesLeft.angularStartSpeed = 0;
        valuesLeft.angularTargetSpeed = -15;
        valuesLeft.angularDamping = 1;

        m_valuesList = new ScriptValues[] { valuesRight, valuesLeft };
    }
    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.PigeonCoop; } }
    protected override GameObject FindTarget()
    {
        // Same lookup as the chest state: it returns null when no interaction object is current.
        EntityId interactEntity = Singleton<UiMain>.Instance.LogicInterface.CurrentInteractionObject;
        if (interactEntity == EntityId.InvalidId)
            return null;

        return interactEntity.GameEntity.GameObject;
    }
}
public class CameraStateScriptedRooftopGardenAssassination : CameraStateScripted
{
    public CameraStateScriptedRooftopGardenAssassination() : base()
    {
        ScriptValues valuesRight = new ScriptValues();

        valuesRight.cameraReference = ScriptValues.Reference.PlayerRoot;
        // Both variants sit 1.7 up and 3.5 back along negative z from the player root, differing
        // only in the sign of x.
        valuesRight.cameraOffset = new Vector3(-2.0f, 1.7f, -3.5f);
        valuesRight.useCameraBone = true;
        valuesRight.cameraBone = HumanBodyBones.Spine;
        valuesRight.cameraDamping = 0.2f;

        valuesRight.lookAtReference = ScriptValues.Reference.TargetRoot;
        valuesRight.lookAtOffset = new Vector3(0.0f, 1.2f, 0.0f);
        valuesRight.useLookAtBone = true;
        valuesRight.lookAtBone = HumanBodyBones.Spine;
        valuesRight.lookAtDamping = 0.2f;

        ScriptValues valuesLeft = new ScriptValues();

        valuesLeft.cameraReference = ScriptValues.Reference.PlayerRoot;
        valuesLeft.cameraOffset = new Vector3(2.0f, 1.7f, -3.5f);
        valuesLeft.useCameraBone = true;
        valuesLeft.cameraBone = HumanBodyBones.Spine;
        valuesLeft.cameraDamping = 0.2f;

        valuesLeft.lookAtReference = ScriptValues.Reference.TargetRoot;
        valuesLeft.lookAtOffset = new Vector3(0.0f, 1.2f, 0.0f);
        valuesLeft.useLookAtBone = true;
        valuesLeft.lookAtBone = HumanBodyBones.Spine;
        valuesLeft.lookAtDamping = 0.2f;
        
        m_valuesList = new ScriptValues[] { valuesRight, valuesLeft };
    }
    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.RooftopGardenAssassination; } }
    protected override GameObject FindTarget()
    {
        AnimationTaskManager tm = LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager;
        // Requires the rooftop-garden-kill instigator task to be current on the base layer; any
        // other task type makes the cast throw.
        AnimationTaskRooftopGardenKillInstigator task = (AnimationTaskRooftopGardenKillInstigator)tm.GetCurrentTask(AnimationTaskManager.ELayer.Base);
        return task.Target;
    }
}
public class CameraStateScriptedStealthAssassination : CameraStateScripted
{
    public CameraStateScriptedStealthAssassination() : base()
    {
        ScriptValues valuesRight = new ScriptValues();

        valuesRight.cameraReference = ScriptValues.Reference.Player;
        // Matches the leap-assassination right variant except for z, which is 1.5 here against 1.6
        // there.
        valuesRight.cameraOffset = new Vector3(2.0f, 0.2f, 1.5f);
        valuesRight.useCameraBone = true;
        valuesRight.cameraBone = HumanBodyBones.RightUpperArm;
        valuesRight.cameraDamping = 0.2f;

        valuesRight.lookAtReference = ScriptValues.Reference.Target;
        valuesRight.lookAtOffset = new Vector3(0.0f, 0.2f, 0.2f);
        valuesRight.useLookAtBone = true;
        valuesRight.lookAtBone = HumanBodyBones.Spine;
        valuesRight.lookAtDamping = 0.2f;

        ScriptValues valuesLeft = new ScriptValues();

        valuesLeft.cameraReference = ScriptValues.Reference.Player;
        valuesLeft.cameraOffset = new Vector3(-1.8f, 0.2f, 1.5f);
        valuesLeft.useCameraBone = true;
        valuesLeft.cameraBone = HumanBodyBones.RightUpperArm;
        valuesLeft.cameraDamping = 0.2f;

        valuesLeft.lookAtReference = ScriptValues.Reference.Target;
        valuesLeft.lookAtOffset = new Vector3(0.0f, 0.2f, 0.2f);
        valuesLeft.useLookAtBone = true;
        valuesLeft.lookAtBone = HumanBodyBones.Spine;
        valuesLeft.lookAtDamping = 0.2f;


        m_valuesList = new ScriptValues[] { valuesRight, valuesLeft };
    }
    public override AcierCameraController.ECameraState StateType { get { return AcierCameraController.ECameraState.StealthAssassination; } }
    protected override GameObject FindTarget()
    {
        AnimationTaskManager tm = LogicMain.PlayerEntity.UnityComponentCache.AnimationController.TaskManager;
        // Requires the stealth-assassination instigator task to be current on the base layer; any
        // other task type makes the cast throw.
        AnimationTaskAssassinateStealthInstigator task = (AnimationTaskAssassinateStealthInstigator)tm.GetCurrentTask(AnimationTaskManager.ELayer.Base);
        return task.Target;
    }
}
