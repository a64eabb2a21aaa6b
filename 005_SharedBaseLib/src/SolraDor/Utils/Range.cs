/*
 * Closes the generic Range<T> over float and int as sealed, Serializable classes whose
 * constructors pass min and max straight to the base.
 */
using System;

using UnityEngine;

namespace SolraDor.Utils
{
    #region Non genericClass wrapper for unity inspectors
    
    [Serializable]
    public sealed class FloatRange : Range<float>
    {
        public FloatRange(float _min, float _max) : base(_min, _max) { }
    } // FloatRange


    [Serializable]
    public sealed class IntRange : Range<int>
    {
        public IntRange(int _min, int _max) : base(_min, _max) { }
    } // IntRange

    #endregion
}
