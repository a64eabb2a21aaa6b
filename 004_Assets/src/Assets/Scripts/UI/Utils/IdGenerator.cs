/*
 * Hands out sequential ids for T; the counter starts at 0 and is incremented before it is
 * returned, so the first id is 1. Serialize saves the counter inside an "IdGenerator" node.
 */
using Assets.Scripts.Mission;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using AcierProtocol;
using SolraDor;
using UnityEngine;
using SolraDor.Utils;

#region Assets.Scripts.UI.Utils
namespace Assets.Scripts.UI.Utils
{
	public sealed class IdGenerator<T>
	{
		private Id<T> m_id = new Id<T>(0);

		public Id<T> Next()
		{
			m_id = m_id + 1;
			return m_id;
		}

		public void Serialize(SharedBaseLib.Serialization.DataSerializerBase _ser)
		{
			_ser.SerializeBeginNode("IdGenerator");
			m_id.Serialize(_ser);
			_ser.SerializeEndNode();
		}
	}
}
#endregion
