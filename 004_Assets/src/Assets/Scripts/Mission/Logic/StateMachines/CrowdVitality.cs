/*
 * Declares CrowdVitality, an empty class with only a parameterless constructor.
 */
namespace Assets.Scripts.Mission.Logic.StateMachines
{
	using Assets.Scripts.Mission.Logic.Components;
	using Assets.Scripts.Mission.Logic.Entities;
	using UnityEngine;


	class CrowdVitality
	{
		public CrowdVitality()
		{
		}
	}
}
