// Stands in for ADCVideoZone of the AdColony sample (its ADCAdManager); built into the game's assembly beside ADCVideoZoneType.
public class ADCVideoZone
{
	public string zoneId;
	public ADCVideoZoneType zoneType;

	public ADCVideoZone(string zoneId, ADCVideoZoneType zoneType)
	{
		this.zoneId = zoneId;
		this.zoneType = zoneType;
	}
}
