using UnityEngine;

/// <summary>
/// A marker with no data. Its presence on a member is the whole signal.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field |
                       System.AttributeTargets.Property)]
public class EditorMember : System.Attribute
{
	//allows us to specify if we should hide a field or not
	public EditorMember()
	{
	}
}
