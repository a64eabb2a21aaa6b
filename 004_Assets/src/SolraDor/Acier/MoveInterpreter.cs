using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using SolraDor.Messenger;
using SolraDor.Debug;
using Assets.Scripts.Mission.Selection;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.Logic.StateMachines;
using SharedBaseLib.System;
using SolraDor.Utils;
using SharedBaseLib.Core;
using SolraDor.Utils.Extensions;
using SharedBaseLib.System.Extensions;
using Assets.Scripts.Mission.Motion;

namespace SolraDor.Acier
{
	/// <summary>
	/// Interprets gamepad and touch input signals in order to lead to the move, attack, select and interract calls.
	/// </summary>
	public class MoveInterpreter : IconInterpreter {
		
		/// <summary>
		/// Defines an interaction type as used by this interpreter.
		/// </summary>
		public enum EInteractionType {
			None,
			Move,
			TappedMesh,
			Arrow,
			HotSpot,
			InteractableEntity,
		}
		
		public static bool DisplayDebug = false;
		
		public static bool StickyInput = false;
		
		public static bool VariableMoveSpeed = false;
	
		public static float NoInputStopMovementDelay = 0.1f;
		
		public static float SelectMinDistance = 1f;
		
		public static float SelectMaxDistance = 1.5f;
		public AnimationCurve SelectMappingCurve = new AnimationCurve(
			new Keyframe(0, 0),
			new Keyframe(1, 1)
		);
		
		public static bool AutoSelectTarget = true;
		
		public static float AutoSelectRadius = 5;
		
		public static float AutoSelectMinScreenMargin = 0.125f;
		
		public static float AutoSelectReplaceDistanceThreshold = 5f;
	
		public static float InputCorrectionDamping = 0.25f;
		
		public static float InputCorrectionDragMultiplier = 0.8f;
		
		public static float InputCorrectionBase = 0.4f;
		
		public static float TapNavMeshLookupRadius = 1.0f;
		
		public static float TapMaxDistance = 60.0f;
		
		public static float TapMaxTargetOffset = 2.0f;
		
		public static float TapPathTooLongThreshold = 2.0f;
		
		public static float TapMaxWallHeight = 100.0f;
		
		public static float DragMoveDistance = 2.5f;
		
		public static AnimationCurve DragSpeedCurve = new AnimationCurve(
			new Keyframe(0, 0),
			new Keyframe(1, 1)
		);
		
		public static float DragMaxPathStartAngle = 100.0f;
		
		public static float DragMaxEdgeDistance = 0.5f;

		public static float DragPathTooLongThreshold = 2.0f;
		
		public static float DragPathMaxSlideAngle = 45;
		
		public static int RoofEdgeAngleSteps = 10;

		public static int RoofEdgeDistanceSteps = 10;
		
		public static bool RoofEdgePreview = false;
		
		public static bool RoofEdgePreviewAcrobatics = false;
		
        public static float MinInputStrength = 0.001f;
		
		public static float GamepadSelectionSensitivity = 10;
		
		public static float GamepadSelectionMaxAngle = 80f;
		
		public static float GamepadSelectionPeriod = 0.35f;

        //////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////

		private bool m_enabled;
		
		private float m_lastDragDistance;
		
		private Vector2 m_lastDragPosition;
		
		private bool m_hasInput;
		
		private bool m_hadInput;
		
		private bool m_padHasInput;
		
		private Vector3 m_lastPadInput;
		
		private bool m_interruptApproach;
		
		private float m_padSelectCooldown;
		
		private BBSimpleList<SelectionCandidate> m_selectionCandidates;
		
		private Vector2 m_roofEdgeScreenPoint;
		
		private Vector3 m_roofEdgetarget;
		
		private bool m_hasRoofEdgetarget;
		
		private Vector3 m_lastReboundPosition;
		
		private bool m_playNextRebound;
		
		private RaycastHit m_raycastHit;
		
		private NavMeshHit m_navMeshHit;
		
		private Vector3 m_referenceInputDirection = Vector3.forward;
		
		private Vector3 m_inputVector = Vector3.zero;
		
		private float m_stopMovingTime = float.MaxValue;
		
		private readonly NavMeshPath m_path = new NavMeshPath();
		
		private BBList<GameObject> m_targetJumpSpots = new BBList<GameObject>();

		/// <summary>
		/// Instance variable that stores if we initiated a command via input.
		/// </summary>
		/// <value>True if we have an input that can influence the movement direction, false otherwise.</value>
		public bool HasInput {
			get {
				return m_hasInput;
			}
		}
				
		/// <summary>
		/// Toggle to block/unblock the processing of any kind of player input.
		/// </summary>
		/// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
		public override bool InputEnabled {
			get {
				return m_enabled;
			}
			
			set {
				m_enabled = value;
				
				// flush old data
				AcierInputHandler.Instance.RoofEdgeDetection.Reset();
				AcierInputHandler.Instance.ParcourPrediction.Reset();
				m_hasInput = false;
				m_padHasInput = false;
				m_inputVector = Vector3.zero;

                if (value) {
			
                    // reduce the stop movement delay and log the direction, otherwise it's a complete stop while transitioning
                    var cameraForward = Camera.main.transform.parent.forward;
                    cameraForward.y = 0;
                    cameraForward.Normalize();
                    m_referenceInputDirection = cameraForward;

                    // While navigating, any pending stop is cancelled so the current path
                    // continues.
                    if (LogicMain.PlayerEntity.GetIsNavigating(true)) {
                        m_stopMovingTime = float.MaxValue;
                    }
                    else {
                        // Mathf.Min keeps an earlier pending stop rather than postponing it.
                        m_stopMovingTime = Mathf.Min(m_stopMovingTime, LogicMain.CurrentTime + NoInputStopMovementDelay);
                    }
                }
            }
        }
		
        public override void OnUpdate() {
						
			if (!IsReady || !InputEnabled || !PlayerHelper.IsMovementAllowed) {
				return;
			}
			
			// logic always needs to happen, also while stalking or patroling
			base.OnUpdate();
			
			// early out on any state the player shouldn't do any movement inputs
			if (!CheckPlayerStatus()) {
				return;
			}
						
			//////////////////////////////////////////////////////////////////////////
			
			Profiling.Start("MoveInterpreter::Update()", float.MaxValue);
			
			// fly corrections
			var newPlayerPosition = LogicMain.PlayerEntity.Position;
			// Re-arms rebounds once the player is more than 2 units (flat distance) from where the
			// last rebound started. This stops rebounds from repeating while moving back and
			// forth.
			if (!m_playNextRebound && (newPlayerPosition - m_lastReboundPosition).LengthXZ() > 2) {
				m_playNextRebound = true;
			}
			
			// stop at end of input delay
			if (LogicMain.CurrentTime > m_stopMovingTime) {
				m_stopMovingTime = float.MaxValue;
				StopMoving();
			}
						
			// test for auto select
			if (SelectionManager.Instance.Selection == null) {
				var playerChar = LogicMain.PlayerEntity;
				// Auto select only runs with no selection while hiding in a patrol or stalking.
				if (playerChar.GetIsHidingInPatrol() || playerChar.GetIsStalking()) {
				    AutoSelectEnemy();
				}
            }
						
			CheckPadSelection();
			
			//////////////////////////////////////////////////////////////////////////

			UpdatePadInput();
			UpdateRoofEdgeMode();

			if (!m_hasRoofEdgetarget) {
				// test if a parcour interaction is near
				bool hasParcourInteraction = CheckParcourInteraction();
				
				// apply the current input
				if (m_hasInput && !hasParcourInteraction) {
					ApplyInput();
				}
			}
			
			// The stop is scheduled NoInputStopMovementDelay (0.1 s) after input is lost.
			// ApplyInput clears it, so a short gap in input does not halt the player.
			if (!m_hasInput && m_hadInput) {
				
				// stop with delay on lost input
				m_stopMovingTime = Mathf.Min(m_stopMovingTime, LogicMain.CurrentTime + NoInputStopMovementDelay);
				m_hadInput = false;
			}
						
			// Input lasts one frame. Unless StickyInput is set, it must be supplied again by drag,
			// select or pad before the next update.
			m_hasInput = StickyInput;
			if (!m_hasInput) {
				m_inputVector = Vector3.zero;
			}
			
			Profiling.Stop();
		}
		
        private void AutoSelectEnemy() {
			// if there is nothing to select or just an enemy nearby, init selection
			var refFlatPosition = Entity.Position;
			var colliders = Physics.OverlapSphere(refFlatPosition, AutoSelectRadius, Layers.InteractorsLayerMask);
			if (colliders.Length > 0) {
				// Sorted nearest first, so the closest living enemy tagged Interactable is
				// selected.
				Array.Sort(colliders, (o, p) => {
					var distanceSquared = o.transform.position - refFlatPosition;
					return distanceSquared.sqrMagnitude.CompareTo((p.transform.position - refFlatPosition).sqrMagnitude);
				});
				for (var i = 0; i < colliders.Length; i++) {
					if (colliders[i].tag == "Interactable") {
						var entity = colliders[i].gameObject.TryGetEntity() as EnemyCharacter;
					    if (entity != null && !entity.GetIsDead()) {
					        SelectionManager.Instance.Selection = entity;
					        break;
					    }
					}
				}
			}
		}
                
        private void CheckPadSelection() {
			
			// refire delay
			m_padSelectCooldown -= LogicMain.FrameTime;
			// After a change, further selection waits GamepadSelectionPeriod (0.35 s).
			if (m_padSelectCooldown > 0) {
				return;
			}
			
			// if there is no significant direction, return
			var gamepad = AcierInputHandler.Instance.Gamepad;
			// A dead zone of magnitude 0.5, since 0.25 is the squared value.
			if (gamepad.Select.sqrMagnitude < 0.25f) {
				return;
			}
			
			// gather the object list with properties
			var mainCamera = Camera.main;
			if (m_selectionCandidates == null) {
				m_selectionCandidates = new BBSimpleList<SelectionCandidate>();
			}
			else {
				m_selectionCandidates.Clear();
			}
			GetObjectsOnScreen(m_selectionCandidates);
			
			// get the current selection and its position on the screen, if there is none, take the center of the screen
			int currentIndex = -1;
			var currentSelection = SelectionManager.Instance.Selection;
			var refScreenPosition = Vector2.zero;
			if (currentSelection == null) {
				// With nothing selected, candidates are measured from the screen center.
				refScreenPosition = new Vector2(mainCamera.pixelWidth, mainCamera.pixelHeight) * 0.5f;
			}
			else {
				currentIndex = m_selectionCandidates.FindIndex(_c => _c.Entity == currentSelection);
				refScreenPosition = currentIndex >= 0 ? m_selectionCandidates[currentIndex].ScreenPosition : new Vector2(mainCamera.pixelWidth, mainCamera.pixelHeight) * 0.5f;
			}
			
			// max angle must be higher than 90 so to sort sides infront of the player (behind usually excluded by on screen filtering)
			int newIndex = -1;
			float newIndexScore = float.MaxValue;
			for (var i = 0; i < m_selectionCandidates.Count; i++) {
				if (currentIndex == i) {
					continue;
				}
				
				var toObject = m_selectionCandidates[i].ScreenPosition - refScreenPosition;
				var toObjectAngle = Vector2.Angle(gamepad.Select, toObject);
				if (toObjectAngle > GamepadSelectionMaxAngle) {
					continue;
				}
				
				// score the entry based on angle for direction changes, distance for general changes
				var distanceToObject = toObject.magnitude;
				// A lower score is better. The angle term runs from 0 to 1 and the distance term
				// is capped at GamepadSelectionSensitivity. Example: 40° of 80° gives 0.5, and 192
				// px on a 1920 px wide screen gives 10 * 0.1 = 1, for a score of 1.5.
				var score = toObjectAngle / GamepadSelectionMaxAngle + GamepadSelectionSensitivity * Mathf.Min(distanceToObject / mainCamera.pixelWidth, 1f);
				if (score < newIndexScore) {
					newIndexScore = score;
					newIndex = i;
				}
			}
			
			// change the selection
			if (newIndex >= 0) {
				SelectionManager.Instance.Selection = m_selectionCandidates[newIndex].Entity;
				m_padSelectCooldown = GamepadSelectionPeriod;
			}
		}
        
        private bool CheckPlayerStatus() {
			
			// A scheduled parcour state blocks all movement input until it ends.
			if (LogicMain.PlayerEntity.AssassinCharacterStateMachines.PlayerMain.ScheduledStateType == EStateType.CombatCharacterMain_Parcour) {
				return false;
			}

			return true;
		}
		
        /// <summary>
		/// Updates roof edge detection and handling for pad and touch.
		/// </summary>
		private void UpdateRoofEdgeMode() {
			
			var roofEdgeDetection = AcierInputHandler.Instance.RoofEdgeDetection;
			// Input below MinInputStrength (0.001) is passed as zero, otherwise as a unit
			// direction.
			roofEdgeDetection.UpdateRoofEdgeDetection(m_inputVector.magnitude > MinInputStrength ? m_inputVector.normalized : Vector3.zero);

			if (roofEdgeDetection.AtRoofEdge) {
				CheckRoofEdgePadInput();
				if (RoofEdgePreview) {
					DisplayTargetJumpSpots();
				}
			}
			else {
				// Leaving the roof edge drops any aimed jump target.
				m_hasRoofEdgetarget = false;
				if (RoofEdgePreview) {
					HideTargetJumpSpots();
				}
			}
		}

		/// <summary>
		/// Gather the pad input for the edge jump mode.
		/// </summary>
		/// <returns><c>true</c> if there is input, <c>false</c> otherwise.</returns>
		private bool CheckRoofEdgePadInput() {
			
			var gamepad = AcierInputHandler.Instance.Gamepad;

			// initial position
			var freeAimDown = gamepad.FreeAimDown;
			// Pressing free aim starts the aim point at the screen center.
			if (freeAimDown) {
				m_roofEdgeScreenPoint.x = Screen.width * 0.5f;
				m_roofEdgeScreenPoint.y = Screen.height * 0.5f;
			}
			
			// move the target
			var freeAimHeld = gamepad.FreeAimHeld;
			if (freeAimHeld) {
				// state management
				m_inputVector = Vector3.zero;
				m_hasInput = false;
				// The aim point moves with the stick in scaled pixels per second and is clamped to
				// the screen.
				m_roofEdgeScreenPoint += gamepad.Direction * Time.deltaTime * AcierInputHandler.Instance.PixelScaleFactor;
				m_roofEdgeScreenPoint.x = Mathf.Clamp(m_roofEdgeScreenPoint.x, 0, Screen.width);
				m_roofEdgeScreenPoint.y = Mathf.Clamp(m_roofEdgeScreenPoint.y, 0, Screen.height);
				
				// raycast for the target jump spot
				var ray = Camera.main.ScreenPointToRay(m_roofEdgeScreenPoint);
				m_hasRoofEdgetarget = false;
				if (RaycastForTargetTapPosition(m_roofEdgeScreenPoint, ref m_raycastHit)) {
					m_roofEdgetarget = m_raycastHit.point;
					if (ParcourHelper.CanJumpToPoint(IconInterpreter.NavMeshAgent.transform.position, m_raycastHit.point, true)) {
						m_hasRoofEdgetarget = true;
						MoveInterpreterDecals.Instance.NotifyGoodPosition(m_roofEdgetarget);
					}
					else {
						MoveInterpreterDecals.Instance.NotifyInvalidPosition(m_roofEdgetarget);
					}
				}
			}
			
			// apply the jump
			var freeAimUp = gamepad.FreeAimUp;
			if (freeAimUp) {
				// The jump is rechecked on release, since the player may have moved since the
				// target was found.
				if (m_hasRoofEdgetarget && ParcourHelper.CanJumpToPoint(IconInterpreter.NavMeshAgent.transform.position, m_roofEdgetarget, true)) {
					PlayerHelper.EnterParcour(new JumpAnywhereEvent(m_roofEdgetarget));
					MoveInterpreterDecals.Instance.NotifyGoodPosition(m_roofEdgetarget);
				}
				
				m_roofEdgeScreenPoint = Vector2.zero;
				m_roofEdgetarget = Vector3.zero;
				m_hasRoofEdgetarget = false;
			}

			var parcourPrediction = AcierInputHandler.Instance.ParcourPrediction;
			// The prediction is refreshed every frame a target exists, so it shows the pending
			// jump.
			if (m_hasRoofEdgetarget) {
				parcourPrediction.SetJump(m_roofEdgetarget, ParcourHelper.EEnvironmentInteraction.JumpDown);
			}
			
			// pass on the flag whether we found input or not
			return freeAimHeld || freeAimUp;
		}
		
        /// <summary>
		/// Hides the target jump spots.
		/// </summary>
		private void HideTargetJumpSpots() {
			for (int i = 0; i < m_targetJumpSpots.Count; i++) {
				if (m_targetJumpSpots[i].activeSelf) {
					m_targetJumpSpots[i].SetActive(false);
				}
			}
		}

        /// <summary>
		/// Displays the target jump spots.
		/// </summary>
		private void DisplayTargetJumpSpots() {
			Profiling.Start("Roof edge preview");
			
			// build rotations
			var roofEdgeDetection = AcierInputHandler.Instance.RoofEdgeDetection;
			// The fan is centered on the direction facing against the roof edge normal and spans
			// ±RoofEdgeDetection.MaxAngle around it.
			var centerRotation = Quaternion.LookRotation(-roofEdgeDetection.RoofEdgeNormal);
			var leftRotation = Quaternion.Euler(0, -RoofEdgeDetection.MaxAngle, 0) * centerRotation;
			var rightRotation = Quaternion.Euler(0, +RoofEdgeDetection.MaxAngle, 0) * centerRotation;
			
			// sample test extensively for the candidates
			var navMeshAgent = IconInterpreter.NavMeshAgent;
			var roofEdgePosition = navMeshAgent.transform.position;
			var availableJumpSpots = new BBHashSet<Vector3>();
			
			Profiling.Start("List points");
						
			var angleSteps = RoofEdgeAngleSteps;
			var distanceSteps = RoofEdgeDistanceSteps;
			for (int a = 0; a < angleSteps; a++) {
				// With RoofEdgeAngleSteps = 10, progress takes the values 0, 1/9 … 1, so both
				// outer rotations are sampled.
				float angleProgress = (float)a / (angleSteps - 1);
				var testRotation = Quaternion.Slerp(leftRotation, rightRotation, angleProgress);
				var testDirection = testRotation * Vector3.forward;
				for (int d = 0; d < distanceSteps; d++) {
					float distanceProgress = (float)d / (distanceSteps - 1);
					// Samples run from 0.5 out to JumpMaxLength. With 10 steps the spacing is
					// (JumpMaxLength - 0.5) / 9.
					float distance = Mathf.Lerp(0.5f, ParcourHelper.Acrobatics.JumpMaxLength, distanceProgress);
					
					if (RoofEdgePreviewAcrobatics) {
						// run the acrobatics check
						eLinkType jumpType;
						OffMeshLinkEntity offMeshLinkEntity;
						Vector3 startPosition;
						Vector3 endPosition;
						GameObject regionObject;
						var result = ParcourHelper.CheckAcrobatics(navMeshAgent, roofEdgePosition, testDirection, out jumpType, out offMeshLinkEntity, out startPosition, out endPosition, out regionObject, distance);
						if (result != ParcourHelper.EEnvironmentInteraction.None) {
							availableJumpSpots.Add(endPosition);
						}
					}
					else {

						// check target environment
						var targetPosition = roofEdgePosition + testDirection * distance;							
						// A spot counts when static geometry lies within ObstacleHeight +
						// JumpMaxFallHeightDamaged below it, navmesh lies within 0.2 of the hit,
						// and that navmesh point passes CanJumpToPoint.
						if (Physics.Raycast(targetPosition, Vector3.down,
							out m_raycastHit, ParcourHelper.Acrobatics.ObstacleHeight + ParcourHelper.Acrobatics.JumpMaxFallHeightDamaged, Layers.StaticCollidersLayersMaskPreset) &&
							NavMesh.SamplePosition(m_raycastHit.point,
							out m_navMeshHit, 0.2f, NavMeshLayers.WalkableLayerMaskPreset) &&
							ParcourHelper.CanJumpToPoint(roofEdgePosition, m_navMeshHit.position, false)) {
							targetPosition = m_navMeshHit.position;
							
							availableJumpSpots.Add(targetPosition);
						}
					}
				}
			}
			
			Profiling.Stop();
			
			Profiling.Start("Group points");
			
			// cluster points by proximity, evaluate their worthiness
			// foreach target candidate, find a nicely approachable subcluster of it
			// if it is open on all sides, it is a sweet spot
			// without the navmesh test, we would lack information about unwalkable areas, that might be great if clustered with sweetspot candidates
			var clusters = new BBList<BBHashSet<Vector3>>();
			// Greedy clustering. Each spot joins the first cluster holding a spot it reaches by a
			// straight navmesh ray (ending within 0.1 of that spot). Any further clusters it
			// reaches are merged into that first one, so one walkable area yields one indicator.
			while (availableJumpSpots.Count > 0) {
				var allowedSpot = availableJumpSpots.First();
				availableJumpSpots.Remove(allowedSpot);
				
				bool hasAddedToInitialCluster = false;
				BBHashSet<Vector3> detectedCluster = null;
				var clustersToMerge = new BBList<BBHashSet<Vector3>>();
				foreach (var spotCluster in clusters) {
					foreach (var spot in spotCluster) {
						if (NavigationHelper.SafeRaycast(allowedSpot, spot, ref m_navMeshHit, NavMeshLayers.WalkableLayerMaskPreset) == false) {
							// found spot without wall in between that is not closer then 10cm to the points, this is connected to one or multiple found clusters
							if ((m_navMeshHit.position - spot).magnitude < 0.1f) {
								// first match, add it there
								if (!hasAddedToInitialCluster) {
									spotCluster.Add(allowedSpot);
									detectedCluster = spotCluster;
									hasAddedToInitialCluster = true;
								}
								// nect match, merge this cluster with the first we found
								else {
									clustersToMerge.Add(spotCluster);
								}
								// One connected spot is enough to link the whole cluster, so the
								// rest of that cluster is skipped.
								break;
							}
						}
					}
				}
				
				// foreach cluster we attached this spot to, but that colides to one another
				// attach all points to the cluster we found first (including the testspot), to avoid duplicate jump spots in the end
				foreach (var mergeCluster in clustersToMerge) {
					foreach (var addSpot in mergeCluster) {
						detectedCluster.Add(addSpot);
					}
					// Clusters are removed only after the outer loop over clusters has finished,
					// so the list is never changed while it is enumerated.
					clusters.Remove(mergeCluster);
				}
				
				// if not added to an existing cluster, create a new cluster
				if (!hasAddedToInitialCluster) {
					var newCluster = new BBHashSet<Vector3>();
					newCluster.Add(allowedSpot);
					clusters.Add(newCluster);
				}
			}
			
			Profiling.Stop();
			
			Profiling.Start("Find centers");
			
			var availableJumpSpotsFinal = new BBList<Vector3>();
			foreach (var cluster in clusters) {
				var highestPoint = Vector3.zero;
				var averagePosition = Vector3.zero;
				var bestRating = float.MaxValue;
				var numPoints = 0;
				
				foreach (var point in cluster) {
					averagePosition += point;
					++numPoints;
					// Distance to the spot plus a small penalty for leaving the center direction.
					// A 180° offset adds half of JumpMaxLength / distanceSteps, one sample step's
					// worth of distance.
					float rating = Vector3.Distance(point, roofEdgePosition) + Vector3.Angle(point - roofEdgePosition, centerRotation * Vector3.forward) / 360.0f * ParcourHelper.Acrobatics.JumpMaxLength / distanceSteps;
						
					if (rating < bestRating) {
						bestRating = rating;
						highestPoint = point;
					}
				}
				
				if (numPoints > 0) {
					averagePosition /= numPoints;
				}
				
				// use the point with the smallest distance to the average that is still near a point in the cluster
				var bestCandidate = averagePosition;				
				bool isValid = false;
				float bestDistance = float.MaxValue;
				foreach (var point in cluster) {
					var sqrDistance = (point - averagePosition).magnitude;
					if (sqrDistance < bestDistance && ParcourHelper.CanJumpToPoint(roofEdgePosition, bestCandidate, true)) {
						bestDistance = sqrDistance;
						bestCandidate = point;
						isValid = true;
					}
				}

				// Clusters without a valid candidate add nothing, so the final list never holds
				// more entries than there are clusters.
				if (isValid) {
					availableJumpSpotsFinal.Add(bestCandidate);
				}
			}
			
			Profiling.Stop();
			
			// display jump spots
			Profiling.Start("Display targets");
			// The indicator pool only grows. Instances are reused across frames and deactivated
			// rather than destroyed.
			while (m_targetJumpSpots.Count < clusters.Count) {
				var testObject = (GameObject)GameObject.Instantiate(Resources.Load("Environment/Indicators/MoveInterpreter/TargetIndicator/Prefabs/target_indicator", typeof(GameObject)));
				m_targetJumpSpots.Add(testObject);
				testObject.transform.parent = AcierInputHandler.Instance.transform;
				testObject.name = "JumpSpot_Highlight";
			}
			for (int i = clusters.Count; i < m_targetJumpSpots.Count; i++) {
				if (m_targetJumpSpots[i].activeSelf) {
					m_targetJumpSpots[i].SetActive(false);
				}
			}
			for (int i = 0; i < availableJumpSpotsFinal.Count; i++) {
				var targetObject = m_targetJumpSpots[i];
				if (!targetObject.activeSelf) {
					targetObject.SetActive(true);
				}
				// Raised 0.1 so the indicator is drawn above the ground.
				targetObject.transform.position = availableJumpSpotsFinal[i] + Vector3.up * 0.1f;
			}
			Profiling.Stop();
			
			Profiling.Stop();
		}

        /// <summary>
		/// Updates gamepad input.
		/// </summary>
		private void UpdatePadInput() {
			
			var gamepad = AcierInputHandler.Instance.Gamepad;

			// input update
			var padDirection = new Vector3(gamepad.Direction.x, 0.0f, gamepad.Direction.y);
			// Any change of the stick value, including release to zero, counts as new input that
			// may interrupt an approach.
			m_interruptApproach = padDirection != m_lastPadInput;
			m_lastPadInput = padDirection;
			if (padDirection.magnitude > float.Epsilon) {
				
				m_padHasInput = true;
				var cameraForward = GetCameraForward();
				m_inputVector = Quaternion.LookRotation(cameraForward) * padDirection;
				m_hasInput = true;
				
				// test for auto select
				if (AutoSelectTarget) {
					AutoSelectClosest();
				}
			}
			else if (m_padHasInput) {
				m_padHasInput = false;
				m_hasInput = false;
			}
		}
		
        private void AutoSelectClosest() {
			SelectObject(GetClosestObject(true));
		}
		
        /// <summary>
		/// Applies the input and sends the movement events.
		/// </summary>
		private void ApplyInput() {
						
			// time dilation may only be enabled for the pad
			float speed = Mathf.Clamp01(VariableMoveSpeed ? DragSpeedCurve.Evaluate(m_inputVector.magnitude) : 1.0f);
						
			// don't abort approach calls and hide target
			if (m_interruptApproach || !PlayerHelper.IsApproachingTarget) {
				
				// only interrupt if the returned approach instance is no "follow" instance
				if (CanAbortOtherInteractions(EInteractionType.Move)) {
					AbortOtherInteractions(EInteractionType.Move);
                    MoveInDragDirection(m_inputVector.normalized, speed, EDispatcherType.Drag);	
				}
			}
                                    					
			//////////////////////////////////////////////////////////////////////////
			
			m_interruptApproach = false;
			m_hadInput = true;
			// Active input cancels any pending delayed stop.
			m_stopMovingTime = float.MaxValue;
			MoveInterpreterDecals.Instance.Enabled = false;
		}
		
		private bool CheckParcourInteraction() {
			// retrieve parcour prediction
			var parcourPrediction = AcierInputHandler.Instance.ParcourPrediction;
            parcourPrediction.UpdateParcourPrediction(m_inputVector.magnitude > MinInputStrength ? m_inputVector.normalized : Vector3.zero, -1);
			
			// do nothing without interactin
			if (!parcourPrediction.HasInteraction || parcourPrediction.DistanceToStart > float.Epsilon) {
				return false;
			}

			//////////////////////////////////////////////////////////////////////////
			
			// execute any interaction
			bool interactionResult = false;
			switch (parcourPrediction.Interaction) {
				
			case ParcourHelper.EEnvironmentInteraction.Hotspot:
				if (HotspotService.Instance.Interact(PlayerHelper.Entity, parcourPrediction.Object, IconInterpreter.NavMeshAgent)) {
					MoveInterpreterDecals.Instance.Enabled = false;
					interactionResult = true;
				}
				break;
			
			case ParcourHelper.EEnvironmentInteraction.CivilianCover:
				if (PlayerHelper.Entity.AssassinInteraction.EnterPatrol(parcourPrediction.Entity.Id, ((Assets.Scripts.Mission.Logic.Entities.Patrol)parcourPrediction.Entity).PatrolDefinition.Definition.InteractionReason)) {
					MoveInterpreterDecals.Instance.Enabled = false;
					interactionResult = true;
				}
				break;
			
			case ParcourHelper.EEnvironmentInteraction.JumpDown:
				interactionResult = PlayerHelper.EnterParcour(new JumpAnywhereEvent(parcourPrediction.EndPosition));
				break;
			
			case ParcourHelper.EEnvironmentInteraction.JumpForward:
				interactionResult = PlayerHelper.EnterParcour(new JumpAnywhereEvent(parcourPrediction.EndPosition));
				break;
			
			case ParcourHelper.EEnvironmentInteraction.Link:
				interactionResult = PlayerHelper.EnterParcour(new UseLinkEvent(parcourPrediction.Link));
				break;
			
			case ParcourHelper.EEnvironmentInteraction.JumpHorizontalToWall: {
				var route = new ClimbRoute(new List<ClimbRouteEntry>() { new ClimbRouteEntry(ParcourHelper.JumpHorizontalToWallLastEdge, ParcourHelper.JumpHorizontalToWallLastEdge.ClosestPoint(parcourPrediction.EndPosition)) });
				interactionResult = PlayerHelper.EnterParcour(new JumpHorizontalToWallEvent(route, parcourPrediction.StartPosition, parcourPrediction.EndPosition));
                break;
			}				
			case ParcourHelper.EEnvironmentInteraction.Rebound:
				// we need to make sure, not to play rebounds savagley when moving forward and backward
				if (m_playNextRebound) {
                    interactionResult = PlayerHelper.EnterParcour(new ClimbReboundEvent(parcourPrediction.EndPosition, -parcourPrediction.EndDirection));
                    m_lastReboundPosition = parcourPrediction.StartPosition;
                    m_playNextRebound = false;
                }
				break;
			}
			
			// Runs whether or not the interaction succeeded.
			if (parcourPrediction.Interaction == ParcourHelper.EEnvironmentInteraction.CivilianCover ||
					parcourPrediction.Interaction == ParcourHelper.EEnvironmentInteraction.Hotspot) {
				IconInterpreter.Entity.PlayerEventHandler.StopApproaching(false);
			}
						
			// A failed interaction keeps its prediction, so it is retried on the next update.
			if (interactionResult) {
				parcourPrediction.Reset();
			}
			
			return interactionResult;
		}
		
        // input processing
		
        /// <summary>
		/// Processes a double tap and initiates an assassination if possible.
		/// </summary>
		/// <returns><c>true</c> if the event was consumed, <c>false</c> otherwise.</returns>
		/// <param name="_event">The tap event.</param>
		public override bool OnDoubleTap(TapEvent _event) {
			if (!PlayerHelper.IsMovementAllowed) {
				return false;
			}
            if (base.OnDoubleTap(_event)) {
				return true;
			}
			
			var collider = GetTouchedObject(_event.Position);
			var colliderEntity = collider != null ? collider.TryGetEntity() : null;
			if (colliderEntity != null && PlayerHelper.AssassinInteraction.DoubleTapEntity(colliderEntity.Id)) {
				AbortOtherInteractions(EInteractionType.InteractableEntity);
				return true;
			}
			
			return false;
        }
		
		/// <summary>
		/// Processes a second tap.
		/// </summary>
		/// <returns><c>true</c> if the event was consumed, <c>false</c> otherwise.</returns>
		/// <param name="_event">The original tap event.</param>
		public override bool OnSecondTap(TapEvent _event) {
			if (!PlayerHelper.IsMovementAllowed) {
				return false;
			}
			if (base.OnSecondTap(_event)) {
				return true;
			}
            return OnTap(_event);
		}
		
        /// <summary>
		/// Processes a tap and initiates an interaction or cancels a drag if possible.
		/// </summary>
		/// <returns><c>true</c> if the event was consumed, <c>false</c> otherwise.</returns>
		/// <param name="_event">The tap event.</param>
		public override bool OnTap(TapEvent _event) {
			if (!PlayerHelper.IsMovementAllowed) {
				return false;
			}
			if (base.OnTap(_event)) {
				// When the base class consumed the tap, any pending delayed stop is cancelled.
				m_stopMovingTime = float.MaxValue;
				return true;
			}
			
			var target = GetTouchedObject(_event.Position);
			if (InteractWithObject(target)) {
				m_hasInput = false;
				m_stopMovingTime = float.MaxValue;
				return true;
			}

			// let a second touch stop movement
			if (m_hasInput) {
				m_hasInput = false;
				IconInterpreter.NavMeshAgent.ResetPath();
				return true;
			}
			// let a second touch stop movement
			if (StickyInput && IconInterpreter.NavMeshAgent.hasPath) {
				IconInterpreter.NavMeshAgent.ResetPath();
				return true;
			}
			
			return MoveToTapPosition(_event.Position);
		}
		
        /// <summary>
		/// Processes a drag and initiates a movement toward the drag direction if possible.
		/// </summary>
		/// <returns><c>true</c> if the event was consumed, <c>false</c> otherwise.</returns>
		/// <param name="_event">The drag event.</param>
		public override bool OnSelect(SelectEvent _event) {
			if (!PlayerHelper.IsMovementAllowed) {
				return false;
			}
			if (base.OnSelect(_event)) {
				return true;
			}
			
			UpdateDragEventReferences(_event);
			
			// remove the input		
			if (_event.Phase == InputEvent.InputPhase.Ended) {
				m_hasInput = false;
				StopMoving();
				return true;
			}
			
			// let the camera move freely and don't process the event inputs if pitching up or down
			if (Vector3.Dot(m_referenceInputDirection, GetCameraForward()) < 0) {
				return true;
			}
			
			// retrieve the intersect point of the ray with the ground plane
			var navMeshAget = IconInterpreter.NavMeshAgent;
			var navMeshPosition = navMeshAget.transform.position;
			var ray = Camera.main.ScreenPointToRay(_event.Position);
			// Intersects the touch ray with the horizontal plane at the agent's height. The
			// divisor is forced negative, so the scale is positive whenever the camera is above
			// that plane. Example: camera at y=10, agent at y=0, ray direction y=-0.5 gives a
			// scale of -10 / -0.5 = 20 along the ray.
			var rayHitPosition = ray.origin + ray.direction * ((navMeshPosition.y - ray.origin.y) / -Mathf.Abs(ray.direction.y));
			
			// long drags will support highest speed, short drags will use the given curve
			var distance = rayHitPosition - navMeshPosition;
			var direction = distance.normalized;
			// Maps drag distance into 0..1 between SelectMinDistance and SelectMaxDistance.
			// Example: a 1.25 drag gives 0.25 / 0.5 = 0.5, which the default linear curve leaves
			// at 0.5.
			var speed = SelectMappingCurve.Evaluate(Mathf.Clamp01((distance.magnitude - SelectMinDistance) / (SelectMaxDistance - SelectMinDistance)));
			
			// At or below SelectMinDistance the speed is 0, so no input is recorded.
			m_hasInput = speed > 0;
			if (!m_hasInput) {
				return true;
			}

			// now let the input buffer save the values and allow the player movement
			m_inputVector = direction * speed;
			
			// test for auto select
            if (AutoSelectTarget) {
            	SelectObject(GetTouchedObject(_event.Position, true));
            }
			
			return true;
		}
		
        /// <summary>
		/// Processes a drag and initiates a movement toward the drag direction if possible.
		/// </summary>
		/// <returns><c>true</c> if the event was consumed, <c>false</c> otherwise.</returns>
		/// <param name="_event">The drag event.</param>
		public override bool OnDrag(DragEvent _event) {
			if (!PlayerHelper.IsMovementAllowed) {
				return false;
			}
			if (base.OnDrag(_event)) {
				return true;
			}
			
			UpdateDragEventReferences(_event);
			
			// remove the input
			if (_event.Phase == InputEvent.InputPhase.Ended) {
				m_hasInput = false;
				StopMoving();
				return true;
			}
			
			// remove whole detal, damp reference the more we use the stick, to be more in control
			var dragDistance = _event.StickInput.magnitude * m_referenceInputDirection.magnitude;
			var deltaAngle = Quaternion.LookRotation(m_referenceInputDirection);
            var dragDirection = deltaAngle * new Vector3(_event.StickInput.x, 0, _event.StickInput.y).normalized;

			m_hasInput = dragDistance > 0;
			if (!m_hasInput) {
				return true;
			}

			// now let the input buffer save the values and allow the player movement
			m_inputVector = dragDirection * dragDistance;
			
			// test for auto select
			if (AutoSelectTarget) {
				AutoSelectClosest();
			}
						
			return true;
        }
		
        private void UpdateDragEventReferences(DragEvent _event) {
			// determine drag length and detect large changes in the drag
			var scaleFactor = AcierInputHandler.Instance.PixelScaleFactor;
            // Drag length in scaled pixels, reset to 0 when the drag ends.
            m_lastDragDistance = _event.Phase != InputEvent.InputPhase.Ended ? ((_event.Position - _event.StartPosition).magnitude / scaleFactor) : 0;
			// An approach is interrupted when a drag starts, or when the finger moved more than
			// 0.05 scaled units since the last event.
			m_interruptApproach = _event.Phase == InputEvent.InputPhase.Started || (_event.Position - m_lastDragPosition).magnitude / scaleFactor > 0.05f;
			m_lastDragPosition = _event.Position;

			// log camera direction when the drag starts or when the touchpanel triggers, this forbids any correction frames
			var cameraForward = GetCameraForward();
			// The reference snaps to the camera forward on start, on end and whenever the stick is
			// idle. Otherwise it is eased toward the camera forward.
			var logReference = _event.Phase == InputEvent.InputPhase.Started || _event.Phase == InputEvent.InputPhase.Ended || _event.StickInput.magnitude <= 0;
			if (logReference) {
				m_referenceInputDirection = cameraForward;
			}
			else {
				// increase the correction strength based on the drag distance and camera deltas to improve controllability
				float strength = (_event.Delta.magnitude / scaleFactor) * InputCorrectionDragMultiplier +
					InputCorrectionBase * SolraDor.Utils.Singleton<Timer>.Instance.realDeltaTime;
				// The blend factor strength / (strength + damping) stays below 1, so the reference
				// only approaches the camera forward and never overshoots it. Example: strength
				// 0.25 with damping 0.25 moves it halfway. With no finger movement and a 0.016 s
				// frame, strength is 0.4 * 0.016 = 0.0064 and the factor is about 0.025.
				m_referenceInputDirection = Vector3.Lerp(m_referenceInputDirection, cameraForward, strength / (strength + InputCorrectionDamping));
			}
		}
		
		private Vector3 GetCameraForward() {
			var cameraForward = Camera.main.transform.parent.forward;
			cameraForward.y = 0;
			cameraForward.Normalize();
			return cameraForward;
		}
		
		public override IconMaterial GetDefaultActionIcon() {
			var baseResult = base.GetDefaultActionIcon();
			if (baseResult != IconMaterial.None) {
				return baseResult;
			}
			return IconMaterial.Invalid;
		}
		
		/// <summary>
		/// Triggers the default action of this type of interpreter.
		/// </summary>
		public override bool OnTriggerDefaultAction() {
			
			if (base.OnTriggerDefaultAction()) {
				m_stopMovingTime = float.MaxValue;
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Gets the touched object below the player's input.
		/// </summary>
		/// <returns>The touched object.</returns>
		/// <param name="_position">Position.</param>
		/// <param name="_onlyCharacters">If set to <c>true</c> only detect living characters and no static objects.</param>
		private GameObject GetTouchedObject(Vector2 _position, bool _onlyCharacters = false) {
			if (!RaycastForInteractableObject(_position, ref m_raycastHit)) {
				return null;
			}
			var result = m_raycastHit.collider.gameObject;
			
			var character = result.TryGetEntity() as Character;
			// With _onlyCharacters, only living characters pass. Without it, non-characters and
			// living characters pass. Dead characters are never returned.
			if (_onlyCharacters == true && character != null && !character.GetIsDead() || _onlyCharacters == false && (character == null || !character.GetIsDead())) {
				return result;
			}

			return null;
		}
		
		/// <summary>
		/// Gets the closest object to the player.
		/// </summary>
		/// <returns>The closest object.</returns>
		/// <param name="_onlyCharacters">If set to <c>true</c> only characters are considered as valid hit targets.</param>
		private GameObject GetClosestObject(bool _onlyCharacters = false) {
			
			// use the target position and search for interactable objects
			var navMeshAgent = IconInterpreter.NavMeshAgent;
			if (navMeshAgent == null) {
				return null;
			}
			
			var targetPosition = navMeshAgent.transform.position;
			// The search centers on where the agent is heading: the start of the next off-mesh
			// link, else the last path corner, then raised by 1.
			if (navMeshAgent.nextOffMeshLinkData.valid) {
				targetPosition = navMeshAgent.nextOffMeshLinkData.startPos;
			}
			else if (navMeshAgent.hasPath) {
				var path = navMeshAgent.path;
				var corners = path.corners;
				if (corners.Length > 0) {
					targetPosition = corners[corners.Length - 1];
				}
			}
			targetPosition += Vector3.up * 1;
			
			return GetClosestObject(targetPosition, _onlyCharacters);
		}
		
		/// <summary>
		/// Gets the closest object to a position.
		/// </summary>
		/// <returns>The closest object.</returns>
		/// <param name="_position">Position.</param>
		/// <param name="_onlyCharacters">If set to <c>true</c> only characters are considered as valid hit targets.</param>
		private GameObject GetClosestObject(Vector3 _position, bool _onlyCharacters = false) {
						
			GameObject result = null;
			
			var colliders = Physics.OverlapSphere(_position, AutoSelectRadius, Layers.InteractorsLayerMask);
			if (colliders.Length > 0) {
				var collidersList = new BBList<Collider>(colliders);
				collidersList.Sort((o, p) => {
					var distanceSquared = o.transform.position - _position;
					return distanceSquared.sqrMagnitude.CompareTo((p.transform.position - _position).sqrMagnitude);
				});
				foreach (var collider in collidersList) {
					if (collider.tag == "Interactable") {
						
						// check screen borders
						var planes = AcierCameraController.Instance.LastCameraFrustum;
						if (!GeometryUtility.TestPlanesAABB(planes, collider.bounds)) {
							continue;
						}
						
						// check visibility
						var position = collider.bounds.center;
						var toCamera = Camera.main.transform.position - position;
						// Skipped when static geometry blocks the line between the collider's
						// center and the camera.
						if (Physics.Raycast(position, toCamera.normalized, toCamera.magnitude, Layers.StaticCollidersLayersMaskPreset)) {
							continue;
						}
						
						// check screen margin
						var checkScreenPosition = Camera.main.WorldToScreenPoint(position);
						var screenSize = Mathf.Min(Screen.width, Screen.height);
						// Margins are measured against the shorter screen side. On 1920x1080 with
						// 0.125, anything closer than 135 px to any edge is skipped.
						if (checkScreenPosition.x / screenSize < AutoSelectMinScreenMargin ||
								(Screen.width - checkScreenPosition.x) / screenSize < AutoSelectMinScreenMargin ||
								checkScreenPosition.y / screenSize < AutoSelectMinScreenMargin ||
								(Screen.height - checkScreenPosition.y) / screenSize < AutoSelectMinScreenMargin) {
							continue;
						}
						
						//////////////////////////////////////////////////////////////////////////
						
						// second return filter character states like dead or standing in smoke
						var character = collider.gameObject.TryGetEntity() as Character;
						// Same filter as GetTouchedObject. The first match in distance order wins.
						if (_onlyCharacters && character != null && !character.GetIsDead() || !_onlyCharacters && (character == null || !character.GetIsDead())) {
							result = collider.gameObject;
							break;
						}
					}
				}
			}
			
			return result;
		}
		
		private bool InteractWithObject(GameObject _target) {
			if (_target == null) {
				return false;
			}
			
			// look for the script
			var tappedMesh = _target.GetComponent<TappedMesh>();
			if (tappedMesh != null && tappedMesh.OnTap()) {
				AbortOtherInteractions(EInteractionType.TappedMesh);
				return true;
			}
					
			// hotspot
			if (HotspotService.Instance.Interact(PlayerHelper.Entity, _target, IconInterpreter.NavMeshAgent)) {
				AbortOtherInteractions(EInteractionType.HotSpot);
				return true;
			}
			
			// interact
			// parcour first, attack next, select last
			var entity = _target.TryGetEntity();
			if (entity != null && PlayerHelper.AssassinInteraction.TapEntity(entity.Id)) {
				AbortOtherInteractions(EInteractionType.InteractableEntity);
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Changes the current selection.
		/// </summary>
		/// <returns><c>true</c> if selection could set, <c>false</c> if not.</returns>
		/// <param name="_target">Target.</param>
		/// <param name="_forceReplace">If set to <c>true</c> force replace.</param>
		private bool SelectObject(GameObject _target, bool _forceReplace = false) {
			if (_target == null) {
				return false;
			}
			
			var entity = _target.TryGetEntity();
			if (entity != null && PlayerHelper.AssassinInteraction.SelectEntity(entity.Id, _forceReplace, AutoSelectReplaceDistanceThreshold, false)) {
				return true;
			}
			
			return false;
		}
		
        private bool CanAbortOtherInteractions(EInteractionType _eventType) {
			
			bool canAbort = true;
			
			// only abort approach situations if we want to initiate a movement
			if (_eventType != EInteractionType.InteractableEntity && _eventType != EInteractionType.HotSpot) {
				canAbort = PlayerHelper.AssassinInteraction.CanStopApproaching;
            }
			
			return canAbort;
		}
		
		/// <summary>
		/// Interrupts any other interactions while beginning a new one (if possible).
		/// </summary>
		/// <param name="_eventType">Event type.</param>
		private void AbortOtherInteractions(EInteractionType _eventType) {
			
			// Entity and hotspot interactions keep both the selection and the approach. Move stops
			// the approach but keeps the selection. Other types clear the selection too. Decals
			// are turned off for every type except Move.
			if (_eventType != EInteractionType.InteractableEntity && _eventType != EInteractionType.HotSpot) {
				// only deselect target if not another interactable is grabbed
				if (_eventType != EInteractionType.Move) {
					SelectionManager.Instance.Selection = null;
				}
				
				// stop approaching always
				PlayerHelper.AssassinInteraction.StopApproaching(false);
			}

			if (_eventType != EInteractionType.Move) {
				MoveInterpreterDecals.Instance.Enabled = false;
			}
		}
		
        /// <summary>
		/// Moves the player in a specified direction.
		/// </summary>
		/// <param name="_direction">The direction.</param>
		/// <param name="_speed">Speed.</param>
		public void MoveInDragDirection(Vector3 _direction, float _speed, EDispatcherType _dispatcher) {
						
			// determine optimal target position
			var position = IconInterpreter.NavMeshAgent.transform.position;
			var targetPosition = position + _direction * DragMoveDistance;
			// The same NavMeshPath instance is filled and broadcast both here and in
			// MoveToTargetTapPosition.
			var path = m_path;
			var success = GetBestDragPath(position, targetPosition, path);
                        
			// broadcast the event
			SolraDor.Messenger.Messenger.Instance.Broadcast(new MoveToEvent(success ? path : new NavMeshPath(), _direction, MoveToEvent.EInputType.GroundDrag, _speed, null, _dispatcher, false), SendMode.NoListenerRequired);
			
			// stop movement if no success or input because we don't handle pressure on world objectes and thresholds for event spam
			if (!success) {
				StopMoving();
			}
		}
		
        private bool GetBestDragPath(Vector3 _position, Vector3 _targetPosition, NavMeshPath _path) {
            
			// CorrectTargetDragPosition always returns true. It only snaps the target onto
			// geometry within 0.5 above or below it.
			if (!CorrectTargetDragPosition(ref _targetPosition)) {
				return false;
			}
			
			var wishOffset = _targetPosition - _position;
			var jumpDirection = wishOffset.normalized;
			var jumpFlatDirection = jumpDirection;
			jumpFlatDirection.y = 0;
			jumpFlatDirection.Normalize();
			// Checked after normalizing: a zero offset normalizes to zero, so identical start and
			// target are rejected.
			if (jumpDirection.magnitude < float.Epsilon) {
				return false;
			}
			
			if (IsCrossingAnimusWalls(_position, jumpDirection)) {
				return false;
			}

            // No navmesh edge on the straight line, so the full drag target is used directly.
            if (!NavigationHelper.SafeRaycast(_position, _targetPosition, ref m_navMeshHit, NavMeshLayers.WalkableLayerMaskPreset)) {
				return GetValidDragPath(_position, _targetPosition, _path);
			}
				
			var navMeshPosition = m_navMeshHit.position;
			var navMeshFlatNormal = m_navMeshHit.normal;
			
			// try to stop movement and use the standard movement code after the first drag event
			var parcour = AcierInputHandler.Instance.ParcourPrediction;
			parcour.UpdateParcourPrediction(m_inputVector.normalized, -1);
			
			// If the edge is farther than DragMaxEdgeDistance, or a parcour interaction is
			// predicted, walk up to the edge. A later frame can then trigger the interaction from
			// there.
			if (Vector3.Distance(_position, navMeshPosition) > DragMaxEdgeDistance || parcour.HasInteraction) {
				if (GetValidDragPath(_position, navMeshPosition, _path)) {
					return true;
				}
			}
			
			// try sidesteps and game enforcements
			if (!NavigationHelper.CascadingSamplePosition(_targetPosition, out m_navMeshHit, NavMeshLayers.WalkableLayerMaskPreset)) {
				return false;
			}
			
			_targetPosition = m_navMeshHit.position;
			
			// one would think drag direction == repathing direction, but the result varies a lot with the angle as the slide on the middle has a diffenrent normal
			if (Vector3.Angle(_targetPosition - _position, jumpDirection) > DragPathMaxSlideAngle) {
				return false;
			}
			
			return GetValidDragPath(_position, _targetPosition, _path);
		}
		
		private bool GetValidDragPath(Vector3 _position, Vector3 _targetPosition, NavMeshPath _path) {
			
			var wishOffset = _targetPosition - _position;
			var jumpDirection = wishOffset.normalized;
			var wishDistance = wishOffset.magnitude;
			
			// test if the path leads to the target or just outside it
			if (!NavMesh.CalculatePath(_position, _targetPosition, NavMeshLayers.WalkableLayerMaskPreset, _path)) {
				return false;
			}
			else if (_path.status == NavMeshPathStatus.PathPartial || _path.status == NavMeshPathStatus.PathInvalid) {
				return false;
			}
			// if complete path but 90 degrees offset and more, discard it
			else if (_path.corners.Length >= 2 && Vector3.Angle(jumpDirection, _path.corners[1] - _path.corners[0]) > DragMaxPathStartAngle) {
				return false;
			}
			// path is exceedingly long and different, test if the computation is too dependent on the target position inside a navmesh
			else if (_path.CalculateLength() > wishDistance * DragPathTooLongThreshold) {
				return false;
			}
			
			return true;
		}
		
        /// <summary>
		/// Corrects the position a drag would lead the player to.
		/// </summary>
		/// <returns><c>false</c> if the target position is not valid, <c>true</c> otherwise.</returns>
		/// <param name="_targetPosition">Position.</param>
		private bool CorrectTargetDragPosition(ref Vector3 _targetPosition) {
			// Looks 0.5 above and below the target for geometry to snap onto.
			float rayRange = 0.5f;
			if (Physics.Raycast(
						_targetPosition + Vector3.up * rayRange, Vector3.down,
						out m_raycastHit, rayRange * 2)) {
						_targetPosition = m_raycastHit.point;
			}
			return true;
		}
		
        /// <summary>
		/// Determines whether the movement would cross an animus border.
		/// </summary>
		/// <returns><c>true</c> if is crossing animus walls the specified _position direction; otherwise, <c>false</c>.</returns>
		/// <param name="_position">Position.</param>
		/// <param name="_direction">Direction.</param>
		private bool IsCrossingAnimusWalls(Vector3 _position, Vector3 _direction) {

			float rayRange = 1.5f;
			float rayStartUp = 0.5f;
			// Three rays, straight ahead and 15° to each side, so a wall that is hit at a slant
			// still blocks the move.
			float movementRayAngle = 15f;
			RaycastHit wallHit;
			if (ParcourHelper.CheckForAnimusWalls(
					_position, _direction,
					rayRange, rayStartUp, out wallHit) ||
					ParcourHelper.CheckForAnimusWalls(
					_position, Quaternion.Euler(0, movementRayAngle, 0) * _direction,
					rayRange, rayStartUp, out wallHit) ||
					ParcourHelper.CheckForAnimusWalls(
					_position, Quaternion.Euler(0, -movementRayAngle, 0) * _direction,
					rayRange, rayStartUp, out wallHit)) {
				return true;
            }
			
			return false;
		}
		
        /// <summary>
		/// Moves to the tap position on the architecture.
		/// </summary>
		/// <returns><c>true</c>, if the player was moved to the target tap position, <c>false</c> otherwise.</returns>
		/// <param name="_screenPosition">The tap position on the screen.</param>
		private bool MoveToTapPosition(Vector2 _screenPosition) {
			bool success = false;
			if (CanAbortOtherInteractions(EInteractionType.Move)) {
				success = RaycastForTargetTapPosition(_screenPosition, ref m_raycastHit) &&
					MoveToTargetTapPosition(m_raycastHit.point, m_raycastHit.normal, Vector3.zero, true);
				
				if (!success) {
					MoveInterpreterDecals.Instance.NotifyInvalidPosition(m_raycastHit.point);
					StopMoving();
				}
				else {
					MoveInterpreterDecals.Instance.NotifyGoodPosition(m_raycastHit.point);
					m_stopMovingTime = float.MaxValue;
				}
				AbortOtherInteractions(EInteractionType.Move);
			}
			
			return success;
		}
		
        /// <summary>
		/// Moves the the target position.
		/// </summary>
		/// <returns><c>true</c> if the target is reached, <c>false</c> otherwise.</returns>
		/// <param name="_targetPosition">Position.</param>
		public bool MoveToTargetTapPosition(Vector3 _targetPosition, Vector3 _targetNormal, Vector3 _facingDirection, bool _showDecals) {
			var position = IconInterpreter.NavMeshAgent.transform.position;
			// A facing shorter than 0.5 is treated as none. The facing is then taken from the last
			// path segment, or from the agent's forward.
			var isFacingPositionValid = _facingDirection.magnitude > 0.5f;
			
			// detect all parcour leaps
			// parcour first
			if (ParcourHelper.CanJumpToPoint(position, _targetPosition, true)) {
				PlayerHelper.EnterParcour(new JumpAnywhereEvent(_targetPosition));
				return true;
			}

			// semi curve the position between surfaces and to maximum height, to compute a better path
			bool wasCorrected = false;
			if (!CorrectTargetTapPosition(ref _targetPosition, ref _targetNormal, out wasCorrected)) {
				return false;
			}
			
			// test if position is to far away
			var distance = _targetPosition - position;
			var distanceToPosition = distance.magnitude;
			// Targets TapMaxDistance (60) or more away in a straight line are rejected.
			if (distanceToPosition >= TapMaxDistance) {
				return false;
			}
			
			// return success if path can be computed, the target be part of the path approached and the target is not
			// in an area that is too far off to be understood as nice target (e.g. jumping through a wall)
			if (!NavMesh.CalculatePath(position, _targetPosition, LogicConstants.AutoPassableNavMeshLayerMask, m_path) || m_path.status == NavMeshPathStatus.PathInvalid) {
				return false;
			}
			
			// try to snap it and try again
			if (m_path.status == NavMeshPathStatus.PathPartial) {
				// A partial path ending within TapMaxTargetOffset (2) of the target is accepted as
				// is. Otherwise the path is recomputed to where a straight navmesh ray from the
				// player first hits an edge.
				if ((_targetPosition - m_path.corners[m_path.corners.Length - 1]).magnitude > TapMaxTargetOffset) {
					if (!NavigationHelper.SafeRaycast(position, _targetPosition, ref m_navMeshHit, NavMeshLayers.WalkableLayerMaskPreset)) {
						return false;
					}
					
					if (!NavMesh.CalculatePath(position, m_navMeshHit.position, NavMeshLayers.WalkableLayerMaskPreset, m_path) || m_path.status == NavMeshPathStatus.PathInvalid) {
						return false;
					}
				}
			}
			
			// Only targets moved by CorrectTargetTapPosition get the length check. Example: a
			// corrected target 10 away fails if the path is longer than 20.
			if (wasCorrected && m_path.CalculateLength() > distanceToPosition * TapPathTooLongThreshold) {
				return false;
			}
			
			// discard paths where the animus walls are between first path element for example
			if (m_path.corners.Length >= 2) {
				// Rejected if the first path segment heads out of the mission area.
				if (ParcourHelper.IsLeavingMissionArea(position, (m_path.corners[1] - m_path.corners[0]).normalized)) {
					return false;
				}
			}
			
			if (PlayerHelper.IsApproachingTarget) {
				PlayerHelper.Entity.StopApproaching(false);
			}
			
			if (!isFacingPositionValid) {
				_facingDirection = m_path.corners.Length >= 2 ? (m_path.corners[m_path.corners.Length - 1] - m_path.corners[m_path.corners.Length - 2]).normalized : IconInterpreter.NavMeshAgent.transform.forward;
			}
			// Decals are suppressed in the event exactly when they are not shown.
			SolraDor.Messenger.Messenger.Instance.Broadcast(new MoveToEvent(m_path, _facingDirection, MoveToEvent.EInputType.GroundTap, -1, null, EDispatcherType.Tap, !_showDecals), SendMode.NoListenerRequired);
			MoveInterpreterDecals.Instance.Enabled = _showDecals;
			
			return true;
		}
		
        private bool CorrectTargetTapPosition(ref Vector3 _targetPosition, ref Vector3 _targetNormal, out bool _corrected) {
			
			_corrected = false;
			// A tap within TapNavMeshLookupRadius (1.0) of the navmesh snaps to it without
			// correction.
			if (NavMesh.SamplePosition(_targetPosition, out m_navMeshHit, TapNavMeshLookupRadius, NavMeshLayers.WalkableLayerMaskPreset)) {
				_targetPosition = m_navMeshHit.position;
				return true;
			}
			
			_corrected = true;
			
			// Two downward ray sets start TapMaxWallHeight above the tap. This one starts 0.5 in
			// front of the tapped surface and ends 1 above the player's height. The second starts
			// behind the surface and ends 1 below the player's height.
			var downTestPosition = _targetPosition + 0.5f * _targetNormal + Vector3.up * TapMaxWallHeight;
			var hasBestPosition = false;
			var bestPosition = downTestPosition;
			var position = IconInterpreter.NavMeshAgent.transform.position;
			var rayLengthBottom = downTestPosition.y - position.y - 1;
			// bestPosition starts at the ray origin, so the first hit that samples onto the
			// navmesh is always accepted.
			CorrectTargetTapPositionInternal(downTestPosition, rayLengthBottom, 0, ref bestPosition, ref hasBestPosition);
			
			downTestPosition = _targetPosition - _targetNormal + Vector3.up * TapMaxWallHeight;
			var rayLengthTop = downTestPosition.y - position.y + 1;
			CorrectTargetTapPositionInternal(downTestPosition, rayLengthTop, 0.5f, ref bestPosition, ref hasBestPosition);
						
			if (!hasBestPosition) {
				return false;
			}
			
			_targetPosition = bestPosition;
			return true;
		}
		
        private void CorrectTargetTapPositionInternal(
					Vector3 _rayStart, float _rayLength, float _ratingOffset,
					ref Vector3 _bestPosition, ref bool _hasBestPosition) {
			
			var raycastHits = Physics.RaycastAll(_rayStart, Vector3.down, _rayLength, Layers.StaticCollidersLayersMaskPreset);
			foreach (var hit in raycastHits) {				
				// Only hits lower than the current best are taken, so the lowest hit with nearby
				// navmesh wins. With _ratingOffset 0.5, a hit must lie at least 0.5 below the
				// current best to replace it.
				if (hit.point.y + _ratingOffset > _bestPosition.y) {
					continue;
				}
				if (NavMesh.SamplePosition(hit.point, out m_navMeshHit, TapNavMeshLookupRadius, NavMeshLayers.WalkableLayerMaskPreset)) {
					_bestPosition = m_navMeshHit.position;
					_hasBestPosition = true;
				}
			}
		}
		
		// stop the animation
        private void StopMoving() {
			PlayerHelper.StopMoving();
			MoveInterpreterDecals.Instance.Enabled = false;
		}
		
        private bool RaycastForTargetTapPosition(Vector2 _position, ref RaycastHit _hit) {

			var ray = Camera.main.ScreenPointToRay(_position);
			// RaycastAll returns hits in no defined order, so they are sorted by distance. The
			// nearest hit not tagged Interactable is used.
			var hits = Physics.RaycastAll(ray, float.PositiveInfinity, Layers.StaticCollidersLayersMaskPreset);
			if (hits != null && hits.Length > 0) {
				
				var hitList = new BBSimpleList<RaycastHit>(hits);
				hitList.Sort((RaycastHit o, RaycastHit p) => { return o.distance.CompareTo(p.distance); } );
				
				for (int i = 0; i < hitList.Count; i++) {
					var hit = hitList[i];
					
					// filter all touchables
					if (hit.collider.tag == "Interactable") {
						continue;
					}
					
					// hit a decal or navmesh
					_hit = hit;
					return true;
				}
			}
			
			return false;
		}
	}
}
