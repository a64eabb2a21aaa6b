using System.Collections.Generic;

using AcierProtocol;

using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.LoadoutScreen
{
    /// <summary>
    /// The goals the server sent with a mission (OpenMission / mission info), sorted by kind:
    /// objectives, additional objectives (modifiers) and challenges, each with its localized text.
    /// </summary>
    public class UIMissionGoals
    {
        public class GoalData
        {
            public int Id;
            public long ObjectiveId;
            public string Name;
            public bool Forced;
            public bool Hidden;
        }

        public readonly List<GoalData> Objectives = new List<GoalData>();
        public readonly List<GoalData> AdditionalObjectives = new List<GoalData>();
        public readonly List<GoalData> Challenges = new List<GoalData>();

        /// <summary>
        /// Names rolled for NPC types (type GUID to localization id), and their portrait names.
        /// </summary>
        public readonly Dictionary<string, int> RolledNames = new Dictionary<string, int>();
        public readonly Dictionary<string, int> RolledPortraitNames = new Dictionary<string, int>();

        public bool IsElite { get; private set; }

        public UIMissionGoals()
        {
        }

        public UIMissionGoals(MissionGoals _missionGoals, bool _isElite)
        {
            IsElite = _isElite;
            // Each list keeps the order in which the server sent its goals.
            foreach (MissionGoals.MissionGoal goal in _missionGoals.missionGoals)
            {
                var goalData = new GoalData { Id = goal.id, ObjectiveId = goal.objectiveId, Forced = goal.forced, Hidden = goal.hidden, Name = LocalizeGoal(goal) };
                // Every goal type other than Modifier and Challenge lands in Objectives, including
                // types added to the enum later.
                switch (goal.goalType)
                {
                    case EMissionGoal.Modifier_EMissionGoal:
                        AdditionalObjectives.Add(goalData);
                        break;
                    case EMissionGoal.Challenge_EMissionGoal:
                        Challenges.Add(goalData);
                        break;
                    default:
                        Objectives.Add(goalData);
                        break;
                }
            }
        }

        /// <summary>
        /// The goal's text with its bound wildcards (Count, TimeInSeconds, ...) filled in.
        /// </summary>
        private static string LocalizeGoal(MissionGoals.MissionGoal _goal)
        {
            // A goal without a description gets an empty name rather than a lookup.
            if (_goal.description == null)
                return string.Empty;
            var mapper = new StringMapper();
            foreach (MissionGoals.MissionGoal.MappingEntry entry in _goal.mapping)
            {
                // Strips the enum suffix so the key matches the wildcard name in the text; for
                // example, Count_EObjectiveBoundWildcards becomes Count.
                string key = entry.key.ToString().Replace("_EObjectiveBoundWildcards", string.Empty);
                // A null or empty valueString counts as unset and the integer is used instead, so
                // no wildcard is ever filled with an empty string.
                mapper.Add(key, string.IsNullOrEmpty(entry.valueString) ? (object)entry.valueInt : entry.valueString);
            }

            return LocalizationManager.Instance.Get((StringId)_goal.description.neutral, mapper);
        }

        /// <summary>
        /// Empties every list and map and drops the elite flag, putting the object back in its
        /// default-constructed state.
        /// </summary>
        public void Clear(bool _isDebug)
        {
            Objectives.Clear();
            AdditionalObjectives.Clear();
            Challenges.Clear();
            RolledNames.Clear();
            RolledPortraitNames.Clear();
            IsElite = false;
        }
    }
}
