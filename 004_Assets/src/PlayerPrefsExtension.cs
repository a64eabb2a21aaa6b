/*
 * Stores booleans in PlayerPrefs as 1 or 0. Reading returns true only for 1, so a missing key or
 * any other value gives false.
 */
using UnityEngine;

public class PlayerPrefsExtension : MonoBehaviour
{
	public static void SetBool(string name, bool booleanValue)
	{
		PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
	}

	public static bool GetBool(string name)
	{
		int value = PlayerPrefs.GetInt(name);
		if (value == 1)
		{
			return true;
		}
		if (value == 0)
		{
			return false;
		}
		return false;
	}
}
