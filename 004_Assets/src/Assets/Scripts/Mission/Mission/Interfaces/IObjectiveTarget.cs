using System.Collections.Generic;

namespace Assets.Scripts.Mission.Mission.Interfaces
{
    /// <summary>
    /// This interface is an overlay to IObjectiveBase to mark types
    /// that provide information about their target entities.
    /// 
    /// It provides the information on which entities the formula is
    /// based on, as well as a last known value to display the player
    /// a summary.
    /// </summary>
    public interface IObjectiveTarget : IObjectiveValue
    {
        /// <summary>
        /// The input values of the formula.
        /// </summary>
        List<IMissionEntity> Targets { get; }
    }
}
