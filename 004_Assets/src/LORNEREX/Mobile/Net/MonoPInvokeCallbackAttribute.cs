/*
 * Attribute holding a Type given once in the constructor and exposed read-only through Type.
 */
using System;

namespace LORNEREX.Mobile.Net
{
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        private readonly Type mType;

        public MonoPInvokeCallbackAttribute(System.Type type)
        {
            this.mType = type;
        }

        public Type Type { get { return this.mType; } }
    }
}
