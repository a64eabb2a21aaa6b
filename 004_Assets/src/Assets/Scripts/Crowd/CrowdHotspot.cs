using System;
using UnityEngine;

namespace Assets.Scripts.Crowd
{
	/// <summary>
	/// A hotspot placed in the scene; when triggered it hands its data to the listeners (the crowd).
	/// </summary>
	public class CrowdHotspot : MonoBehaviour
	{
		public event Action<CrowdHotspotData> OnTrigger;
	}
}
