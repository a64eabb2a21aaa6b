/*
 * Empty Unity PropertyAttribute marker that a property drawer can key on.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Mission
{
	public class ObjectTypeGuidAttribute : PropertyAttribute
	{
		public ObjectTypeGuidAttribute() { }
	}
}
