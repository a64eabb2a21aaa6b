/*
 * Stores a token together with its lifetime in seconds and its creation time in Unix seconds, and
 * reports expiry against the current UTC clock.
 */
using MiniJSON;
using System;

namespace Assets.Scripts.Network.Model {
	public class SessionToken : IJsonExternizable {

		/// <summary>
		/// Leaves Created and Expires at 0, so IsExpired returns true straight away.
		/// </summary>
		public SessionToken() {}

		public SessionToken(string _token, int _expires) {
			this.Token = _token;
			this.Expires = _expires;
			this.Created = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		}

		protected string Token { get; private set; }
		protected int Expires { get; private set; }
		protected double Created { get; private set; }

		public bool IsExpired() {
			// For example, a token created at 1000 with Expires 60 is valid up to and including
			// 1060, and expired once the current time exceeds 1060.
			double expireDate = this.Created + this.Expires;
			double currentDate = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

			return currentDate > expireDate;
		}

		public void ReadExternal(string _data) {
			throw new System.NotSupportedException();
		}

		public void WriteExternal(out string _data) {
			throw new System.NotSupportedException();
		}
	}
}
