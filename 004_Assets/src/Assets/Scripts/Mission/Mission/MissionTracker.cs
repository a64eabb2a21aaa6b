/*
 * Keeps a running history of mission phases for the tracker UI. Each phase is an ObjectiveData
 * keyed by its primary objective's ID, holding the objectives seen while that phase was current.
 * OnLoaded turns tracking on only for regular missions and pulls in the current phase objectives.
 * UpdateObjectives appends a new phase when the primary objective changes and adds unseen
 * objectives to the latest phase, raising OnMissionTrackerChanged only when something was added.
 * OnUnload clears the history.
 */
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Network.Missions.Mission.Data;
using SharedBaseLib.Core;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.Mission.Mission
{
	public class MissionTracker
	{
		public readonly BBList<ObjectiveData> CollectedObjectiveData = new BBList<ObjectiveData>();

		/// <summary>
		/// Starts with an empty handler, so raising it with no subscribers does nothing.
		/// </summary>
		public event MissionTrackerChanged OnMissionTrackerChanged = () => { };

		public MissionTracker()
		{
		}


		public bool IsActive { get; private set; }

		public void OnLoaded()
		{
			// Other mission types leave IsActive false, so OnUnload then returns without touching
			// the list.
			if (LogicMain.LogicInterface.MissionType != AcierProtocol.EMissionType.Mission_EMissionType)
			{
				return;
			}
			IsActive = true;

			UpdateObjectives();
		}

		public void OnUnload()
		{
			if (!IsActive)
			{
				return;
			}
			IsActive = false;

			Engine.Helpers.ClearIfNotEmpty(CollectedObjectiveData);
		}

		public ObjectiveData GetLastPhaseObjectiveData()
		{
			// the current phase hierarchy is always at the end of the list since we just add phases
			if (CollectedObjectiveData.Count > 0)
			{
				int index = CollectedObjectiveData.Count - 1;
				return CollectedObjectiveData[index];
			}
			return null;
		}

		/// <summary>
		/// Linear search that returns the first phase with this primary ID, or null.
		/// </summary>
		public ObjectiveData GetObjectiveData(long _primaryObjectiveID)
		{
			for (int i = 0; i < CollectedObjectiveData.Count; ++i)
			{
				ObjectiveData objectiveData = CollectedObjectiveData[i];
				if (objectiveData.PrimaryObjectiveID != _primaryObjectiveID)
				{
					continue;
				}
				return objectiveData;
			}
			return null;
		}

		public void UpdateObjectives()
		{
			bool addedNewObjective = false;
			IObjectiveBase primaryObjectiveInfo = null;
			BBList<IObjectiveBase> currentObjectives = MissionManager.Instance.Phase.MissionObjectives;

			if (currentObjectives.Count == 0)
			{
				return;
			}

			// Only the first objective flagged as primary is used; with none, nothing is recorded.
			for (int i = 0; i < currentObjectives.Count; ++i)
			{
				IObjectiveBase objectiveBaseData = currentObjectives[i];

				if (!objectiveBaseData.ObjectiveData.IsPrimaryObjective)
				{
					continue;
				}

				primaryObjectiveInfo = objectiveBaseData;

				break;
			}
			if (primaryObjectiveInfo == null)
			{
				return;
			}

			// A new phase starts when the list is empty or the last phase belongs to a different
			// primary objective; e.g. last phase 7 and current primary 9 adds phase 9 holding that
			// primary objective.
			if (CollectedObjectiveData.Count <= 0 || CollectedObjectiveData[CollectedObjectiveData.Count - 1].PrimaryObjectiveID != primaryObjectiveInfo.ObjectiveData.ID)
			{
				ObjectiveData newPhase = new ObjectiveData
				{
					PrimaryObjectiveID  = primaryObjectiveInfo.ObjectiveData.ID
				};

				newPhase.ObjectivesBaseData.Add(primaryObjectiveInfo);
				CollectedObjectiveData.Add(newPhase);
				addedNewObjective = true;
			}

			int index = CollectedObjectiveData.Count - 1;
			List<IObjectiveBase> currentPhaseObjectives = CollectedObjectiveData[index].ObjectivesBaseData;
			// The check below runs only against entries present before this loop, so a primary
			// objective just placed in a new phase is found and not added twice.
			int currentCollectedObjectivesCount = currentPhaseObjectives.Count;

			for (int i = 0; i < currentObjectives.Count; ++i)
			{
				IObjectiveBase subObjectiveInfo = currentObjectives[i];
				ObjectiveBaseData subObjectiveBaseData = subObjectiveInfo.ObjectiveData;
				bool needToAdd = false;
				for (int j = 0; j < currentCollectedObjectivesCount; ++j)
				{
					if (subObjectiveBaseData.ID == currentPhaseObjectives[j].ObjectiveData.ID)
					{
						needToAdd = true;
					}
				}

				if (needToAdd == false)
				{
					currentPhaseObjectives.Add(subObjectiveInfo);
					addedNewObjective = true;
				}
			}

			// Listeners hear of a change only when a phase or an objective was appended.
			if (OnMissionTrackerChanged != null && addedNewObjective)
			{
				OnMissionTrackerChanged();
			}
		}

		public class ObjectiveData
		{
			public long PrimaryObjectiveID;
			public readonly BBList<IObjectiveBase> ObjectivesBaseData = new BBList<IObjectiveBase>();

			/// <summary>
			/// Returns a new list in stored order, leaving out objectives whose description is
			/// hidden.
			/// </summary>
			public List<IObjectiveBase> GetVisibleObjectives()
			{
				List<IObjectiveBase> visibleObjectives = new List<IObjectiveBase>();

				for (int i = 0; i < ObjectivesBaseData.Count; ++i)
				{
					IObjectiveBase objectiveBase = ObjectivesBaseData[i];

					if (objectiveBase.ObjectiveData.HideDescription)
					{
						continue;
					}

					visibleObjectives.Add(objectiveBase);
				}

				return visibleObjectives;
			}

			/// <summary>
			/// Concatenates each objective's MissionData.IDStr, skipping the first entry when its
			/// SecondaryDescription is null or empty, then hashes the string, so the hash changes
			/// when objectives are added.
			/// </summary>
			public int ComputeModifierHash()
			{
				// hopefully this is a long enough string to avoid any hash collisions
				string stateString = string.Empty;
				int begin = string.IsNullOrEmpty(ObjectivesBaseData[0].SecondaryDescription) ? 1 : 0;
				for (int i = begin; i < ObjectivesBaseData.Count; ++i)
				{
					stateString += ObjectivesBaseData[i].MissionData.IDStr;
				}

				return stateString.GetHashCode();
			}
		}

		public delegate void MissionTrackerChanged();
	}
}
