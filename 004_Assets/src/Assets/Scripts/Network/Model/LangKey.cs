/*
 * Reads three integer ids (neutral, male and female) from an already-parsed JSON dictionary, after
 * checking that its version is 1 and its docType is LangKey. The string read and write paths both
 * throw NotSupportedException.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Network.Error;

namespace Assets.Scripts.Network.Model {
	public class LangKey : IJsonExternizable {

		public LangKey() {}
		public int Neutral { get; set; }
		public int Male { get; set; }
		public int Female { get; set; }

		/// <summary>
		/// Logs the message, then throws AcierErrorException with the default error. Every failed
		/// check therefore stops the read at that point, and the properties set so far keep their
		/// values.
		/// </summary>
		private void throwIOException(string message) {
			Debug.Log(message);
			throw new AcierErrorException(Assets.Scripts.Network.Error.Error.DEFAULT, null);
		}

		public void ReadExternal(Dictionary<string, object> _data) {

			if (_data == null) {
				throwIOException("LangKey: _data is null");
			}

			if (!_data.ContainsKey("version")) {
				throwIOException("LangKey: version tag not found");
			}

			// Goes through ToString and double.Parse, so the number is accepted whatever numeric
			// type the parser produced. For example, 1 and 1.0 both pass, while 2 throws.
			double version = double.Parse(_data["version"].ToString());
			if (version != 1.0) {
				throwIOException("LangKey: version mismatch");
			}

			if (!_data.ContainsKey("docType")) {
				throwIOException("LangKey: docType tag not found");
			}

			string docType = _data["docType"] as string;
			if (!docType.Equals("LangKey")) {
				throwIOException("LangKey: docType mismatch");
			}

			// Each of the three keys is optional. A missing key leaves its property unchanged,
			// which is 0 on a new instance.
			if (_data.ContainsKey("neutral")) {
				Neutral = int.Parse(_data["neutral"].ToString());
			}

			if (_data.ContainsKey("male")) {
				Male = int.Parse(_data["male"].ToString());
			}

			if (_data.ContainsKey("female")) {
				Female = int.Parse(_data["female"].ToString());
			}
		}

		public void ReadExternal(string _data) {
			throw new System.NotSupportedException();
		}

		public void WriteExternal(out string _data) {
			throw new System.NotSupportedException();
		}
	}
}
