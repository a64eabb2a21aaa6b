/*
 * Static memory and CPU queries. Each method returns -1 or -1.0f without taking any measurement.
 */
using UnityEngine;

public class BBProfilerBehavior : MonoBehaviour
{
	public static int GetFreeMemoryBytes()
	{
		int bytes = -1;

		return bytes;
	}
	
	public static int GetUsedMemoryBytes()
	{
		int bytes = -1;

		return bytes;
	}
	
	public static int GetFreeMemoryPages()
	{
		int pages = -1;
		
		return pages;
	}
	
	public static int GetActiveMemoryPages()
	{
		int pages = -1;
		
		return pages;
	}

	public static float GetCPUUsage()
	{
		float percent = -1.0f;
		
		return percent;
	}
}
