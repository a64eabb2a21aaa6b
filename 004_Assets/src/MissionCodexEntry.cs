/*
 * Unlocks the codex entry given by the data's type GUID on activation.
 */
using Assets.Scripts.Network.Missions.Mission.Data;
using SolraDor.Utils;

public class MissionCodexEntry : MissionBase<MissionCodexEntryData>
{
	public override void OnActivate()
	{
		Singleton<global::Assets.Scripts.Database.LocalStorage>.Instance.CodexUnlockEntry(Data.TypeGuid);
	}
}
