/*
 * Root element of a mission. On activation it makes sure sector and hotspot components exist and
 * clears its map icon. For CfMissSignal objectives it prepares the floating-floor effect in
 * OnPreActivate, turns it on for the player in OnActivate and off in OnDeactivate, so the effect
 * is prepared before it is first switched on.
 */
using Assets.Scripts.Mission;
using Assets.Scripts.Network.Missions.Mission.Data;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;

public class MissionRoot : MissionBase<MissionRootData>
{
    public override void OnPreActivate()
    {
        base.OnPreActivate();

        if (this.Data.ObjectiveType == AcierProtocol.EObjectiveType.CfMissSignal)
        {
            Singleton<EffectManager>.Instance.PrepareEffects(Main.Instance.GameDB, new Database.GameID[] { SolraDor.Utils.Singleton<GlobalGameIDs>.Instance.m_floatingFloorEffect });
            Singleton<EffectManager>.Instance.setupEffectPackages();
        }
    }

    public override void OnActivate()
    {
        base.OnActivate();
        gameObject.AddComponentIfNotExist<MissionSectors>();
        gameObject.AddComponentIfNotExist<MissionHotspots>();
        this.Data.MapIcon = AcierProtocol.EMapIconType.Invalid_EMapIconType;

        if (this.Data.ObjectiveType == AcierProtocol.EObjectiveType.CfMissSignal)
        {
            LogicMain.PlayerEntity.Effects.OnEffectOn("Animus_FloatingFloor");
        }
    }

    public override void OnDeactivate()
    {
        // The effect is turned off before base deactivation, the reverse of OnActivate, which
        // turns it on after base activation.
        if (this.Data.ObjectiveType == AcierProtocol.EObjectiveType.CfMissSignal)
        {
            LogicMain.PlayerEntity.Effects.OnEffectOff("Animus_FloatingFloor");
        }
        base.OnDeactivate();
    }
}
