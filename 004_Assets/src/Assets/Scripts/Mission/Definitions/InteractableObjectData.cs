/*
 * Registers interactable object definitions as they are read from the database and indexes them by
 * GameID, by name and as a list of ObjectType keys. Each definition serializes its category,
 * subcategory, entity kind, resource id and interaction distance. On read, it builds its
 * ObjectType, fills its map-generator values from its stats and adds itself to the singleton while
 * the definition manager is still Fresh. Callers then look definitions up by ObjectType or name,
 * check whether a type is known, or list all types.
 */
using System.Collections.ObjectModel;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;
using AssetBundleData;
using SharedBaseLib.Core;
using AcierProtocol;
using Database;
using SharedBaseLib.Serialization;
using SolraDor;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Definitions
{
    public class InteractableObjectData : Singleton<InteractableObjectData>, IDataManager<InteractableObjectData.ObjectType, InteractableObjectData.IInteractableObjectDefinition>
    {
        /// <summary>
        /// Wraps a GameID as a typed key and supplies this singleton as its data manager.
        /// </summary>
        public class ObjectType : DataType<ObjectType, IInteractableObjectDefinition>
        {
            public ObjectType(GameID _gameID) : base(_gameID) { }
            protected override IDataManager<ObjectType, IInteractableObjectDefinition> DataManager { get { return Singleton<InteractableObjectData>.Instance; } }
        }

        /// <summary>
        /// The database attribute links this class to the InteractableObjectDefinition records.
        /// Through the access interface, MapGeneratorData can write Age, MapWeight and UnlockLevel.
        /// </summary>
        [Database("InteractableObjectDefinition")]
        public class InteractableObjectDefinition : EntityData.EntityDefinition, IInteractableObjectDefinition, MapGeneratorData.IMapGeneratorEntityDefinitionAccess
        {
            /// <summary>
            /// Stored per record instead of fixed per class, so one definition class can describe
            /// several entity kinds.
            /// </summary>
            protected EType m_EntityType;
            public InteractableObjectDefinition(AssetBundleInfo _assetBundleInfo) : base(InteractableObjectStats.StatsHelpers, _assetBundleInfo)
            {
            }

            /// <summary>
            /// Each field follows the pattern value = _s.SerializeX(name, value): in Write mode the
            /// current value is written out, and in Read mode the returned value replaces it.
            /// </summary>
            public override void Serialize(DataSerializerBase _s)
            {
                base.Serialize(_s);

                // GetType on the current value hands the serializer the enum type; the int result
                // is then cast back.
                Category = (EObjectCategory)_s.SerializeEnum("Category", Category.GetType(), (int)Category);
                SubCategory = (EObjectSubCategory)_s.SerializeEnum("SubCategory", SubCategory.GetType(), (int)SubCategory);

                m_EntityType = (EType)_s.SerializeEnum("EntityType", m_EntityType.GetType(), (int)m_EntityType);

                ResourceGameID = SerializeGameID("ResourceGameID", _s, this, ResourceGameID);

                InteractionDistance = _s.SerializeFloat("InteractionDistance", InteractionDistance);

                // Registration waits until every field has been read, so the indexes never see a
                // half-filled definition.
                if (_s.Mode == EMode.Read)
                {
                    PostConstructor();
                }
            }

            public int MapWeight { get; set; }
            public int UnlockLevel { get; set; }

            public override EType EntityType { get { return m_EntityType; } }

            public override System.Type InstanceType { get { return typeof(InteractableObject); } }

            public ObjectType Type { get; private set; }
            public EObjectCategory Category { get; protected set; }
            public EObjectSubCategory SubCategory { get; protected set; }
            public GameID ResourceGameID { get; protected set; }
            public float InteractionDistance { get; protected set; }

            /// <summary>
            /// Overrides the base default of false.
            /// </summary>
            public override bool SkipLogicUpdateAllowed { get { return true; } }

            /// <summary>
            /// For example, a definition in the Instanciated category, or one with the
            /// MissionObjective subcategory, cannot be aborted; every other combination can.
            /// </summary>
            public bool InteractionCanBeAborted
            {
                get
                {
                    return (Category != EObjectCategory.Instanciated) &&
                           (SubCategory != EObjectSubCategory.MissionObjective);
                }
            }

            /// <summary>
            /// Always the opposite of InteractionCanBeAborted.
            /// </summary>
            public bool InteractionIsSafe
            {
                get { return !InteractionCanBeAborted; }
            }

            protected void PostConstructor()
            {
                // Type must exist before AddDefinition runs, because AddDefinition puts it in the
                // types list.
                Type = new ObjectType(GameID);
                MapGeneratorData.FillFromStats(this, m_StatValueCollection);

                if (Singleton<InteractableObjectData>.IsAvailable)
                {
                    Singleton<InteractableObjectData>.Instance.AddDefinition(this);
                }
            }

            /// <summary>
            /// Both interface views expose the same Age member, so the value written by
            /// FillFromStats is the one readers see.
            /// </summary>
            EEra MapGeneratorData.IMapGeneratorEntityDefinition.Age { get { return Age; } }
            EEra MapGeneratorData.IMapGeneratorEntityDefinitionAccess.Age { get { return Age; } set { Age = value; } }
        }

        public interface IInteractableObjectDefinition : EntityData.IEntityDefinition, MapGeneratorData.IMapGeneratorEntityDefinition
        {
            ObjectType Type { get; }
            EObjectCategory Category { get; }
            EObjectSubCategory SubCategory { get; }
            GameID ResourceGameID { get; }
            float InteractionDistance { get; }
            bool InteractionCanBeAborted { get; }
            bool InteractionIsSafe { get; }
        }

        /// <summary>
        /// Created once over m_Types, so it reflects every later addition without copying.
        /// </summary>
        private readonly ReadOnlyCollection<ObjectType> m_TypesAccess; //to be able to return a reference without allowing modifications
        private readonly BBDictionary<GameID, InteractableObjectDefinition> m_DefinitionsByGameID = new BBDictionary<GameID, InteractableObjectDefinition>();
        private readonly BBDictionary<string, InteractableObjectDefinition> m_DefinitionsByName = new BBDictionary<string, InteractableObjectDefinition>();
        private readonly BBList<ObjectType> m_Types = new BBList<ObjectType>();

        public InteractableObjectData()
        {
            m_TypesAccess = new ReadOnlyCollection<ObjectType>(m_Types);
        }

        /// <summary>
        /// Does nothing once the manager is Closed. Otherwise the definition goes into both
        /// dictionaries and the types list, in that order.
        /// </summary>
        private void AddDefinition(InteractableObjectDefinition _definition)
        {
            if (Singleton<DefinitionManager>.Instance.Status != DefinitionManager.EStatus.Fresh)
            {
                return;
            }

            m_DefinitionsByGameID.Add(_definition.GameID, _definition);
            m_DefinitionsByName.Add(_definition.Name, _definition);
            m_Types.Add(_definition.Type);
        }

        /// <summary>
        /// Converts the ObjectType to its GameID for the lookup. The lookup result is passed
        /// through VerifyOrExit, and null is returned when it fails.
        /// </summary>
        public IInteractableObjectDefinition GetDefinition(ObjectType _type)
        {
            InteractableObjectDefinition definition;
            if (global::Assets.Scripts.Engine.Helpers.VerifyOrExit(m_DefinitionsByGameID.TryGetValue((GameID)_type, out definition)))
            {
                return definition;
            }

            return null;
        }

        /// <summary>
        /// Works like GetDefinition but uses the name index filled from Definition.Name.
        /// </summary>
        public IInteractableObjectDefinition GetDefinitionByName(string _name)
        {
            InteractableObjectDefinition definition;
            if (global::Assets.Scripts.Engine.Helpers.VerifyOrExit(m_DefinitionsByName.TryGetValue(_name, out definition)))
            {
                return definition;
            }

            return null;
        }

        /// <summary>
        /// Checks the same GameID index as GetDefinition but skips VerifyOrExit, so callers can
        /// test a type before looking it up.
        /// </summary>
        public bool IsValid(ObjectType _type)
        {
            return m_DefinitionsByGameID.ContainsKey((GameID)_type);
        }

        public ReadOnlyCollection<ObjectType> Types { get { return m_TypesAccess; } }
    }
}
