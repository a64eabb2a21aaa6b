/*
 * Five comparison operators, from Less to GreaterOrEqual.
 */
using Assets.Scripts.Mission.AI.BehaviorLibrary.Components.Composites;
using Assets.Scripts.Mission.AI.Combat;
using Assets.Scripts.Mission.AI.NpcBehavior;
using SharedBaseLib.Core;
using UnityEngine;
using SolraDor.Mission.Ai;

namespace Assets.Scripts.Mission.AI.Helper {
    public enum EComparisonOperator
    {
        Less,
        LessOrEqual,
        Equal,
        Greater,
        GreaterOrEqual
    }
}
