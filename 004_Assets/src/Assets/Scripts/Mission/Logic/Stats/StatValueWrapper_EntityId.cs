/*
 * Wraps a single EntityId as a stat value that starts at InvalidId. Equality, hashing, cloning,
 * copying and XML serialization are all built on that one value. Every write, including the clone,
 * copy and read paths, goes through the property setter, so its null handling covers each of them.
 */
using System;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Utilities;
using SharedBaseLib.Serialization;

namespace Assets.Scripts.Mission.Logic.Stats
{
    /// <summary>
    /// A stat value wrapper that can hold EntityIds.
    /// </summary>
    public class StatValueWrapper_EntityId : StatValueWrapperBase<StatValueWrapper_EntityId>
    {
        #region Constructors
        public StatValueWrapper_EntityId()
        {
        }
        #endregion Constructors

        #region Parameters
        private EntityId m_EntityId = EntityId.InvalidId;
        #endregion Parameters

        #region Properties
        public override EntityId EntityId
        {
            get
            {
                return m_EntityId;
            }
            // When Verify rejects the non-null condition, InvalidId is stored instead of the
            // incoming value.
            set
            {
                if (!Engine.Helpers.Verify(value != null))
                {
                    value = EntityId.InvalidId;
                }

                m_EntityId = value;
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(EntityId);
            }
        }
        #endregion Properties

        #region Functions
        /// <summary>
        /// The cast runs only after base.Equals has accepted obj. Equality then rests on the two
        /// EntityIds alone, which matches GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            var other = (StatValueWrapper_EntityId)obj;
            return EntityId.Equals(other.EntityId);
        }

        public override int GetHashCode()
        {
            return EntityId.GetHashCode();
        }

        public override IStatValueWrapper Clone()
        {
            return new StatValueWrapper_EntityId
            {
                EntityId = EntityId
            };
        }

        /// <summary>
        /// Reads the source through the interface property, and the setter applies its null
        /// handling to the result.
        /// </summary>
        public override void CopyFrom(IStatValueWrapper _wrapper)
        {
            EntityId = _wrapper.EntityId;
        }

        /// <summary>
        /// On read, a missing "value" yields null, and the setter then handles it as above.
        /// </summary>
        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == EMode.Read)
            {
                EntityId = XmlHelpers.Serialize<EntityId>("value", _s, null);
            }
            else
            {
                XmlHelpers.Serialize("value", _s, EntityId);
            }
        }

        public override string ToString()
        {
            return EntityId.ToString();
        }
        #endregion Functions
    }
}
