/*
 * A protobuf-net message grouping configuration, with three single nested maps (globals,
 * locations, mission definitions) under fields 1 to 3 and two repeated lists of interactable and
 * static object data under fields 4 and 5. The single members start at their types' defaults and
 * are written only when they differ from them, while the two arrays start empty and each element
 * is written as its own entry.
 */
namespace AcierProtocol
{
	using global::System;
	using global::System.ComponentModel;
	using global::ProtoBuf;

	[Serializable, ProtoContract(Name=@"MissionConfigurations")]
	public class MissionConfigurations: global::ProtoBuf.IExtensible
	{
		
		private LorviVan.GlobalsMap _globalsMap = default(LorviVan.GlobalsMap);

		/// <summary>
		/// Fields 1 to 3 are independent, so any of them may be absent, leaving that member at its
		/// default.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"globalsMap", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(LorviVan.GlobalsMap))]
		public LorviVan.GlobalsMap globalsMap
		{
			get { return _globalsMap; }
			set { _globalsMap = value; }
		}
		
		private LorviVan.LocationMap _locationMap = default(LorviVan.LocationMap);

		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"locationMap", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(LorviVan.LocationMap))]
		public LorviVan.LocationMap locationMap
		{
			get { return _locationMap; }
			set { _locationMap = value; }
		}
		
		private LorviVan.MissionDefinitionMap _missionDefinitionMap = default(LorviVan.MissionDefinitionMap);

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionDefinitionMap", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(default(LorviVan.MissionDefinitionMap))]
		public LorviVan.MissionDefinitionMap missionDefinitionMap
		{
			get { return _missionDefinitionMap; }
			set { _missionDefinitionMap = value; }
		}
		
		private LorviVan.InteractableObjectConfigurationData[] _interactableObjects = new LorviVan.InteractableObjectConfigurationData[0];

		/// <summary>
		/// Repeated field 4 is written as one entry per element, in array order.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name=@"interactableObjects", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public LorviVan.InteractableObjectConfigurationData[] interactableObjects
		{
			get { return _interactableObjects; }
			// Replaces the contents by resizing and copying, so a 2-element value leaves the
			// backing array at length 2 holding the same two references, and value must be
			// non-null.
			set { 
                Array.Resize<LorviVan.InteractableObjectConfigurationData>(ref _interactableObjects, value.Length);
                value.CopyTo(_interactableObjects, 0);
            }
		}
		
		private LorviVan.StaticObjectConfigurationData[] _staticObjects = new LorviVan.StaticObjectConfigurationData[0];

		[global::ProtoBuf.ProtoMember(5, Name=@"staticObjects", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public LorviVan.StaticObjectConfigurationData[] staticObjects
		{
			get { return _staticObjects; }
			set { 
                // Uses the same copy rule as interactableObjects, for repeated field 5.
                Array.Resize<LorviVan.StaticObjectConfigurationData>(ref _staticObjects, value.Length);
                value.CopyTo(_staticObjects, 0);
            }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
