/*
 * A mission node that sets its map icon to the Invalid value after the base activation has run.
 * When it is selected in the editor, it asks each MissionArea component on its parent transform to
 * draw that area's gizmos. Its text form is its world position.
 */
using Assets.Scripts.Network.Missions.Mission.Data;

public class AreaNode : MissionBase<AreaNodeData>
{
    public override void OnActivate()
    {
        base.OnActivate();
        Data.MapIcon = AcierProtocol.EMapIconType.Invalid_EMapIconType;
    }

    public void OnDrawGizmosSelected()
    {
        // This needs a parent transform. Components on the parent that are not MissionArea fail
        // the as-cast and are skipped.
        MissionMonoBehaviour[] allParentBehaviors = transform.parent.GetComponents<MissionMonoBehaviour>();
        for (int i = 0; i < allParentBehaviors.Length; i++) {
            MissionArea parent = allParentBehaviors[i] as MissionArea;
            if (parent == null) {
                continue;
            }

            parent.OnDrawGizmosSelected();
        }
    }

    public void DrawGizmos()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.red;
    }

    public override string ToString()
    {
        return transform.position.ToString();
    }
}
