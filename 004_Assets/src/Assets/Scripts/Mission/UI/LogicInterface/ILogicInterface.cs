using AcierProtocol;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Stats;
using SolraDor.Messenger;
using UnityEngine;

namespace Assets.Scripts.Mission.UI.LogicInterface
{
    /// <summary>
    /// Player stats shown in the UI. Order matters because PrimaryStatCount is used as a count.
    /// </summary>
    public enum EAssassinStat
    {
        /// <summary>
        /// Health through ArmorRating are the primary stats, numbered 0 to 5.
        /// </summary>
        Health,
        Strength,
        Evasion,
        Precision,
        Incognito,

        ArmorRating,

        // Keep this line right!
        PrimaryStatCount,

        /// <summary>
        /// Derived stats come after the marker, starting at 7, and are not counted as primary.
        /// </summary>
        Damage,

        CriticalChances,
        CriticalModifier,

        GunpowderBonus,

        StealthDamage,
        StealthModifier,

        Dodge,
        Parry,
        ArmorBlock,

        FearsomeFactor,
        Feinting,
        ArmorPiercing
    }

    #region Buff Enum
    /// <summary>
    /// Buff types shown in the UI. Invalid is -1, so Stunned starts at 0.
    /// </summary>
    public enum EBuffType
    {
        Invalid = -1,
        Stunned,
        Knockdowned,
        Shredded,
        SweetMusic,
        Silenced,
        Disguised,
        EagleEye,
        Bleeding,
        BleedingRelative,
        Armored,
        Dazed,
        Frightened,
        SmokeBombed,
        Sanded,
        FastFingers,
        PiercingStrike,
        Seduced,
        Greedy,
        JackInTheBox,
        ThreatVictim,
        StickyBomb,
        StickyBombPanic,
        Blinded,
        CriticalEye,
        Incognito,
        Confused,
        Fleeing,
        DoubleIdentity,
        WasPickpocketed,
        InitAnonymousBonus,
        /// <summary>
        /// The four Intrusion buffs form one group.
        /// </summary>
        AvoidanceProtocol, //Intrusion
        DamageAlgorithm,   //Intrusion
        SecurityPack,      //Intrusion
        ThreadBroadcasting,//Intrusion
        /// <summary>
        /// Super buffs share one group and have no separate id per instance, as IActiveBuff notes.
        /// </summary>
        Damage,// Super.Buff
        Defense,// Super.Buff
        Stealth,// Super.Buff
        Adrenaline,// Super.Buff
        Inspiration,// Super.Buff
        Nightmare,// Super.Buff
        SoftFooted,// Super.Buff
        /// <summary>
        /// Count equals the number of real buff types (41) and is not a buff itself; insert new
        /// types before it.
        /// </summary>
        Count,
    }

    #endregion

    #region PlayerState Enum
    /// <summary>
    /// Player state as the UI sees it. Undefined is the default value 0.
    /// </summary>
    public enum EPlayerState
    {
        Undefined,
        Roaming,
        Combat,
        HidingInHaystack,
        HidingOnBench,
        HidingInPatrol,
        NpcInteraction,
        ObjectInteraction,
        BeingChased,
        Assassination,
        Parcour,
        HidingInRooftopGarden,
        PreventMovement
    }
    #endregion

    #region Skill Buff Enum

    /// <summary>
    /// Bit flags, so several reasons can be combined. Example: NotEquipped|IsCoolingDown is 17, and
    /// Unknown (0) means no bit is set.
    /// </summary>
    [System.Flags]
    public enum ESkillAvailabilityFlags
    {
        /// <summary>
        /// No information on why the skill is not available is provided.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The skill is not equipped.
        /// </summary>
        NotEquipped = 1 << 0,

        /// <summary>
        /// The skill is a passive skill.
        /// </summary>
        SkillIsPassive = 1 << 1,

        /// <summary>
        /// The skill is in the wrong slot currently selected.
        /// </summary>
        SlotSkillNotSelected = 1 << 2,

        /// <summary>
        /// The skill is currently active.
        /// </summary>
        IsActive = 1 << 3,

        /// <summary>
        /// The skill is currently cooling down.
        /// </summary>
        IsCoolingDown = 1 << 4,

        /// <summary>
        /// The skill targets an entity that is not in range.
        /// </summary>
        TargetNotInRange = 1 << 5,

        /// <summary>
        /// The skill requires the player to be anonymous.
        /// </summary>
        NotAnonymous = 1 << 6,

        /// <summary>
        /// The skill requires the player to be in combat.
        /// </summary>
        NotInCombat = 1 << 7,

        /// <summary>
        /// The skill cannot be used in combat.
        /// </summary>
        NotOutOfCombat = 1 << 8,

        /// <summary>
        /// Bit 9, value 512. This is the highest flag defined so far.
        /// </summary>
        NoTargetSelected = 1 << 9,
    }

    #endregion

    #region Skill type Enum
    /// <summary>
    /// Phases of a skill sent to the UI. Selected is 0, and the others follow in order.
    /// </summary>
    public enum ESkillEventType
    {
        Selected = 0,
        Triggered,
        ActivityStart,
        ActivityEnd,
        CooldownFinished,
        Abort,
        Remove,
    }
    #endregion

    #region Logic Facade
    /// <summary>
    /// Facade through which the UI reads game state and triggers actions, without touching the
    /// logic types directly.
    /// </summary>
    public interface ILogicInterface
    {
        #region events
        /// <summary>
        /// Listeners are added and removed per event type T, so the same handler must be passed to
        /// RemoveListener.
        /// </summary>
        void AddListener<T>(Messenger.EventCallback<T> _handler) where T : ILogicUiEvent;
        void RemoveListener<T>(Messenger.EventCallback<T> _handler) where T : ILogicUiEvent;
        #endregion

        #region General info
        /// <summary>
        /// False outside a running mission; the other queries are meaningful only while it is true.
        /// </summary>
        bool IsRunning { get; }

        // Time related, gameplay clock
        // ============================
        // GameTime (in seconds) is a continuous time measurement
        // based on ulDB.ulDT(), but modified by time scale
        // and reset at the beginning of each mission
        //
        // GameTurn is the time measurement in turns, where a
        // turn corresponds to LRUpdate in C++ code
        //
        // GameTurnProgress is also a continuous time measurement,
        // stepping back to 0 at each turn start.
        // It can be used to show the elapsed time in each game turn.
        // In comparison to GameTime, it should never exceed
        // the value of LRUpdateTime.
        // =============================
        float GameTime { get; }
        /// <summary>
        /// Turn counter; GameTurnProgress restarts at 0 with each turn.
        /// </summary>
        int GameTurn { get; }
        /// <summary>
        /// Should stay below TurnDuration within one turn.
        /// </summary>
        float GameTurnProgress { get; }
        /// <summary>
        /// Length of the last turn, in seconds.
        /// </summary>
        float LastGameTurnTime { get; }
        /// <summary>
        /// Nominal turn length used for turn-based durations.
        /// </summary>
        float TurnDuration { get; }

        /// <summary>
        /// Type of the current mission.
        /// </summary>
        EMissionType MissionType { get; }
        #endregion

        #region Avatar info

        /// <summary>
        /// Entity id of the player avatar.
        /// </summary>
        EntityId PlayerId { get; }
        /// <summary>
        /// Display name of the player.
        /// </summary>
        string PlayerName { get; }
        /// <summary>
        /// True while the player is being chased.
        /// </summary>
        bool IsPlayerBeingChased { get; }

        /// <summary>
        /// Current speed, which may differ from PlayerChosenSpeed when the chosen speed is not
        /// allowed.
        /// </summary>
        EMovementSpeed PlayerSpeed { get; }
        /// <summary>
        /// Speed the player chose; SetPlayerSpeed changes it.
        /// </summary>
        EMovementSpeed PlayerChosenSpeed { get; }
        /// <summary>
        /// Check this before SetPlayerSpeed, since not every speed is allowed in every state.
        /// </summary>
        bool IsPlayerSpeedAllowed(EMovementSpeed _speed);
        /// <summary>
        /// Requests a new player speed.
        /// </summary>
        void SetPlayerSpeed(EMovementSpeed _speed);

        /// <summary>
        /// Current alert level of the player.
        /// </summary>
        EAlertLevel PlayerAlertLevel { get; }
        /// <summary>
        /// Notoriety as a whole number; RoundNotoriety applies the same rounding to a raw value.
        /// </summary>
        int PlayerNotoriety { get; }
        /// <summary>
        /// Converts a raw float notoriety into the int shown to the player.
        /// </summary>
        int RoundNotoriety(float _notoriety);

        /// <summary>
        /// Id of the object the player is interacting with.
        /// </summary>
        EntityId CurrentInteractionObject { get; }
        /// <summary>
        /// Id of the NPC the player is interacting with.
        /// </summary>
        EntityId CurrentInteractionNpc { get; }

        /// <summary>
        /// Returns whether the revive was carried out.
        /// </summary>
        bool Revive();
        #endregion

        #region Character info
        /// <summary>
        /// This is a helper method meant to handle the Interface selection events
        /// This "Link" has for objective to avoid multiple instances of
        /// SelectionHelper separate object's selection controls and to centralize
        /// object's selections events.
        /// </summary>
        EntityId SelectedEntityId { get; }

        /// <summary>
        /// Map icon type for an entity.
        /// </summary>
        EMapIconType GetMapIconType(EntityId _entityId);

        /// <summary>
        /// Static humanoid definition of an entity.
        /// </summary>
        global::Database.IReadonlyHumanoidDef GetHumanoidDef(EntityId _entityId);
        /// <summary>
        /// Appearance data of a character entity.
        /// </summary>
        Assets.Scripts.Database.IReadonlyCharacterAppearance GetCharacterAppearance(EntityId _entityId);

        /// <summary>
        /// Threat level of an entity.
        /// </summary>
        int GetThreatLevel(EntityId _entityId);
        /// <summary>
        /// Display name of an entity.
        /// </summary>
        string GetUnitName(EntityId _entityId);

        /// <summary>
        /// Tells you if an object has a certain StatValue out of its StatValueCollection
        /// </summary>
        /// <param name="_entityId">entity to check</param>
        /// <param name="_statType">enum of stat in question</param>
        /// <returns></returns>
        bool HasStatValue(EntityId _entityId, StatTypes.EStatType _statType);
        /// <summary>
        /// Use HasStatValue first. The typed getters require the stat to exist with a matching
        /// type.
        /// </summary>
        string GetStatValue_string(EntityId _entityId, StatTypes.EStatType _statType);
        /// <summary>
        /// Int variant of the typed stat getters.
        /// </summary>
        int GetStatValue_int(EntityId _entityId, StatTypes.EStatType _statType);
        /// <summary>
        /// Float variant of the typed stat getters.
        /// </summary>
        float GetStatValue_float(EntityId _entityId, StatTypes.EStatType _statType);
        /// <summary>
        /// Bool variant of the typed stat getters.
        /// </summary>
        bool GetStatValue_bool(EntityId _entityId, StatTypes.EStatType _statType);

        /// <summary>
        /// Get current HP as value between 0.0 and 1.0
        /// </summary>
        /// <param name="_entityId">entity to be checked for its current health points</param>
        /// <returns></returns>
        float GetNormalizedHealth(EntityId _entityId);

        /// <summary>
        /// Answers the offer an NPC made; RejectOffer is the alternative answer.
        /// </summary>
        void CharacterInteraction_AcceptOffer(EntityId _npcId);
        /// <summary>
        /// Rejects the offer from the NPC.
        /// </summary>
        void CharacterInteraction_RejectOffer(EntityId _npcId);

        #endregion

        #region Player Buffs
        /// <summary>
        /// The Prototype_ prefix marks this flag as part of a prototype feature.
        /// </summary>
        bool Prototype_BuffTimerDisabled { get; set; }

        /// <summary>
        /// Active buffs of one entity; each element gives its type and timing.
        /// </summary>
        IActiveBuff[] GetBuffs(EntityId _entity);
        #endregion

        #region Skill

        // skill wheel
        Utilities.Enum<SkillTypes>[] SkillWheel { get; }

        // skill capabilities
        bool Has(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Separate from Has: an owned skill may still not be selectable.
        /// </summary>
        bool CanBeSelected(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Returns whether the selection took effect.
        /// </summary>
        bool Select(Utilities.Enum<SkillTypes> _type);

        /// <summary>
        /// Skill currently selected.
        /// </summary>
        Utilities.Enum<SkillTypes> SelectedSkill { get; }

        /// <summary>
        /// When false, _availabilityFlags gives the reasons as combined ESkillAvailabilityFlags
        /// bits.
        /// </summary>
        bool CanBeTriggered(Utilities.Enum<SkillTypes> _type, out ESkillAvailabilityFlags _availabilityFlags);
        /// <summary>
        /// Same check against an explicit target entity.
        /// </summary>
        bool CanBeTriggered(Utilities.Enum<SkillTypes> _type, EntityId _entityId, out ESkillAvailabilityFlags _availabilityFlags);
        /// <summary>
        /// Same check using SelectedEntityId as the target.
        /// </summary>
        bool CanBeTriggeredOnSelectedEntity(Utilities.Enum<SkillTypes> _type, out ESkillAvailabilityFlags _availabilityFlags);
        /// <summary>
        /// Overloads mirror the CanBeTriggered variants. Each returns whether the skill actually
        /// fired.
        /// </summary>
        bool Trigger(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Triggers the skill on an explicit target entity.
        /// </summary>
        bool Trigger(Utilities.Enum<SkillTypes> _type, EntityId _entityId);
        /// <summary>
        /// Triggers the skill on SelectedEntityId.
        /// </summary>
        bool TriggerOnSelectedEntity(Utilities.Enum<SkillTypes> _skillType);

        /// <summary>
        /// Check this before Abort; not every skill can be aborted.
        /// </summary>
        bool CanBeAborted(Utilities.Enum<SkillTypes> _skillType);
        /// <summary>
        /// Returns whether the abort happened.
        /// </summary>
        bool Abort(Utilities.Enum<SkillTypes> _skillType);

        // query specialized skills
        ESkillState GetState(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Activity and cooldown times are ints, unlike the float GameTime.
        /// </summary>
        bool GetIsActive(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Start of the skill's active phase.
        /// </summary>
        int GetActivityStart(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// End of the skill's active phase.
        /// </summary>
        int GetActivityEnd(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Length of the skill's active phase.
        /// </summary>
        int GetActivityDuration(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// True while the skill is cooling down.
        /// </summary>
        bool GetIsCoolingDown(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Start of the cooldown.
        /// </summary>
        int GetCoolDownStart(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// End of the cooldown.
        /// </summary>
        int GetCoolDownEnd(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Length of the cooldown.
        /// </summary>
        int GetCoolDownDuration(Utilities.Enum<SkillTypes> _type);
        /// <summary>
        /// Database id of the skill.
        /// </summary>
        global::Database.GameID GetGameID(Utilities.Enum<SkillTypes> _type);
        #endregion

        #region Ep/GB Entities
        /// <summary>
        /// Icons are created and released through the facade; pair each CreateEntityIcon with
        /// ReleaseEntityIcon.
        /// </summary>
        IEntityIcon CreateEntityIcon();
        /// <summary>
        /// Releases an icon made by CreateEntityIcon.
        /// </summary>
        void ReleaseEntityIcon(IEntityIcon _icon);

        /// <summary>
        /// Attach and remove an icon using the same entity and icon pair.
        /// </summary>
        void AddEntityIcon(EntityId _entityId, IEntityIcon _icon);
        /// <summary>
        /// Detaches the icon from the entity.
        /// </summary>
        void RemoveEntityIcon(EntityId _entityId, IEntityIcon _icon);

        /// <summary>
        /// Default visibility of an entity's icon.
        /// </summary>
        bool GetDefaultEntityIconVisibility(EntityId _entityId);
        /// <summary>
        /// Sets the default icon visibility of an entity.
        /// </summary>
        void SetDefaultEntityIconVisibility(EntityId _entityId, bool _visibility);
        #endregion

        #region Widgets
        /// <summary>
        ///  Sends a signal to all subscribed widgets, that the widget with the path _path
        ///  got pressed.
        /// </summary>
        /// <param name="_path"></param>
        void WidgetGotPressed(string _path);
        #endregion
    }

    #endregion

    #region Delegates
    /// <summary>
    /// Reports a change in skill availability together with the reason flags.
    /// </summary>
    public delegate void SkillAvailabilityHandler(Utilities.Enum<SkillTypes> _skillType, bool _available, ESkillAvailabilityFlags _availabilityFlags);
    #endregion
}
