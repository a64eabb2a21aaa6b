/*
 * Wraps a string that counts as valid only when it is non-empty and exactly 36 characters long,
 * the length of the hyphenated GUID text form.
 */
namespace Assets.Scripts.UI.Types
{
    public class UIGUID : UIStringType
    {
        private const int GUID_LENGTH = 36;

        public UIGUID (string _id) : base (_id)
        {
        }

        public override bool Valid
        {
            get { return base.Valid && Value.Length == GUID_LENGTH; }
        }

        public static implicit operator UIGUID (string _value)
        {
            return new UIGUID (_value);
        }
    }
}
