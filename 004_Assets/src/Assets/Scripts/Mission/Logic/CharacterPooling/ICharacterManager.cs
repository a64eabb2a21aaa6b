/*
 * Contract for a manager of pooled characters: it exposes the GameObject used as the pool node, a
 * per-frame Update that takes a delta time and returns a bool, and hooks for mission load and
 * unload.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.CharacterPooling
{
	public interface ICharacterManager
	{
		GameObject CharacterPoolNode { get; }

		bool Update(float _dt);

		void OnMissionLoad();

		void OnMissionUnloaded();
	}
}
