/*
 * Exception type with only a parameterless constructor, carrying no message or data.
 */
using System;

namespace SharedBaseLib.System
{
    public class LayerUsedTooEarlyException : Exception
    {
        public LayerUsedTooEarlyException() { }
    }
}
