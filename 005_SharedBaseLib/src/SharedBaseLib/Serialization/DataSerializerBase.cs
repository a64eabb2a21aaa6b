/*
 * Base serializer driven by DataSerializableBase, with one virtual method per value type that
 * takes a field name and a value and returns a value. A call site can therefore serve both writing
 * and reading when the caller assigns the result back, as in x = s.SerializeInt32("x", x). Here
 * every method returns its argument unchanged, and the node, list and dispose hooks do nothing, so
 * the base passes values straight through until a subclass overrides them. Mode has a protected
 * setter, so only subclasses set it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SharedBaseLib.Core;

namespace SharedBaseLib.Serialization
{
    public class DataSerializerBase : IDisposable
    {
        public EMode Mode { get; protected set; }

        /// <summary>
        /// Like every scalar overload below, the value passes straight through, so when a caller
        /// omits it the default (0 here) is what comes back.
        /// </summary>
        public virtual float SerializeFloat(string _name, float _value = 0) { return _value; }
        public virtual string SerializeString(string _name, string _value = null) { return _value; }
        public virtual bool SerializeBool(string _name, bool _value = false) { return _value; }
        public virtual byte SerializeByte(string _name, byte _value = 0) { return _value; }
        public virtual sbyte SerializeSByte(string _name, sbyte _value = 0) { return _value; }
        public virtual char SerializeChar(string _name, char _value = '\0') { return _value; }
        public virtual decimal SerializeDecimal(string _name, decimal _value = 0) { return _value; }
        public virtual double SerializeDouble(string _name, double _value = 0) { return _value; }
        public virtual short SerializeInt16(string _name, short _value = 0) { return _value; }
        public virtual int SerializeInt32(string _name, int _value = 0) { return _value; }
        public virtual long SerializeInt64(string _name, long _value = 0) { return _value; }
        /// <summary>
        /// SerializeInt and SerializeInt32 both carry an int but are separate virtuals, so
        /// overriding one leaves the other untouched.
        /// </summary>
        public virtual int SerializeInt(string _name, int _value = 0) { return _value; }
        public virtual ushort SerializeUInt16(string _name, ushort _value = 0) { return _value; }
        public virtual uint SerializeUInt32(string _name, uint _value = 0) { return _value; }
        public virtual ulong SerializeUInt64(string _name, ulong _value = 0) { return _value; }
        /// <summary>
        /// The return type is IConvertible, so a value-type T comes back boxed and the caller must
        /// cast it back to T.
        /// </summary>
        public virtual IConvertible SerializeGeneric<T>(string _name, T _value = default(T)) where T : IConvertible { return _value; }
        /// <summary>
        /// The enum travels as its int value with its Type passed alongside; the base ignores the
        /// Type.
        /// </summary>
        public virtual int SerializeEnum(string _name, Type _type, int _value) { return _value; }
        public virtual Array SerializeEnumArray(string _name, Type _type, Array _value) { return _value; }
        /// <summary>
        /// The IDataSerializable and new() constraints let an override construct fresh elements
        /// while reading; the BBList overloads repeat this for that collection type.
        /// </summary>
        public virtual List<T> SerializeList<T>(string _name, List<T> _value = null, object _customData = null) where T : IDataSerializable, new() { return _value; }
        public virtual List<T> SerializeListGeneric<T>(string _name, List<T> _value = null) where T : IConvertible { return _value; }
        public virtual BBList<T> SerializeList<T>(string _name, BBList<T> _value = null, object _customData = null) where T : IDataSerializable, new() { return _value; }
        public virtual BBList<T> SerializeListGeneric<T>(string _name, BBList<T> _value = null) where T : IConvertible { return _value; }
        public virtual T[] SerializeArray<T>(string _name, T[] _value = null, object _customData = null) where T : IDataSerializable, new() { return _value; }
        public virtual T[] SerializeArrayGeneric<T>(string _name, T[] _value = null) where T : IConvertible { return _value; }
        public virtual short[] SerializeArrayInt16(string _name, short[] _value = null) { return _value; }
        public virtual Vector2 SerializeVector2(string _name, Vector2 _value = default(Vector2)) { return _value; }
        public virtual Vector3 SerializeVector3(string _name, Vector3 _value = default(Vector3)) { return _value; }
        public virtual Vector4 SerializeVector4(string _name, Vector4 _value = default(Vector4)) { return _value; }
        public virtual Rect SerializeRect(string _name, Rect _value = default(Rect)) { return _value; }
        public virtual Quaternion SerializeQuaternion(string _name, Quaternion _value = default(Quaternion)) { return _value; }
        public virtual Color SerializeColor(string _name, Color _value = default(Color)) { return _value; }
        public virtual string SerializeIdentifier(string _name, string _value) { return _value; }
        public virtual Type SerializeType(string _name, Type _value = null) { return _value; }
        /// <summary>
        /// BeginList takes no name, and EndList receives the item count; the base ignores both.
        /// </summary>
        public virtual void BeginList() { }
        public virtual void EndList(int _itemCount) { }
        public virtual void SerializeBeginNode(string _name) { }
        public virtual void SerializeEndNode() { }
        /// <summary>
        /// Echoes the count it is given, so with no override the caller's own count is used.
        /// </summary>
        public virtual int SerializeItemCount(int _itemCount = 0) { return _itemCount; }
        public virtual void Dispose() { }

        /// <summary>
        /// This key name is static and not readonly, so assigning it changes it for every
        /// serializer.
        /// </summary>
        protected static string kItemCount = "ItemCount";
    }
}
