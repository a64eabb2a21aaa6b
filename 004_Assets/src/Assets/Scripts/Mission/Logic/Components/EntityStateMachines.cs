/*
 * Builds, for each kind of entity, the set of state machines that drives it. Each constructor
 * casts the generic entity to its concrete type, creates that kind's machines, registers each
 * through AddStateMachine and keeps the returned reference in a typed property, which the carrier
 * interfaces expose. Player and hireling sets extend the assassin set and fill its
 * approaching-target and vitality slots with their own machines. The enemy set also keeps a
 * weapon-draw array indexed by hand slot, whose ranged entry is only added at registration. A
 * wrong entity type makes the cast throw InvalidCastException.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
  using Assets.Scripts.Mission.Logic.StateMachines;

	public class HirelingCharacterStateMachines : AssassinCharacterStateMachines, IHirelingMainCarrier
	{
    public HirelingCharacterStateMachines(IEntity _entity)
      : base(_entity)
    {
      HirelingMain = AddStateMachine(new HirelingMain((Entities.HirelingCharacter)_entity));
      // The approaching-target machine is handed the already created HirelingMain, so HirelingMain
      // must be built first.
      AssassinApproachingTarget = AddStateMachine(new AssassinApproachingTarget((Entities.HirelingCharacter)_entity, HirelingMain));
      // The cast turns the registered machine into the interface type that the overridden base
      // property declares.
      CharacterVitality = (IStateMachine<ICharacterVitalityCarrierEntity>)AddStateMachine(new CharacterVitality((Entities.HirelingCharacter)_entity));
    }

    public override AssassinApproachingTarget AssassinApproachingTarget { get; protected set; }

    public override IStateMachine<ICharacterVitalityCarrierEntity> CharacterVitality { get; protected set; }

    public HirelingMain HirelingMain { get; private set; }
  }

  public class PlayerCharacterStateMachines : AssassinCharacterStateMachines, IPlayerAlertlevelCarrier, IPlayerVisionCarrier
  {
    public PlayerCharacterStateMachines(IEntity _entity)
      : base(_entity)
    {
      PlayerVision = AddStateMachine(new PlayerVision((Entities.PlayerCharacter)_entity));
      PlayerAlertLevel = AddStateMachine(new PlayerAlertLevel((Entities.PlayerCharacter)_entity));
      // The player's approaching-target machine is given the selection manager singleton instead
      // of a main machine.
      AssassinApproachingTarget = AddStateMachine(new AssassinApproachingTarget((Entities.PlayerCharacter)_entity, SolraDor.Utils.Singleton<Selection.SelectionManager>.Instance));
      // The player fills the same vitality slot with PlayerVitality, where the hireling uses
      // CharacterVitality.
      CharacterVitality = (IStateMachine<ICharacterVitalityCarrierEntity>)AddStateMachine(new PlayerVitality((Entities.PlayerCharacter)_entity));
    }

    public override AssassinApproachingTarget AssassinApproachingTarget { get; protected set; }
     
    public override IStateMachine<ICharacterVitalityCarrierEntity> CharacterVitality { get; protected set; }

    public PlayerVision PlayerVision { get; private set; }

    public PlayerAlertLevel PlayerAlertLevel { get; private set; }
  }

  public class EnemyCharacterStateMachines : CharacterStateMachines, ICharacterAwarenessCarrier, ICharacterConditionCarrier, ICharacterDrawWeaponCarrier, ICharacterDrawMeleeWeaponCarrier, ICharacterDrawRangedWeaponCarrier, ICharacterVitalityCarrier, IEnemyMainCarrier
  {
    public EnemyCharacterStateMachines(IEntity _entity)
      : base(_entity)
    {
      CharacterCondition = AddStateMachine(new CharacterCondition((Entities.Character)_entity));
      EnemyMain = AddStateMachine(new EnemyMain((Entities.EnemyCharacter)_entity));
      CharacterAwareness = AddStateMachine(new CharacterAwareness((Entities.NpcCharacter)_entity));
      CharacterVitality = AddStateMachine(new EnemyVitality((Entities.EnemyCharacter)_entity));

      // The array has one entry per hand slot up to EWeaponHandSlot.Max. Only the melee entry is
      // filled here, with a sword. The ranged entry stays null unless OnRegistered adds it.
      CharacterDrawWeapon = new CharacterDrawWeaponBase[(int)EWeaponHandSlot.Max];
      CharacterDrawWeapon[(int)EWeaponHandSlot.Melee] = AddStateMachine(new CharacterDrawWeaponMelee((Entities.EnemyCharacter)_entity, EWeaponType.Sword));
    }

    /// <summary>
    /// The ranged draw machine is added here from the NPC definition and the item database. This
    /// happens before base.OnRegistered runs.
    /// </summary>
    public override void OnRegistered()
    {
      // NOTE: Setup for ranged weapon below only works for enemies. In case any other character than enemies
      //       receives a ranged weapon state machine for "CharacterDrawWeaponRanged.SlotType" this needs to be
      //       solved differently.

      var enemyEntity = (Entities.EnemyCharacter)Entity;
      Definitions.NpcData.INpcDefinition npcDefinition = enemyEntity.NpcDefinition.Definition;

      // An enemy whose definition names no valid ranged weapon keeps a null ranged entry.
      if (global::Database.GameID.IsValid(npcDefinition.RangedWeaponGameID))
      {
        global::Database.ItemDef rangedWeaponItemDef = global::Main.Instance.GameDB.GetItem<global::Database.ItemDef>(npcDefinition.RangedWeaponGameID);
        global::Database.ItemDef.EWeaponTypes rangedWeaponType = rangedWeaponItemDef.WeaponType;
        
        // Converts the database weapon type into the common EWeaponType that the draw machine
        // takes.
        EWeaponType rangedWeaponCommonType = global::WeaponHandler.WeaponTypesToType(rangedWeaponType);

        CharacterDrawWeapon[(int)EWeaponHandSlot.Ranged] = AddStateMachine(new CharacterDrawWeaponRanged(enemyEntity, rangedWeaponCommonType));
      }

      base.OnRegistered();
    }

    public CharacterAwareness CharacterAwareness { get; private set; }

    public CharacterDrawWeaponBase[] CharacterDrawWeapon { get; private set; }

    public CharacterDrawWeaponMelee CharacterDrawMeleeWeapon
    {
      get
      {
        return (CharacterDrawWeaponMelee)CharacterDrawWeapon[(int)EWeaponHandSlot.Melee];
      }
    }

    public CharacterDrawWeaponRanged CharacterDrawRangedWeapon
    {
      get
      {
        // This returns null when no ranged machine was added, because casting a null array entry
        // yields null.
        return (CharacterDrawWeaponRanged)CharacterDrawWeapon[(int)EWeaponHandSlot.Ranged];
      }
    }

    public EnemyMain EnemyMain { get; private set; }

    /// <summary>
    /// Unlike the player and hireling sets, the enemy keeps vitality in its own property, filled
    /// with EnemyVitality.
    /// </summary>
    public IStateMachine<ICharacterVitalityCarrierEntity> CharacterVitality { get; private set; }

    public CharacterCondition CharacterCondition { get; private set; }
  }
    
  /// <summary>
  /// The object, projectile and patrol sets each register a single machine and follow the same
  /// pattern.
  /// </summary>
  public class InteractableObjectStateMachines : StateMachines, IObjectInteractionCarrier
  {
    public InteractableObjectStateMachines(IEntity _entity)
      : base(_entity)
    {
      ObjectInteraction = AddStateMachine(new ObjectInteraction((Entities.InteractableObject)_entity));
    }

    public ObjectInteraction ObjectInteraction { get; private set; }
  }

  public class ProjectileStateMachines : StateMachines, Logic.StateMachines.IProjectileFlightCarrier
  {
    public ProjectileStateMachines(IEntity _entity) : base(_entity)
    {
      ProjectileFlight = AddStateMachine(new Logic.StateMachines.ProjectileFlight((Entities.Projectile)_entity));
    }

    public Logic.StateMachines.ProjectileFlight ProjectileFlight { get; private set; }
  }

  public class PatrolStateMachines : StateMachines, IPatrolSeduceCarrier
  {
    public PatrolStateMachines(IEntity _entity)
      : base(_entity)
    {
      PatrolSeduce = AddStateMachine(new PatrolSeduce((Entities.Patrol)_entity));
    }

    public PatrolSeduce PatrolSeduce { get; private set; }
  }
}
