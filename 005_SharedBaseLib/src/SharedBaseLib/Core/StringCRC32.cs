using System.Text;

namespace SharedBaseLib.Core
{
    /// <summary>
    /// CRC-32 (IEEE 802.3, as zip uses it) of a string's UTF-8 bytes, used as a string hash.
    /// </summary>
    public static class StringCRC32
    {
        private static readonly uint[] s_table = CreateTable();

        private static uint[] CreateTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; ++i)
            {
                uint c = i;
                for (int k = 0; k < 8; ++k)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        public static uint Compute(string _str)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(_str))
                crc = s_table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        public static uint ComputeLowerCase(string _str)
        {
            return Compute(_str.ToLowerInvariant());
        }
    }
}
