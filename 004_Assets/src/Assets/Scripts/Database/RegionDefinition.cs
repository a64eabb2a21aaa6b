/*
 * Holds a region entry: localization keys, image resources, list order and visibility flags, city,
 * region and mood enums, a range of generated years, and a list of alternative appearance options.
 * Serialize serves both reading and writing, because each field is assigned the result of a
 * serializer call that also receives its current value. Fields go in a fixed key order, with the
 * options nested as "Value" nodes inside an "AppearanceOptions" node. After a read, the year range
 * is repaired. ClearCache releases the loaded objects of every resource, including those held by
 * each option.
 */
using System.Collections.Generic;

using AcierProtocol;
using Assets.Scripts.UI.Utils.Extensions;
using Database;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [DatabaseAttribute("RegionDefinition")]
    public class RegionDefinition : DBEntry
    {
        /// <summary>
        /// Backing field for CityIdentifier. The property only gets and sets it.
        /// </summary>
        private CityExtensions.CityIdentifier m_cityIdentifier;

        /// <summary>
        /// Alternative name keys and images for a region. The constructor creates every LocaKey and
        /// UnityResource, so Serialize can assign to .Key and call Serialize on each resource
        /// without null checks.
        /// </summary>
        public class AppearanceOption : IDataSerializable
        {
            public AppearanceOption(AssetBundleData.AssetBundleInfo _assetBundleInfo)
            {
                NameLocaKey = new LocaKey();
                NameShortLocaKey = new LocaKey();
                DateLocaKey = new LocaKey();
                EarthPinLocaKey = new LocaKey();
                Banner = new UnityResource( _assetBundleInfo );
                Map = new UnityResource( _assetBundleInfo );
                EarthPinImg = new UnityResource ( _assetBundleInfo );
            }

            public string Name { get; set; }
            public LocaKey NameLocaKey { get; set; }
            public LocaKey NameShortLocaKey { get; set; }
            public LocaKey DateLocaKey { get; set; }
            public LocaKey EarthPinLocaKey { get; set; }
            public UnityResource Banner { get; private set; }
            public UnityResource Map { get; private set; }
            public UnityResource EarthPinImg { get; private set; }

            public void ClearCache()
            {
                Banner.ClearCache();
                Map.ClearCache();
                EarthPinImg.ClearCache();
            }

            /// <summary>
            /// _customData is cast to AssetBundleInfo and passed to each resource. A non-null
            /// object of another type throws InvalidCastException.
            /// </summary>
            public void Serialize(string _name, DataSerializerBase _s, object _customData = null)
            {
                var assetBundleInfo = (AssetBundleData.AssetBundleInfo)_customData;

                Name = _s.SerializeString("Name", Name);

                NameLocaKey.Key = _s.SerializeInt( "NameLocaKey", NameLocaKey.Key );
                NameShortLocaKey.Key = _s.SerializeInt( "NameShortLocaKey", NameShortLocaKey.Key );
                DateLocaKey.Key = _s.SerializeInt( "DateLocaKey", DateLocaKey.Key );
                EarthPinLocaKey.Key = _s.SerializeInt( "EarthPinLocaKey", EarthPinLocaKey.Key );
                Banner.Serialize( "Banner", _s, assetBundleInfo );
                Map.Serialize( "Map", _s, assetBundleInfo );
                // The stored key is "EarthPinImage", not the property name. Data files must use
                // this key.
                EarthPinImg.Serialize( "EarthPinImage", _s, assetBundleInfo );
            }
        }

        public LocaKey NameLocaKey { get; set; }
        public LocaKey NameShortLocaKey { get; set; }
        public LocaKey DateLocaKey { get; set; }
        public LocaKey EarthPinLocaKey { get; set; }
        public UnityResource Banner { get; set; }
        public UnityResource Map { get; set; }
        public UnityResource EarthPinImg { get; set; }
        public UnityResource CharacterLighting { get; set; }
        public List<AppearanceOption> AppearanceOptions { get; private set; }
        public int PlaceInList { get; set; }
        public int GeneratedYearMin{ get; set; }
        public int GeneratedYearMax{ get; set; }
        public bool Locked { get; set; }
        public bool SelectedOnStartup { get; set; }
        public bool Hidden { get; set; }
        public CityExtensions.CityIdentifier CityIdentifier
        { 
            get
            {
                return m_cityIdentifier;
            }
            set
            {
                m_cityIdentifier = value;
            } 
        }
        public bool Globe { get; set; }
        public ERegion Region { get; set; }
        public EMood Mood { get; set; }

        /// <summary>
        /// Creates every key and resource up front for the same reason as AppearanceOption.
        /// PlaceInList starts at 0 and the option list starts empty.
        /// </summary>
        public RegionDefinition (AssetBundleData.AssetBundleInfo _assetBundleInfo)
            : base( _assetBundleInfo )
        {
            Banner = new UnityResource( _assetBundleInfo );
            Map = new UnityResource( _assetBundleInfo );
            EarthPinImg = new UnityResource( _assetBundleInfo );
            CharacterLighting = new UnityResource( _assetBundleInfo );
            NameLocaKey = new LocaKey();
            NameShortLocaKey = new LocaKey();
            DateLocaKey = new LocaKey();
            EarthPinLocaKey = new LocaKey();
            PlaceInList = 0;
            AppearanceOptions = new List<AppearanceOption>();
        }
    
        /// <summary>
        /// The base fields go first, then the entry's own fields in a fixed key order. The option
        /// list and the year repair come next, and CharacterLighting comes last.
        /// </summary>
        public override void  Serialize( DataSerializerBase _s )
        {
            base.Serialize(_s);

            NameLocaKey.Key = _s.SerializeInt( "NameLocaKey", NameLocaKey.Key );
            NameShortLocaKey.Key = _s.SerializeInt( "NameShortLocaKey", NameShortLocaKey.Key );
            DateLocaKey.Key = _s.SerializeInt( "DateLocaKey", DateLocaKey.Key );
            EarthPinLocaKey.Key = _s.SerializeInt( "EarthPinLocaKey", EarthPinLocaKey.Key );
            Banner.Serialize( "Banner", _s, AssetBundleInfo );
            Map.Serialize( "Map", _s, AssetBundleInfo );
            EarthPinImg.Serialize( "EarthPinImage", _s, AssetBundleInfo );
            PlaceInList = _s.SerializeInt( "PlaceInList", PlaceInList );
            Locked = _s.SerializeBool( "Locked", Locked );
            Hidden = _s.SerializeBool( "Hidden", Hidden );
            SelectedOnStartup = _s.SerializeBool( "SelectedOnStartup", SelectedOnStartup );
            // Enums go through SerializeEnum as their runtime type and int value, and the result
            // is cast back.
            CityIdentifier = (CityExtensions.CityIdentifier)_s.SerializeEnum( "CityIdentifier", CityIdentifier.GetType(), (int)CityIdentifier );
            Globe = _s.SerializeBool( "Globe", Globe );
            Region = (ERegion)_s.SerializeEnum( "Region", Region.GetType(), (int)Region );
            Mood = (EMood)_s.SerializeEnum( "Mood", Mood.GetType(), (int)Mood );
            GeneratedYearMin = _s.SerializeInt( "GeneratedYearMin", GeneratedYearMin );
            GeneratedYearMax = _s.SerializeInt( "GeneratedYearMax", GeneratedYearMax );

            _s.SerializeBeginNode( "AppearanceOptions" );

            // listCount bounds both loops below. When writing it is passed the current option
            // count.
            int listCount = _s.SerializeItemCount( AppearanceOptions.Count );

            if( _s.Mode == SharedBaseLib.Serialization.EMode.Read )
            {
                // Clearing first means a second read replaces the options instead of appending to
                // them.
                AppearanceOptions.Clear();

                for( int i = 0; i < listCount; ++i )
                {
                    _s.SerializeBeginNode( "Value" );

                    var item = new AppearanceOption( AssetBundleInfo );

                    // The new option is added before its fields are read, and it uses this entry's
                    // bundle info.
                    AppearanceOptions.Add( item );
                    item.Serialize( "AppearanceOption", _s, AssetBundleInfo );
                    _s.SerializeEndNode();
                }
            }
            else
            {
                // The write loop indexes AppearanceOptions up to listCount.
                for ( int i = 0; i < listCount; ++i )
                {
                    _s.SerializeBeginNode( "Value" );
                    AppearanceOptions[i].Serialize( "AppearanceOption", _s, AssetBundleInfo );
                    _s.SerializeEndNode();
                }
            }

            _s.SerializeEndNode();

            // The repair runs only after a read, so writing stores the values unchanged. For
            // example, stored 0 and 0 become 1000 and 1050, because 0 ≤ 0 sets the minimum and
            // then 0 ≤ 1000 sets the maximum. Stored 1000 and 1020 stay as they are.
            if ( _s.Mode == SharedBaseLib.Serialization.EMode.Read )
            {
                if ( GeneratedYearMin <= 0 )
                {
                    GeneratedYearMin = 1000;
                }

                if( GeneratedYearMax <= GeneratedYearMin )
                {
                    GeneratedYearMax = 1050;
                }
            }
            // CharacterLighting is keyed after the option node, outside it.
            CharacterLighting.Serialize( "CharacterLighting", _s, AssetBundleInfo );
        }
        
        /// <summary>
        /// Also clears CharacterLighting, which AppearanceOption lacks, and then each option in
        /// turn.
        /// </summary>
        public override void ClearCache ()
        {
            Banner.ClearCache();
            Map.ClearCache();
            EarthPinImg.ClearCache();
            CharacterLighting.ClearCache();

            for ( int i = 0; i < AppearanceOptions.Count; i++ )
            {
                AppearanceOptions[i].ClearCache();
            }
        }
    }
}
