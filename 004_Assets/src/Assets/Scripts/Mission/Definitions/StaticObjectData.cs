namespace Assets.Scripts.Mission.Definitions
{
    using Assets.Scripts.Engine;
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Logic.Components;
    using Assets.Scripts.Mission.Logic.Entities;
    using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
    using Assets.Scripts.Mission.Logic.Stats;
    using global::Database;
    using SharedBaseLib.Core;
    using SharedBaseLib.Serialization;
    using System;
    using System.Collections.ObjectModel;
    using SolraDor;
    using SolraDor.Utils;

    /// <summary>
    /// Static object data manager.
    /// </summary>
    public class StaticObjectData : Singleton<StaticObjectData>, IDataManager<StaticObjectData.ObjectType, StaticObjectData.IStaticObjectDefinition>
    {
        /// <summary>
        /// The read-only types accessor.
        /// </summary>
        private readonly ReadOnlyCollection<ObjectType> m_TypesAccess;

        /// <summary>
        /// Map all definitions by GameID.
        /// </summary>
        private readonly BBDictionary<GameID, StaticObjectDefinition> m_DefinitionsByGameID = new BBDictionary<GameID, StaticObjectDefinition>();

        /// <summary>
        /// Map all definitions by Name.
        /// </summary>
        private readonly BBDictionary<string, StaticObjectDefinition> m_DefinitionsByName = new BBDictionary<string, StaticObjectDefinition>();

        /// <summary>
        /// The cached list of types to be exposed via read-only.
        /// </summary>
        private readonly BBList<ObjectType> m_Types = new BBList<ObjectType>();

        /// <summary>
        /// Initializes a new instance of the <see cref="StaticObjectData"/> class.
        /// </summary>
        public StaticObjectData()
            : base()
        {
            // This is a live read-only view, so definitions added later appear in Types without
            // rebuilding it.
            m_TypesAccess = new ReadOnlyCollection<ObjectType>(m_Types);
        }

        /// <summary>
        /// Type descriptor for a static object instance.
        /// </summary>
        public class ObjectType : DataType<StaticObjectData.ObjectType, StaticObjectData.IStaticObjectDefinition>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ObjectType" /> class.
            /// </summary>
            /// <param name="_gameID">The game ID.</param>
            public ObjectType(GameID _gameID)
              : base(_gameID)
            {
            }

            /// <summary>
            /// Gets the data manager.
            /// </summary>
            /// <value>
            /// The data manager.
            /// </value>
            protected override IDataManager<ObjectType, IStaticObjectDefinition> DataManager
            {
                get
                {
                    // Each ObjectType resolves its definition through the shared StaticObjectData
                    // instance.
                    return Singleton<StaticObjectData>.Instance;
                }
            }
        }

        /// <summary>
        /// Gets the read-only accessor to all definition types.
        /// </summary>
        /// <value>
        /// The types.
        /// </value>
        public ReadOnlyCollection<ObjectType> Types
        {
            get
            {
                return m_TypesAccess;
            }
        }

        /// <summary>
        /// Gets the static object definition by ObjectType
        /// </summary>
        /// <param name="_type">The type's unique ID.</param>
        /// <returns>The resulting definition.</returns>
        public IStaticObjectDefinition GetDefinition(ObjectType _type)
        {
            StaticObjectDefinition def;
            // The ObjectType is used as the GameID key. A type with no registered definition
            // returns null.
            if (global::Assets.Scripts.Engine.Helpers.VerifyOrExit(m_DefinitionsByGameID.TryGetValue((GameID)_type, out def)))
            {
                return def;
            }

            return null;
        }

        /// <summary>
        /// Gets the definition by name.
        /// </summary>
        /// <param name="_name">The unique name of a definition.</param>
        /// <returns>The resulting definition.</returns>
        public IStaticObjectDefinition GetDefinitionByName(string _name)
        {
            StaticObjectDefinition def;
            if (global::Assets.Scripts.Engine.Helpers.VerifyOrExit(m_DefinitionsByName.TryGetValue(_name, out def)))
            {
                return def;
            }

            return null;
        }

        /// <summary>
        /// Checks whether the specified type exists.
        /// </summary>
        /// <param name="_type">The unique type descriptor.</param>
        /// <returns>True if the type exists, false otherwise.</returns>
        public bool IsValid(ObjectType _type)
        {
            // Only the GameID map is consulted.
            return m_DefinitionsByGameID.ContainsKey((GameID)_type);
        }

        /// <summary>
        /// Adds a definition to the manager.
        /// </summary>
        /// <param name="_definition">The new definition.</param>
        private void AddDefinition(StaticObjectDefinition _definition)
        {
            // Definitions read while the DefinitionManager status is not OK are never registered,
            // so lookups for them return null.
            if (DefinitionManager.Instance.Status != DefinitionManager.EStatus.OK)
            {
                return;
            }

            // No duplicate check is made here, so each definition needs a unique GameID and Name.
            // All three collections are filled in the same call, which keeps Types in step with
            // the GameID keys.
            m_DefinitionsByGameID.Add(_definition.GameID, _definition);
            m_DefinitionsByName.Add(_definition.Name, _definition);
            m_Types.Add(_definition.Type);
        }

        /// <summary>
        /// A <see cref="IDefinition" /> representing static object data.
        /// </summary>
        public interface IStaticObjectDefinition : Data.IDefinition, DataWithStats.IDefinitionWithStats, EntityData.IEntityDefinition, IReadonlyStatValueCollection
        {
            /// <summary>
            /// Gets the static object GameID.
            /// </summary>
            /// <value>
            /// The static object GameID.
            /// </value>
            GameID StaticObjectGameID { get; }

            /// <summary>
            /// Gets the static object type.
            /// </summary>
            /// <value>
            /// The static object type.
            /// </value>
            ObjectType Type { get; }
        }

        /// <summary>
        /// A <see cref="Data.IDefinition" /> representing static object data.
        /// </summary>
        [Database("StaticObjectDefinition")]
        public class StaticObjectDefinition : EntityData.EntityDefinition, Data.IDefinition, DataWithStats.IDefinitionWithStats, EntityData.IEntityDefinition, IStaticObjectDefinition, IReadonlyStatValueCollection
        {
            /// <summary>
            /// Static object type of entity.
            /// </summary>
            protected EType m_EntityType;

            /// <summary>
            /// Initializes a new instance of the <see cref="StaticObjectDefinition" /> class.
            /// </summary>
            /// <param name="_assetBundleInfo">The asset bundle information.</param>
            public StaticObjectDefinition(AssetBundleData.AssetBundleInfo _assetBundleInfo)
              : base(StaticObjectStats.StatsHelpers, _assetBundleInfo)
            {
            }

            /// <summary>
            /// Gets the type used in game.
            /// </summary>
            /// <value>
            /// The type used in game.
            /// </value>
            public override Type InstanceType 
            {
                get
                {
                    return typeof(StaticObject);
                }
            }

            /// <summary>
            /// Gets the static object's GameID.
            /// </summary>
            /// <value>
            /// The static object's GameID.
            /// </value>
            public GameID StaticObjectGameID
            {
                get;
                protected set;
            }

            /// <summary>
            /// Gets the type of this specific static object.
            /// </summary>
            /// <value>
            /// The type of this static object.
            /// </value>
            public ObjectType Type
            {
                get;
                private set;
            }

            /// <summary>
            /// Gets the type of the entity.
            /// </summary>
            /// <value>
            /// The type of the entity.
            /// </value>
            public override EType EntityType
            {
                get
                {
                    return m_EntityType;
                }
            }

            /// <summary>
            /// Allows user to serialize/deserialize data.
            /// </summary>
            /// <param name="_s">The serializer.</param>
            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);

                // The enum's runtime type and current value are passed, and in Read mode the
                // returned int replaces the field.
                m_EntityType = (EType)_s.SerializeEnum("EntityType", m_EntityType.GetType(), (int)m_EntityType);
                StaticObjectGameID = SerializeGameID("StaticObjectGameID", _s, this, StaticObjectGameID);

                // base.Serialize has run by this point, so GameID, which this class never sets, is
                // filled before PostConstructor uses it. Registration happens only when reading.
                if (_s.Mode == EMode.Read)
                {
                    PostConstructor();
                }
            }

            /// <summary>
            /// Creates added data (types, references) from the deserialized data.
            /// </summary>
            protected void PostConstructor()
            {
                // Type is built from GameID, not StaticObjectGameID, and it is the key
                // GetDefinition resolves against.
                Type = new ObjectType(GameID);

                // Definitions deserialized before the manager exists are not registered.
                if (Singleton<StaticObjectData>.IsAvailable)
                {
                    Singleton<StaticObjectData>.Instance.AddDefinition(this);
                }
            }
        }
    }
}
