/*
 * Holds file entries, each a name plus a hash, serialized as a list under "Filemap" with fields
 * "Name" and "Hash"; lookups match names exactly.
 */
using System.Collections.Generic;

using SharedBaseLib.Serialization;
using SharedBaseLib.System.Extensions;

public class FirstContact {
    public List<DataFile> FileMap { get; set; }

    public FirstContact() {
        FileMap = new List<DataFile>();
    }

    public void Serialize(DataSerializerBase _s) {
        // FileMap takes whatever list the serializer returns, replacing the one built in the
        // constructor.
        FileMap = _s.SerializeList<DataFile>("Filemap", FileMap);
    }

    public DataFile GetDataFile(string _filename) {
        // With duplicate names, the earliest entry in FileMap wins.
        return FileMap.First(_dataFile => _dataFile.Filename == _filename);
    }

    public class DataFile : DataSerializableBase {
        public string Filename { get; set; }
        public string Hash { get; set; }

        public DataFile() { }

        #region Serialization methods
        protected override void SerializeInternal(DataSerializerBase _s, object _customData = null) {
            Filename = _s.SerializeString("Name", Filename);
            Hash = _s.SerializeString("Hash", Hash);
        }
        #endregion
    }
}
