/*
 * Attribute for fields and properties that stores a message string and exposes it read-only
 * through message.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Field |
                       System.AttributeTargets.Property)]
public class Tooltip : System.Attribute
{
    private string m_message;

    public Tooltip(string message)
    {
        m_message = message;
    }

    public string message { get { return m_message; } }
}
