/*
 * Collection helpers: a dictionary read that falls back to a value the caller supplies, and a
 * filter that runs eagerly over any sequence.
 */
using System;
using System.Collections.Generic;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> _dictionary, TKey _key, TValue _defaultValue)
        {
	        TValue tValue;
	        return _dictionary.TryGetValue(_key, out tValue) ? tValue : _defaultValue;
        }

		/// <summary>
		/// Unlike a deferred LINQ filter, this runs the predicate on every element at call time and
		/// returns a finished BBList, so later changes to the source are not reflected.
		/// </summary>
		public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> _source, Func<TSource, bool> _predicate)
		{
			var results = new BBList<TSource>();
			var enumerator = _source.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (_predicate(enumerator.Current))
					results.Add(enumerator.Current);
			}
			return results;
		}
			   
   }
}
