/*
 * Wraps one UnityEngine Vector3 as a stat value, with equality, hashing, cloning, copying and
 * serialization all based on that vector. It keeps no backing field of its own, because the
 * auto-property below holds the value.
 */
using System;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A stat value wrapper that can hold Vector3s.
    /// </summary>
    public class StatValueWrapper_Vector3 : StatValueWrapperBase<StatValueWrapper_Vector3>
    {
        #region Constructors
        public StatValueWrapper_Vector3()
        {
        }
        #endregion Constructors

        #region Parameters
        #endregion Parameters

        #region Interface Implementations: IStatValueWrapper
        /// <summary>
        /// Auto-property overriding the base member; it starts at the zero vector.
        /// </summary>
        public override Vector3 Vector3 { get; set; }

        public override Type ValueType
        {
            get
            {
                return typeof(Vector3);
            }
        }
        #endregion Interface Implementations: IStatValueWrapper

        #region Functions
        /// <summary>
        /// Vector3.Equals compares the components exactly, unlike Unity's == operator, which
        /// tolerates tiny differences. Nearly equal vectors are therefore unequal here, and hashing
        /// is consistent with that.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            var other = (StatValueWrapper_Vector3)obj;
            return Vector3.Equals(other.Vector3);
        }

        public override int GetHashCode()
        {
            return Vector3.GetHashCode();
        }

        public override IStatValueWrapper Clone()
        {
            return new StatValueWrapper_Vector3
            {
                Vector3 = Vector3
            };
        }

        public override void CopyFrom(IStatValueWrapper _wrapper)
        {
            Vector3 = _wrapper.Vector3;
        }

        /// <summary>
        /// On read, a missing "value" yields the zero vector.
        /// </summary>
        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == EMode.Read)
            {
                Vector3 = XmlHelpers.Serialize<Vector3>("value", _s, default(Vector3));
            }
            else
            {
                XmlHelpers.Serialize("value", _s, Vector3);
            }
        }

        public override string ToString()
        {
            return Vector3.ToString();
        }
        #endregion Functions
    }
}
