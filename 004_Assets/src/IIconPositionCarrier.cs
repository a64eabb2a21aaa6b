/*
 * Mission logic component that exposes an icon position as a Vector3.
 */
using UnityEngine;

public interface IIconPositionCarrier : Assets.Scripts.Mission.Logic.IComponent
{
	Vector3 IconPosition { get; }
}
