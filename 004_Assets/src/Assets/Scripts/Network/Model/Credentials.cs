/*
 * Holds a username and password and converts them to and from a JSON object with keys u and p,
 * using MiniJSON.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Network.Model {
	public class Credentials : IJsonExternizable {

		public Credentials() {}

		public string Username { get; set; }
		public string Password { get; set; }

		public void ReadExternal(string _data) {
			object parsed = MiniJSON.Json.Deserialize(_data);
			Dictionary<string, object> dict = parsed as Dictionary<string, object>;

			if (dict == null)
				return;

			// Both keys must be present, or neither property changes. A value that is not a string
			// becomes null through the as cast.
			if (dict.ContainsKey("u") == true && dict.ContainsKey("p") == true) {

				this.Username = dict["u"] as string;
				this.Password = dict["p"] as string;

			}
		}

		public void WriteExternal(out string _data) {
			// Writes null unless both fields are non-empty, so a half-filled credential never
			// yields a JSON object with only one key.
			if (string.IsNullOrEmpty(this.Username) == false && string.IsNullOrEmpty(this.Password) == false) {
				Dictionary<string, object> dict = new Dictionary<string, object>(2) {
					{"u", this.Username},
					{"p", this.Password}
				};

				_data = MiniJSON.Json.Serialize(dict);
			} else
				_data = null;
		}
	}
}
