using System.Net.Security;

using System.Security.Cryptography.X509Certificates;

namespace LORNEREX.Mobile.Net {
	// hostname: Hostname provided by DNS resolution
	public delegate void InquireTrustCertificate (IAsyncValueResult<TrustLifetime> asyncResult,
												  string hostname,
												  X509Certificate certificate,
												  X509Chain chain,
												  CertificatePolicyErrors certificatePolicyErrors);
}
