using System;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    ///   The IStatValueWrapper is the base interface to every wrapper of the StatValue.
    ///   It is the container for truely stored, used and accessible stat wrappers in our stat data structure.
    ///   
    ///   Wrappers contain a type and  an according set of setter, the getters and the clone method.
    /// </summary>
    public interface IStatValueWrapper : IDataSerializable
    {
        /// <summary>
        ///   Getter and Setter for integer wrappers.  Not implemented by all derived wrappers.
        /// </summary>
        int Int { get; set; }

        /// <summary>
        ///   Getter and Setter for float wrappers.  Not implemented by all derived wrappers.
        /// </summary>
        float Float { get; set; }

        /// <summary>
        ///   Getter and Setter for bool wrappers.  Not implemented by all derived wrappers.
        /// </summary>
        bool Bool { get; set; }

        /// <summary>
        ///   Getter and Setter for string wrappers.  Not implemented by all derived wrappers.
        /// </summary>
        string String { get; set; }

        /// <summary>
        ///   Getter and Setter for EntityId wrappers.  Not implemented by all derived wrappers.
        /// </summary>
        EntityId EntityId { get; set; }

        /// <summary>
        ///   Getter and Setter for Vector3 wrappers.  Not implemented by all derived wrappers.
        /// </summary>
        Vector3 Vector3 { get; set; }

        /// <summary>
        ///   Getter and Setter for numberic wrappers.  Not implemented by all derived wrappers.
        /// </summary>
        float Number { get; set; }

        /// <summary>
        ///   The type of the contained value.
        ///   Using this property is usually a design flaw.                
        /// </summary>
        Type ValueType { get; }

        /// <summary>
        ///   Returns a new instance of IStatValueWrapper that has the same type as the source.  The
        ///   value of the source is copied to the clone.
        /// </summary>
        /// <returns></returns>
        IStatValueWrapper Clone();

        /// <summary>
        ///   Copies the value of the source to this.  Will fail if trying to copy on a different type.
        ///   Suggested for use: IStatValueBase.CopyFrom.
        /// </summary>
        /// <param name="_wrapper"></param>
        void CopyFrom(IStatValueWrapper _wrapper);
    }
}
