using System;

/// <summary>
/// Thrown when an object can't be set up; Source is the object at fault.
/// </summary>
public class InitializeException : Exception
{
    public InitializeException(object _source, string _message)
        : base(_message)
    {
        SourceObject = _source;
    }

    public object SourceObject { get; private set; }
}
