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
            int value = _mask.value;
            foreach (string name in _layerNames)
            {
                int layer = LayerMask.NameToLayer(name);
                if (layer >= 0)
                    value |= 1 << layer;
            }
            _mask.value = value;
            return _mask;
        }
    }
}
