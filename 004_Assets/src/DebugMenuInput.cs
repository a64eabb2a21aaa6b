/*
 * Builds the "Input" page of the debug menu, where immediate-mode GUI controls read and write live
 * tuning values. The values are fields of the input handler singleton and static fields of the
 * movement, animation, acrobatics and gamepad classes. OnMenu lays out two columns: general input
 * switches and the stick, tap-and-hold and double-tap boxes on the left, and the roaming, combat
 * and acrobatics boxes on the right. Every edit is written straight into the live value during
 * layout, so OnOpen and OnApply have nothing to do. OnGUI draws a separate text overlay of gamepad
 * state while the instance flag set from this page is on.
 */
using UnityEngine;
using SolraDor.Acier;
using Assets.Scripts.Mission.UI;
using SolraDor;
using SolraDor.Debug.UI;
using static Assets.Scripts.Mission.Motion.ParcourHelper;
using System;
using System.Text;
using Assets.Scripts.Mission.Motion;

public class DebugMenuInput : DebugMenuItem
{
    /// <summary>
    /// Read by OnRenderShowGamepadInputStatus on every OnGUI pass and flipped by the "Show GamePad
    /// input Status" toggle in OnMenu. It starts false, so the overlay stays hidden until that
    /// toggle is turned on.
    /// </summary>
    private bool m_showGamepadInput = false;
    public DebugMenuInput()
        : base()
    {

    }


    public override string GetName()
    {
        return "Input";
    }

    /// <summary>
    /// Unity draws GUI with a lower GUI.depth above GUI with a higher depth, so depth -1 is set
    /// before the overlay is drawn to keep it over other GUI.
    /// </summary>
    void OnGUI()
    {
        GUI.depth = -1;
        OnRenderShowGamepadInputStatus();
    }

    /// <summary>
    /// Every Begin call here must be matched by an End call in the same order on every pass. If the
    /// nesting differs between the layout and repaint passes, GUILayout raises errors. The helper
    /// methods each open and close their own box, so they can be reordered but must stay between
    /// the matching BeginVertical and EndVertical.
    /// </summary>
    public override void OnMenu()
    {
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();

        // Samples the NavMesh within 10 m of the camera controller's agent, limited to the agent's
        // area mask. On a hit the agent's transform is moved to the nearest NavMesh point;
        // otherwise an error is logged and the position is left unchanged.
        if (GUILayout.Button("Snap to NavMesh"))
        {
            UnityEngine.NavMeshAgent agent = AcierCameraController.NavMeshAgent;
            UnityEngine.NavMeshHit hit;
            if (UnityEngine.NavMesh.SamplePosition(agent.transform.position, out hit, 10.0f, agent.areaMask))
            {
                agent.transform.position = hit.position;
            }
            else
            {
                Debug.LogError("Could not snap to NavMesh: Not found");
            }
        }

        // Shows whichever interpreter the input handler currently reports as active, formatted
        // through its string conversion.
        GUILayout.Label(string.Format("Active input interpreter: {0}", AcierInputHandler.Instance.ActiveInterpreter));

        // The button label depends only on EnableStick, but each press inverts both EnableStick
        // and EnableSelect. When they start opposite, for example stick true and select false, one
        // press gives stick false and select true, so the button switches between the two hold
        // modes.
        if (GUILayout.Button(string.Format("Holding tap: {0}", AcierInputHandler.Instance.EnableStick ? "Virtual stick" : "Point to ground")))
        {
            AcierInputHandler.Instance.EnableStick = !AcierInputHandler.Instance.EnableStick;
            AcierInputHandler.Instance.EnableSelect = !AcierInputHandler.Instance.EnableSelect;
        }

        // StopMovementWhileDragging is set to the opposite of the new area flag. Switching to
        // "Screen area" sets it false, and switching back to "Two fingers" sets it true.
        if (GUILayout.Button(string.Format("Camera control: {0}", AcierInputHandler.Instance.EnableSecondTouchArea ? "Screen area" : "Two fingers")))
        {
            AcierInputHandler.Instance.EnableSecondTouchArea = !AcierInputHandler.Instance.EnableSecondTouchArea;
            CameraEvents.StopMovementWhileDragging = !AcierInputHandler.Instance.EnableSecondTouchArea;
        }

        // These text fields write the camera touch area bounds straight into the handler's fields.
        // When float.TryParse fails, for example on an empty field or a lone "-", it stores 0.
        // Each frame the field is refilled from the value with two decimals, so the text shown is
        // the parsed value rounded for display.
        if (AcierInputHandler.Instance.EnableSecondTouchArea)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("x");
            float.TryParse(GUILayout.TextField(AcierInputHandler.Instance.SecondTouchMinX.ToString("F2")), out AcierInputHandler.Instance.SecondTouchMinX);
            float.TryParse(GUILayout.TextField(AcierInputHandler.Instance.SecondTouchMaxX.ToString("F2")), out AcierInputHandler.Instance.SecondTouchMaxX);
            // Mirror negates both X bounds at once, so 0.50 and 1.00 become -0.50 and -1.00. The Y
            // bounds are not touched.
            if (GUILayout.Button("Mirror"))
            {
                AcierInputHandler.Instance.SecondTouchMinX *= -1.0f;
                AcierInputHandler.Instance.SecondTouchMaxX *= -1.0f;
            }
            GUILayout.Label("y");
            float.TryParse(GUILayout.TextField(AcierInputHandler.Instance.SecondTouchMinY.ToString("F2")), out AcierInputHandler.Instance.SecondTouchMinY);
            float.TryParse(GUILayout.TextField(AcierInputHandler.Instance.SecondTouchMaxY.ToString("F2")), out AcierInputHandler.Instance.SecondTouchMaxY);
            GUILayout.EndHorizontal();
        }

		Toggle(ref AcierInputHandler.Instance.DisableSecondTouchAreaInCombat, "Disable camera area while in combat");
		Toggle(ref AcierInputHandler.Instance.EnableGamepadInAnimus , "Enable gamepad in Animus" );
		Toggle(ref m_showGamepadInput , "Show GamePad input Status" );
		Toggle(ref AcierInputHandler.Instance.EnableTouchFeedback , "Display touch feedback");
		Toggle(ref AcierInputHandler.Instance.ShowParcourFeedback , "Display parcour helper");
		Toggle(ref AcierInputHandler.Instance.ShowPlayerSpeed , "Display player speed");
		// Runs on every pass, so the move interpreter and animation controller debug flags always
		// follow the parcour debug flag while this menu is drawn. Any other value given to them
		// elsewhere is overwritten here.
		Toggle(ref ParcourHelper.Debugging , "Display parcour debug");
		MoveInterpreter.DisplayDebug = ParcourHelper.Debugging;
		AnimationController.Debugging = ParcourHelper.Debugging;
        Toggle(ref AnimationController.WalkOnCollider, "Place agent on collider (instead of NavMesh)");
        Toggle(ref AnimatorIK.PlaceOnCollider, "Place feet on collider (instead of NavMesh)");
		// The label is formatted before the slider runs, so after a drag it shows the previous
		// value for one pass. The slider range is -0.5 m to 0.5 m.
		GUILayout.Label( string.Format("Height offset: {0}m", AnimationController.GroundHeightOffset.ToString("F2")));
        AnimationController.GroundHeightOffset = GUILayout.HorizontalSlider(AnimationController.GroundHeightOffset, -0.5f, 0.5f);

        GUILayout.Space(10);
        OnMenuVirtualStick();

        GUILayout.Space(10);
        OnMenuTapAndHold();

        GUILayout.Space(10);
        OnMenuDoubleTap();
        GUILayout.EndVertical();
        GUILayout.BeginVertical();

		OnMenuRoaming();
        GUILayout.Space(10);
		OnMenuCombat();

        GUILayout.Space(10);
        OnMenuAcrobatics();

        GUILayout.EndVertical();

        GUILayout.EndHorizontal();

        return;

    }

	/// <summary>
	/// Draws the roaming box of the right column. The auto-select radius and screen-margin sliders
	/// appear only while auto-select is on, and the select distance sliders only while EnableSelect
	/// is on. Both select distance sliders share the 0 to 5 m range and are set independently of
	/// each other.
	/// </summary>
	private void OnMenuRoaming()
	{
		GUILayout.BeginVertical("box");
		GUILayout.Label("Roaming");
		Toggle(ref MoveInterpreter.StickyInput, "Sticky input");
		GUILayout.Label(string.Format("Move distance: {0}m", MoveInterpreter.DragMoveDistance.ToString("F2")));
        MoveInterpreter.DragMoveDistance = GUILayout.HorizontalSlider(MoveInterpreter.DragMoveDistance, 0.1f, 2.0f);
		Toggle(ref MoveInterpreter.AutoSelectTarget, "Auto select targets");
        if (MoveInterpreter.AutoSelectTarget)
		{
			GUILayout.Label(string.Format("Radius: {0}m", MoveInterpreter.AutoSelectRadius.ToString("F2")));
            MoveInterpreter.AutoSelectRadius = GUILayout.HorizontalSlider(MoveInterpreter.AutoSelectRadius, 0.0f, 25.0f);
			GUILayout.Label(string.Format("Screen margin: {0}% of screen shortest side", MoveInterpreter.AutoSelectMinScreenMargin.ToString("F2")));
            MoveInterpreter.AutoSelectMinScreenMargin = GUILayout.HorizontalSlider(MoveInterpreter.AutoSelectMinScreenMargin, 0.0f, 1.0f);
		}
		Toggle(ref MoveInterpreter.VariableMoveSpeed, "Variable movement speed");
        if (AcierInputHandler.Instance.EnableSelect)
        {
            GUILayout.Label(string.Format("Select min distance: {0}m", MoveInterpreter.SelectMinDistance.ToString("F2")));
            MoveInterpreter.SelectMinDistance = GUILayout.HorizontalSlider(MoveInterpreter.SelectMinDistance, 0.0f, 5.0f);
            GUILayout.Label(string.Format("Select max distance: {0}m", MoveInterpreter.SelectMaxDistance.ToString("F2")));
            MoveInterpreter.SelectMaxDistance = GUILayout.HorizontalSlider(MoveInterpreter.SelectMaxDistance, 0.0f, 5.0f);
        }

        // The braces below only group the alignment controls. The preset buttons write all three
        // correction values at once, and the sliders under them then show and adjust those values.
        GUILayout.Label("Input direction alignment");
        {
            GUILayout.BeginHorizontal();
            // "Always" uses a fixed base of 2.0 with no drag term, "When moving stick" uses no
            // base with a drag multiplier of 80, and "Mix" uses both with heavier damping. These
            // are the only assignments here that write a base above the slider's 0 to 1 range.
            if (GUILayout.Button("Always"))
            {
                MoveInterpreter.InputCorrectionBase = 2.0f;
                MoveInterpreter.InputCorrectionDragMultiplier = 0.0f;
                MoveInterpreter.InputCorrectionDamping = 0.25f;
            }
            if (GUILayout.Button("When moving stick"))
            {
                MoveInterpreter.InputCorrectionBase = 0.0f;
                MoveInterpreter.InputCorrectionDragMultiplier = 80.0f;
                MoveInterpreter.InputCorrectionDamping = 0.25f;
            }
            if (GUILayout.Button("Mix"))
            {
                MoveInterpreter.InputCorrectionBase = 0.2f;
                MoveInterpreter.InputCorrectionDragMultiplier = 80.0f;
                MoveInterpreter.InputCorrectionDamping = 0.5f;
            }
            GUILayout.EndHorizontal();

            GUILayout.Label(string.Format("Input realign base: {0}", MoveInterpreter.InputCorrectionBase.ToString("F2")));
            MoveInterpreter.InputCorrectionBase = GUILayout.HorizontalSlider(MoveInterpreter.InputCorrectionBase, 0, 1);
            // The label scales the multiplier by 0.01 while the slider edits the raw 0 to 100
            // value. For example, the preset 80 is shown as "0.80".
            GUILayout.Label(string.Format("Input realign motion sensitivity: {0}", (MoveInterpreter.InputCorrectionDragMultiplier * 0.01f).ToString("F2")));
            MoveInterpreter.InputCorrectionDragMultiplier = GUILayout.HorizontalSlider(MoveInterpreter.InputCorrectionDragMultiplier, 0, 100);
            GUILayout.Label(string.Format("Input realign damping: {0}", MoveInterpreter.InputCorrectionDamping.ToString("F2")));
            MoveInterpreter.InputCorrectionDamping = GUILayout.HorizontalSlider(MoveInterpreter.InputCorrectionDamping, 0, 1);
            // FaceDirectionDamping is a static on AnimationStateFollowPath, so as the label says,
            // it affects every unit that uses that state, not just the player.
            GUILayout.Label(string.Format("Rotation damping (all units): {0}", AnimationStateFollowPath.FaceDirectionDamping.ToString("F2")));
            AnimationStateFollowPath.FaceDirectionDamping = GUILayout.HorizontalSlider(AnimationStateFollowPath.FaceDirectionDamping, 0, 1);
        }
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Draws the combat box. The move distance slider is always shown, and the select distance
	/// sliders appear only while EnableSelect is on, as in the roaming box. These values are
	/// separate statics on CombatInterpreter, not the roaming ones.
	/// </summary>
	private void OnMenuCombat()
	{
		GUILayout.BeginVertical("box");
		GUILayout.Label("Combat");
		GUILayout.Label(string.Format("Move distance: {0}m", CombatInterpreter.MoveDistance.ToString("F2")));
		CombatInterpreter.MoveDistance = GUILayout.HorizontalSlider(CombatInterpreter.MoveDistance, 0.1f, 2.0f);
		if (AcierInputHandler.Instance.EnableSelect)
		{
			GUILayout.Label(string.Format("Select min distance: {0}m", CombatInterpreter.SelectMinDistance.ToString("F2")));
			CombatInterpreter.SelectMinDistance = GUILayout.HorizontalSlider(CombatInterpreter.SelectMinDistance, 0.0f, 5.0f);
			GUILayout.Label(string.Format("Select max distance: {0}m", CombatInterpreter.SelectMaxDistance.ToString("F2")));
			CombatInterpreter.SelectMaxDistance = GUILayout.HorizontalSlider(CombatInterpreter.SelectMaxDistance, 0.0f, 5.0f);
		}
		GUILayout.EndVertical();
	}

    /// <summary>
    /// While the stick is enabled, draws its tuning controls. The distance labels multiply the
    /// stored fraction by 100, so 0.05 is shown as "5.00%".
    /// </summary>
    private void OnMenuVirtualStick()
    {
        GUILayout.BeginVertical("box");

		AcierInputHandler inputHandler = AcierInputHandler.Instance;
		Toggle(ref inputHandler.EnableStick, "Enable virtual stick");
        if (inputHandler.EnableStick)
        {
			// StickMinDistance and TapMaxDuration are the same fields the tap-and-hold box edits,
			// so moving either slider changes both boxes.
			GUILayout.Label(string.Format("Deadzone: {0}% of screen shortest side", (inputHandler.StickMinDistance * 100).ToString("F2")));
            inputHandler.StickMinDistance = GUILayout.HorizontalSlider(inputHandler.StickMinDistance, 0.01f, 0.25f);
			GUILayout.Label(string.Format("Trigger after: {0}s", inputHandler.TapMaxDuration.ToString("F2")));
            inputHandler.TapMaxDuration = GUILayout.HorizontalSlider(inputHandler.TapMaxDuration, 0.0f, 1.0f);
			GUILayout.Label(string.Format("Size: {0}% of screen shortest side", (inputHandler.StickMaxDistance * 100).ToString("F2")));
            inputHandler.StickMaxDistance = GUILayout.HorizontalSlider(inputHandler.StickMaxDistance, 0.01f, 0.25f);
			// Damping is printed with three decimals because its range is only 0 to 0.25.
			GUILayout.Label(string.Format("Damping: {0} (lower = more responsive)", inputHandler.StickDamping.ToString("F3")));
            inputHandler.StickDamping = GUILayout.HorizontalSlider(inputHandler.StickDamping, 0.0f, 0.25f);
			Toggle(ref inputHandler.DragStick, "Drag stick around");
			// GlobalScaleFactor is a static on TouchFeedbackBehavior, so it scales every touch
			// feedback sprite that reads it.
			GUILayout.Label(string.Format("Scale visual sprite: {0}x", TouchFeedbackBehavior.GlobalScaleFactor.ToString("F2")));
			TouchFeedbackBehavior.GlobalScaleFactor = GUILayout.HorizontalSlider(TouchFeedbackBehavior.GlobalScaleFactor, 0.5f, 5.0f);
        }

        GUILayout.EndVertical();
    }

	/// <summary>
	/// Shows the shared deadzone and trigger-time sliders while point-to-ground select is on. When
	/// the virtual stick is also on, both boxes draw sliders for the same two fields.
	/// </summary>
	private void OnMenuTapAndHold()
	{
        GUILayout.BeginVertical("box");

		var inputHandler = AcierInputHandler.Instance;
		Toggle(ref inputHandler.EnableSelect, "Enable point to ground (Select)");
		if (inputHandler.EnableSelect)
		{
			GUILayout.Label(string.Format("Deadzone {0}% of screen shortest side", (inputHandler.StickMinDistance * 100).ToString("F2")));
            inputHandler.StickMinDistance = GUILayout.HorizontalSlider(inputHandler.StickMinDistance, 0.01f, 0.25f);
			GUILayout.Label(string.Format("Trigger after: {0}s", inputHandler.TapMaxDuration.ToString("F2")));
            inputHandler.TapMaxDuration = GUILayout.HorizontalSlider(inputHandler.TapMaxDuration, 0.0f, 1.0f);
		}

		GUILayout.EndVertical();
	}

    /// <summary>
    /// While double tap is enabled, draws its distance and delay sliders. The distance is stored as
    /// a fraction of the shortest screen side and shown multiplied by 100.
    /// </summary>
    private void OnMenuDoubleTap()
    {
        GUILayout.BeginVertical("box");

        var inputHandler = AcierInputHandler.Instance;
        Toggle(ref inputHandler.EnableDoubleTap, "Enable double tap");
        if (inputHandler.EnableDoubleTap)
        {
            GUILayout.Label(string.Format("Max distance: {0}% of screen shortest side", (inputHandler.DoubleTapMaxDistance * 100).ToString("F2")));
            inputHandler.DoubleTapMaxDistance = GUILayout.HorizontalSlider(inputHandler.DoubleTapMaxDistance, 0.01f, 0.25f);
            GUILayout.Label(string.Format("Max delay: {0}s", inputHandler.DoubleTapMaxDelay.ToString("F2")));
            inputHandler.DoubleTapMaxDelay = GUILayout.HorizontalSlider(inputHandler.DoubleTapMaxDelay, 0.0f, 1.0f);
        }

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws two boxes, one after the other. The second box, labelled "Acrobatics", opens here and
    /// closes only at the final EndVertical. The Balance, Climb and Jump boxes are nested inside
    /// it, so all their Begin and End calls must stay balanced inside that box.
    /// </summary>
    private void OnMenuAcrobatics()
    {
        GUILayout.BeginVertical("box");
        GUILayout.Label("JumpHorizontalToWall");
        Toggle(ref Acrobatics.EnableJumpHorizontalToWall, "Enabled");
        GUILayout.BeginHorizontal();
        GUILayout.Label("Hand offset", GUILayout.Width(220));
        // Each text field passes a component of HorizontalJumpToWallHandOffset as an out argument.
        // That only compiles because the offset is a field, not a property, so each edit lands
        // directly in the stored vector. A failed parse sets that component to 0.
        float.TryParse(GUILayout.TextField(AnimationTaskClimb.HorizontalJumpToWallHandOffset.x.ToString("F2"), 10, GUILayout.Width(45)), out AnimationTaskClimb.HorizontalJumpToWallHandOffset.x);
        float.TryParse(GUILayout.TextField(AnimationTaskClimb.HorizontalJumpToWallHandOffset.y.ToString("F2"), 10, GUILayout.Width(45)), out AnimationTaskClimb.HorizontalJumpToWallHandOffset.y);
        float.TryParse(GUILayout.TextField(AnimationTaskClimb.HorizontalJumpToWallHandOffset.z.ToString("F2"), 10, GUILayout.Width(45)), out AnimationTaskClimb.HorizontalJumpToWallHandOffset.z);
        GUILayout.EndHorizontal();
        Slider("MinStraightLength", ref Acrobatics.JumpHorizontalToWallMinStraightLength, 0.0f, 20.0f);
        Slider("StraightLength", ref Acrobatics.JumpHorizontalToWallStraightLength, 0.0f, 20.0f);
        Slider("MaxHeight", ref Acrobatics.JumpHorizontalToWallMaxHeight, 0.0f, 25.0f);
        Slider("MaxLength", ref Acrobatics.JumpHorizontalToWallMaxLength, 0.0f, 30.0f);
        Slider("MaxAngle", ref Acrobatics.JumpHorizontalToWallMaxAngle, 0.0f, 180.0f);
        Slider("EdgeLookupRadius", ref Acrobatics.JumpHorizontalToWallEdgeLookupRadius, 0.0f, 5.0f);
        Slider("MaxHeightDifference", ref Acrobatics.JumpHorizontalToWallMaxHeightDifference, 0.0f, 5.0f);
        Slider("ObstacleHeight", ref Acrobatics.JumpHorizontalToWallObstacleHeight, 0.0f, 5.0f);
        Slider("RaycastOffsetZ", ref Acrobatics.JumpHorizontalToWallRaycastOffsetZ, 0.0f, 5.0f);
        Slider("RaycastOffsetY", ref Acrobatics.JumpHorizontalToWallRaycastOffsetY, 0.0f, 5.0f);
        Slider("RaycastOffsetX", ref Acrobatics.JumpHorizontalToWallRaycastOffsetX, 0.0f, 5.0f);
        Slider("MinGapDepth", ref Acrobatics.JumpHorizontalToWallMinGapDepth, 0.0f, 25.0f);
        GUILayout.EndVertical();

        GUILayout.BeginVertical("box");
        GUILayout.Label("Acrobatics");
        // The slider starts at -0.01, so this trigger distance can be set just below zero. Every
        // other acrobatics slider starts at 0.
        Slider("HideoutDirectTriggerRadius", ref Acrobatics.HideoutDirectTriggerDistanceOutside, -0.01f, 10.0f);
        Slider("HideoutExtraTriggerOffset", ref Acrobatics.HideoutDirectTriggerExtraOffset, 0.0f, 1.0f);
        Slider("Edge distance", ref Acrobatics.EdgeDistance, 0.0f, 5.0f);
        Slider("Edge angle", ref Acrobatics.EdgeAngle, 0.0f, 90.0f);
        Slider("Link search radius", ref Acrobatics.LinkSearchRadius, 0.0f, 5.0f);
        Slider("Link search height", ref Acrobatics.MaxLinkHeightDifference, 0.0f, 5.0f);
        Slider("Link offset from edge", ref Acrobatics.LinkOffsetFromEdge, 0.0f, 5.0f);
        Slider("NavMesh lookup radius", ref Acrobatics.JumpNavMeshLookUpRadius, 0.0f, 5.0f);
        Slider("Obstacle height", ref Acrobatics.ObstacleHeight, 0.0f, 5.0f);
        Slider("Wall height", ref Acrobatics.WallHeight, 0.0f, 5.0f);
        Slider("Min clear distance", ref Acrobatics.MinClearDistance, 0.0f, 5.0f);
        Slider("Max wall distance", ref Acrobatics.MaxWallDistance, 0.0f, 5.0f);
        // Uses GUILayout.Toggle directly and assigns the result back, instead of the Toggle helper
        // used elsewhere.
        Acrobatics.IgnoreJumpDownLinks = GUILayout.Toggle(Acrobatics.IgnoreJumpDownLinks, "Ignore jump down links");
        GUILayout.BeginVertical("box");
        GUILayout.Label("Balance");
        Slider("ReferencePointOffsetOnRope", ref AnimationTaskBalance.ReferencePointOffsetOnRope, 0.0f, 5.0f);
        Slider("MaxDistanceToStart", ref AnimationTaskBalance.MaxDistanceToStart, 0.0f, 5.0f);
        Slider("MaxAngleToAgentForward", ref AnimationTaskBalance.MaxAngleToAgentForward, 0.0f, 180.0f);
        Slider("MaxAngleToLinkDirection", ref AnimationTaskBalance.MaxAngleToLinkDirection, 0.0f, 180.0f);
        GUILayout.EndVertical();
        GUILayout.BeginVertical("box");
        GUILayout.Label("Climb");
        Slider("Speed", ref AnimationTaskClimb.ClimbingSpeed, 0.2f, 5.0f);
        Slider("Max pin duration", ref AnimationTaskClimb.MaxPinDuration, 0.0f, 10.0f);
        Toggle(ref AnimationTaskClimb.AutoClimb, "Climb automatically");
        // This and the next slider allow -2 to 2, so the rebound and climb-start wall distances
        // can be negative.
        Slider("Rebound distance to wall", ref AnimationTaskClimbRebound.TargetDistanceToWall, -2.0f, 2.0f);
        Slider("Climb start distance to wall", ref AnimationTaskClimb.TargetDistanceToWall, -2.0f, 2.0f);
        Slider("Min overhang", ref AnimationTaskClimb.MinOverhang, -1.0f, 2.0f);
        Slider("Pitch correction multiplier", ref AnimationTaskClimb.PitchMultiplier, 0.0f, 5.0f);
        Slider("Pitch correction damping", ref AnimationTaskClimb.PitchDamping, 0.0f, 2.0f);
        Slider("Max pitch correction", ref AnimationTaskClimb.MaxPitch, 0.0f, 90.0f);
        Slider("Pin IK anticipate time", ref AnimatorIK.PinIKAnticipateTime, 0.0f, 2.0f);
        Slider("Pin IK anticipate damping", ref AnimatorIK.PinIKAnticipateDamping, 0.0f, 2.0f);
        Slider("Pin IK release damping", ref AnimatorIK.PinIKReleaseDamping, 0.0f, 2.0f);
        Slider("EdgeDistanceX damping", ref AnimationTaskClimb.EdgeDistanceXDamping, 0.0f, 2.0f);
        GUILayout.EndVertical();
        GUILayout.BeginVertical("box");
        GUILayout.Label("Jump");
        Slider("Max length", ref Acrobatics.JumpMaxLength, 0.0f, 20.0f);
        Slider("Max fall height (damaged)", ref Acrobatics.JumpMaxFallHeightDamaged, 0.0f, 40.0f);
        Slider("Sample offset", ref Acrobatics.JumpSampleOffset, 0.0f, 2.0f);
        Slider("Down fall angle", ref Acrobatics.JumpDownFallAngle, 0.0f, 90.0f);
        Slider("Down min extra walking distance", ref Acrobatics.JumpDownMinExtraWalkingDistance, 0.0f, 20.0f);
        Slider("Down min extra walking multiplier", ref Acrobatics.JumpDownMinExtraWalkingMultiplier, 0.0f, 2.0f);
        Slider("Forward min extra walking distance", ref Acrobatics.JumpForwardMinExtraWalkingDistance, 0.0f, 20.0f);
        Slider("Forward min extra walking multiplier", ref Acrobatics.JumpForwardMinExtraWalkingMultiplier, 0.0f, 2.0f);
        Slider("Forward fall angle", ref Acrobatics.JumpForwardFallAngle, 0.0f, 90.0f);
        Slider("Forward straight length", ref Acrobatics.JumpForwardStraightLength, 0.0f, 20.0f);
        Slider("Edge mode min height", ref RoofEdgeDetection.MinHeight, 0.0f, 20.0f);
        Slider("Edge mode max trigger distance", ref RoofEdgeDetection.MaxEdgeDistance, 0.0f, 20.0f);
        Slider("Edge mode max aim angle", ref RoofEdgeDetection.MaxAngle, 0.0f, 180.0f);
        Toggle(ref MoveInterpreter.RoofEdgePreview, "Roof edge preview");
        Toggle(ref MoveInterpreter.RoofEdgePreviewAcrobatics, "Complex acrobatics");
        // These two call the int overload of Slider, so the step counts stay whole numbers from 1
        // to 100.
        Slider("Roof edge angle steps", ref MoveInterpreter.RoofEdgeAngleSteps, 1, 100);
        Slider("Roof edge distance steps", ref MoveInterpreter.RoofEdgeDistanceSteps, 1, 100);
        Slider("GamepadSelectionSensitivity", ref MoveInterpreter.GamepadSelectionSensitivity, 1f, 50f);
        Slider("GamepadSelectionMaxAngle", ref MoveInterpreter.GamepadSelectionMaxAngle, 1f, 180f);
        // The two gamepad selection periods are statics on UIGamepadHandler, not MoveInterpreter.
        // Their sliders stop at 0.01 rather than 0.
        Slider("GamepadSelectionPeriod", ref UIGamepadHandler.SelectionPeriod, 0.01f, 2f);
        Slider("GamepadSelectionFastPeriod", ref UIGamepadHandler.SelectionFastPeriod, 0.01f, 1f);
        GUILayout.EndVertical();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws a 220-pixel label, a 45-pixel text field of up to 10 characters and a slider, all
    /// bound to the same float. The text is parsed first and the slider runs after it, so each
    /// frame the slider's result is what is stored. A failed parse, such as an empty field, stores
    /// 0 before the slider runs.
    /// </summary>
    private void Slider(string _title, ref float _value, float _min, float _max)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(_title, GUILayout.Width(220));
        float.TryParse(GUILayout.TextField(_value.ToString("F2"), 10, GUILayout.Width(45)), out _value);
        _value = GUILayout.HorizontalSlider(_value, _min, _max);
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// The integer version shows the value with "D" formatting and rounds the slider's float result
    /// with Mathf.RoundToInt. For example, dragging to 37.6 stores 38. A failed parse stores 0
    /// before the slider runs.
    /// </summary>
    private void Slider(string _title, ref int _value, int _min, int _max)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(_title, GUILayout.Width(220));
        int.TryParse(GUILayout.TextField(_value.ToString("D"), 10, GUILayout.Width(45)), out _value);
        _value = Mathf.RoundToInt(GUILayout.HorizontalSlider(_value, _min, _max));
        GUILayout.EndHorizontal();
    }

	/// <summary>
	/// Nothing needs preparing when the page opens, because every control reads its live value each
	/// frame.
	/// </summary>
	public override void OnOpen()
	{
        return;
	}

	/// <summary>
	/// Nothing is applied here, because the controls have already written every edit into the live
	/// fields during layout.
	/// </summary>
	public override void OnApply()
	{
        return;
	}


	/// <summary>
	/// Runs on every OnGUI pass but builds text only while the overlay flag is on. It starts with
	/// the handler's gamepad wrapper and UI gamepad handler. If there is no gamepad, only "No
	/// GamePad found" is added. Otherwise it adds the UI handler's pad flags, four wrapper values
	/// and each analog source of the InControl Unity device.
	/// </summary>
	void OnRenderShowGamepadInputStatus()
    {
        if (m_showGamepadInput)
        {
            StringBuilder builder = new StringBuilder("GamePad Settings:\n");
            UIGamepadHandler uiGamepadHandler = AcierInputHandler.Instance.UIGamepadHandler;
            GamepadWrapper gamePad = AcierInputHandler.Instance.Gamepad;
            if (gamePad == null)
            {
                builder.Append("No GamePad found\n\n");
            }
            else
            {
                if (uiGamepadHandler != null)
                {
                    builder.AppendFormat("Animus Pad Status:\n\n");
                    
                    // "{0,-30}" left-aligns the caption in 30 characters and "{1,5}" right-aligns
                    // the value in 5, which lines the values up in a column.
                    builder.AppendFormat("{0,-30} {1,5}\n", "PadActive:", uiGamepadHandler.PadActive);
                    builder.AppendFormat("{0,-30} {1,5}\n", "PadDetected: ", uiGamepadHandler.PadDetected);
                }
                builder.AppendFormat("Name\n\n");
                builder.AppendFormat("{0,-30} {1,5}\n", "Direction:", gamePad.Direction);
                builder.AppendFormat("{0,-30} {1,5}\n", "Camera: ", gamePad.Camera);
                builder.AppendFormat("{0,-30} {1,5}\n", "AcceptHeld: ", gamePad.AcceptHeld);
                builder.AppendFormat("{0,-30} {1,5}\n", "CloseDown: ", gamePad.CloseDown);
                InControl.UnityInputDevice unityDevice = InControl.UnityInputDevice.UnityInputDeviceInstance;
                if (unityDevice != null)
                {
                    // Loops over the device profile's analog mappings and reports only those whose
                    // source is a UnityAnalogSource. Each line shows the handle, then the other
                    // value, then the value, with two decimals each.
                    int count = unityDevice.Profile.AnalogCount;
                    for (int i = 0; i < count; ++i)
                    {
                        InControl.InputControlMapping mapping = unityDevice.Profile.AnalogMappings[i];
                        InControl.UnityAnalogSource source = mapping.Source as InControl.UnityAnalogSource;
                        if (source != null)
                        {
                            float value = source.GetValue(unityDevice);
                            float otherValue = source.GetOtherValue(unityDevice);
                            builder.AppendFormat("{0,-30} {1,5:N2} {2,5:N2}\n", mapping.Handle, otherValue, value);
                        }
                    }
                }
            }
            // This test uses the handler's implicit bool conversion and sits outside the gamepad
            // branch. The selection and screen lines are therefore added even when no gamepad was
            // found.
            if(uiGamepadHandler)
            {
                builder.AppendFormat("{0,-30} {1,5}\n", "isVis:", UIDownloadScreen.IsLoadedAndFullyVisible);
                // A missing selection prints "None", while a missing screen prints an empty
                // string.
                builder.AppendFormat("{0,-30} {1,5}\n", "CurrentSelection:", uiGamepadHandler.CurrentSelection != null ? uiGamepadHandler.CurrentSelection.name : "None");
                builder.AppendFormat("{0,-30} {1,5}\n", "Selc Count :", uiGamepadHandler.CenterSelectables.Count);
                builder.AppendFormat("{0,-30} {1,5}\n", "CurrentScreen:", uiGamepadHandler.CurrentScreen != null ? uiGamepadHandler.CurrentScreen.name : string.Empty);
            }
            // The label starts at half the screen width, so it sits at x = 960 on a
            // 1920-pixel-wide screen. It is 100 pixels wide and runs the full screen height.
            float middle = Screen.width / 2f;
            DebugHelper.DrawOutlineLabel(new Rect(middle, 0, 100, Screen.height), builder.ToString());
        }
    }
}
