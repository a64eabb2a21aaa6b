/*
 * Attribute for fields and properties; its constructor discards the message.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field |
                       System.AttributeTargets.Property)]
public class HelpBox : System.Attribute
{
	public HelpBox(string message)
	{
	}
}
