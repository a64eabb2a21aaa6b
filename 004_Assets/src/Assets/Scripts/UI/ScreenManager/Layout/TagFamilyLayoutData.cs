namespace Assets.Scripts.UI.ScreenManager.Layout
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Holds information about Content Families and their mapping to GameObject Tags respectively.
    /// This should be is a static map and loaded globally only once.
    /// I set it as a serializable entry so that its data is stored with the prefab asset, so I don't need to 
    /// hard-code it or serialize it from csv. 
    /// I don't want to use real standard dictionaries, so that I get robustness in case the assets are
    /// not in sync with the code (for example bundle purposes) 
    /// </summary>
   
    [Serializable]
    public class TagFamilyLayoutData
    {
        /// <summary>
        /// UILayoutManager matches this against tag names case-insensitively.
        /// </summary>
        [SerializeField]
        public string TagNameId;
        [SerializeField]
        public List<FamilyLayoutData> FamiliesData;

        public static FamilyLayoutData s_CurrentFamily = null;

        public TagFamilyLayoutData()
        {

        }

        /// <summary>
        /// Returns the first entry with a matching type. Returns null when the list was never
        /// serialized or no entry matches, so callers must handle null.
        /// </summary>
        public FamilyLayoutData GetFamilyLayoutData(EFamilyType _familyType)
        {
            if (FamiliesData == null)
                return null;

            for (int i = 0; i < FamiliesData.Count; i++)
            {
                FamilyLayoutData familyInfo = FamiliesData[i];
                if (familyInfo.Type == _familyType)
                {
                    return familyInfo;
                }
            }

            return null;
        }
    }
}
