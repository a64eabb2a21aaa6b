/*
 * Links a language to a loca id and a translation resource. When writing, the entry's Name is set
 * from the Language enum name before base.Serialize runs; when reading, Name is whatever the data
 * holds.
 */
using AcierProtocol;
using Database;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Database
{
    [DatabaseAttribute("TranslationsDefinition")]
    public class TranslationsDef : DBEntry
    {
        public ELanguages Language { get; set; }
        public int LocaID { get; set; }
        public UnityResource TranslationResource { get; set; }

        public TranslationsDef (AssetBundleData.AssetBundleInfo _assetBundleInfo)
            : base( _assetBundleInfo )
        {
            TranslationResource = new UnityResource( _assetBundleInfo );
        }
    
        public override void Serialize( DataSerializerBase _s )
        {
            // Name is derived only in write mode. A read keeps the stored name even if it differs
            // from Language.
            if ( _s.Mode == EMode.Write )
            {
                Name = Language.ToString();
            }

            base.Serialize( _s );

            TranslationResource.Serialize( "TranslationResource", _s, AssetBundleInfo );
            Language = (ELanguages)_s.SerializeEnum( "Language", Language.GetType(), (int)Language );
            LocaID = _s.SerializeInt( "LocaID", LocaID );
        }

        /// <summary>
        /// `new` hides object.ToString instead of overriding it. Called through an object
        /// reference, this text is not produced.
        /// </summary>
        public new string ToString()
        {
            var res = new System.Text.StringBuilder();

            res.Append( "TranslationsDef \n" );
            res.AppendFormat( "Language: {0} \n", Language );
            res.AppendFormat( "LocaID: {0} \n", LocaID );
            res.AppendFormat( "TranslationResource: {0} \n", TranslationResource.GetResourcePath() );
            
            return res.ToString();
        }

        public override void ClearCache()
        {
            TranslationResource.ClearCache();
        }
    }
}
