/*
 * Serializable credits entry holding an item type and a minimum total advance; one
 * SerializeInternal reads or writes both, assigning the returned values back.
 */
using Assets.Scripts.Database;
using SharedBaseLib.Serialization;


namespace Assets.Scripts.UI.Screens.CreditsScreen
{
    public class CreditsDefinition : DataSerializableBase
    {
        public CreditsDefinition()
        {
        }

        public ECreditsItemType Type { get; set; }
        public float MinTotalAdvance { get; set; }

        protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
        {
            Type = (ECreditsItemType)_s.SerializeEnum("Type", Type.GetType(), (int)Type);
            // Stored under the key TotalAdvance, not the property's name.
            MinTotalAdvance = _s.SerializeFloat("TotalAdvance", MinTotalAdvance);
        }
    }
}
