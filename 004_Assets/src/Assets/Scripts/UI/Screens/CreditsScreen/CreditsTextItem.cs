/*
 * Credits item carrying a text string, serialized after the base position and size, so a node's
 * order is position, size, text.
 */
using SharedBaseLib.Serialization;


namespace Assets.Scripts.UI.Screens.CreditsScreen
{
    public class CreditsTextItem : CreditsItem
    {
        public CreditsTextItem(ECreditsItemType _type)
            : base(_type)
        {
        }

        protected override void SerializeInternal(DataSerializerBase _s)
        {
            base.SerializeInternal(_s);

            Text = _s.SerializeString("text", Text);
        }

        public string Text { get; set; }
    }
}
