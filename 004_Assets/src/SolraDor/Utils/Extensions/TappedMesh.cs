using System;
using SolraDor.Acier;
using SolraDor.Messenger;
using UnityEngine;

namespace SolraDor.Utils.Extensions
{
	/// <summary>
	/// A mesh the player can tap to trigger something, e.g. walking to a bench: the player walks to
	/// the start point and faces towards the end point.
	/// </summary>
	public class TappedMesh : MonoBehaviour
	{
		public enum eTriggerType
		{
			MoveToBench,
		}

		[Serializable]
		public class TapData
		{
			public Transform mStart;
			public Transform mEnd;
		}

		public eTriggerType Type;
		public TapData Data = new TapData();

		/// <summary>
		/// True when the tap started the action (the player has a way to the start point).
		/// </summary>
		public bool OnTap()
		{
			NavMeshAgent agent = IconInterpreter.NavMeshAgent;
			if (Type != eTriggerType.MoveToBench || agent == null || Data.mStart == null || Data.mEnd == null)
			{
				return false;
			}
			NavMeshPath path = new NavMeshPath();
			if (!agent.CalculatePath(Data.mStart.position, path))
			{
				return false;
			}
			Vector3 facing = Data.mEnd.position - Data.mStart.position;
			facing.y = 0f;
			SolraDor.Messenger.Messenger.Instance.Broadcast(new MoveToEvent(path, facing.normalized, MoveToEvent.EInputType.GroundTap, -1, null, EDispatcherType.Tap), SendMode.NoListenerRequired);
			return true;
		}
	}
}
