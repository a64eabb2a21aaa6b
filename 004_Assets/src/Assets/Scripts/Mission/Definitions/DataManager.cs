/*
 * Declares a generic lookup from a data type to its definition and the small interface every data
 * type exposes: a GameID and a validity flag. Definitions are found by type or by name, and the
 * list of known types is handed out read-only.
 */
using System.Collections.ObjectModel;

using SolraDor;

using UnityEngine;

using Database;

using static Assets.Scripts.Mission.Definitions.Data;
using Assets.Scripts.Mission.Loading;
using Assets.Scripts.Mission.Data.Entities.Definitions;

namespace Assets.Scripts.Mission.Definitions
{
    /// <summary>
    /// TType must derive from DataType of itself and its definition, so each manager is tied to
    /// exactly one pair of type and definition classes.
    /// </summary>
    public interface IDataManager<TType, TDefinition>
        where TType : DataType<TType, TDefinition>
        where TDefinition : class, Data.IDefinition
    {
        TDefinition             GetDefinition       (TType _type);
        TDefinition             GetDefinitionByName (string _name);

        bool                    IsValid             (TType _type);

        /// <summary>
        /// Handing out a ReadOnlyCollection lets callers enumerate the types without a way to add
        /// or remove them through it.
        /// </summary>
        ReadOnlyCollection<TType>
                                Types { get; }
    }
    public interface IDataType
    {
        GameID                  GameID { get; }

        bool                    IsValid { get; }
    }
}
