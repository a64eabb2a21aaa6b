/*
 * Base for every database entry. It holds the GameID, name, status, era, asset bundle info and
 * dependent bundle indexes, and defines equality, hashing and ordering by GameID. Subclasses call
 * Serialize first, which handles the base fields in a fixed order before their own.
 * SerializeGameID is the shared helper that maps a GameID to and from its guid string.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Mission.Utilities;
using AssetBundleData;
using SharedBaseLib.Serialization;

namespace Database
{
    // Db entry representing a blob entry in the game database
    // this is the base class and should be inherited by any other blob entry classes
    public class DBEntry
    {
        public static bool LightWeightMode { get; set; }

        private GameID m_GameID = GameID.Invalid;
        public GameID GameID
        {
            get { return m_GameID; }
            protected set { m_GameID = value; }
        }

        private EEra m_Age;
        public EEra Age
        {
            get
            {
                return m_Age;
            }
            set
            {
                // Every assigned era passes through Fix first, so Age only holds fixed-up values.
                EEra fixedValue = value.Fix();
                if (fixedValue != m_Age)
                {
                    m_Age = fixedValue;
                }
            }
        }

        public AssetBundleInfo AssetBundleInfo { get; private set; }
        public short[] DepAssetBundlesInfos { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Unlike the parameterless constructor, this leaves Name null and Age at the enum's zero
        /// value.
        /// </summary>
        public DBEntry(AssetBundleInfo _assetBundleInfo)
        {
            AssetBundleInfo = _assetBundleInfo;
        }

        public DBEntry()
        {
            Name = "default";
            Age = EEra.ALL;
            GameID = GameID.Invalid;
        }

        /// <summary>
        /// Copies only GameID and Name from the source entry; Age and Status keep their defaults.
        /// </summary>
        protected DBEntry(AssetBundleInfo _assetBundleInfo, DBEntry _entry)
        {
            GameID = _entry.GameID;
            Name = _entry.Name;
            AssetBundleInfo = _assetBundleInfo;
        }

        public virtual bool Export { get { return true; } }

        public enum EStatus
        {
            Production,
            Obsolete,
            WorkInProgress
        }

        public virtual Type SerializedType { get { return GetType();  } }


        public EStatus Status { get; set; }

        /// <summary>
        /// Two entries are equal when their GameIDs are equal, whatever their type or other fields.
        /// GetHashCode uses the same GameID to stay consistent with this.
        /// </summary>
        public bool Equals(DBEntry _other)
        {
            return GameID == _other.GameID;
        }

        public override bool Equals(object _obj)
        {
            if (ReferenceEquals(null, _obj)) return false;
            return _obj is DBEntry && Equals((DBEntry)_obj);
        }

        public override int GetHashCode()
        {
            return GameID.GetHashCode();
        }

        /// <summary>
        /// Orders entries by guid, not by name or any sort field.
        /// </summary>
        public virtual int CompareTo(DBEntry _other)
        {
            return GameID.Guid.CompareTo(_other.GameID.Guid);
        }

        public virtual void ClearCache()
        {
            
        }

        protected GameID SerializeGameID(string _tag, DataSerializerBase _s, DBEntry _parent, GameID _value = null, GameID _default = null, GameID _template = null)
        {
            // On read, a non-empty stored string becomes a GameID bound to _parent. An empty one
            // yields a GameID built from _default when one is given, and GameID.Invalid otherwise.
            if (_s.Mode == EMode.Read)
            {
                string gameValue = _s.SerializeString(_tag);
                if (!string.IsNullOrEmpty(gameValue))
                    return new GameID(gameValue, _parent);
                if (_default != null)
                    return new GameID(_default, _parent);
                return GameID.Invalid;
            }

            string strGuid = string.Empty;
            GameID result = GameID.Invalid;

            // On write, a guid is emitted only when _value differs from _template. It is _value's
            // guid if that is valid and non-empty, otherwise the template's. In every other case
            // an empty string is written and Invalid is returned.
            if (_value != _template)
            {
                if (GameID.IsValid(_value) && !string.IsNullOrEmpty(_value.GuidString))
                {
                    strGuid = _value.GuidString;
                    result = _value;
                }
                else if (GameID.IsValid(_template))
                {
                    strGuid = _template.GuidString;
                    result = _template;
                }
            }

            _s.SerializeString(_tag, strGuid);

            return result;
        }

        public virtual void Serialize(DataSerializerBase _s)
        {
            // Because GameID.Invalid is passed as _default, an empty stored id reads back as a new
            // GameID built from Invalid, not the shared Invalid instance.
            GameID = SerializeGameID("GameID", _s, this, GameID, GameID.Invalid);
            Name = _s.SerializeString("Name", Name);
            Status = (EStatus)_s.SerializeEnum("Status", typeof(EStatus), (int)Status);
            Age = (EEra)_s.SerializeEnum("Age", Age.GetType(), (int)Age);
        }
    }
}
