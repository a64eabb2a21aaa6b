/*
 * Turns a versioned MissionToken JSON document into a mission token, a mission GUID and an
 * avatar-definition string. The string overload deserializes with MiniJSON and passes the result
 * to the dictionary overload, which checks version 1 and docType before reading values. Writing
 * throws NotSupportedException.
 */
using System.Collections.Generic;
using MiniJSON;
using AcierProtocol;
using UnityEngine;
using Assets.Scripts.Network.Error;

namespace Assets.Scripts.Network.Model {
	public class NetworkMissionData : IJsonExternizable {
		public NetworkMissionData() {}

		public string MissionToken { get; set; }
		public string MissionGuid { get; set; }
		public string AvatarDefinition { get; set; }

		private void throwIOException(string message) {
			Debug.Log(message);
			throw new AcierErrorException(Assets.Scripts.Network.Error.Error.DEFAULT, null);
		}
		
		public void ReadExternal(string _data) {
			// A null string returns quietly and leaves the properties untouched. Text that does
			// not deserialize to a JSON object reaches the dictionary overload as null and throws
			// there.
			if (_data == null) {
				return;
			}

			this.ReadExternal(MiniJSON.Json.Deserialize(_data) as Dictionary<string, object> );
		}

		public void ReadExternal(Dictionary<string, object> _data) {
			if (_data == null) {
				throwIOException("MissionToken: _data is null");
			}
			
			if (!_data.ContainsKey("version")) {
				throwIOException("MissionToken: version tag not found");
			}
			
			double version = double.Parse(_data["version"].ToString());
			if (version != 1.0) {
				throwIOException("MissionToken: version mismatch");
			}
			
			if (!_data.ContainsKey("docType")) {
				throwIOException("MissionToken: docType tag not found");
			}
			
			string docType = _data["docType"] as string;
			if (!docType.Equals("MissionToken")) {
				throwIOException("MissionToken: docType mismatch");
			}

			// Read only after the header checks pass. A missing mt, mid or ad key throws
			// KeyNotFoundException from the dictionary indexer rather than the AcierErrorException
			// used above, and a value that is not a string becomes null.
			MissionToken = _data["mt"] as string;
			MissionGuid = _data["mid"] as string;
			AvatarDefinition = _data["ad"] as string;
		}
		

		public void WriteExternal(out string _data) {
			throw new System.NotSupportedException();
		}
	}
}
