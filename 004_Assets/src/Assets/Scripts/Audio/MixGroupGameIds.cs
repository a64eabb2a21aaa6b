using System.Collections.Generic;
using Database;
using SolraDor.Utils;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// The GameID of the default mixing group, found by the entry's name in the game database.
    /// A name the database lacks gives GameID.Invalid.
    /// </summary>
    public class MixGroupGameIds : Singleton<MixGroupGameIds>
    {
        public MixGroupGameIds()
        {
            Default = FindByName<AudioMixingGroupDef>("Default");
        }

        public readonly GameID Default;

        internal static GameID FindByName<T>(string _name) where T : DBEntry
        {
            foreach (KeyValuePair<GameID, DBEntry> entry in Main.SafeGameDb.GetItems<T>())
            {
                if (entry.Value.Name == _name)
                {
                    return entry.Key;
                }
            }
            return GameID.Invalid;
        }
    }
}
