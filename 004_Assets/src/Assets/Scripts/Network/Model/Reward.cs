/*
 * A JSON-externizable model with no data: both ReadExternal and WriteExternal throw
 * NotSupportedException.
 */
namespace Assets.Scripts.Network.Model {
	public class Reward : IJsonExternizable {
		public Reward() {}
		

		public void ReadExternal(string _data) {
			throw new System.NotSupportedException();
		}

		public void WriteExternal(out string _data) {
			throw new System.NotSupportedException();
		}
	}
}
