/*
 * Reads state from a string and writes it out through an out parameter.
 */
namespace Assets.Scripts.Network
{
    public interface IJsonExternizable
    {
        void ReadExternal(string _data);
        void WriteExternal(out string _data);
    }
}
