using UnityEngine;

namespace SolraDor.Utils.Extensions
{
    public static class LayerMaskExtensions
    {
        /// <summary>
        /// A mask holding the named layers; names the project doesn't define add nothing.
        /// </summary>
        public static LayerMask Create(params string[] _layerNames)
        {
            return AddLayers(new LayerMask(), _layerNames);
        }

        public static LayerMask AddLayers(LayerMask _mask, params string[] _layerNames)
        {
            _mask.value |= LayerMask.GetMask(_layerNames);
            return _mask;
        }
    }
}
