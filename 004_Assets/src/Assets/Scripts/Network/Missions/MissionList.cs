/*
 * Holds a list of extended mission descriptions and a settable set of known asset bundle infos,
 * and finds a description by its mission URL.
 */
using System;
using FensaZa.Communication;
using SharedBaseLib.Core;
using Assets.Scripts.Network.Model;

namespace Assets.Scripts.Network.Missions {
	public class MissionList : FensaZa.Communication.Model {
		public MissionList() {
			this.Entries = new BBList<MissionDescExt>();
		}

		public BBList<MissionDescExt> Entries { get; private set; }
		public BBHashSet<AssetBundleData.AssetBundleInfo> KnownBundleInfos { get; set; }
		

		/// <summary>
		/// A null or empty URL returns null before any search; otherwise string.Equals compares
		/// MissionUrl case-sensitively.
		/// </summary>
		public MissionDescExt FindDescription(string _missionURL) {
			if (string.IsNullOrEmpty(_missionURL))
				return null;

			MissionDescExt descExt = this.Entries.Find(_desc => string.Equals(_desc.MissionUrl, _missionURL));
			return descExt;
		}
	}
}
