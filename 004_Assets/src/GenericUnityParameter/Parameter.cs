/*
 * Stores one typed value in a single Vector4: Bool, Int and Float use only x, while Vector4 and
 * Color use all four components. Type records how the value should be read, but the accessors
 * ignore it and only ToString switches on it.
 */
using System;
using UnityEngine;

namespace GenericUnityParameter
{
    [Serializable]
    public class Parameter
    {
        [SerializeField] private DataType m_Type;
        [SerializeField] private Vector4 m_Value;

        public Parameter()
        {
            // Defaults to Vector4 with a zero value, so BoolValue reads false and IntValue reads
            // 0.
            Type = DataType.Vector4;
        }

        public Parameter(DataType _type)
        {
            Type = _type;
        }

        public DataType Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        public bool BoolValue
        {
            get
            {
                // Any non-zero x counts as true; the setter writes 1 or 0.
                return m_Value.x != 0f;
            }
            set
            {
                m_Value.x = value ? 1 : 0;
            }
        }

        public int IntValue
        {
            get
            {
                // Floors rather than truncates: an x of 2.7 gives 2, and an x of -0.5 gives -1.
                return Mathf.FloorToInt(m_Value.x);
            }
            set
            {
                m_Value.x = value;
            }
        }

        public float FloatValue
        {
            get
            {
                return m_Value.x;
            }
            set
            {
                m_Value.x = value;
            }
        }

        public Vector4 Vector4Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

        public Color ColorValue
        {
            get
            {
                // Uses Unity's implicit conversion between Color and Vector4, mapping r, g, b and
                // a to x, y, z and w.
                return m_Value;
            }
            set
            {
                m_Value = value;
            }
        }

        public override string ToString()
        {
            switch (m_Type)
            {
                case DataType.Bool:
                    return BoolValue.ToString();
                case DataType.Int:
                    return IntValue.ToString();
                case DataType.Float:
                    return FloatValue.ToString();
                case DataType.Vector4:
                    return Vector4Value.ToString();
                case DataType.Color:
                    return ColorValue.ToString();
                // Any DataType not listed above prints as Unknown Type.
                default:
                    return "Unknown Type";
            }
        }
    }
}
