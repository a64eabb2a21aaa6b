/*
 * Maps each EBehaviorType value to the class that implements it, keeping the types in an array
 * indexed by the enum's integer value. The static constructor fills the table once before first
 * use, and GetBehaviorType is then a plain array lookup.
 */
using System;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Actions;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Conditionals;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    public static class BehaviorTypeHelper
    {
        private static readonly Type[] BehaviorTypes;
        
        static BehaviorTypeHelper()
        {
            // The array is sized by the number of enum members, so this works only while the enum
            // values run from 0 to count minus 1. A value at or past that count would throw here
            // or in the lookup.
            BehaviorTypes = new Type[Enum.GetValues(typeof(EBehaviorType)).Length];
            
            // Each line pairs one enum member with its class. A member with no line here keeps a
            // null entry, and GetBehaviorType returns null for it.
            BehaviorTypes[(int)EBehaviorType.BehaviorAction] = typeof(BehaviorAction);
            BehaviorTypes[(int)EBehaviorType.BehaviorActionParameterized] = typeof(BehaviorActionParameterized);
            BehaviorTypes[(int)EBehaviorType.ParallelSelector] = typeof(ParallelSelector);
            BehaviorTypes[(int)EBehaviorType.ParallelSequence] = typeof(ParallelSequence);
            BehaviorTypes[(int)EBehaviorType.RandomSelector] = typeof(RandomSelector);
            BehaviorTypes[(int)EBehaviorType.Selector] = typeof(Selector);
            BehaviorTypes[(int)EBehaviorType.Sequence] = typeof(Sequence);
            BehaviorTypes[(int)EBehaviorType.Conditional] = typeof(Conditional);
            BehaviorTypes[(int)EBehaviorType.ConditionalParameterized] = typeof(ConditionalParameterized);
            BehaviorTypes[(int)EBehaviorType.Counter] = typeof(Counter);
            BehaviorTypes[(int)EBehaviorType.Inverter] = typeof(Inverter);
            BehaviorTypes[(int)EBehaviorType.Wait] = typeof(Wait);
            BehaviorTypes[(int)EBehaviorType.Timer] = typeof(Timer);
            BehaviorTypes[(int)EBehaviorType.Enforcer] = typeof(Enforcer);
            BehaviorTypes[(int)EBehaviorType.Branch] = typeof(Branch);
            BehaviorTypes[(int)EBehaviorType.Prolongator] = typeof (Prolongator);
        }
        
        public static Type GetBehaviorType(EBehaviorType _typeEnum)
        {
            // There is no range check: an integer cast to EBehaviorType that lies outside the
            // table throws IndexOutOfRangeException.
            return BehaviorTypes[(int)_typeEnum];
        }

    }
}
