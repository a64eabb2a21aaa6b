/*
 * Chooses the combat camera's targets for a CameraStateBase_Solnotor state. These are a base point
 * at the agent, a lead point pulled toward all combat participants, and a view rotation picked
 * from four candidates around the player's next target. The constructor fills in tuning values
 * that the base state reads. GetTargets scores each candidate by how many participants a raycast
 * finds hidden from it, plus a small penalty for turning, and Realign applies the winner at once.
 */
using Assets.Scripts.Mission.Camera;
using SolraDor.Debug;
using SolraDor.Utils;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Combat;
using CombatController = Assets.Scripts.Mission.Logic.CombatController;

public class CameraStateCombat_Solnotor : CameraStateBase_Solnotor
{
    public CameraStateCombat_Solnotor()
    {
        LeadDistance = 1.0f;
        LeadDamping = 0.5f;

        PositionDamping = 0.1f;
        PositionOffset = new Vector3(0.0f, 5.5f, -3.4f);

        PositionOffsetForward = new Vector3(0.0f, 2.0f, -3.0f);
        PositionOffsetBack = new Vector3(0.0f, 8.0f, -7.5f);

        LookAtDamping = 0.1f;
        LookAtOffset = new Vector3(0.0f, 0.0f, 0.0f);

        LookAtOffsetForward = new Vector3(0.0f, 1.0f, 3.0f);
        LookAtOffsetBack = new Vector3(0.0f, 1.5f, -3.0f);

        ZoomDamping = 0.1f;
        ZoomDragDistance = 0.15f;

        RotateDragDistance = 0.45f;

        AutoRealign = false;
        MaxAngleToRealign = 30.0f;
        RealignDamping = 0.2f;
        MinRealignSpeed = 0.1f;
        MaxRealignSpeed = 0.6f;
    }

    public override AcierCameraController.ECameraState StateType
    {
        get { return AcierCameraController.ECameraState.Combat; }
    }

    protected override void GetTargets(out Vector3 basePosition, out Vector3 leadPosition, out Quaternion viewRotation)
    {
        Profiling.Start("CameraStateCombat::GetTargets", float.MaxValue);
        NavMeshAgent agent = AcierCameraController.NavMeshAgent;
        Transform agentTransform = agent.transform;

        basePosition = agentTransform.position;
        leadPosition = basePosition;

        var fallbackPosition = basePosition;

        // Defaults: if combat is inactive or there is no next target, the agent position and
        // current view rotation are returned unchanged.
        viewRotation = m_viewRotation;

        if (!CombatController.IsActive)
        {
            return;
        }

        CombatController controller = CombatController.Instance;

        int participants = controller.ParticipantCount();
        if (participants > 0)
        {
            // The lead is the average of one point per participant, each at most 2 * LeadDistance
            // from the agent toward that participant. Example: with LeadDistance 1, participants 5
            // and 1 units away give points 2 and 1 units out, which are then averaged.
            leadPosition = Vector3.zero;

            for (int i = 0; i < participants; i++)
            {
                var participant = controller.GetParticipant(i);

                var delta = participant.Position - basePosition;
                var direction = delta.normalized;
                var distance = delta.magnitude;

                leadPosition += basePosition + direction * Mathf.Min(LeadDistance * 2.0f, distance);
            }

            leadPosition /= participants;
        }

        // Despite the variable name, this is the player's next target; without one, the rotation
        // stays as it is.
        var player = controller.PlayerParticipant.NextTarget;
        if (player == null)
        {
            return;
        }

        fallbackPosition = player.Position;

        // Flattened to the horizontal plane so the view only yaws.
        var fallbackForward = fallbackPosition - basePosition;
        fallbackForward.y = 0;
        fallbackForward.Normalize();

        // Looks at the target, then turns 45 degrees away on the side set by where the target lies
        // relative to the current view's right axis. Mathf.Sign returns 1 for zero, which gives a
        // -45 degree turn.
        var fallbackRotation = Quaternion.LookRotation(fallbackForward) * Quaternion.Euler(0.0f, 45.0f * -Mathf.Sign(Vector3.Dot(m_viewRotation * Vector3.right, fallbackForward)), 0.0f);

        // The first entry wins ties, because only a strictly lower score replaces the best.
        var viewCandidates = new[]
                                 {
                                     fallbackRotation, 
                                     fallbackRotation * Quaternion.Euler(0.0f, 90.0f, 0.0f),
                                     fallbackRotation * Quaternion.Euler(0.0f, 270.0f, 0.0f),
                                     fallbackRotation * Quaternion.Euler(0.0f, 180.0f, 0.0f),
                                 };

        var bestRotationIndex = 0;
        var bestRotationScore = float.PositiveInfinity;

        for (int viewIndex = 0; viewIndex < viewCandidates.Length; viewIndex++)
        {
            var candidateRefPos = m_refPosition;
            var candidateRotation = viewCandidates[viewIndex];
            // Camera position this candidate would give, built from m_refPosition and the offset
            // and scale the base state supplies.
            var candidatePosition = candidateRefPos + candidateRotation * GetPositionOffset() * GetPositionScale();

            float score = 0;
            participants = controller.ParticipantCount();
            for (int i = 0; i < participants; i++)
            {
                var participant = controller.GetParticipant(i);
                var position = participant.Position + Vector3.up * 1.0f;

                var delta = candidatePosition - position;
                var direction = delta.normalized;
                var distance = delta.magnitude + MinDistanceFromObstacles;

                if (Physics.Raycast(position, direction, distance, m_raycastLayerMask))
                {
                    score++;
                }
            }

            // The turn penalty is at most 180/360 = 0.5, so it never outweighs one more hidden
            // participant. Example: one hidden participant at 0 degrees scores 1, while none
            // hidden at 180 degrees scores 0.5 and wins.
            score += Quaternion.Angle(candidateRotation, m_viewRotation) / 360.0f;

            if (score < bestRotationScore)
            {
                bestRotationIndex = viewIndex;
                bestRotationScore = score;
            }
        }

        viewRotation = viewCandidates[bestRotationIndex];

        Profiling.Stop();
    }

    /// <summary>
    /// Snaps the view to the chosen rotation and resets zoom, instead of easing toward it.
    /// </summary>
    public override void Realign()
    {
        Vector3 basePosition;
        Vector3 leadPosition;
        Quaternion viewRotation;

        GetTargets(out basePosition, out leadPosition, out viewRotation);

        m_viewRotation = viewRotation;
        m_zoomAmount = 0.0f;
    }

    protected override float GetAutoRealignFactor()
    {
        return 1.0f;
    }

    protected override float GetAutoZoomFactor()
    {
        return 1.0f;
    }

    protected override float GetAutoLeadFactor()
    {
        return 1.0f;
    }
}
