/*
 * Carries an objective's result and progress tracker between the protobuf ObjectiveResult message
 * and game code. It also holds static mappings from the protocol enums to the Mission namespace's
 * enums. Both fields default to failed values, and a null message leaves those defaults in place.
 * ToSummaryState reduces progress to a bool, while ToTrackerState and ToResult map one enum onto
 * another and throw ArgumentOutOfRangeException for values they don't list.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using System;

	using global::AcierProtocol;

	using global::Mission;

	[System.Serializable]
	public class ObjectiveResultWrapper
	{
		public global::AcierProtocol.EObjectiveResult Result = global::AcierProtocol.EObjectiveResult.Failed_EObjectiveResult;

		public EObjectiveProgress Tracker = EObjectiveProgress.Failed_EObjectiveProgress;

		public ObjectiveResultWrapper(ObjectiveResult _completionResult)
		{
			if (_completionResult == null)
			{
				return;
			}

			this.Result = _completionResult.Result;
			this.Tracker = _completionResult.Tracker;
		}

		public ObjectiveResultWrapper(global::AcierProtocol.EObjectiveResult _result, EObjectiveProgress _tracker)
		{
			this.Result = _result;
			this.Tracker = _tracker;
		}

		/// <summary>
		/// Builds a new message on each call, so changing the returned message does not affect this
		/// wrapper.
		/// </summary>
		public ObjectiveResult ToProtobuf()
		{
			return new ObjectiveResult { Tracker = this.Tracker, Result = this.Result };
		}

		/// <summary>
		/// Returns true for Succeeded, InRange and InProgress. NotStarted, Failed and any other
		/// value return false, so unlike the other two mappings this one never throws.
		/// </summary>
		public static bool ToSummaryState(EObjectiveProgress _tracker)
		{
			switch (_tracker)
			{
				case EObjectiveProgress.Succeeded_EObjectiveProgress:
				case EObjectiveProgress.InRange_EObjectiveProgress:
				case EObjectiveProgress.InProgress_EObjectiveProgress:
					return true;
				default:
					return false;
			}
		}

		public static EProgressState ToTrackerState(EObjectiveProgress _tracker)
		{
			switch (_tracker)
			{
				case EObjectiveProgress.NotStarted_EObjectiveProgress:
					return EProgressState.NotStarted;

				case EObjectiveProgress.Succeeded_EObjectiveProgress:
					return EProgressState.Fulfilled;

				case EObjectiveProgress.Failed_EObjectiveProgress:
					return EProgressState.Failed;

				case EObjectiveProgress.InRange_EObjectiveProgress:
					return EProgressState.InRange;

				case EObjectiveProgress.InProgress_EObjectiveProgress:
					return EProgressState.InProgress;

				default:
					throw new ArgumentOutOfRangeException("_tracker");
			}
		}

		/// <summary>
		/// The same enum name exists in AcierProtocol and in Mission, hence the global::
		/// qualifiers. The protocol's Succeeded_EObjectiveResult maps to Mission's Fulfilled, not
		/// to a value named Succeeded.
		/// </summary>
		public static global::Mission.EObjectiveResult ToResult(global::AcierProtocol.EObjectiveResult _initialResult)
		{
			switch (_initialResult)
			{
				case global::AcierProtocol.EObjectiveResult.Undefined_EObjectiveResult:
					return global::Mission.EObjectiveResult.Undefined;

				case global::AcierProtocol.EObjectiveResult.Succeeded_EObjectiveResult:
					return global::Mission.EObjectiveResult.Fulfilled;

				case global::AcierProtocol.EObjectiveResult.Failed_EObjectiveResult:
					return global::Mission.EObjectiveResult.Failed;

				default:
					throw new ArgumentOutOfRangeException("_initialResult");
			}
		}
	}
}
