/*
 * A mutable holder for a single registration URI, which is null until assigned.
 */
using System;

namespace Assets.Scripts.Network.Model {
	public class ServiceEndpoints {
		public ServiceEndpoints() {}
		public Uri RegistrationURI { get; set; }
	}
}
