/*
 * Holds per-mission active flags for haystacks, benches and roof gardens and applies them to scene
 * objects. After reading its data, it finds each root object by name and gives every HotspotMeta
 * under it the flag from the matching type list and unique ID. A null input, an unknown type or a
 * missing entry is treated as active.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Network.Missions.Mission.Data;
using UnityEngine;

public class MissionHotspots : MissionBase<MissionHotspotsData>
{
	public const string RootNodeBenches = "Benches";

	public const string RootNodeHaystacks = "Haystacks";

	public const string RootNodeRoofGardens = "Roof Gardens";

	/// <summary>
	/// Searches the list for the meta's type in order; the first entry with a matching unique ID
	/// decides the result.
	/// </summary>
	public bool HotspotIsActive(HotspotMeta _meta)
	{
		if (Helpers.Verify(_meta != null, "Invalid usage - please pass a valid HotspotMeta object. Defaulting to \"IsActive=true\""))
		{
			global::SharedBaseLib.Core.BBSimpleList<MissionHotspotsData.Hotspot> bBSimpleList = null;
			switch (_meta.Type)
			{
			case eHotspotType.HAYSTACK:
				bBSimpleList = Data.Haystacks;
				break;
			case eHotspotType.BENCH:
				bBSimpleList = Data.Benches;
				break;
			case eHotspotType.ROOF_GARDEN:
				bBSimpleList = Data.RoofGardens;
				break;
			}
			if (bBSimpleList != null)
			{
				for (int i = 0; i < bBSimpleList.Count; i++)
				{
					if (bBSimpleList[i].UniqueId == _meta.UniqueID)
					{
						return bBSimpleList[i].Active;
					}
				}
			}
		}
		// Default for unmatched or invalid input: the hotspot is active.
		return true;
	}

	public bool HotspotIsActive(GameObject _go)
	{
		if (Helpers.Verify(_go != null, "Invalid usage - please pass a valid GameObject. Defaulting to \"IsActive=true\""))
		{
			// A GameObject without a HotspotMeta passes null on, which takes the null-meta path.
			return HotspotIsActive(_go.GetComponent<HotspotMeta>());
		}
		return true;
	}

	public override void OnPostRead(MissionBaseData _nodeData)
	{
		base.OnPostRead(_nodeData);
		// The literals match the root-name constants above; each root is found by a scene-wide
		// name lookup, and a missing root is skipped.
		ApplyHotspotStates("Haystacks");
		ApplyHotspotStates("Benches");
		ApplyHotspotStates("Roof Gardens");
	}

	private void ApplyHotspotStates(string _rootName)
	{
		GameObject gameObject = GameObject.Find(_rootName);
		if ((bool)gameObject)
		{
			HotspotMeta[] componentsInChildren = gameObject.GetComponentsInChildren<HotspotMeta>();
			if (componentsInChildren != null)
			{
				foreach (HotspotMeta hotspotMeta in componentsInChildren)
				{
					hotspotMeta.Active = HotspotIsActive(hotspotMeta);
				}
			}
		}
	}
}
