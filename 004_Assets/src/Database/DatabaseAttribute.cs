/*
 * Marks a class with the name it is registered under in the game database, such as
 * CodexDefinition.
 */
using System;

namespace Database
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DatabaseAttribute : Attribute
    {
        public DatabaseAttribute(string _name)
        {
            Name = _name;
        }

        public string Name { get; private set; }
    }
}
