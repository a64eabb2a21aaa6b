/*
 * Wraps an Error record in an exception whose Message is a multi-line report built from that
 * record. It also tells whether a connection problem appears anywhere in a chain of nested
 * exceptions of this type.
 */
namespace Assets.Scripts.Network.Error {
    using System;

    public class AcierErrorException : Exception {

        public AcierErrorException(Error _error, Exception _innerException = null) : base(null, _innerException) {
            // A null error becomes Error.DEFAULT, so Message and PotentialConnectionIssue can read
            // Error without null checks.
            Error = _error ?? Error.DEFAULT;
        }

        public Error Error { get; private set; }

        public override String Message {
            get {
                String message = "\r\n\r\nNETWORK-ERROR\r\n";
                message += "\tCategory = " + Error.ErrorCategory + " (" + ((Int32) Error.ErrorCategory) + ")\r\n";
                message += "\tCode = " + Error.ErrorCode + " (" + ((Int32) Error.ErrorCode) + ")\r\n";
                if (Error.ShouldNotfiyUser) {
                    message += "\tUser-Notification = YES (with message: " + Error.UserMessage + ")\r\n";
                }
                else {
                    message += "\tUser-Notification = NONE (automatic handling)\r\n";
                }
                return message;
            }
        }

        public Boolean PotentialConnectionIssue {
            get {
                if (Error.PotentialConnectionIssue) {
                    return true;
                }
                // Recurses only while the inner exception is of this type. For example, with A
                // wrapping B wrapping a plain exception, A is true if B's error flags a connection
                // issue; the walk stops with false at the first inner exception of another type.
                AcierErrorException innerException = InnerException as AcierErrorException;
                if (Object.ReferenceEquals(innerException, null)) {
                    return false;
                }
                return innerException.PotentialConnectionIssue;
            }
        }
    }
}
