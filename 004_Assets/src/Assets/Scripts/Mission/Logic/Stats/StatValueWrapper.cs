/*
 * Wraps single stat values of one primitive type (int, float, bool, string) so they can be
 * compared, cloned, copied and serialized through one interface. The generic base gives every
 * typed accessor a fallback, where gets return a fixed default and sets are dropped. Each concrete
 * wrapper overrides just the accessors for its own type. Copying reads the matching accessor of
 * the source, so copying between wrappers of different types yields the fallback. The scalable
 * number wrappers add a LevelIncrement that takes part in cloning, copying, equality and
 * serialization.
 */
namespace Assets.Scripts.Mission.Logic.Stats {
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Utilities;
    using SharedBaseLib.Serialization;
    using System.Globalization;
    using System;
    using UnityEngine;

    /// <summary>
    /// TWrapper is the concrete wrapper class; it fixes the type that Equals checks against and the
    /// target of Casted.
    /// </summary>
    public abstract class StatValueWrapperBase<TWrapper> : IDataSerializable, IStatValueWrapper where TWrapper: class, IStatValueWrapper, new()
    {
        /// <summary>
        /// Fallback accessor: the get returns 0 and the set is ignored unless a subclass overrides
        /// it, since the handlers it calls have empty bodies. The accessors below follow the same
        /// pattern with their own defaults.
        /// </summary>
        public virtual int Int
        {
            get
            {
                this.HandleInvalidGet("Int");
                return 0;
            }
            set
            {
                this.HandleInvalidSet("Int");
            }
        }

        public virtual float Float
        {
            get
            {
                this.HandleInvalidGet("Float");
                return 0f;
            }
            set
            {
                this.HandleInvalidSet("Float");
            }
        }

        public virtual bool Bool
        {
            get
            {
                this.HandleInvalidGet("Bool");
                return false;
            }
            set
            {
                this.HandleInvalidSet("Bool");
            }
        }

        public virtual string String
        {
            get
            {
                this.HandleInvalidGet("String");
                return string.Empty;
            }
            set
            {
                this.HandleInvalidSet("String");
            }
        }

        public virtual EntityId EntityId
        {
            get
            {
                this.HandleInvalidGet("EntityId");
                return EntityId.InvalidId;
            }
            set
            {
                this.HandleInvalidSet("EntityId");
            }
        }

        public virtual Vector3 Vector3
        {
            get
            {
                this.HandleInvalidGet("Vector3");
                return Vector3.zero;
            }
            set
            {
                this.HandleInvalidSet("Vector3");
            }
        }

        /// <summary>
        /// Only the int and float wrappers override Number, so bool and string wrappers read 0
        /// here.
        /// </summary>
        public virtual float Number
        {
            get
            {
                this.HandleInvalidGet("Number");
                return 0f;
            }
            set
            {
                this.HandleInvalidSet("Number");
            }
        }

        public abstract Type ValueType { get; }

        /// <summary>
        /// Plain cast that throws InvalidCastException when the object is not a TWrapper.
        /// </summary>
        public TWrapper Casted(object _obj)
        {
            return (TWrapper) _obj;
        }

        public abstract IStatValueWrapper Clone();

        /// <summary>
        /// Checks only that the object is a wrapper with the same TWrapper argument, so an int
        /// wrapper never equals a float wrapper; subclasses add the value comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is StatValueWrapperBase<TWrapper>))
            {
                return false;
            }
            return true;
        }

        private void HandleInvalidGet(string _type)
        {
        }

        private void HandleInvalidSet(string _type)
        {
        }

        public abstract void CopyFrom(IStatValueWrapper _wrapper);

        public abstract void Serialize(string _name, DataSerializerBase _s, object _customData = null);
    }

    public class StatValueWrapper_Int : StatValueWrapperBase<StatValueWrapper_Int>, IStatValueWrapper, INumberStatValueWrapper, IComparable<StatValueWrapper_Int>, IDataSerializable
    {
        public override int Int
        {
            get;
            set;
        }

        /// <summary>
        /// The set truncates toward zero, so 2.9 stores 2 and -2.9 stores -2.
        /// </summary>
        public override float Number
        {
            get
            {
                return (float) this.Int;
            }
            set
            {
                this.Int = (int) value;
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(int);
            }
        }

        public override bool Equals(object obj)
        {
            return (base.Equals(obj) && (this.Int.Equals(base.Casted(obj).Int)));
        }

        public override int GetHashCode()
        {
            return this.Int.GetHashCode();
        }

        public override IStatValueWrapper Clone()
        {
            return new StatValueWrapper_Int { Int = this.Int };
        }

        /// <summary>
        /// Reads the source's Int accessor, so from a wrapper that does not override Int, such as
        /// the float wrapper, this stores the fallback 0.
        /// </summary>
        public override void CopyFrom(IStatValueWrapper _wrapper)
        {
            this.Int = _wrapper.Int;
        }

        /// <summary>
        /// On load the read value replaces Int, with 0 as the default; on save the current value is
        /// written and the result is ignored.
        /// </summary>
        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == SharedBaseLib.Serialization.EMode.Load)
            {
                this.Int = XmlHelpers.Serialize<int>("value", _s, 0);
            }
            else
            {
                XmlHelpers.Serialize<int>("value", _s, this.Int);
            }
        }

        /// <summary>
        /// Orders by the int value; a null argument throws.
        /// </summary>
        public int CompareTo(StatValueWrapper_Int _other)
        {
            return this.Int.CompareTo(_other.Int);
        }

        /// <summary>
        /// Invariant culture keeps the text free of locale-specific formatting.
        /// </summary>
        public override string ToString()
        {
            return this.Int.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Adds a per-level increment to the int value, and cloning, copying, equality and
    /// serialization all include it.
    /// </summary>
    public class StatValueWrapperScalable_Int : StatValueWrapper_Int, IStatValueWrapper, INumberStatValueWrapper, IScalableNumberStatValueWrapper, IDataSerializable
    {
        public float LevelIncrement { get; set; }

        public override IStatValueWrapper Clone()
        {
            return new StatValueWrapperScalable_Int { 
                Int = this.Int,
                LevelIncrement = this.LevelIncrement
            };
        }

        public override bool Equals(object obj)
        {
            // Also requires the other object to be scalable with the same LevelIncrement, so a
            // plain int wrapper with the same value is not equal here.
            return (base.Equals(obj) && (obj is IScalableNumberStatValueWrapper) && (this.LevelIncrement == ((IScalableNumberStatValueWrapper) obj).LevelIncrement));
        }

        public override void CopyFrom(IStatValueWrapper _wrapper)
        {
            base.CopyFrom(_wrapper);
            // LevelIncrement is copied only from a scalable source; from a plain wrapper it keeps
            // its current value.
            IScalableNumberStatValueWrapper wrapper = _wrapper as IScalableNumberStatValueWrapper;
            if (wrapper != null)
            {
                this.LevelIncrement = wrapper.LevelIncrement;
            }
        }

        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            base.Serialize(_name, _s, _customData);
            // One call serves both load and save, and its result is always assigned back to
            // LevelIncrement.
            this.LevelIncrement = XmlHelpers.Serialize<float>("levelIncrement", _s, this.LevelIncrement);
        }
    }

    public class StatValueWrapper_Float : StatValueWrapperBase<StatValueWrapper_Float>, IStatValueWrapper, INumberStatValueWrapper, IComparable<StatValueWrapper_Float>, IDataSerializable
    {
        public override float Float
        {
            get;
            set;
        }

        public override float Number
        {
            get
            {
                return this.Float;
            }
            set
            {
                this.Float = value;
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(float);
            }
        }

        /// <summary>
        /// float.Equals counts NaN as equal to NaN, unlike the == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (base.Equals(obj) && (this.Float.Equals(base.Casted(obj).Float)));
        }

        public override int GetHashCode()
        {
            return this.Float.GetHashCode();
        }

        public override IStatValueWrapper Clone()
        {
            return new StatValueWrapper_Float { Float = this.Float };
        }

        /// <summary>
        /// Copying from a non-float wrapper, such as an int wrapper, stores the fallback 0 rather
        /// than converting the value.
        /// </summary>
        public override void CopyFrom(IStatValueWrapper _wrapper)
        {
            this.Float = _wrapper.Float;
        }

        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == SharedBaseLib.Serialization.EMode.Load)
            {
                this.Float = XmlHelpers.Serialize<float>("value", _s, 0f);
            }
            else
            {
                XmlHelpers.Serialize<float>("value", _s, this.Float);
            }
        }

        public int CompareTo(StatValueWrapper_Float _other)
        {
            return this.Float.CompareTo(_other.Float);
        }

        public override string ToString()
        {
            // For example, 1.5 prints as 1.5 even where the locale uses a decimal comma.
            return this.Float.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class StatValueWrapperScalable_Float : StatValueWrapper_Float, IStatValueWrapper, INumberStatValueWrapper, IScalableNumberStatValueWrapper, IDataSerializable
    {
        public float LevelIncrement { get; set; }

        public override IStatValueWrapper Clone()
        {
            return new StatValueWrapperScalable_Float { 
                Float = this.Float,
                LevelIncrement = this.LevelIncrement
            };
        }

        public override void CopyFrom(IStatValueWrapper _wrapper)
        {
            base.CopyFrom(_wrapper);
            IScalableNumberStatValueWrapper wrapper = _wrapper as IScalableNumberStatValueWrapper;
            if (wrapper != null)
            {
                this.LevelIncrement = wrapper.LevelIncrement;
            }
        }

        public override bool Equals(object obj)
        {
            // LevelIncrement is compared with ==, so a NaN increment never matches.
            return (base.Equals(obj) && (obj is IScalableNumberStatValueWrapper) && (this.LevelIncrement == ((IScalableNumberStatValueWrapper) obj).LevelIncrement));
        }

        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            base.Serialize(_name, _s, _customData);
            this.LevelIncrement = XmlHelpers.Serialize<float>("levelIncrement", _s, this.LevelIncrement);
        }
    }

    /// <summary>
    /// Holds a bool; its Number and the other typed accessors stay the base fallbacks.
    /// </summary>
    public class StatValueWrapper_Bool : StatValueWrapperBase<StatValueWrapper_Bool>
    {
        public override bool Bool
        {
            get;
            set;
        }

        public override Type ValueType
        {
            get
            {
                return typeof(bool);
            }
        }

        public override bool Equals(object obj)
        {
            return (base.Equals(obj) && (this.Bool.Equals(base.Casted(obj).Bool)));
        }

        public override int GetHashCode()
        {
            return this.Bool.GetHashCode();
        }

        public override IStatValueWrapper Clone()
        {
            return new StatValueWrapper_Bool { Bool = this.Bool };
        }

        public override void CopyFrom(IStatValueWrapper _wrapper)
        {
            this.Bool = _wrapper.Bool;
        }

        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == SharedBaseLib.Serialization.EMode.Load)
            {
                this.Bool = XmlHelpers.Serialize<bool>("value", _s, false);
            }
            else
            {
                XmlHelpers.Serialize<bool>("value", _s, this.Bool);
            }
        }

        public override string ToString()
        {
            // Prints True or False.
            return this.Bool.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class StatValueWrapper_String : StatValueWrapperBase<StatValueWrapper_String>
    {
        /// <summary>
        /// Starts empty so that Equals, GetHashCode and ToString have a string to work on.
        /// </summary>
        public StatValueWrapper_String()
        {
            this.String = string.Empty;
        }

        public override string String
        {
            get;
            set;
        }

        public override Type ValueType
        {
            get
            {
                return typeof(string);
            }
        }

        public override bool Equals(object obj)
        {
            // string.Equals compares ordinally and is case-sensitive.
            return (base.Equals(obj) && (this.String.Equals(base.Casted(obj).String)));
        }

        public override int GetHashCode()
        {
            return this.String.GetHashCode();
        }

        public override IStatValueWrapper Clone()
        {
            return new StatValueWrapper_String { String = this.String };
        }

        public override void CopyFrom(IStatValueWrapper _wrapper)
        {
            this.String = _wrapper.String;
        }

        public override void Serialize(string _name, DataSerializerBase _s, object _customData = null)
        {
            if (_s.Mode == SharedBaseLib.Serialization.EMode.Load)
            {
                // A missing entry loads as the empty string, the same value the constructor sets.
                this.String = XmlHelpers.Serialize<string>("value", _s, null) ?? string.Empty;
            }
            else
            {
                XmlHelpers.Serialize<string>("value", _s, this.String);
            }
        }

        public override string ToString()
        {
            // Returns the stored text unchanged.
            return this.String;
        }
    }
}
