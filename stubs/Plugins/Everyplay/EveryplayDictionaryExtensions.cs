// Stands in for the Everyplay SDK's dictionary helper, which the shop's price reading uses.
using System.Collections.Generic;

public static class EveryplayDictionaryExtensions
{
	/// <summary>
	/// True and value set when the key holds a T; otherwise false and value left as it was.
	/// </summary>
	public static bool TryGetValue<T>(this Dictionary<string, object> dict, string key, ref T value)
	{
		object found;
		if (dict != null && dict.TryGetValue(key, out found) && found is T)
		{
			value = (T)found;
			return true;
		}
		return false;
	}
}
