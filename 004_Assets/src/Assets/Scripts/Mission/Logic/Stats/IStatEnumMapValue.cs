using System;

using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// An enum-keyed map stored as a stat collection. KeyType names the enum used for keys, which
    /// the wrapper types alone cannot express.
    /// </summary>
    public interface IStatEnumMapValue : IDataSerializable, IReadonlyStatCollectionValue, IStatCollectionValue, IReadonlyStatValueBase, IStatValueBase, IManagedStatValueBase, IAcierDataSerializable, IAcierDataTemplateSerializable, IAcierDataDeSerializable
    {
        /// <summary>
        /// KeyType defines the type of the contained keys.
        /// </summary>
        Type KeyType { get; }
    }
}
