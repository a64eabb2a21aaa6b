/*
 * Keeps one indexed list of every registered definition and controls when new definitions may
 * still be registered. Initialize resets this manager and the per-kind data singletons together,
 * and destroying the manager shuts those singletons down. Definitions are registered while Status
 * is Fresh. InitializeDefinitions then runs two passes over them and sets Status to Closed, after
 * which registration calls return -1 or are ignored.
 */
using System;
using Assets.Scripts.Mission.Logic.Components;
using Database;
using SharedBaseLib.Core;
using SolraDor.Utils;

namespace Assets.Scripts.Mission.Definitions
{
    public class DefinitionManager : Singleton<DefinitionManager>
    {
        /// <summary>
        /// A definition's position in this list is its id, so entries are never removed or
        /// reordered; RegisterOrReplaceDefinition only overwrites an entry in place.
        /// </summary>
        private readonly BBList<Data.Definition> m_Definitions = new BBList<Data.Definition>();

        /// <summary>
        /// Every member except Closed is given the value of Fresh, so a Status comparison can only
        /// tell Fresh from Closed.
        /// </summary>
        public enum EStatus
        {
            Fresh,
            Closed,
            Loading = Fresh,
            LoadingBundle = Fresh,
            Preparation = Fresh,
            Initializing = Fresh,
            OK = Fresh
        }

        public DefinitionManager()
        {
            Status = EStatus.Fresh;
        }

        public static new void Initialize()
        {
            // Shutting down first means a second call replaces the existing instance rather than
            // keeping its list and Closed status.
            Shutdown();
            Singleton<DefinitionManager>.Initialize();
            Singleton<GameData>.Initialize();
            Singleton<RuleData>.Initialize();
            Singleton<SkillData>.Initialize();
            Singleton<AvatarData>.Initialize();
            Singleton<NpcData>.Initialize();
            Singleton<InteractableObjectData>.Initialize();
            Singleton<StaticObjectData>.Initialize();
            Singleton<PatrolData>.Initialize();
            Singleton<ProjectileData>.Initialize();
            Singleton<BuffData>.Initialize();
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<GameData>.Shutdown();
            Singleton<RuleData>.Shutdown();
            Singleton<SkillData>.Shutdown();
            Singleton<AvatarData>.Shutdown();
            Singleton<NpcData>.Shutdown();
            Singleton<InteractableObjectData>.Shutdown();
            Singleton<StaticObjectData>.Shutdown();
            Singleton<PatrolData>.Shutdown();
            Singleton<ProjectileData>.Shutdown();
            Singleton<BuffData>.Shutdown();
        }

        public EStatus Status { get; private set; }

        /// <summary>
        /// Casts through object to the requested type, so asking for the wrong kind of definition
        /// at an id throws InvalidCastException.
        /// </summary>
        public T GetDefinition<T>(int _id) where T : Data.IDefinition
        {
            return (T)(object)m_Definitions[_id];
        }

        public int DefinitionCount { get { return m_Definitions.Count; } }

        /// <summary>
        /// The id is the new entry's index, taken after the Add; for example, with 4 entries
        /// already registered the new one gets id 4.
        /// </summary>
        public int RegisterDefinition(Data.IDefinition _definition)
        {
            if(Status != EStatus.Fresh)
            {
                return -1;
            }

            m_Definitions.Add((Data.Definition)_definition);
            return m_Definitions.Count - 1; // return the id created
        }

        /// <summary>
        /// This path does not check Status, so it still works after closing. For example, with 3
        /// entries where index 1 has the same GameID, index 1 is overwritten and 1 is returned;
        /// with no match the loop ends at i = 3, the definition is appended, and 3 is its new
        /// index.
        /// </summary>
        public int RegisterOrReplaceDefinition(Data.Definition _definition)
        {
            int i = 0;
            for (; i < m_Definitions.Count; ++i)
            {
                if (m_Definitions[i].GameID == _definition.GameID)
                {
                    m_Definitions[i] = _definition;
                    break;
                }
            }
            if (i == m_Definitions.Count)
            {
                m_Definitions.Add(_definition);
            }
            return i; // return the id created
        }

        public void InitializeDefinitions()
        {

            // Every definition finishes pass 1 before any starts pass 2, so pass 2 can rely on the
            // pass 1 state of all the others.
            for (int i = 0; i < m_Definitions.Count; ++i)
            {
                m_Definitions[i].InitializePass1();
            }

            for (int i = 0; i < m_Definitions.Count; ++i)
            {
                m_Definitions[i].InitializePass2();
            }

            // Closing here makes later RegisterDefinition calls return -1 and makes the data
            // singletons ignore further definitions.
            CloseDefinitions();
        }

        public void CloseDefinitions()
        {
            Status = EStatus.Closed;
        }
    }
}
