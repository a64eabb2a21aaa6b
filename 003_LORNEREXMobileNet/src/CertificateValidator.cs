using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;

namespace LORNEREX.Mobile.Net
{
    /// <summary>
    /// A callback delegate to override the <see cref="CertificatePolicyErrors">SSL policy errors</see>.
    /// </summary>
    /// <param name="hostname">The destination host.</param>
    /// <param name="certificate">The SSL endpoint certificate.</param>
    /// <param name="chain">The certificate chain.</param>
    /// <param name="policyErrors">The <see cref="CertificatePolicyErrors">SSL policy errors</see>.</param>
    /// <returns>The policy errors that are overridden.</returns>
    public delegate CertificatePolicyErrors OverrideCertificatePolicyErrors(
        string hostname,
        X509Certificate certificate,
        X509Chain chain,
        CertificatePolicyErrors policyErrors);

    /// <summary>
    /// Implements a certificate validator for ca-signed and self-signed certificates.
    /// </summary>
    public static class CertificateValidator
    {
        /// <summary>
        /// Trust sentinel for synchronized trust.
        /// </summary>
        private static readonly object mTrustSentinel;

        /// <summary>
        /// Certificates the user has trusted, keyed by host name and holding the certificate hash.
        /// </summary>
        /// <remarks>
        /// Access is synchronized by <see cref="mTrustSentinel"/>.
        /// </remarks>
        private static readonly Dictionary<string, string> mTrustedCertificates
            = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// An optional certificate validation callback for self-signed certificates.
        /// </summary>
        private static InterlockedObject<SynchronizeDelegate<InquireTrustCertificate>> mTrustCallback;

        /// <summary>
        /// An optional certificate policy callback.
        /// </summary>
        private static InterlockedObject<OverrideCertificatePolicyErrors> mPolicyErrorOverride;

        /// <summary>
        /// Holds host pin sets.
        /// </summary>
        private static InterlockedObject<HostPinsetStore> mHostPinsets;

        /// <summary>
        /// Initializes the <see cref="CertificateValidator"/> type.
        /// </summary>
        static CertificateValidator()
        {
            // These are set before the validation callback is installed, so the callback never
            // sees uninitialized fields.
            mTrustSentinel = new object();
            mTrustCallback = new InterlockedObject<SynchronizeDelegate<InquireTrustCertificate>>(null);
            mPolicyErrorOverride = new InterlockedObject<OverrideCertificatePolicyErrors>(null);
            mHostPinsets = new InterlockedObject<HostPinsetStore>(null);

            // register certificate validation delegate
            ServicePointManager.ServerCertificateValidationCallback = HandleCertificateValidation;
        }

        /// <summary>
        /// Enregisters a callback to prompt for the trust of a <see cref="CertificatePolicyErrors.RemoteCertificateChainErrors">self-signed certificate</see> after a validation failure.
        /// </summary>
        /// <param name="trustCallback">The trust delegate.</param>
        /// <exception cref="InvalidOperationException">If a trust callback is already registered.</exception>
        public static void Enregister(SynchronizeDelegate<InquireTrustCertificate> trustCallback)
        {
            // Registration succeeds only when the slot is empty; a second registrant gets an
            // exception rather than replacing the first.
            if (null != mTrustCallback.CompareExchange(trustCallback, null))
                throw new InvalidOperationException("A certificate trust callback is already registered");
        }

        /// <summary>
        /// Deregisters a callback to prompt for the trust of a <see cref="CertificatePolicyErrors.RemoteCertificateChainErrors">self-signed certificate</see> after a validation failure.
        /// </summary>
        /// <param name="trustCallback">The trust delegate.</param>
        /// <exception cref="InvalidOperationException">If the given <paramref name="trustCallback"/> is not registered.</exception>
        public static void Deregister(SynchronizeDelegate<InquireTrustCertificate> trustCallback)
        {
            // Clears the slot only when the given delegate is the one registered, so one owner
            // cannot remove another's callback.
            if (mTrustCallback.CompareExchange(null, trustCallback) != trustCallback)
                throw new InvalidOperationException("The certificate trust callback is not the currently registered callback");
        }

        /// <summary>
        /// Enregisters a callback to override <see cref="CertificatePolicyErrors">certificate policy errors</see> if any arose during validation.
        /// </summary>
        /// <param name="errorsOverrideCallback">The error override callback.</param>
        /// <exception cref="InvalidOperationException">If an error override callback is already registered.</exception>
        public static void Enregister(OverrideCertificatePolicyErrors errorsOverrideCallback)
        {
            // Same single-registrant rule as the trust callback, applied to the override slot.
            if (null != mPolicyErrorOverride.CompareExchange(errorsOverrideCallback, null))
                throw new InvalidOperationException("A certificate trust callback is already registered");
        }

        /// <summary>
        /// Deregisters a callback to override <see cref="CertificatePolicyErrors">certificate policy errors</see> if any arose during validation.
        /// </summary>
        /// <param name="errorsOverrideCallback">The error override callback.</param>
        /// <exception cref="InvalidOperationException">If the given <paramref name="errorsOverrideCallback"/> is not registered.</exception>
        public static void Deregister(OverrideCertificatePolicyErrors errorsOverrideCallback)
        {
            // Compares by delegate equality, so an equivalent delegate over the same method and
            // target also matches.
            if (mPolicyErrorOverride.CompareExchange(null, errorsOverrideCallback) != errorsOverrideCallback)
                throw new InvalidOperationException("The certificate trust callback is not the currently registered callback");
        }

        /// <summary>
        /// Enregisters a <see cref="HostPinsetStore">host pinset store</see> for the validator.
        /// </summary>
        /// <param name="store">A host pinset store.</param>
        /// <exception cref="InvalidOperationException">If a store is already registered.</exception>
        public static void Enregister(HostPinsetStore store)
        {
            // Only one pinset store can be active at a time.
            if (mHostPinsets.CompareExchange(store, null) != null)
                throw new InvalidOperationException("A host pinset store is already registered");
        }

        /// <summary>
        /// Deregisters a <see cref="HostPinsetStore">host pinset store</see> for the validator.
        /// </summary>
        /// <param name="store">A host pinset store.</param>
        /// <exception cref="InvalidOperationException">If <paramref name="store"/> is not registered.</exception>
        public static void Deregister(HostPinsetStore store)
        {
            // A mismatched store leaves the current registration in place.
            if (mHostPinsets.CompareExchange(null, store) != store)
                throw new InvalidOperationException("The host pinset store is not currently registered");
        }

        /// <summary>
        /// Certificate validation callback for all servers.
        /// </summary>
        /// <param name="sender">An instance of <see cref="HttpWebRequest"/>.</param>
        /// <param name="certificate">The certificate submitted by the host</param>
        /// <param name="chain">The host's certificate chain.</param>
        /// <param name="sslPolicyErrors">SSL policy error flags.</param>
        /// <returns><see langword="true"/> if policy errors are acceptable or overriden, otherwise <see langword="false"/></returns>
        private static bool HandleCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // the source server
            string hostname = sender is WebRequest ?
                ((WebRequest)sender).RequestUri.Host :
                new Uri((string)sender).Host;

            // trust host ASAP if the user already trusted this certificate for it
            lock (mTrustSentinel)
            {
                // A certificate the user has already trusted skips pinning and policy checks
                // altogether, so an accepted certificate stays accepted even if pinning fails
                // later.
                if (IsTrustedCertificate(hostname, certificate))
                    return true;
            }

            // copy policy
            CertificatePolicyErrors policyErrors = (CertificatePolicyErrors)sslPolicyErrors;

            // implement pinning
            var pinsets = mHostPinsets.Value;
            // A pin mismatch is added as an extra error flag, so it can still be cleared by an
            // override or by the user prompt. With no store registered, pinning adds nothing.
            policyErrors |= (null == pinsets || pinsets.Verify(hostname, certificate) ? CertificatePolicyErrors.None : CertificatePolicyErrors.PinsetRestricted);

            // by default, trust unless policy fails
            if (CertificatePolicyErrors.None == policyErrors)
                return true;

            // check if host is trusted by the override verifier
            var errorOverride = mPolicyErrorOverride.Value;
            // The override returns the flags it forgives, and only those flags are masked out.
            if (null != errorOverride)
            { // validate errors against overrides

                // compute the overridden errors
                var failedFilter = errorOverride(hostname, certificate, chain, policyErrors);

                // clear all overridden policy errors
                policyErrors &= ~failedFilter;

                // trust connection if all policy errors have been filtered
                if (CertificatePolicyErrors.None == policyErrors)
                    return true;
            }

            // acquire trust sentinel
            bool trusted;
            // The lock is held across the blocking prompt, so concurrent handshakes wait instead
            // of prompting twice, and the second one re-checks stored trust.
            lock (mTrustSentinel)
            {

                // check if the certificate was already trusted for this host
                trusted = IsTrustedCertificate(hostname, certificate);
                // The stored trust is checked again because another thread may have recorded trust
                // while this one waited for the lock.
                if (!trusted)
                {
                    // check if it is a candidate for trust
                    var trustOverride = mTrustCallback.Value;
                    // Without a trust callback, any remaining errors reject the connection.
                    if (null != trustOverride)
                    { // all restrictions have been lifted, prompt for trust

                        // create the callback result
                        var promptResult = new AsyncValueResult<int, string>(hostname);

                        // prompt the user
                        trustOverride.Invoke(promptResult, hostname, certificate, chain, policyErrors);

                        // wait for policy
                        if (promptResult.WaitForCompletion())
                        { // determine if the user trusted

                            // remember trust for this host and certificate
                            trusted = promptResult.Result != 0;
                            // Trust is recorded per host and replaces any earlier hash for that
                            // host. A null certificate can be trusted once but is never
                            // remembered.
                            if (trusted && null != certificate)
                                mTrustedCertificates[hostname] = certificate.GetCertHashString();
                        }
                        else
                        { // expose the excetpion to the caller

                            // try to ignore rethrowing exception as crypto handshake error
                            throw new TargetInvocationException(promptResult.Exception);
                        }
                    }
                }

                // trace trust determination
                TraceTrust(hostname, certificate, chain, policyErrors, trusted);
            }

            // return trust
            return trusted;
        }

        /// <summary>
        /// Determines whether the user has trusted <paramref name="certificate"/> for <paramref name="hostname"/>.
        /// </summary>
        /// <param name="hostname">The destination host name.</param>
        /// <param name="certificate">The SSL endpoint certificate.</param>
        /// <returns><see langword="true"/> if the certificate was trusted for the host, otherwise <see langword="false"/></returns>
        private static bool IsTrustedCertificate(string hostname, X509Certificate certificate)
        {
            // Hashes are compared case-insensitively, so differences in hex letter case do not
            // matter.
            string hash;
            // Requires a certificate to be present; a null certificate is never treated as stored
            // trust.
            return null != certificate
                && mTrustedCertificates.TryGetValue(hostname, out hash)
                && string.Equals(hash, certificate.GetCertHashString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Composes a trace of the certificate validation outcome if compiled with the <c>TRACE</c> flag.
        /// </summary>
        /// <param name="hostname">The destination host name.</param>
        /// <param name="certificate">The SSL endpoint certificate.</param>
        /// <param name="chain">The SSL endpoint chain infomation.</param>
        /// <param name="certificatePolicyErrors">The policy errors.</param>
        /// <param name="trust">The validation decision.</param>
        [System.Diagnostics.Conditional("TRACE")]
        private static void TraceTrust(string hostname, X509Certificate certificate, X509Chain chain,
            CertificatePolicyErrors certificatePolicyErrors, bool trust)
        {
            // log
            var msg = new StringBuilder();

            // reason
            msg.AppendFormat("Connection {0} for {1}: {2}",
                trust ? "trust overridden" : "untrusted and REJECTED",
                hostname,
                certificatePolicyErrors);
            // Trace text is built here and only exists in builds where TRACE is defined.
            msg.AppendLine();

            // chain policy
            var policy = chain.ChainPolicy;
            // Relies on the chain being non-null.
            msg.AppendFormat("Chain Policy -> Revocation Mode: {0}; Revocation Flags: {1}; Verification Flags: {2}",
                policy.RevocationMode, policy.RevocationFlag, policy.VerificationFlags);
            // The chain policy line ends here.
            msg.AppendLine();

            // chain status
            msg.Append("Chain Status: ");
            // The status label is followed by a line break.
            msg.AppendLine();

            // fingerprint
            msg.Append("SHA1 Fingerprint: ");
            // Relies on the certificate being non-null.
            msg.Append(certificate.GetCertHashString());

            // chain errors
            if ((certificatePolicyErrors & CertificatePolicyErrors.RemoteCertificateChainErrors) != CertificatePolicyErrors.None)
            {
                // walk the whole chain
                var chainEnum = chain.ChainElements.GetEnumerator();
                // The chain is walked only when chain errors are present.
                while (chainEnum.MoveNext())
                {
                    // element
                    var element = chainEnum.Current;

                    // element certificate
                    msg.AppendLine();
                    // Each chain element's certificate is named by its simple name.
                    var certificate2 = element.Certificate;
                    // Appends the element certificate's simple name.
                    msg.AppendFormat("Certificate for {0}: ",
                        certificate2.GetNameInfo(X509NameType.SimpleName, false));
                }
            }
            else
            {
                // When there are no chain errors, a single line names the end certificate's
                // subject.
                msg.AppendLine();
                // Appends the end certificate's subject.
                msg.AppendFormat("Certificate for {0}: No Chain Errors", certificate.Subject);
            }
        }

        /// <summary>
        /// Appends a chain status result to the <see cref="StringBuilder"/>.
        /// </summary>
        /// <param name="stringBuilder">The string builder to append to.</param>
        /// <param name="chainStatus">The chain status.</param>
        [System.Diagnostics.Conditional("TRACE")]
        private static void AppendChainStatus(this StringBuilder stringBuilder, X509ChainStatus[] chainStatus)
        {
            // A null status array is treated the same as an empty one.
            int statusCount = null == chainStatus ? 0 : chainStatus.Length;
            if (statusCount > 0)
            {
                // Statuses are comma-separated; for example, two statuses produce "A, B".
                stringBuilder.Append(chainStatus[0].Status);
                // Starts from the second status because the first was appended without a leading
                // separator.
                for (int i = 1; i < statusCount; i++)
                {
                    // Each following status is preceded by a separator.
                    stringBuilder.Append(", ");
                    // Appends the next status.
                    stringBuilder.Append(chainStatus[i].Status);
                }
            }
            else
                stringBuilder.Append(X509ChainStatusFlags.NoError);
        }
    }
}
