using AcierProtocol;

namespace Assets.Scripts.UI.Utils.Extensions
{
    /// <summary>
    /// Maps a module quality to the quality shown in the UI. The first entry with a matching
    /// moduleQuality wins, and an unmapped quality is returned unchanged.
    /// </summary>
    public static class ModuleQualityMappingExtensions
    {
        /// <summary>
        /// Returns the display Quality of the module
        /// </summary>
        /// <param name="_mapping"></param>
        /// <param name="_quality"></param>
        /// <returns>the <see cref="Quality.EQuality"/> of the Module</returns>
        public static Quality.EQuality GetModuleDisplayItemQuality(this ModuleQualityMapping _mapping, Quality.EQuality _quality)
        {
            for (int i = 0; i < _mapping.entries.Length; ++i)
            {
                ModuleQualityMapping.Entry entry = _mapping.entries[i];
                if (entry.moduleQuality == _quality)
                {
                    return entry.displayQuality;
                }
            }

            return _quality;
        }
    }
}
