/*
 * HelpBox subtype for fields and properties, passing its message to HelpBox.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field |
                       System.AttributeTargets.Property)]
public class WarnBox : HelpBox
{
	public WarnBox(string message)
		: base(message)
	{
	}
}
