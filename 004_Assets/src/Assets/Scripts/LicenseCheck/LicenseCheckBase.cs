using System;
using System.Collections.Generic;

using AcierProtocol;

namespace Assets.Scripts.LicenseCheck
{
	/// <summary>
	/// Asks the platform's licence service about this copy and hands its signed answer on, unread: the
	/// server verifies it. An ErrorState only when the service could not be asked.
	/// </summary>
	public abstract class LicenseCheckBase
	{
		private Action<string, string, ErrorState> m_callback;

		public void StartLicenseCheck(Action<string, string, ErrorState> _callback)
		{
			m_callback = _callback;
			RequestLicenseCheck();
		}

		protected abstract void RequestLicenseCheck();

		/// <summary>
		/// The service's answer: {"signedData": …, "signature": …}, or {"error": n}, n one of the LICENSE_CHECK error codes.
		/// </summary>
		public void ProcessResponse(string _jsonResponse)
		{
			Dictionary<string, object> response = MiniJSON.Json.Deserialize(_jsonResponse) as Dictionary<string, object>;
			ErrorState errorState = null;
			if (response == null || response.ContainsKey("error"))
			{
				errorState = new ErrorState();
				errorState.ErrorGroup = ErrorCategory.LICENSE_CHECK;
				errorState.ErrorCode = response == null ? ErrorCode.LICENSE_CHECK_FAILED_CANNOT_CONNECT : (ErrorCode)Convert.ToInt32(response["error"]);
			}
			if (m_callback != null)
			{
				m_callback(errorState == null ? (string)response["signedData"] : null, errorState == null ? (string)response["signature"] : null, errorState);
			}
		}
	}
}
