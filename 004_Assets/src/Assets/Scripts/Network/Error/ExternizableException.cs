using System;

namespace Assets.Scripts.Network.Error
{
    /// <summary>
    /// Logic errors that can't be resolved in any logical way based on the info at hand (eg, new errors from
    /// the remote end that do not match an exact pair of codes/categories.
    /// </summary>
    class ExternizableException : Exception
    {
        /// <summary>
        /// just routes message off to superclass
        /// </summary>
        /// <param name="message"></param>
        public ExternizableException(String message)
            : base(message)
        {
        }
    }
}
