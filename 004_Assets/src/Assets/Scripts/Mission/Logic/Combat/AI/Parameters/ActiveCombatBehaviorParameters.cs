/*
 * Holds one combat behaviour type in the AI parameter Value, which starts as Invalid, and
 * registers that property as the container's only parameter definition.
 */
namespace Assets.Scripts.Mission.Logic.Combat.AI.Parameters
{
  public class ActiveCombatBehaviorParameters : Assets.Scripts.Mission.AI.BehaviorLibrary.Components.ParameterContainer
  {
    #region Data
    public const ECombatBehaviourType DefaultBehaviorType = ECombatBehaviourType.Invalid;
    #endregion

    #region Parameters
    public ECombatBehaviourType Value { get; set; }
    #endregion

    #region Construction

    public ActiveCombatBehaviorParameters()
    {
      this.Value = DefaultBehaviorType;
      // The property is looked up by its name, so renaming Value would make GetProperty return
      // null.
      this.ParameterDefinitions = new System.Reflection.PropertyInfo[]
      {
        GetType().GetProperty("Value"),
      };
    }

    #endregion
  }
}
