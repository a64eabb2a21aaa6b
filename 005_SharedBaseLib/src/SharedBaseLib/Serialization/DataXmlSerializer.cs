/*
 * Maps named values to and from an XML tree. In write mode each value becomes an attribute on the
 * open element and each nested structure becomes a child element; the document reaches the stream
 * only on Dispose. In read mode the constructor loads the document, and values are pulled back out
 * of attributes. A cursor node and a stack of parent nodes track position, so every
 * SerializeBeginNode needs a matching SerializeEndNode. Reading walks children by position and
 * never checks element names, so the read calls must repeat the order of the write calls exactly.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;
using SharedBaseLib.Core;
using UnityEngine;

namespace SharedBaseLib.Serialization
{
    /// <summary>
    /// One instance works in one direction, fixed by Mode at construction. Every Serialize method
    /// returns the value it wrote in write mode, or the value it read in read mode, so one object
    /// method can handle both directions.
    /// </summary>
    public class DataXmlSerializer : DataSerializerBase
    {
        //////////////////////////////////////////////////////////////////////////
        //  private common variables
        private Stream Stream { set; get; }
        /// <summary>
        /// In write mode this holds the tree being built; in read mode it holds the loaded tree.
        /// Dispose sets it to null, which stops a second Dispose from writing the output again.
        /// </summary>
        private XmlDocument XmlDocument { set; get; }
        /// <summary>
        /// Cursor for the element that attributes are read from or written to. It starts at the
        /// document node, which has no attribute collection, so a node must be opened before the
        /// first attribute is written.
        /// </summary>
        private XmlNode XmlNode { set; get; }
        /// <summary>
        /// Parents of the cursor, pushed by SerializeBeginNode and popped by SerializeEndNode; its
        /// depth is the current nesting level.
        /// </summary>
        private Stack<XmlNode> XmlNodeStack { set; get; }

        /// <summary>
        /// Used both as the element name that wraps each collection entry and as the attribute name
        /// that holds a primitive or enum entry inside that element.
        /// </summary>
        private static string kItem = "Item";

        //////////////////////////////////////////////////////////////////////////
        //  private read variables
        private Dictionary<XmlNode, ChildIndex> XmlNodeCurrentChildIndex { set; get; }
        /// <summary>
        /// Mutable box around the counter, so the dictionary entry can be advanced in place without
        /// storing it again. Index is the position of the next child to enter, or -1 when the node
        /// has no children.
        /// </summary>
        private class ChildIndex
        {
            public int Index { set; get; }
        }
        /// <summary>
        /// Passed to the XmlWriter at Dispose; when true each attribute goes on its own line in the
        /// indented output.
        /// </summary>
        private bool NewLineOnAttributes { get; set; }

        //////////////////////////////////////////////////////////////////////////
        //  preparation
        /// <summary>
        /// Reads the XML document from the stream.
        /// </summary>
        public DataXmlSerializer(Stream _stream) : this(_stream, EMode.EMode_Read)
        {
        }

        /// <summary>
        /// In read mode the whole stream is parsed here, so malformed XML fails at construction
        /// rather than at the first read. In write mode nothing touches the stream until Dispose.
        /// </summary>
        public DataXmlSerializer(Stream _stream, EMode _mode, bool _newLineOnAttributes = true)
        {
            Stream = _stream;
            Mode = _mode;

            XmlDocument = new XmlDocument();
            XmlNodeStack = new Stack<XmlNode>();
            XmlNode = XmlDocument;

            NewLineOnAttributes = _newLineOnAttributes;

            if (Mode == EMode.EMode_Read)
            {
                // The child-index map exists only in read mode; the write path never uses it.
                XmlDocument.Load(Stream);
                XmlNodeCurrentChildIndex = new Dictionary<XmlNode, ChildIndex>();
            }
        }

        //////////////////////////////////////////////////////////////////////////
        //  DataSerializerBase serialize implement
        //  common types
        public override float SerializeFloat(string _name, float _value = 0.0f)
        {
            float v = _value;

            if (Mode == EMode.EMode_Read)
            {
                // When the attribute is missing, the result is default(float), not _value, because
                // ReadAttributeInternal returns default(T). The same holds for every numeric, bool
                // and char method below.
                v = ReadAttributeInternal<float>(_name);
            }
            else
            {
                // Invariant culture keeps the decimal separator a dot, so 1.5 is written as "1.5"
                // whatever the machine culture, and ReadAttributeInternal parses it with the same
                // culture.
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override string SerializeString(string _name, string _value = null)
        {
            string v = _value;

            // Unlike the numeric methods, a missing attribute here leaves the caller's _value as
            // the result, so a passed default survives a missing attribute.
            if (Mode == EMode.EMode_Read)
            {
                if (XmlNode.Attributes != null)
                {
                    XmlAttribute Node = XmlNode.Attributes[_name];
                    if (Node != null)
                    {
                        v = Node.Value;
                        // A present attribute always yields a non-null string, which lets the
                        // caller tell an empty attribute apart from a missing one, where _value is
                        // kept.
                        if (v == null) v = "";
                    }
                }
            }
            else
            {
                WriteAttributeInternal(_name, _value);
            }

            return v;
        }

        public override bool SerializeBool(string _name, bool _value = false)
        {
            bool v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<bool>(_name);
            }
            else
            {

                // bool's invariant ToString gives "True" or "False", which the bool converter in
                // ReadAttributeInternal accepts back.
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override byte SerializeByte(string _name, byte _value = 0)
        {
            byte v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<byte>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override sbyte SerializeSByte(string _name, sbyte _value = 0)
        {
            sbyte v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<sbyte>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override char SerializeChar(string _name, char _value = '\0')
        {
            char v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<char>(_name);
            }
            else
            {
                // A char is written as a one-character string and parsed back through the char
                // converter.
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override decimal SerializeDecimal(string _name, decimal _value = 0)
        {
            decimal v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<decimal>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override double SerializeDouble(string _name, double _value = 0.0)
        {
            double v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<double>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override short SerializeInt16(string _name, short _value = 0)
        {
            short v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<short>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override int SerializeInt32(string _name, int _value = 0)
        {
            int v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<int>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override long SerializeInt64(string _name, long _value = 0)
        {
            long v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<long>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        /// <summary>
        /// Reads and writes exactly like SerializeInt32, so data written by either method can be
        /// read by the other.
        /// </summary>
        public override int SerializeInt(string _name, int _value = 0)
        {
            int v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<int>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override ushort SerializeUInt16(string _name, ushort _value = 0)
        {
            ushort v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<ushort>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override uint SerializeUInt32(string _name, uint _value = 0)
        {
            uint v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<uint>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override ulong SerializeUInt64(string _name, ulong _value = 0)
        {
            ulong v = _value;

            if (Mode == EMode.EMode_Read)
            {
                v = ReadAttributeInternal<ulong>(_name);
            }
            else
            {
                WriteAttributeInternal(_name, _value.ToString(CultureInfo.InvariantCulture));
            }

            return v;
        }

        public override IConvertible SerializeGeneric<T>(string _name, T _value = default(T))
        {
            // Written through SerializeString with invariant formatting. A null value is written
            // as "". Read back as T, so callers can cast the result to T.
            if (Mode == EMode.EMode_Read)
                return ReadAttributeInternal<T>(_name);
            // The value is written as a string attribute. The read branch above converts the text
            // back to T through ReadAttributeInternal, which returns default(T) when the attribute
            // is missing.
            SerializeString(_name, _value != null ? _value.ToString(CultureInfo.InvariantCulture) : "");
            return _value;
        }

        public override int SerializeEnum(string _name, Type _type, int _value)
        {
            int v = _value;

            if (Mode == EMode.EMode_Read)
            {
                // The raw text is taken as a string so that combined flag values, written below as
                // a comma list, can be split and merged.
                string read = ReadAttributeInternal<string>(_name);
                if (!string.IsNullOrEmpty(read))
                {
                    // A non-empty attribute replaces _value completely. An empty or missing
                    // attribute keeps the passed _value.
                    v = 0;
                    string[] strings = read.Split(',');
                    for (int i = 0; i < strings.Length; ++i)
                    {
                        // Each name is parsed on its own and ORed in. For example, with flags A=1
                        // and B=2, the text "A,B" gives 0|1|2 = 3. An unknown name makes
                        // Enum.Parse throw.
                        v |= (int)Enum.Parse(_type, strings[i]);
                    }
                }
            }
            else
            {
                string write = string.Empty;

                // IsDefined with an int value and the int casts in the loop below expect an enum
                // whose underlying type is int.
                if (Enum.IsDefined(_type, _value))
                {
                    // A value that matches a declared member is written as that member's single
                    // name.
                    write = Enum.ToObject(_type, _value).ToString();
                }
                else
                {
                    global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder();
                    bool bFirst = true;
                    // Builds a comma list of every non-zero member whose bits are all set in
                    // _value. For example, with A=1, B=2 and C=4, the value 3 is written as "A,B".
                    // Bits that match no member are dropped, so a value of 8 would be written as
                    // "" and read back as the passed default.
                    foreach (int value in Enum.GetValues(_type))
                    {
                        // A zero member would match any value, since (x & 0) == 0, so it is
                        // skipped here to keep it out of every list.
                        if (value == 0) continue;

                        if ((_value & value) == value)
                        {
                            if (!bFirst)
                            {
                                builder.Append(',');
                            }
                            bFirst = false;
                            builder.Append(Enum.ToObject(_type, value).ToString());
                        }
                    }
                    write = builder.ToString();
                }

                WriteAttributeInternal(_name, write);
            }

            return v;
        }

        /// <summary>
        /// Produces one element named _name holding the item count, with one kItem child per entry;
        /// each child carries the entry in a kItem attribute.
        /// </summary>
        public override Array SerializeEnumArray(string _name, Type _type, Array _value)
        {
            Array v = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    // A missing count attribute reads as 0 and gives an empty array.
                    int count = SerializeItemCount();
                    v = Array.CreateInstance(_type, count);
                    for (int i = 0; i < count; ++i)
                    {
                        SerializeBeginNode(kItem);
                        // Each entry goes through SerializeEnum, so both single names and comma
                        // lists are accepted. The int result is turned back into a boxed enum
                        // value so that SetValue fits an array of _type.
                        int value = SerializeEnum(kItem, _type, 0);
                        v.SetValue(Enum.ToObject(_type, value), i);
                        SerializeEndNode();
                    }
                }
                else
                {
                    SerializeItemCount(_value.Length);
                    for (int i = 0; i < _value.Length; ++i)
                    {
                        SerializeBeginNode(kItem);
                        // Write mode uses the value's own ToString here, not the comma-list logic
                        // of SerializeEnum.
                        WriteAttributeInternal(kItem, _value.GetValue(i).ToString());
                        SerializeEndNode();
                    }
                }
            }
            SerializeEndNode();

            return v;
        }

        /// <summary>
        /// Entries are not wrapped in kItem elements here; each item's own Serialize is called with
        /// the type name and runs against the current list element, so any node structure is left
        /// to that method. The read and write branches must match, because reading walks children
        /// by position.
        /// </summary>
        public override List<T> SerializeList<T>(string _name, List<T> _value = null, object _customData = null)
        {
            List<T> v = _value;
            SerializeBeginNode(_name);
            {
                Type type = typeof(T);
                if (Mode == EMode.EMode_Read)
                {
                    int count = SerializeItemCount();
                    v = new List<T>(count);
                    for (int i = 0; i < count; ++i)
                    {
                        // T needs a public parameterless constructor; the new instance is then
                        // filled in by its own Serialize.
                        T item = (T)Activator.CreateInstance(typeof(T));
                        item.Serialize(type.Name, this, _customData);
                        v.Add(item);
                    }
                }
                else
                {
                    // Write mode expects a non-null list; the count is written first so that the
                    // reader can size the list before reading items.
                    SerializeItemCount(_value.Count);
                    for (int i = 0; i < _value.Count; ++i)
                    {
                        _value[i].Serialize(type.Name, this, _customData);
                    }
                }
            }
            SerializeEndNode();
            return v;
        }

        /// <summary>
        /// Each entry is held as a kItem attribute on its own kItem child element, using the
        /// invariant string form from SerializeGeneric.
        /// </summary>
        public override List<T> SerializeListGeneric<T>(string _name, List<T> _value = null)
        {
            List<T> v = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    int count = SerializeItemCount();
                    v = new List<T>(count);
                    for (int i = 0; i < count; ++i)
                    {
                        SerializeBeginNode(kItem);
                        // SerializeGeneric returns IConvertible, so the cast back to T is needed.
                        // A missing attribute yields default(T).
                        v.Add((T)SerializeGeneric<T>(kItem));
                        SerializeEndNode();
                    }
                }
                else
                {
                    SerializeItemCount(_value.Count);
                    for (int i = 0; i < _value.Count; ++i)
                    {
                        SerializeBeginNode(kItem);
                        SerializeGeneric<T>(kItem, _value[i]);
                        SerializeEndNode();
                    }
                }
            }
            SerializeEndNode();
            return v;
        }

        /// <summary>
        /// Same layout and call order as the List overload, built into a BBList instead.
        /// </summary>
        public override BBList<T> SerializeList<T>(string _name, BBList<T> _value = null, object _customData = null)
        {
            BBList<T> v = _value;
            SerializeBeginNode(_name);
            {
                Type type = typeof(T);
                if (Mode == EMode.EMode_Read)
                {
                    int count = SerializeItemCount();
                    v = new BBList<T>(count);
                    for (int i = 0; i < count; ++i)
                    {
                        T item = (T)Activator.CreateInstance(typeof(T));
                        item.Serialize(type.Name, this, _customData);
                        v.Add(item);
                    }
                }
                else
                {
                    SerializeItemCount(_value.Count);
                    for (int i = 0; i < _value.Count; ++i)
                    {
                        _value[i].Serialize(type.Name, this, _customData);
                    }
                }
            }
            SerializeEndNode();
            return v;
        }

        /// <summary>
        /// Same layout as the List overload of SerializeListGeneric, built into a BBList.
        /// </summary>
        public override BBList<T> SerializeListGeneric<T>(string _name, BBList<T> _value = null)
        {
            BBList<T> v = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    int count = SerializeItemCount();
                    v = new BBList<T>(count);
                    for (int i = 0; i < count; ++i)
                    {
                        SerializeBeginNode(kItem);
                        v.Add((T)SerializeGeneric<T>(kItem));
                        SerializeEndNode();
                    }
                }
                else
                {
                    SerializeItemCount(_value.Count);
                    for (int i = 0; i < _value.Count; ++i)
                    {
                        SerializeBeginNode(kItem);
                        SerializeGeneric<T>(kItem, _value[i]);
                        SerializeEndNode();
                    }
                }
            }
            SerializeEndNode();
            return v;
        }

        /// <summary>
        /// Unlike SerializeList, each element is wrapped in its own kItem element before its
        /// Serialize is called. Data from the two methods therefore has a different shape and
        /// cannot be read by the other method.
        /// </summary>
        public override T[] SerializeArray<T>(string _name, T[] _value = null, object _customData = null)
        {
            T[] v = _value;
            SerializeBeginNode(_name);
            {
                Type type = typeof(T);
                if (Mode == EMode.EMode_Read)
                {
                    int count = SerializeItemCount();
                    v = new T[count];
                    for (int i = 0; i < count; ++i)
                    {
                        SerializeBeginNode(kItem);
                        // T must have a public parameterless constructor; the empty instance is
                        // then filled in by its own Serialize.
                        T item = (T)Activator.CreateInstance(typeof(T));
                        item.Serialize(type.Name, this, _customData);
                        v[i] = item;
                        SerializeEndNode();
                    }
                }
                else
                {
                    SerializeItemCount(_value.Length);
                    for (int i = 0; i < _value.Length; ++i)
                    {
                        SerializeBeginNode(kItem);
                        _value[i].Serialize(type.Name, this, _customData);
                        SerializeEndNode();
                    }
                }
            }
            SerializeEndNode();
            return v;
        }

        /// <summary>
        /// Same kItem child and attribute layout as SerializeListGeneric, stored in a fixed-length
        /// array sized by the item count.
        /// </summary>
        public override T[] SerializeArrayGeneric<T>(string _name, T[] _value = null)
        {
            T[] v = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    int count = SerializeItemCount();
                    v = new T[count];
                    for (int i = 0; i < count; ++i)
                    {
                        SerializeBeginNode(kItem);
                        v[i] = (T)SerializeGeneric<T>(kItem);
                        SerializeEndNode();
                    }
                }
                else
                {
                    SerializeItemCount(_value.Length);
                    for (int i = 0; i < _value.Length; ++i)
                    {
                        SerializeBeginNode(kItem);
                        SerializeGeneric<T>(kItem, _value[i]);
                        SerializeEndNode();
                    }
                }
            }
            SerializeEndNode();

            return v;
        }

        public override short[] SerializeArrayInt16(string _name, short[] _value = null)
        {
            short[] v = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    int count = SerializeItemCount();
                    v = new short[count];
                    for (int i = 0; i < count; ++i)
                    {
                        SerializeBeginNode(kItem);
                        // v[i] is still 0 here, but SerializeInt16 in read mode ignores the passed
                        // value and uses the attribute or 0.
                        v[i] = SerializeInt16(kItem, v[i]);
                        SerializeEndNode();
                    }
                }
                else
                {
                    SerializeItemCount(_value.Length);
                    for (int i = 0; i < _value.Length; ++i)
                    {
                        SerializeBeginNode(kItem);
                        SerializeInt16(kItem, _value[i]);
                        SerializeEndNode();
                    }
                }
            }
            SerializeEndNode();

            return v;
        }

        /// <summary>
        /// Stored as a child element with x and y attributes. On read, a missing component becomes
        /// 0 rather than keeping the component from _value.
        /// </summary>
        public override Vector2 SerializeVector2(string _name, Vector2 _value = new Vector2())
        {
            Vector2 vec2 = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    vec2.x = SerializeFloat("x");
                    vec2.y = SerializeFloat("y");
                }
                else
                {
                    SerializeFloat("x", _value.x);
                    SerializeFloat("y", _value.y);
                }
            }
            SerializeEndNode();

            return vec2;
        }

        /// <summary>
        /// Child element with x, y and z float attributes. A missing component reads as 0.
        /// </summary>
        public override Vector3 SerializeVector3(string _name, Vector3 _value = new Vector3())
        {
            Vector3 vec3 = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    vec3.x = SerializeFloat("x");
                    vec3.y = SerializeFloat("y");
                    vec3.z = SerializeFloat("z");
                }
                else
                {
                    SerializeFloat("x", _value.x);
                    SerializeFloat("y", _value.y);
                    SerializeFloat("z", _value.z);
                }
            }
            SerializeEndNode();

            return vec3;
        }

        /// <summary>
        /// Child element with x, y, z and w float attributes. A missing component reads as 0.
        /// </summary>
        public override Vector4 SerializeVector4(string _name, Vector4 _value = new Vector4())
        {
            Vector4 vec4 = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    vec4.x = SerializeFloat("x");
                    vec4.y = SerializeFloat("y");
                    vec4.z = SerializeFloat("z");
                    vec4.w = SerializeFloat("w");
                }
                else
                {
                    SerializeFloat("x", _value.x);
                    SerializeFloat("y", _value.y);
                    SerializeFloat("z", _value.z);
                    SerializeFloat("w", _value.w);
                }
            }
            SerializeEndNode();

            return vec4;
        }

        /// <summary>
        /// Child element with x, y, width and height attributes, set directly rather than through
        /// min or max corners.
        /// </summary>
        public override Rect SerializeRect(string _name, Rect _value = new Rect())
        {
            Rect rect = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    rect.x = SerializeFloat("x");
                    rect.y = SerializeFloat("y");
                    rect.width = SerializeFloat("width");
                    rect.height = SerializeFloat("height");
                }
                else
                {
                    SerializeFloat("x", _value.x);
                    SerializeFloat("y", _value.y);
                    SerializeFloat("width", _value.width);
                    SerializeFloat("height", _value.height);
                }
            }
            SerializeEndNode();

            return rect;
        }

        /// <summary>
        /// The four components are stored raw and not normalized on read, so the result is only as
        /// normalized as the written data.
        /// </summary>
        public override Quaternion SerializeQuaternion(string _name, Quaternion _value = new Quaternion())
        {
            Quaternion quaternion = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    quaternion.x = SerializeFloat("x");
                    quaternion.y = SerializeFloat("y");
                    quaternion.z = SerializeFloat("z");
                    quaternion.w = SerializeFloat("w");
                }
                else
                {
                    SerializeFloat("x", _value.x);
                    SerializeFloat("y", _value.y);
                    SerializeFloat("z", _value.z);
                    SerializeFloat("w", _value.w);
                }
            }
            SerializeEndNode();

            return quaternion;
        }

        /// <summary>
        /// Child element with r, g, b and a float attributes. A missing channel reads as 0, so a
        /// missing alpha gives a fully transparent color.
        /// </summary>
        public override Color SerializeColor(string _name, Color _value = new Color())
        {
            Color color = _value;
            SerializeBeginNode(_name);
            {
                if (Mode == EMode.EMode_Read)
                {
                    color.r = SerializeFloat("r");
                    color.g = SerializeFloat("g");
                    color.b = SerializeFloat("b");
                    color.a = SerializeFloat("a");
                }
                else
                {
                    SerializeFloat("r", _value.r);
                    SerializeFloat("g", _value.g);
                    SerializeFloat("b", _value.b);
                    SerializeFloat("a", _value.a);
                }
            }
            SerializeEndNode();

            return color;
        }
        public override Type SerializeType(string _name, Type _value = null)
        {
            Type type = _value;

            if (Mode == EMode.EMode_Read)
            {
                if (XmlNode.Attributes != null)
                {
                    XmlAttribute node = XmlNode.Attributes[_name];
                    if (node != null)
                    {
                        string value = node.Value;
                        if (value != null)
                        {
                            // Type.GetType is given the assembly-qualified name written below. A
                            // name that cannot be resolved gives null, whereas a missing attribute
                            // keeps _value.
                            type = Type.GetType(value);
                            if (type == null)
                                type = null;
                        }
                    }
                }
            }
            else
            {
                // The assembly-qualified name lets the type be found in any loaded assembly. Write
                // mode needs a non-null _value.
                WriteAttributeInternal(_name, _value.AssemblyQualifiedName);
            }

            return type;
        }

        public override string SerializeIdentifier(string _name, string _value)
        {
            string str = _value;

            if (Mode == EMode.EMode_Read)
            {
                // This read requires the attribute to be present; no default or fallback is
                // applied.
                str = XmlNode.Attributes[_name].Value;

            }
            else
            {
                WriteAttributeInternal(_name, _value);
            }

            return str;
        }


        //////////////////////////////////////////////////////////////////////////
        //  reserved for container serialization
        public override void SerializeBeginNode(string _name)
        {
            // Read mode moves down by position: the current node is pushed, and the cursor moves
            // to its child at the stored index. The _name argument is not compared. For example,
            // from the document node, whose first child is the root element because the writer
            // omits the XML declaration, the first call enters that root.
            if (Mode == EMode.EMode_Read)
            {
                int childIndex = GetCurrentXmlNodeChildIndex(XmlNode);
                XmlNode currentNode = XmlNode;
                XmlNodeStack.Push(currentNode);
                if (childIndex >= 0)
                {
                    XmlNode = currentNode.ChildNodes[childIndex];
                }
                else
                {
                    // A node with no children has index -1; here the cursor moves to the current
                    // node's next sibling instead of descending, and the stack still gets an
                    // entry.
                    XmlNode = currentNode.NextSibling;
                }
            }
            else
            {
                XmlNode newNode = XmlNode;
                XmlNodeStack.Push(newNode);
                // Write mode always appends a new element under the current node and makes it the
                // cursor, so repeated names simply become repeated children.
                XmlNode = XmlDocument.CreateElement(_name);
                newNode.AppendChild(XmlNode);
            }
        }

        public override void SerializeEndNode()
        {
            if (Mode == EMode.EMode_Read)
            {
                // Returning to the parent advances that parent's child counter. For example, after
                // entering and leaving the first Item under a list element, the next
                // SerializeBeginNode enters child 1.
                XmlNode = XmlNodeStack.Pop();
                IncrementXmlNodeChildIndex(XmlNode);
            }
            else
            {
                // Write mode only restores the parent; the finished element is already attached to
                // it.
                XmlNode = XmlNodeStack.Pop();
            }
        }

        //////////////////////////////////////////////////////////////////////////
        //  internal tools
        private T ReadAttributeInternal<T>(string _name) where T : IConvertible
        {
            T v = default(T);
            if (Mode == EMode.EMode_Read)
            {
                if (XmlNode.Attributes != null)
                {
                    XmlAttribute Node = XmlNode.Attributes[_name];
                    if (Node != null)
                    {
                        var str = Node.Value;
                        if (str != null)
                        {
                            // TypeDescriptor supplies the standard converter for T, and invariant
                            // culture matches the formatting used on write. Text that does not
                            // parse makes the converter throw, which fails the whole read.
                            var converter = global::System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
                            if (converter != null)
                            {
                                v = (T)converter.ConvertFromString(null, CultureInfo.InvariantCulture, str);
                            }
                        }
                    }
                }
            }
            return v;
        }

        private void WriteAttributeInternal(string _name, string _value)
        {
            // The mode check makes this method do nothing in read mode.
            if (Mode == EMode.EMode_Write)
            {
                XmlAttribute Attribute = XmlDocument.CreateAttribute(_name);
                Attribute.Value = _value;
                // The cursor must be an element here; the document node has no attribute
                // collection, so writing before the first SerializeBeginNode fails.
                XmlNode.Attributes.Append(Attribute);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        //  node tools
        private int GetCurrentXmlNodeChildIndex(XmlNode _node)
        {
            ChildIndex index = null;
            // The first visit to a node records its starting position: 0 when it has children and
            // -1 when it is a leaf. A later visit reuses the stored counter, so a parent resumes
            // at its next unread child.
            if (!XmlNodeCurrentChildIndex.TryGetValue(_node, out index))
            {
                index = new ChildIndex();
                index.Index = _node.ChildNodes.Count > 0 ? 0 : -1;
                XmlNodeCurrentChildIndex[_node] = index;
            }
            return index.Index;
        }

        private void IncrementXmlNodeChildIndex(XmlNode _node)
        {
            ChildIndex index = null;
            // SerializeBeginNode always creates the entry first, so this branch only runs if the
            // node was never entered; it then just sets the start position and does not advance
            // it.
            if (!XmlNodeCurrentChildIndex.TryGetValue(_node, out index))
            {
                index = new ChildIndex();
                index.Index = _node.ChildNodes.Count > 0 ? 0 : -1;
                XmlNodeCurrentChildIndex[_node] = index;
            }
            else
            {
                // A leaf stays at -1, so each visit to it keeps taking the sibling path in
                // SerializeBeginNode.
                if (index.Index >= 0)
                    ++index.Index;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        //  items
        public override void BeginList()
        {
        }

        public override void EndList(int _itemCount)
        {
        }

        public override int SerializeItemCount(int _itemCount = 0)
        {
            // The count is written as an int attribute on the current element, kItemCount, before
            // any entries. On read a missing attribute gives 0, so the collection comes back
            // empty.
            return SerializeInt32(kItemCount, _itemCount);
        }

        //////////////////////////////////////////////////////////////////////////
        //  dispose
        public override void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because a disposed instance has nothing left for it to
            // do.
            GC.SuppressFinalize(this);
        }

        ~DataXmlSerializer()
        {
            // Passing false writes nothing, so an instance that was never disposed loses all its
            // write-mode output.
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Output is produced only here, so nothing reaches the stream until disposal. The
            // finalizer writes nothing: the stream may already be finalized or closed by then.
            if (disposing && Mode == EMode.EMode_Write && XmlDocument != null)
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings()
                {
                    NewLineOnAttributes = NewLineOnAttributes,
                    CloseOutput = true,
                    Indent = true,
                    NewLineChars = "\r\n",
                    OmitXmlDeclaration = true,
                };

                using (XmlWriter xmlWriter = XmlWriter.Create(Stream, xmlWriterSettings))
                {
                    XmlDocument.Save(xmlWriter);
                }
            }

            if (disposing)
            {
                // Clearing the document makes a repeated Dispose skip the write branch, since that
                // branch requires a non-null document.
                XmlDocument = null;
            }
        }
    }
}
