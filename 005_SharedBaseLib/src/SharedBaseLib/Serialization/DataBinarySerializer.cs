/*
 * Reads or writes values as a positional binary stream, with one method per value kind that either
 * reads from the stream or writes its argument, depending on the mode fixed at construction. Names
 * are accepted but never stored, so a read must call the same methods with the same types in the
 * same order as the write that produced the data. Collections are stored as an Int32 item count
 * followed by their items. Items that serialize themselves get this same instance back and write
 * into the same stream. BeginList and EndList let a writer reserve a count slot and fill it in
 * after the items are written.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SharedBaseLib.Core;


namespace SharedBaseLib.Serialization
{
    public class DataBinarySerializer : DataSerializerBase
    {
        /// <summary>
        /// Shared by both modes; reading rewinds it and list patching seeks in it, so it must be
        /// seekable.
        /// </summary>
        private Stream Stream{get;set;}
        /// <summary>
        /// Only created in write mode; it stays null for a reader.
        /// </summary>
        private BinaryWriter BinaryWriter{get;set;}
        /// <summary>
        /// Only created in read mode; it stays null for a writer.
        /// </summary>
        private BinaryReader BinaryReader{get;set;}
        /// <summary>
        /// Holds the stream positions of the count slots reserved by BeginList that are still open.
        /// It is a stack so that nested lists are patched innermost first. Only created in write
        /// mode.
        /// </summary>
        private Stack<long> ListBegin{get;set;}
    
        public DataBinarySerializer(Stream _stream, EMode _mode)
        {
            Stream = _stream;
            Mode = _mode;
            // Reading always restarts at the start of the stream, whatever its position was when
            // it was handed in.
            if(Mode == EMode.EMode_Read)
            {
                Stream.Position=0;
                BinaryReader = new BinaryReader(Stream);
            }
            else
            {
                ListBegin = new Stack<long>();
                BinaryWriter = new BinaryWriter(Stream);
            }
        }
		
        /// <summary>
        /// Every method in this family follows the same shape: the argument is returned unchanged
        /// when writing, and replaced by the value read when reading. A reader therefore passes a
        /// default, and a writer can ignore the return value.
        /// </summary>
        public override float SerializeFloat(String _name ,float _value = 0)
        {
            float value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadSingle();
            else
                BinaryWriter.Write(_value);
            return value;
        }
        
        /// <summary>
        /// A null string is written as an empty string, so it reads back as "" rather than null.
        /// BinaryWriter prefixes the string with its length, so no separate count is needed.
        /// </summary>
        public override string SerializeString(String _name ,string _value = null)
        {
            string value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadString();
            else
                BinaryWriter.Write(_value==null ? "":_value);
            return value;
        }
		
        public override bool SerializeBool(string _name, bool _value = false)
        {
            bool value = _value;
            if (Mode == EMode.EMode_Read)
                value = BinaryReader.ReadBoolean();
            else
                BinaryWriter.Write(_value);
            return value;
        }

        public override byte SerializeByte(String _name, byte _value = 0)
        {
            byte value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadByte();
            else
                BinaryWriter.Write(_value);
            return value;
        }

        public override sbyte SerializeSByte(String _name, sbyte _value = 0)
        {
            sbyte value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadSByte();
            else
                BinaryWriter.Write(_value);
            return value;
        }

        /// <summary>
        /// BinaryWriter encodes a char with its text encoding, which is UTF-8 by default, so one
        /// char may take more than one byte.
        /// </summary>
        public override char SerializeChar(String _name, char _value = '\0')
        {
            char value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadChar();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }

        public override decimal SerializeDecimal(String _name, decimal _value = 0)
        {
            decimal value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadDecimal();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }

        public override double SerializeDouble(String _name, double _value = 0)
        {
            double value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadDouble();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }

        public override short SerializeInt16(String _name, short _value = 0)
        {
            short value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadInt16();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }

        public override int SerializeInt32(String _name, int _value = 0)
        {
            int value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadInt32();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }
        
        public override long SerializeInt64(String _name, long _value = 0)
        {
            long value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadInt64();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }
        
        /// <summary>
        /// Produces the same four bytes as SerializeInt32, so data written by either method can be
        /// read back by either.
        /// </summary>
        public override int SerializeInt(String _name, int _value = 0)
        {
            int value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadInt32();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }

        public override ushort SerializeUInt16(String _name, ushort _value = 0)
        {
            ushort value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadUInt16();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }

        public override uint SerializeUInt32(String _name, uint _value = 0)
        {
            uint value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadUInt32();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }

        public override ulong SerializeUInt64(String _name, ulong _value = 0)
        {
            ulong value = _value;
            if(Mode == EMode.EMode_Read)
                value = BinaryReader.ReadUInt64();
            else
                BinaryWriter.Write(_value);
			
            return value;
        }

        /// <summary>
        /// Chooses the typed method by comparing typeof(T) against each supported primitive and
        /// string. The value is converted through IConvertible with the invariant culture, and the
        /// typed result is returned boxed. Callers cast it back to T. For example, T = ushort and 7
        /// calls SerializeUInt16 and writes two bytes. Any other T throws ArgumentException before
        /// anything is read or written.
        /// </summary>
        public override IConvertible SerializeGeneric<T>( String _name, T _value = default(T) )
        {
            Type type = typeof( T );
            if (type == typeof( bool ))
                return SerializeBool( "", _value.ToBoolean( CultureInfo.InvariantCulture ) );
            else if (type == typeof( byte ))
                return SerializeByte( "", _value.ToByte( CultureInfo.InvariantCulture ) );
            else if (type == typeof( sbyte ))
                return SerializeSByte( "", _value.ToSByte( CultureInfo.InvariantCulture ) );
            else if (type == typeof( char ))
                return SerializeChar( "", _value.ToChar( CultureInfo.InvariantCulture ) );
            else if (type == typeof( decimal ))
                return SerializeDecimal( "", _value.ToDecimal( CultureInfo.InvariantCulture ) );
            else if (type == typeof( double ))
                return SerializeDouble( "", _value.ToDouble( CultureInfo.InvariantCulture ) );
            else if (type == typeof( float ))
                return SerializeFloat( "", _value.ToSingle( CultureInfo.InvariantCulture ) );
            else if (type == typeof( int ))
                return SerializeInt32( "", _value.ToInt32( CultureInfo.InvariantCulture ) );
            else if (type == typeof( uint ))
                return SerializeUInt32( "", _value.ToUInt32( CultureInfo.InvariantCulture ) );
            else if (type == typeof( long ))
                return SerializeInt64( "", _value.ToInt64( CultureInfo.InvariantCulture ) );
            else if (type == typeof( ulong ))
                return SerializeUInt64( "", _value.ToUInt64( CultureInfo.InvariantCulture ) );
            else if (type == typeof( short ))
                return SerializeInt16( "", _value.ToInt16( CultureInfo.InvariantCulture ) );
            else if (type == typeof( ushort ))
                return SerializeUInt16( "", _value.ToUInt16( CultureInfo.InvariantCulture ) );
            else if (type == typeof( string ))
                return SerializeString( "", _value != null ? _value.ToString( CultureInfo.InvariantCulture ) : null );
            else
                throw new global::System.ArgumentException( string.Format( "DataBinarySerializer.SerializeGeneric<T>: Type {0} is not valid!", type.Name ) );
        }

        /// <summary>
        /// Enums are stored as their names, not their numbers, so renumbering members keeps old
        /// data readable, but renaming them does not.
        /// </summary>
        public override Int32 SerializeEnum(String _name, Type _type, Int32 _value )
        {
            int value = _value;
            if(Mode == EMode.EMode_Read)
            {
                // Reading takes a single string and ORs together the values of the comma-separated
                // names. For example, "A,B" with A = 1 and B = 2 gives 3. An empty string leaves
                // the value the caller passed in. A name the enum lacks makes Enum.Parse throw.
                string val = SerializeString(_name, null);
                if(!String.IsNullOrEmpty(val))
                {
                    value = 0;
                    var sval = val.Split(',');
                    for(int i = 0; i < sval.Length; i++)
                    {
                        value |= (int)(Enum.Parse(_type, sval[i]));
                    }
                }
            }
            else
            {
                string serializeString = String.Empty; 

                // A value that matches a defined member is written as that member's single name.
                if( Enum.IsDefined( _type, _value ) )
                {
                    serializeString = Enum.ToObject( _type, _value ).ToString();
                }
                else
                {
                    // Otherwise the value is split into flags. Each nonzero member whose bits are
                    // all set in the value is appended, with commas between names. For example, 5
                    // with A = 1, B = 2 and C = 4 gives "A,C". If no member matches, the string is
                    // empty.
                    var stb = new global::System.Text.StringBuilder();
                    var first = true;
                    // The foreach unboxes each member to int, so the enum type must have int as
                    // its underlying type.
                    foreach(int enumItemValue in Enum.GetValues( _type ) )
                    {
                        // Zero-valued members are skipped because every value contains them and
                        // they would always match.
                        if(enumItemValue == 0)
                            continue;
                        if((_value & enumItemValue) == enumItemValue)
                        {
                            if(!first)
                                stb.Append( ',' );
                            first = false;
                            stb.Append(Enum.ToObject( _type, enumItemValue ).ToString() );
                        }
                    }
                    serializeString = stb.ToString();
                }

                SerializeString( _name, serializeString );
            }
            return value;
        }

        /// <summary>
        /// Writes the count followed by each element's ToString() as a string. On reading, each
        /// string goes through SerializeEnum and is turned into an element of _type. This means
        /// _type must be the enum element type, not the array type.
        /// </summary>
        public override global::System.Array SerializeEnumArray( String _name, Type _type, global::System.Array _value )
        {
            global::System.Array value = _value;

            if (Mode == EMode.EMode_Read)
            {
                // The count is read and checked before the array is allocated, so a corrupt count
                // cannot drive a huge allocation.
                int count = SerializeItemCount( 0 );
                value = global::System.Array.CreateInstance(_type, count);
                for (int i = 0; i < count; ++i)
                {
                    int temp = SerializeEnum("", _type, 0);
                    value.SetValue( Enum.ToObject( _type, temp ), i );
                }
            }
            else
            {
                SerializeItemCount( _value.Length );
                for (int i = 0; i < _value.Length; ++i)
                {
                    SerializeString( "", _value.GetValue(i).ToString() );
                }
            }

            return value;
        }

        /// <summary>
        /// Each item serializes itself against this serializer. In read mode a fresh item is
        /// created with new T() and then filled from the stream, and _customData is passed through
        /// to every item unchanged. In write mode _value must not be null, because its Count is
        /// read right away.
        /// </summary>
        public override List<T> SerializeList<T>(String _name, List<T> _value = null , object _customData = null)
        {
            List<T> value = _value;

            if (Mode == EMode.EMode_Read)
            {
                int count = SerializeItemCount( 0 );
                value = new List<T>( count );
                for (int i = 0; i < count; ++i)
                {
                    T item = new T();
                    item.Serialize("", this, _customData);
                    value.Add( item );
                }
            }
            else
            {
                SerializeItemCount( _value.Count );
                for (int i = 0; i < _value.Count; ++i)
                {
                    _value[i].Serialize("", this, _customData);
                }
            }
            return value;
        }

        /// <summary>
        /// Like SerializeList, but for primitive or string elements, which go through
        /// SerializeGeneric with the same type dispatch. The result is cast back to T.
        /// </summary>
        public override List<T> SerializeListGeneric<T>(String _name, List<T> _value = null )
        {
            List<T> value = _value;

            if (Mode == EMode.EMode_Read)
            {
                int count = SerializeItemCount( 0 );
                value = new List<T>( count );
                for (int i = 0; i < count; ++i)
                {
                    value.Add((T)this.SerializeGeneric<T>("", default(T)));
                }
            }
            else
            {
                SerializeItemCount( _value.Count );
                for (int i = 0; i < _value.Count; ++i)
                {
                    this.SerializeGeneric<T>("", _value[i]);
                }
            }
            return value;
        }

        /// <summary>
        /// Same layout as the List&lt;T&gt; overload: a count, then self-serialized items. Data
        /// written by one overload can therefore be read by the other.
        /// </summary>
        public override BBList<T> SerializeList<T>(String _name, BBList<T> _value = null, object _customData = null)
        {
            BBList<T> value = _value;

            if (Mode == EMode.EMode_Read)
            {
                int count = SerializeItemCount( 0 );
                value = new BBList<T>( count );
                for (int i = 0; i < count; ++i)
                {
                    T item = new T();
                    item.Serialize("", this, _customData);
                    value.Add( item );
                }
            }
            else
            {
                SerializeItemCount( _value.Count );
                for (int i = 0; i < _value.Count; ++i)
                {
                    _value[i].Serialize("", this, _customData);
                }
            }
            return value;
        }

        /// <summary>
        /// Same layout as the List&lt;T&gt; generic overload: a count followed by the primitive
        /// elements.
        /// </summary>
        public override BBList<T> SerializeListGeneric<T>(String _name, BBList<T> _value = null)
        {
            BBList<T> value = _value;

            if (Mode == EMode.EMode_Read)
            {
                int count = SerializeItemCount( 0 );
                value = new BBList<T>( count );
                for (int i = 0; i < count; ++i)
                {
                    value.Add((T)this.SerializeGeneric<T>("",default(T)));
                }
            }
            else
            {
                SerializeItemCount( _value.Count );
                for (int i = 0; i < _value.Count; ++i)
                {
                    this.SerializeGeneric<T>("",_value[i]);
                }
            }
            return value;
        }
        
        /// <summary>
        /// Same layout as the lists: a count, then items serialized in index order. Reading
        /// allocates a new array of exactly that length.
        /// </summary>
        public override T[] SerializeArray<T>(String _name, T[] _value = null, object _customData = null)
        {
            T[] value = _value;

            if (Mode == EMode.EMode_Read)
            {
                int count = SerializeItemCount( 0 );
                value = new T[count];
                for (int i = 0; i < count; ++i)
                {
                    T item = new T();
                    item.Serialize("", this, _customData);
                    value[i] = item;
                }
            }
            else
            {
                SerializeItemCount( _value.Length );
                for (int i = 0; i < _value.Length; ++i)
                {
                    _value[i].Serialize("", this, _customData);
                }
            }
            return value;
        }

        /// <summary>
        /// Same count-then-elements layout as SerializeListGeneric, so an array and a list of the
        /// same primitive type share a format.
        /// </summary>
        public override T[] SerializeArrayGeneric<T>(String _name, T[] _value = null)
        {
            T[] value = _value;

            if (Mode == EMode.EMode_Read)
            {
                int count = SerializeItemCount( 0 );
                value = new T[count];
                for (int i = 0; i < count; ++i)
                {
                    value[i]=((T)this.SerializeGeneric<T>("",default(T)));
                }
            }
            else
            {
                SerializeItemCount( _value.Length );
                for (int i = 0; i < _value.Length; ++i)
                {
                    this.SerializeGeneric<T>("",_value[i]);
                }
            }
            return value;
        }

        /// <summary>
        /// Elements are written as two-byte shorts after the Int32 count. Reading fills a new
        /// array, so the passed-in array is only used when writing.
        /// </summary>
        public override Int16[] SerializeArrayInt16(String _name, Int16[] _value = null )
        {
            Int16[] value = _value;
            
            if (Mode == EMode.EMode_Read)
            {
                int count = SerializeItemCount( 0 );
                value = new Int16[count];
                for (int i = 0; i < count; ++i)
                {
                    value[i]=SerializeInt16("item", value[i]);
                }
            }
            else
            {
                SerializeItemCount( _value.Length );
                for (int i = 0; i < _value.Length; ++i)
                {
                    // In write mode value still refers to _value, so this writes the caller's
                    // elements.
                    SerializeInt16("", value[i]);
                }
            }
            
            return value;
        }

        /// <summary>
        /// The components are written as floats in x, y order. Reading starts from a copy of
        /// _value, but every component is then overwritten.
        /// </summary>
        public override Vector2 SerializeVector2(string _name, Vector2 _value = default(Vector2))
        {
            Vector2 retVector2=_value;
            if(Mode == EMode.EMode_Read)
            {
                retVector2.x = BinaryReader.ReadSingle();
                retVector2.y = BinaryReader.ReadSingle();
            }
            else
            {
                BinaryWriter.Write(_value.x);
                BinaryWriter.Write(_value.y);
            }
            
            return retVector2;
        }

        /// <summary>
        /// The components are written as floats in x, y, z order.
        /// </summary>
        public override Vector3 SerializeVector3(string _name, Vector3 _value = default(Vector3))
        {
            Vector3 retVector3=_value;
            if(Mode == EMode.EMode_Read)
            {
                retVector3.x = BinaryReader.ReadSingle();
                retVector3.y = BinaryReader.ReadSingle();
                retVector3.z = BinaryReader.ReadSingle();
            }
            else
            {
                BinaryWriter.Write(_value.x);
                BinaryWriter.Write(_value.y);
                BinaryWriter.Write(_value.z);
            }

            return retVector3;
        }

        /// <summary>
        /// The components are written as floats in x, y, z, w order.
        /// </summary>
        public override Vector4 SerializeVector4(string _name, Vector4 _value = default(Vector4))
        {
            Vector4 retVector4=_value;
            if(Mode == EMode.EMode_Read)
            {
                retVector4.x = BinaryReader.ReadSingle();
                retVector4.y = BinaryReader.ReadSingle();
                retVector4.z = BinaryReader.ReadSingle();
                retVector4.w = BinaryReader.ReadSingle();
            }
            else
            {
                BinaryWriter.Write(_value.x);
                BinaryWriter.Write(_value.y);
                BinaryWriter.Write(_value.z);
                BinaryWriter.Write(_value.w);
            }

            return retVector4;
        }

        /// <summary>
        /// Stored as position first and then size, as four floats.
        /// </summary>
        public override Rect SerializeRect(string _name, Rect _value = default(Rect))
        {
            Rect retRect=_value;
            if(Mode == EMode.EMode_Read)
            {
                retRect.x = BinaryReader.ReadSingle();
                retRect.y = BinaryReader.ReadSingle();
                retRect.width = BinaryReader.ReadSingle();
                retRect.height = BinaryReader.ReadSingle();
            }
            else
            {
                BinaryWriter.Write(_value.x);
                BinaryWriter.Write(_value.y);
                BinaryWriter.Write(_value.width);
                BinaryWriter.Write(_value.height);
            }
            return retRect;
        }

        /// <summary>
        /// The raw components are stored in x, y, z, w order. Nothing is normalized in either
        /// direction.
        /// </summary>
        public override Quaternion SerializeQuaternion(string _name, Quaternion _value = default(Quaternion))
        {
            Quaternion retQ=_value;
            if(Mode == EMode.EMode_Read)
            {
                retQ.x=BinaryReader.ReadSingle();
                retQ.y=BinaryReader.ReadSingle();
                retQ.z=BinaryReader.ReadSingle();
                retQ.w=BinaryReader.ReadSingle();
            }
            else
            {
                BinaryWriter.Write(_value.x);
                BinaryWriter.Write(_value.y);
                BinaryWriter.Write(_value.z);
                BinaryWriter.Write(_value.w);
            }
            return retQ;
        }
        
        /// <summary>
        /// The channels are stored in a, b, g, r order, not r, g, b, a. Both branches must keep
        /// this same order for colors to come back intact.
        /// </summary>
        public override Color SerializeColor(string _name, Color _value = default(Color))
        {
            Color retColor=_value;
            if(Mode == EMode.EMode_Read)
            {
                retColor.a=BinaryReader.ReadSingle();
                retColor.b=BinaryReader.ReadSingle();
                retColor.g=BinaryReader.ReadSingle();
                retColor.r=BinaryReader.ReadSingle();
            }
            else
            {
                BinaryWriter.Write(_value.a);
                BinaryWriter.Write(_value.b);
                BinaryWriter.Write(_value.g);
                BinaryWriter.Write(_value.r);
            }
            return retColor;
        }

        /// <summary>
        /// Types are stored by their assembly-qualified name. Type.GetType returns null if that
        /// name cannot be resolved when reading, so a missing assembly yields a null type rather
        /// than an exception. In write mode _value must be non-null.
        /// </summary>
        public override Type SerializeType(String _name,Type _value = null)
        {
            Type type = _value;

            if(Mode == EMode.EMode_Read)
                type = Type.GetType(BinaryReader.ReadString());
            else
                BinaryWriter.Write(_value.AssemblyQualifiedName);

            return type;
        }

        /// <summary>
        /// Stores the characters of _value with no length prefix. On reading, exactly _value.Length
        /// characters are consumed, so the caller must already know the expected identifier. The
        /// string that was read is returned, so the caller can compare it with _value.
        /// </summary>
        public override string SerializeIdentifier(string _name, String _value )
        {
            string retString = _value;
            if(Mode == EMode.EMode_Read)
            {
                char[] chars = new char[_value.Length];
                for (int i = 0; i < _value.Length; ++i)
                {
                    chars[i] = BinaryReader.ReadChar();
                }
                retString = new String( chars );
            }
            else
            {
                char[] chars = _value.ToCharArray();
                for (int i = 0; i < _value.Length; ++i)
                {
                    BinaryWriter.Write(chars[i]);
                }
            }
            return retString;
        }

        /// <summary>
        /// Reserves a four-byte count slot and remembers where it starts. The items are then
        /// written, and EndList goes back to fill in the real count. Both methods do nothing when
        /// reading, because the count is already present in the data.
        /// </summary>
        public override void BeginList()
        {
            if(Mode == EMode.EMode_Write)
            {
                ListBegin.Push(Stream.Position);
                // -1 is only a placeholder; it must have the same Int32 width as the count that
                // later replaces it.
                SerializeInt32("",-1);
            }
        }

        /// <summary>
        /// Each call must pair with an earlier BeginList, because it pops the most recent slot; an
        /// unmatched call empties the stack. The write position is restored afterwards, so the
        /// following data carries on where it stopped. For example, with a slot at 10 and the
        /// position at 40, it seeks to 10, writes the count over bytes 10 to 13, and returns to 40.
        /// </summary>
        public override void EndList(int _itemCount)
        {
            if(Mode == EMode.EMode_Write)
            {
                long currentPos=Stream.Position;
                long listPos = ListBegin.Pop();
                Stream.Seek(listPos,SeekOrigin.Begin);
                SerializeItemCount( _itemCount );
                Stream.Seek(currentPos, SeekOrigin.Begin);
            }
        }
        
        /// <summary>
        /// On reading, the count is rejected if it is negative or larger than the number of bytes
        /// still left in the stream. For example, with a length of 100 and the position at 96 after
        /// reading the count, a count of 10 throws InvalidDataException. Writing never checks.
        /// </summary>
        public override int SerializeItemCount(int _itemCount = 0)
        {
            int count = SerializeInt32( kItemCount, _itemCount );
            if (Mode == EMode.EMode_Read && (count < 0 || count > Stream.Length - Stream.Position))
                throw new InvalidDataException( string.Format( "DataBinarySerializer.SerializeItemCount: Item count {0} does not fit the remaining data!", count ) );
            return count;
        }

        /// <summary>
        /// Nodes need no markers in this format, so both node methods do nothing, and structure is
        /// implied only by call order.
        /// </summary>
        public override void SerializeBeginNode(String _name)
        {

        }

        public override void SerializeEndNode()
        {

        }

        /// <summary>
        /// Disposes the reader or writer and skips finalization, since there is nothing left for
        /// the finalizer to release.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~DataBinarySerializer()
        {
            Dispose(false);
        }
        /// <summary>
        /// Closing a BinaryWriter flushes it and closes the shared stream, and the same goes for a
        /// BinaryReader. The caller's stream is therefore unusable after disposal. Each reference
        /// is set to null afterwards, so a second Dispose skips the closing. When called from the
        /// finalizer, disposing is false and nothing is touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (BinaryWriter != null)
                {
                    BinaryWriter.Close();
                    BinaryWriter=null;
                }
                if (BinaryReader != null)
                {
                    BinaryReader.Close();
                    BinaryReader=null;
                }
            }
        }
    }
}
