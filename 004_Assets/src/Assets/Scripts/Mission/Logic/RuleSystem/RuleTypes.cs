/*
 * Supplies lookup names when resolving Enum<RuleTypes> values. Try 1 uses the name unchanged, and
 * any other try returns false so the lookup stops. Invalid forwards to Enum<RuleTypes>.Invalid.
 */
using System;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.Logic.RuleSystem
{
    public class RuleTypes : IEnumDefinition
    {
        public static Enum<RuleTypes> Invalid { get { return Enum<RuleTypes>.Invalid; } }

        #region IEnumDefinition Members

        public bool GetLookupName(string _name, int _try, ref string _result)
        {
            switch (_try)
            {
                case 1:
                    _result = _name; return true;

                default:
                    return false;
            }
        }
        #endregion
    }
}
