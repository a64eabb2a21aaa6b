using System;

namespace SolraDor.Utils
{
    /// <summary>
    /// A closed interval [Min, Max].
    /// </summary>
    [Serializable]
    public class Range<T>
    {
        public T Min;
        public T Max;

        public Range(T _min, T _max)
        {
            Min = _min;
            Max = _max;
        }
    }
}
