/*
 * Spawn objective holding an array of spawn frames. Each frame has a delay, a destination spot, a
 * GUID, two flags and a set of spawn point IDs, and all of it is round-tripped through
 * ObjectiveSpawnContent. The content constructor builds one SpawnFrame per message entry, and
 * SerializeProto builds one message entry per frame, keeping the order. SpawnFrames is an array
 * after either constructor, empty by default.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using System.Collections.Generic;

	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveSpawnData : ObjectiveBaseData
	{
		public ObjectiveSpawnData()
		{
			this.SpawnFrames = new SpawnFrame[0];
		}

		public ObjectiveSpawnData(ObjectiveSpawnContent _data) : base(_data.ObjectiveBaseContent)
		{
			this.SpawnFrames = new SpawnFrame[0];
			foreach (ObjectiveSpawnContent.SpawnContent spawnContent in _data.SpawnFrames)
			{
				// Add returns the array with the new frame appended, and the result is stored
				// back, so each pass of the loop replaces SpawnFrames.
				this.SpawnFrames = this.SpawnFrames.Add(new SpawnFrame(spawnContent));
			}
		}

		public SpawnFrame[] SpawnFrames { get; set; }

		[System.Serializable]
		public class SpawnFrame
		{
			public float Delay;

			public long DestinationSpot;

			public string Guid;

			public bool IsCounted = true;

			public bool IsKillingMandatory;

			public long[] SpawnPoints = new long[0];

			public SpawnFrame(ObjectiveSpawnContent.SpawnContent _spawnContent)
			{
				this.Delay = _spawnContent.Delay;
				this.DestinationSpot = _spawnContent.DestinationSpot;
				this.Guid = _spawnContent.Guid;
				this.IsCounted = _spawnContent.IsCounted;
				this.IsKillingMandatory = _spawnContent.IsKillingMandatory;
				// The array reference is taken from the message unchanged, so this frame and the
				// message share the same array.
				this.SpawnPoints = _spawnContent.SpawnPoints;
			}

			public SpawnFrame()
			{
			}
		}

		public override IExtensible SerializeProto()
		{
			List<ObjectiveSpawnContent.SpawnContent> spawnContents = new List<ObjectiveSpawnContent.SpawnContent>();

			foreach (SpawnFrame spawnContent in this.SpawnFrames)
			{
				ObjectiveSpawnContent.SpawnContent spawnFrame = new ObjectiveSpawnContent.SpawnContent
				{
					Delay = spawnContent.Delay,
					DestinationSpot = spawnContent.DestinationSpot,
					Guid = spawnContent.Guid,
					IsCounted = spawnContent.IsCounted,
					IsKillingMandatory = spawnContent.IsKillingMandatory
				};

				// A null SpawnPoints is skipped rather than passed to AddRange, so the entry keeps
				// the spawn points the new message started with.
				if (spawnContent.SpawnPoints != null)
				{
					spawnFrame.SpawnPoints = spawnFrame.SpawnPoints.AddRange(spawnContent.SpawnPoints);
				}

				spawnContents.Add(spawnFrame);
			}

			ObjectiveSpawnContent missionSpawnContent = new ObjectiveSpawnContent
			                                    {
				                                    ObjectiveBaseContent =
					                                    (ObjectiveBaseContent) base.SerializeProto()
			                                    };
			// The entries are appended in the same order as SpawnFrames, after the base content
			// has been nested.
			missionSpawnContent.SpawnFrames = missionSpawnContent.SpawnFrames.AddRange(spawnContents);
			return missionSpawnContent;
		}
	}
}
