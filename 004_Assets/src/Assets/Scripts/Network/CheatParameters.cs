namespace Assets.Scripts.Network
{
    /// <summary>
    /// lil' Pojo to map directly to the cheats manifest schema - allows the JSON parser to dynamically configure objects
    /// with these names.
    /// </summary>
    public class CheatParameters
    {
        /// <summary>
        /// Field names must stay identical to the manifest keys, because the JSON parser binds by
        /// name.
        /// </summary>
        public int Param1;
        public int Param2;
        public string Param3;
        public string Param4;
        public string Param5;
    }
}
