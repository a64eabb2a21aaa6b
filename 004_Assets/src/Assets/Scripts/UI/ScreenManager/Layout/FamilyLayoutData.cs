namespace Assets.Scripts.UI.ScreenManager.Layout
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Represents font information mapped to a given Content Family
    /// </summary>
    [Serializable]
    public class FamilyLayoutData
	{
        [SerializeField]
        public EFamilyType Type;
        [SerializeField]
        public FontLayoutData FontData;
        /// <summary>
        /// The default of 1 applies only to new entries. Serialized assets keep their saved value.
        /// </summary>
        [SerializeField]
        public float Scale = 1;

        public FamilyLayoutData()
		{

		}

        /// <summary>
        /// Only FontData can be missing; Type and Scale always hold a value.
        /// </summary>
        public bool Isvalid()
        {
            return FontData != null;
        }
    }
}
