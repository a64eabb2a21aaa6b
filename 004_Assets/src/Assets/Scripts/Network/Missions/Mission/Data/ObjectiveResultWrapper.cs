namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using System;

	using global::AcierProtocol;

	using global::Mission;

	[System.Serializable]
	public class ObjectiveResultWrapper
	{
		/// <summary>
		/// Both start as Failed, so a wrapper built from a null result reports failure.
		/// </summary>
		public global::AcierProtocol.EObjectiveResult Result = global::AcierProtocol.EObjectiveResult.Failed;

		public EObjectiveProgress Tracker = EObjectiveProgress.Failed;

		public ObjectiveResultWrapper(ObjectiveResult _completionResult)
		{
			// A null result keeps the Failed defaults and does not throw.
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

		public ObjectiveResult ToProtobuf()
		{
			ObjectiveResult result = new ObjectiveResult { Tracker = this.Tracker, Result = this.Result };
			return result;
		}

		/// <summary>
		/// Only Fulfilled, InRange and InProgress count as true; NotStarted, Failed and any other
		/// value give false.
		/// </summary>
		public static bool ToSummaryState(EObjectiveProgress _tracker)
		{
			switch (_tracker)
			{
				case EObjectiveProgress.Fulfilled:
				case EObjectiveProgress.InRange:
				case EObjectiveProgress.InProgress:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// A value with no case throws, so a new progress value needs a case here.
		/// </summary>
		public static EProgressState ToTrackerState(EObjectiveProgress _tracker)
		{
			switch (_tracker)
			{
				case EObjectiveProgress.NotStarted:
					return EProgressState.NotStarted;

				case EObjectiveProgress.Fulfilled:
					return EProgressState.Fulfilled;

				case EObjectiveProgress.Failed:
					return EProgressState.Failed;

				case EObjectiveProgress.InRange:
					return EProgressState.InRange;

				case EObjectiveProgress.InProgress:
					return EProgressState.InProgress;

				default:
					throw new ArgumentOutOfRangeException("_tracker");
			}
		}

		/// <summary>
		/// Both imported namespaces define EObjectiveResult, so the names must be fully qualified.
		/// A value with no case throws.
		/// </summary>
		public static global::Mission.EObjectiveResult ToResult(global::AcierProtocol.EObjectiveResult _initialResult)
		{
			switch (_initialResult)
			{
				case global::AcierProtocol.EObjectiveResult.Undefined:
					return global::Mission.EObjectiveResult.Undefined;

				case global::AcierProtocol.EObjectiveResult.Fulfilled:
					return global::Mission.EObjectiveResult.Fulfilled;

				case global::AcierProtocol.EObjectiveResult.Failed:
					return global::Mission.EObjectiveResult.Failed;

				default:
					throw new ArgumentOutOfRangeException("_initialResult");
			}
		}
	}
}
