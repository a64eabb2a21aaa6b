/*
 * Holds MinLevel and MaxLevel settings, which Serialize loads next to the base fields.
 * CheckTrigger always returns Proceed, so this definition never fires through its own check.
 */
using AssetBundleData;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    public class CTADefinitionStarterPack : CTADefinitionBase
    {
        public CTADefinitionStarterPack(AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
        }


        public int MinLevel
        {
            get;
            protected set;
        }

        public int MaxLevel
        {
            get;
            protected set;
        }


        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            // Both level bounds are read under their own keys, and each value returned by the
            // serializer replaces the property.
            MinLevel = _s.SerializeInt("MinLevel", MinLevel);
            MaxLevel = _s.SerializeInt("MaxLevel", MaxLevel);
        }

        protected override EResult CheckTrigger()
        {
            return EResult.Proceed;
        }
    }
}
