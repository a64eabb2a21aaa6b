/*
 * Ticks every child once per call, ignores their results, and then reports the fixed
 * ForcedReturnCode read from XML.
 */
using System;
using System.Xml;
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Decorators
{
    /// <summary>
    /// Enforce a specific return code when all sub elements have ticked.
    /// </summary>
    public class Enforcer : AbstractComposite
    {
        public Enforcer()
        {
            Name = "Enforcer";
            BehaviorType = EBehaviorType.Enforcer;
        }

        public BehaviorReturnCode ForcedReturnCode { get; set; }

        protected override void BehaveInternal(ITreeRuntimeData _runtimeData, IBehaviorRuntimeData _behaviorRuntimeData)
        {
            foreach (BehaviorComponent behavior in m_behaviors)
            {
                // All children are ticked even if one fails or is still Running; their codes are
                // discarded.
                behavior.Behave(_runtimeData);
            }
            
            // With no children this still yields ForcedReturnCode.
            _behaviorRuntimeData.ReturnCode = ForcedReturnCode;
        }

        public override void Read(XmlReader _reader)
        {
            // Enum.Parse is case-sensitive here. It throws if the ForcedReturnCode attribute is
            // missing or names no BehaviorReturnCode member.
            ForcedReturnCode = (BehaviorReturnCode)Enum.Parse(typeof(BehaviorReturnCode), _reader.GetAttribute("ForcedReturnCode"));
            base.Read(_reader);
        }
    }
}
