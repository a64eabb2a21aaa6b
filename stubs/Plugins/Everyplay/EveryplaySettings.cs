// Stands in for the Everyplay SDK's settings asset (Resources "EveryplaySettings").
using UnityEngine;

public class EveryplaySettings : ScriptableObject
{
	public bool iosSupportEnabled;
	public bool androidSupportEnabled;
}
