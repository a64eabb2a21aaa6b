/*
 * Combinable flags for certificate validation failures, passed to the trust delegates; None means
 * no failure, and PinsetRestricted uses 0x80, a bit SslPolicyErrors does not define.
 */
using System;

namespace LORNEREX.Mobile.Net {
	[Flags]
	public enum CertificatePolicyErrors {
		None = 0,
		RemoteCertificateNotAvailable = 0x1,  // equals to <System/System.Net.Security.SslPolicyErrors>::RemoteCertificateNotAvailable
		RemoteCertificateNameMismatch = 0x2,  // equals to <System/System.Net.Security.SslPolicyErrors>::RemoteCertificateNameMismatch
		RemoteCertificateChainErrors = 0x4,   // equals to <System/System.Net.Security.SslPolicyErrors>::RemoteCertificateChainErrors
		PinsetRestricted = 0x80
	}
}
