/*
 * Holds the mission goals shown by the UI. The static constructor creates the only instance with
 * empty goals and clears it. SetMissionGoals replaces the goals and sets IsAvailable.
 * GetChallengeDescription searches the goals' challenges by objective ID.
 */
using Assets.Scripts.UI.LoadoutScreen;
using AcierProtocol;

namespace Assets.Scripts.Mission.Mission
{
	public class MissionMetaDataManager
	{
		static MissionMetaDataManager()
		{
			Instance = new MissionMetaDataManager
			{
				MissionGoals = new UIMissionGoals()
			};
			Instance.Clear(true);
		}

		public static MissionMetaDataManager Instance { get; private set; }
		public UIMissionGoals MissionGoals { get; private set; }

		public static bool IsAvailable { get; private set; }
		
		public void SetMissionGoals(MissionGoals _missionGoals, bool _isElite)
		{
			MissionGoals = new UIMissionGoals(_missionGoals, _isElite);
			IsAvailable = true;
		}

		public UIMissionGoals.GoalData GetChallengeDescription(long _objectiveID)
		{
			if (MissionGoals == null || MissionGoals.Challenges == null)
			{
				return null;
			}


			foreach (UIMissionGoals.GoalData challenge in MissionGoals.Challenges)
			{
				// Returns the first challenge with a matching ID; null when the goals, their
				// challenges or a match are absent.
				if (challenge.ObjectiveId == _objectiveID)
				{
					return challenge;
				}
			}

			return null;
		}

		public void Clear(bool _isDebug)
		{
			if (MissionGoals != null)
			{
				MissionGoals.Clear(_isDebug);
			}
		}
	}
}
