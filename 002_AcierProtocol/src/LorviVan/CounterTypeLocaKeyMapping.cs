/*
 * Declares a protobuf-net message that holds a list of entries, each tying an ECounterType to a
 * titleLocaKey, a descriptionLocaKey and a list of placeholderLocaKeys. The classes carry data
 * only. protobuf-net reads and writes them by their ProtoMember tag numbers, and each class keeps
 * a slot for fields it does not declare.
 */
using AcierProtocol;
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AcierProtocol
{
	[global::ProtoBuf.ProtoContract(Name="CounterTypeLocaKeyMapping")]
	[global::System.Serializable]
	public class CounterTypeLocaKeyMapping : global::ProtoBuf.IExtensible
	{
		private global::ProtoBuf.IExtension extensionObject;
		
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="CounterTypeLocaKeyEntry")]
		public class CounterTypeLocaKeyEntry : global::ProtoBuf.IExtensible
		{
			private global::ProtoBuf.IExtension extensionObject;
			/// <summary>
			/// InvalidCounter is also the DefaultValue of counter. An entry whose counter was never
			/// set therefore writes no counter field and reads back as InvalidCounter.
			/// </summary>
			private ECounterType _counter = global::AcierProtocol.ECounterType.InvalidCounter;
			private int _titleLocaKey = default(int);

			private int _descriptionLocaKey = default(int);

			[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="counter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(global::AcierProtocol.ECounterType.InvalidCounter)]
			public ECounterType counter
			{
				get { return _counter; }
				set { _counter = value; }
			}
			[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="titleLocaKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
			public int titleLocaKey
			{
				get { return _titleLocaKey; }
				set { _titleLocaKey = value; }
			}
			[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="descriptionLocaKey", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
			public int descriptionLocaKey
			{
				get { return _descriptionLocaKey; }
				set { _descriptionLocaKey = value; }
			}
			private int[] _placeholderLocaKeys = new int[0];
			/// <summary>
			/// This repeated int field uses plain varint encoding. A negative key costs ten bytes
			/// on the wire, while small positive keys take one or two.
			/// </summary>
			[global::ProtoBuf.ProtoMember(4, Name="placeholderLocaKeys", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public int[] placeholderLocaKeys
			{
				get { return _placeholderLocaKeys; }
				set
				{
					// Copies the caller's values into this entry's own array, so later edits to
					// the passed array do not reach the message. The getter, however, returns the
					// stored array itself.
					System.Array.Resize(ref _placeholderLocaKeys, value.Length);
					value.CopyTo(_placeholderLocaKeys, 0);
				}
			}
			
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{
				return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
			}
		}
		
		private CounterTypeLocaKeyMapping.CounterTypeLocaKeyEntry[] _counterTypeLocaKeyEntries = new CounterTypeLocaKeyMapping.CounterTypeLocaKeyEntry[0];
		[global::ProtoBuf.ProtoMember(1, Name="counterTypeLocaKeyEntries", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public CounterTypeLocaKeyMapping.CounterTypeLocaKeyEntry[] counterTypeLocaKeyEntries
		{
			get { return _counterTypeLocaKeyEntries; }
			set
			{
				System.Array.Resize(ref _counterTypeLocaKeyEntries, value.Length);
				value.CopyTo(_counterTypeLocaKeyEntries, 0);
			}
		}
		
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
