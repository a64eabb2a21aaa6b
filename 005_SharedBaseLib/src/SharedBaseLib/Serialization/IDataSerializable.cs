/*
 * Objects serialize themselves under a name through DataSerializerBase, optionally passing custom
 * data.
 */
using System;

namespace SharedBaseLib.Serialization
{
	public interface IDataSerializable
	{
		void Serialize( string _name, DataSerializerBase _s, Object _customData = null );
	}
}
