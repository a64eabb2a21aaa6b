using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LORNEREX.Mobile.Net;
using Xunit;

namespace Acier.Tests.LORNEREXMobileNet
{
	public sealed class CertificateValidatorTests
	{
		private static X509Certificate2 Certificate(string name)
		{
			using (var key = ECDsa.Create())
				return new CertificateRequest("CN=" + name, key, HashAlgorithmName.SHA256).CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1));
		}

		[Fact]
		public void CertificateOutsideThePinsetIsRejected()
		{
			var pinned = Certificate("pinned");
			var store = new HostPinsetStore();
			store.Add("pinned.test", pinned);
			// ServicePointManager's callback is process-wide, so the store is deregistered in
			// finally even when an assertion fails; otherwise later handshakes in the same run
			// would still be checked against this pinset.
			CertificateValidator.Enregister(store);
			try
			{
				// The validator checks each TLS handshake through the callback it installs.
				var validate = ServicePointManager.ServerCertificateValidationCallback;
				var request = WebRequest.Create("https://pinned.test/");
				// A certificate for a pinned host is refused when it is not in the host's pinset,
				// even though the chain reports no policy errors.
				Assert.False(validate(request, Certificate("other"), new X509Chain(), SslPolicyErrors.None));
				Assert.True(validate(request, pinned, new X509Chain(), SslPolicyErrors.None));
			}
			finally
			{
				CertificateValidator.Deregister(store);
			}
		}
	}
}
