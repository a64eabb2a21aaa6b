/*
 * Gives an identifier string its own type. Invalid holds an empty string, which the base Valid
 * check rejects.
 */
using System;

namespace Assets.Scripts.UI.Types
{
    public class UIAssasinId : UIStringType
    {
        public UIAssasinId (string _id) : base (_id)
        {
        }

        public static readonly UIAssasinId Invalid = new UIAssasinId (String.Empty);

        public static implicit operator UIAssasinId (string _value)
        {
            return new UIAssasinId (_value);
        }
    }
}
