/*
 * Decides whether an approach icon is shown. The constructor's predicate needs the entity in range
 * and movement input enabled, and is checked at a 0.2 second sparse interval. The selected entity
 * always counts as in range and is never hidden at borders.
 */
using static Assets.Scripts.Mission.Motion.ParcourHelper;
using System;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using UnityEngine;

public class ApproachEntityIcon : EntityIcon
{
    public const float  Tolerance = 0.05f;

	public ApproachEntityIcon()
	{
        VisibilityPredicate = () => IsIndistance && AcierInputHandler.Instance.MoveInterpreter.InputEnabled;
		SparseUpdateIntervalSeconds = 0.2f;
	}

	public bool IsIndistance
	{
		get
		{
            if (EntityId.Equals(Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.LogicInterface.SelectedEntityId))
			{
				return true;
			}
			
			// Out of range means more than 10 units apart on the ground plane, or the player more
			// than the safe fall height above the target. While the icon is visible both limits
			// grow by 0.05, so it does not toggle at the edge.
			float toleranceCorr = Visible ? Tolerance : 0.0f;

            Vector3 posMaster	= LogicMain.PlayerEntity.Position;
            Vector3 posTgt		= HeadIcon.GameEntity.Position;
            float distance		= (posMaster - posTgt).LengthXZ ();

            if (distance > 10f + toleranceCorr || 
                posMaster.y - posTgt.y > Acrobatics.JumpMaxFallHeightNoDamage + toleranceCorr)
			{
				return IsDistanceCheckSkipped(distance);
			}

			return true;
        }
	}

    public override bool IsHiddenOnBorders
    {
        get { return EntityId.Equals(Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.LogicInterface.SelectedEntityId) ? false : base.IsHiddenOnBorders; }
        set { base.IsHiddenOnBorders = value; }
    }

    public virtual bool IsDistanceCheckSkipped(float _planeDistance)
    {
        return false;
    }
}
