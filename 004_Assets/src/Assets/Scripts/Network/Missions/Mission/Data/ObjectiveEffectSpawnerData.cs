/*
 * Mirrors an ObjectiveEffectSpawnerContent protobuf message as an editable objective. The content
 * constructor hands the nested base content to ObjectiveBaseData, then copies the delay entries
 * and hidden object IDs into lists. SerializeProto rebuilds the message from those lists. The two
 * private Convert overloads translate between the message's nested ObjectDelay array and the local
 * ObjectDelay list, field by field and in the same element order. The default constructor leaves
 * both lists unassigned, so callers must set them before SerializeProto runs.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using System.Collections.Generic;

	using global::AcierProtocol;

	using ProtoBuf;

	using UnityEngine;

	[System.Serializable]
	public class ObjectiveEffectSpawnerData : ObjectiveBaseData
	{
		public ObjectiveEffectSpawnerData()
		{
		}

		/// <summary>
		/// The base constructor runs first. Both lists are then built fresh from the message, so
		/// later edits to UniqueIds or HideObjectIds leave the source message untouched.
		/// </summary>
		public ObjectiveEffectSpawnerData(ObjectiveEffectSpawnerContent _missionSpawnEffectContent) : base(_missionSpawnEffectContent.ObjectiveBaseContent)
		{
			this.UniqueIds = this.Convert(_missionSpawnEffectContent.UniqueIds);
			this.HideObjectIds = new List<int>(_missionSpawnEffectContent.HideObjectIds);
		}

		/// <summary>
		/// Local copy of the message's nested ObjectDelay with the same three fields. The Convert
		/// overloads are the only places that map between the two types.
		/// </summary>
		public class ObjectDelay
		{
			public int DelayMs;

			public EEffectSpawnerSoundType SoundType;

			public int ID;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveEffectSpawnerContent missionSpawnEffectContent = new ObjectiveEffectSpawnerContent
			                                                          {
				                                                          ObjectiveBaseContent =
					                                                          (ObjectiveBaseContent)
					                                                          base.SerializeProto(),
				                                                          UniqueIds = this.Convert(this.UniqueIds),
				                                                          HideObjectIds =
					                                                          this.HideObjectIds.ToArray()
			                                                          };

			return missionSpawnEffectContent;
		}

		public List<ObjectDelay> UniqueIds { get; set; }

		public List<int> HideObjectIds { get; set; }

		private List<ObjectDelay> Convert(ObjectiveEffectSpawnerContent.ObjectDelay[] _uniqueIds)
		{
			List<ObjectDelay> data = new List<ObjectDelay>();
			for (int i = 0; i < _uniqueIds.Length; i++)
			{
				ObjectiveEffectSpawnerContent.ObjectDelay objectDelay = _uniqueIds[i];
				data.Add(new ObjectDelay
				         {
					         DelayMs = objectDelay.DelayMs,
					         ID = objectDelay.ID,
					         SoundType = objectDelay.SoundType
				         });
			}

			return data;
		}

		private ObjectiveEffectSpawnerContent.ObjectDelay[] Convert(List<ObjectDelay> _uniqueIds)
		{
			// The array is sized to the list count before the loop, so an empty list produces an
			// empty array rather than null.
			ObjectiveEffectSpawnerContent.ObjectDelay[] data = new ObjectiveEffectSpawnerContent.ObjectDelay[_uniqueIds.Count];
			for (int i = 0; i < _uniqueIds.Count; i++)
			{
				ObjectDelay objectDelay = _uniqueIds[i];
				data[i] = new ObjectiveEffectSpawnerContent.ObjectDelay
				          {
					          DelayMs = objectDelay.DelayMs,
					          ID = objectDelay.ID,
					          SoundType = objectDelay.SoundType
				          };
			}

			return data;
		}
	}
}
