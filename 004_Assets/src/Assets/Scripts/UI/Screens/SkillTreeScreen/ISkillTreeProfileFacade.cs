using UnityEngine;

using Assets.Scripts.UI.State.EventManager.Data;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    /// <summary>
    /// Skill points left to spend are SkillPoints minus PointsSpent, for example 12 minus 7 leaves
    /// 5.
    /// </summary>
    public interface ISkillTreeProfileFacade
    {
        /// <summary>
        /// The total amount of skillpoints you have.
        /// </summary>
        int SkillPoints { get; }

        /// <summary>
        /// Total amount of points spent.
        /// </summary>
        int PointsSpent { get; }
    }
}
