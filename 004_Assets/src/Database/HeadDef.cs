using System;
using System.Collections.Generic;

namespace Database
{
    /// <summary>
    /// Represents how the head should be displayed and what materials it has.
    /// </summary>
    [Database("HeadDefinition")]
    public class HeadDef : DBEntry
    {
        #region Enumerations

        /// <summary>
        /// A head may allow several body types. HumanoidDef.GetHeadGameIds matches them with a
        /// bitwise AND, so each value must keep its own bit.
        /// </summary>
        [Flags]
        public enum EBodyTypes : int
        {
            Male = 1 << 0,
            Female = 1 << 1,
            Enemy = 1 << 2,
            Assassin = 1 << 3
        }

        #endregion

        #region Class

        /// <summary>
        /// Represents an pair of material and portrait to apply to the head mesh.
        /// </summary>
        public class HeadMaterials : SharedBaseLib.Serialization.DataSerializableBase
        {
            public UnityResource Material;          //"HandM_F_A1"
            public UnityResource Portrait;          //"Head_F_A1.png"

            /// <summary>
            /// Initializes a new instance of the HeadMaterials class 
            /// </summary>
            public HeadMaterials()
            {
                Material = new UnityResource();
                Portrait = new UnityResource();
            }

            /// <summary>
            /// Serializes hands and portrait data. 
            /// </summary>
            protected override void SerializeInternal(SharedBaseLib.Serialization.DataSerializerBase _s, object _customData = null)
            {
                // These strings are the stored keys. Renaming them stops existing data from being
                // read into these fields.
                Material.Serialize("Material", _s, _customData);
                Portrait.Serialize("Portrait", _s, _customData);
            }
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Gets or sets the body types which are allowed to use this head. 
        /// </summary>
        public EBodyTypes BodyTypes;
        
        /// <summary>
        /// Gets or sets the base head mesh.
        /// </summary>
        public UnityResource BaseHead;

        /// <summary>
        /// Gets or sets the index of the default material variation to use.
        /// </summary>
        public int BaseMaterial;

        /// <summary>
        /// Gets or sets the collection of material and portrait pairs for this head index.
        /// </summary>
        public List<HeadMaterials> MaterialVariations;

        #endregion

        #region Public Functions

        /// <summary>
        /// Initializes a new instance of the HeadDef class.
        /// </summary>
        public HeadDef(AssetBundleData.AssetBundleInfo _assetBundleInfo)
            : base(_assetBundleInfo)
        {
            // Only BaseHead is created here. MaterialVariations is assigned in Serialize.
            BaseHead = new UnityResource(_assetBundleInfo);
        }

        /// <summary>
        /// Serializes all the head members
        /// </summary>
        public override void Serialize(SharedBaseLib.Serialization.DataSerializerBase _s)
        {
            base.Serialize(_s);
            // Each serializer call returns the value, which is assigned back to the field. The
            // enum passes through as an int.
            BodyTypes = (EBodyTypes)_s.SerializeEnum("BodyTypes", BodyTypes.GetType(), (int)BodyTypes);
            BaseHead.Serialize("BaseHead", _s, AssetBundleInfo);
            BaseMaterial = _s.SerializeInt("BaseMaterial", BaseMaterial);
            MaterialVariations = _s.SerializeList<HeadMaterials>("MaterialVariations", MaterialVariations, AssetBundleInfo);
        }

        public HeadMaterials GetHeadMaterial(bool _random = false)
        {
            if (_random)
            {
               // Range with ints excludes the upper bound, so the index is 0..Count-1. An empty
               // list makes this indexing throw, so at least one variation is required.
               return MaterialVariations[UnityEngine.Random.Range(0, MaterialVariations.Count)];
            }

            // An out-of-range BaseMaterial falls back to variation 0, e.g. BaseMaterial 5 with 3
            // variations uses index 0.
            return MaterialVariations[(BaseMaterial > -1 && BaseMaterial < MaterialVariations.Count) ? BaseMaterial : 0];
        }

        /// <summary>
        /// Clears UnityEngine Object references to allow asset unload
        /// </summary>
        public override void ClearCache()
        {
            // Drops the head mesh and every variation's material and portrait references so the
            // bundle assets can be unloaded.
            this.BaseHead.ClearCache();
            foreach (HeadMaterials materialVariation in this.MaterialVariations)
            {
                materialVariation.Material.ClearCache();
                materialVariation.Portrait.ClearCache();
            }
        }

        #endregion
    }
}
