/*
 * Get-in-range objective that adds a TypeGuid string in place of a range. The string is stored in
 * ObjectiveGetInRangeStaticContent around the shared ObjectiveGetInRangeContent, and the base
 * levels handle everything else.
 */
namespace Assets.Scripts.Network.Missions.Mission.Data
{
	using global::AcierProtocol;

	using ProtoBuf;

	[System.Serializable]
	public sealed class ObjectiveGetInRangeStaticData : ObjectiveGetInRangeData
	{
		/// <summary>
		/// Copied unchanged in both directions with no format check. As an auto-property string it
		/// is null after the default constructor and goes into the message that way.
		/// </summary>
		public string TypeGuid { get; set; }

		public ObjectiveGetInRangeStaticData()
		{
		}

		public ObjectiveGetInRangeStaticData(ObjectiveGetInRangeStaticContent _objectiveGetInRangeStaticContent) : base(_objectiveGetInRangeStaticContent.ObjectiveGetInRangeContent)
		{
			this.TypeGuid = _objectiveGetInRangeStaticContent.TypeGuid;
		}

		public override IExtensible SerializeProto()
		{
			ObjectiveGetInRangeStaticContent objectiveGetInRangeStaticContent = new ObjectiveGetInRangeStaticContent
			                                                {
				                                                ObjectiveGetInRangeContent =
					                                                (ObjectiveGetInRangeContent) base.SerializeProto(),
				                                                TypeGuid = this.TypeGuid
			                                                };

			return objectiveGetInRangeStaticContent;
		}
	}
}
