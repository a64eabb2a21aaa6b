using AcierProtocol;
using static AcierProtocol.Assassin;
using Assets.Scripts.UI.Localization;
using Database;
using System;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
	/// <summary>
	/// Plain data holders with public fields and no logic.
	/// </summary>
	public class LeaderboardTypeDescription
	{
		public StringId ScoreType;
		public string ScoreTypeIcon;
	}

    public class ClassDescription
    {
		public class HirelingDescription
		{
			public StringId ActiveNameId;
			public StringId PassiveNameId;
			public StringId ActiveDescriptionId;
			public StringId PassiveDescriptionId;
        }

        public HirelingDescription HirelingDescriptionData;
		public EClassTypeId Type;
        public StringId NameId;
        /// <summary>
        /// An array of ids, unlike the single ids in the other descriptions.
        /// </summary>
        public int[] DescriptionId;
        public string AvatarCreation;
        public string TrainingTab;
    }

	public class AssassinStatDescription
    {
        public string StatTextureIdentifier;
        public int NameId;
        public int DescriptionId;
        public bool Primary;
    }

	public class AlertLevelDescription
    {
		public int DescriptionId;
    }

	public class HeroicRankDescription
	{
		public string GUID;
		public StringId NameId;
		public GameID PortraitItem;
        public string NormalIcon;
        public string DisabledIcon;
    }

	/// <summary>
	/// Stored in UIDataMapper.CurrencyDescriptions under the int value of EResourceType. Both icon
	/// names are set as UISprite sprite names.
	/// </summary>
	public class CurrencyDescription
	{
		public int LocaKey;
		public string IconName;
        public string SmallIconName;
	}

	public class ShopProductLabelDescription
	{
		public StringId LocaKey;
		public string Icon;
		public string Background;
        public string HeroicBackground;
	}
}
