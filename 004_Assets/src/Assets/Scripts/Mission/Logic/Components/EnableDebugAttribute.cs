using System;

namespace Assets.Scripts.Mission.Logic.Components
{
    /// <summary>
    /// Names the debug setting type that switches a component's debug output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EnableDebugAttribute : Attribute
    {
        public EnableDebugAttribute(Type _setting)
        {
            Setting = _setting;
        }

        public Type Setting { get; private set; }
    }
}
