/*
 * Base credits item with a type, position, size and owning tab, plus a factory and serializer that
 * pick the concrete class from the stored type. Serialize wraps each item in an "item" node:
 * reading takes the type first and builds the item through Create, writing emits the item's own
 * type; both then call the virtual SerializeInternal, so subclasses add fields after position and
 * size.
 */
using SharedBaseLib.Serialization;


namespace Assets.Scripts.UI.Screens.CreditsScreen
{
    public class CreditsItem : ICreditsItem
    {
        public CreditsItem(ECreditsItemType _type)
        {
            Type = _type;
        }

        /// <summary>
        /// All five text-like types map to CreditsTextItem; any other type gives null.
        /// </summary>
        public static CreditsItem Create(ECreditsItemType _type)
        {
            switch (_type)
            {
                case ECreditsItemType.Section:
                case ECreditsItemType.Department:
                case ECreditsItemType.Job:
                case ECreditsItemType.Person:
                case ECreditsItemType.Text:
                    return new CreditsTextItem(_type);
            }

            return null;
        }

        /// <summary>
        /// In write mode a non-null item must be passed.
        /// </summary>
        public static CreditsItem Serialize(DataSerializerBase _s, CreditsItem _item = null)
        {
            _s.SerializeBeginNode("item");

            if (_s.Mode == EMode.Read)
            {
                // A missing type reads as -1.
                ECreditsItemType type = (ECreditsItemType)_s.SerializeEnum("type", typeof(ECreditsItemType), -1);

                _item = Create(type);
            }
            else
            {
                _s.SerializeEnum("type", _item.Type.GetType(), (int)_item.Type); 
            }

            _item.SerializeInternal(_s);
            _s.SerializeEndNode();

            return _item;
        }

        protected virtual void SerializeInternal(DataSerializerBase _s)
        {
            Position = _s.SerializeFloat("position", Position);
            Size = _s.SerializeFloat("size", Size);
        }

        public ECreditsItemType Type { get; private set; }
        public float Position { get; set; }
        public float Size { get; set; }
        public CreditsTab Tab { get; set; }
    }
}
