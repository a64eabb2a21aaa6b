/*
 * Value type of the certificate-trust inquiry's result: None (0) or Session (1).
 */
namespace LORNEREX.Mobile.Net {
	public enum TrustLifetime {
		None,
		Session,
	}
}
