/*
 * Pairs an integer identifier with a string value in a mutable struct.
 */
namespace Assets.Scripts.Network.Model
{
	public struct SAvatarName
	{
		public int m_Id;

		public string m_value;
	}
}
