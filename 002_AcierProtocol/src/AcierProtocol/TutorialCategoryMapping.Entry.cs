/*
 * Links a tutorial category to two string lists, granted and required entitlements, as a
 * protobuf-net message; TutorialCategoryMapping keeps these entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
namespace AcierProtocol
{
	public partial class TutorialCategoryMapping
	{
		[Serializable, ProtoContract(Name=@"Entry")]
		public partial class Entry : IExtensible
		{
			private ETutorialCategory _tutorialCategory;
			/// <summary>
			/// A category equal to TutCatIntroMission counts as the default and is not written.
			/// </summary>
			[DefaultValue(ETutorialCategory.TutCatIntroMission),ProtoMember(1, IsRequired=false, Name=@"tutorialCategory", DataFormat=DataFormat.TwosComplement)]
			public ETutorialCategory tutorialCategory
			{
				get { return this._tutorialCategory; }
				set { this._tutorialCategory = value; }
			}

			private string[] _grantedEntitlements = new string[0];
			[ProtoMember(2, Name=@"grantedEntitlements", DataFormat=DataFormat.Default)]
			public string[] grantedEntitlements
			{
				get { return this._grantedEntitlements; }
				// Strings are copied by reference into a fresh or reused array, and duplicates are
				// kept as given.
				set { Array.Resize(ref this._grantedEntitlements, value.Length); value.CopyTo(this._grantedEntitlements, 0); }
			}

			/// <summary>
			/// Held separately from grantedEntitlements under field 3, so the two lists never share
			/// storage.
			/// </summary>
			private string[] _reqEntitlements = new string[0];
			[ProtoMember(3, Name=@"reqEntitlements", DataFormat=DataFormat.Default)]
			public string[] reqEntitlements
			{
				get { return this._reqEntitlements; }
				set { Array.Resize(ref this._reqEntitlements, value.Length); value.CopyTo(this._reqEntitlements, 0); }
			}

			private IExtension extensionObject;
			IExtension IExtensible.GetExtensionObject(bool createIfMissing)
				=> Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

		}
	}
}
