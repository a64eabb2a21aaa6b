/*
 * Static object meta that uses its hotspot type's name as the unique ID prefix.
 */
using System;

public class HotspotMeta : StaticObjectMeta
{
	public eHotspotType Type = eHotspotType.Invalid;

	public override void UpdateUniqueID()
	{
		base.UniqueID = GenerateUniqueID(this, Type.ToString("F"));
	}
}
