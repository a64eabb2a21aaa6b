/*
 * Wraps a path string; its Valid override defers to the base rule, so any non-empty string counts
 * as valid.
 */
namespace Assets.Scripts.UI.Types
{
    public class UIPath : UIStringType
    {
        public UIPath (string _id) : base (_id)
        {
        }

        public override bool Valid
        {
            get { return base.Valid; }
        }

        public static implicit operator UIPath (string _value)
        {
            return new UIPath (_value);
        }
    }
}
