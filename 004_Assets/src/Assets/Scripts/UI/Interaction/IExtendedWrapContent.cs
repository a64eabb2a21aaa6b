/*
 * Exposes a read-only Unity Bounds value as its only member.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Interaction
{
	public interface IExtendedWrapContent
	{
		Bounds Bounds { get; }
	}
}
