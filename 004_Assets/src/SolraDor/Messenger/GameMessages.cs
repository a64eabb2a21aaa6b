/*
 * Message classes carried by the messenger, each holding the data of one game event: stat changes,
 * skill and buff events, NPC kills, movement along navigation paths, off-mesh link traversal,
 * parkour actions and their updates, plus a record of listener counts per message type. Values are
 * set in constructors behind private or protected setters, except AvailabilityFlags and the public
 * fields of JumpHorizontalToWallEvent. The parkour start and update classes share bases whose Type
 * or UpdateType is set by each subclass constructor, so that field identifies the subclass.
 */
#region

using System;
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using UnityEngine;

#endregion

namespace SolraDor.Messenger
{
    //The state of a StatValue should never be changed within the message, create a clone, change the state and assign

    public class StatValueChangedEvent : Message
    {
        /// <summary>
        /// Carries the current value read-only and the previous value through a wrapper, so
        /// receivers can compare the two.
        /// </summary>
        public StatValueChangedEvent(IEntity _owner, IReadonlyStatValue _statValue, IStatValueWrapper _prevValueWrapper)
        {
            Owner = _owner;
            StatValue = _statValue;
            PreviousValueWrapper = _prevValueWrapper;
        }

        public IEntity Owner { get; private set; }

        public IReadonlyStatValue StatValue { get; private set; }

        public IStatValueWrapper PreviousValueWrapper { get; private set; }
    }

    public class SkillEvent : Message
    {
        /// <summary>
        /// Each public constructor chains here, filling what it lacks with defaults: turn duration
        /// 0, target NpcType null and availability Unknown.
        /// </summary>
        private SkillEvent(EntityId _entityId, ESkillEventType _subType, Enum<SkillTypes> _skillType, int _turnDuration, NpcType _targetNpcType, ESkillAvailabilityFlags _availabilityFlags)
        {
            EntityId = _entityId;
            SubType = _subType;
            SkillType = _skillType;
            TurnDuration = _turnDuration;
            TargetNpcType = _targetNpcType;
            AvailabilityFlags = _availabilityFlags;
        }

        public SkillEvent(EntityId _entityId, ESkillEventType _subType, Enum<SkillTypes> _skillType, NpcType _targetNpcType) : this(_entityId, _subType, _skillType, 0, _targetNpcType, ESkillAvailabilityFlags.Unknown)
        {
        }

        public SkillEvent(EntityId _entityId, ESkillEventType _subType, Enum<SkillTypes> _skillType, int _turnDuration) : this(_entityId, _subType, _skillType, _turnDuration, null, ESkillAvailabilityFlags.Unknown)
        {
        }

        public SkillEvent(EntityId _entityId, ESkillEventType _subType, Enum<SkillTypes> _skillType, int _turnDuration, ESkillAvailabilityFlags _availabilityFlags) : this(_entityId, _subType, _skillType, _turnDuration, null, _availabilityFlags)
        {
        }

        public SkillEvent(EntityId _entityId, ESkillEventType _subType, Enum<SkillTypes> _skillType) : this(_entityId, _subType, _skillType, 0, null, ESkillAvailabilityFlags.Unknown)
        {
        }

        public EntityId EntityId { get; private set; }

        public ESkillEventType SubType { get; private set; }

        public Enum<SkillTypes> SkillType { get; private set; }

        public int TurnDuration { get; private set; }

        public NpcType TargetNpcType { get; private set; }

        /// <summary>
        /// The only publicly settable property here, so it can change after the event is built.
        /// </summary>
        public ESkillAvailabilityFlags AvailabilityFlags { get; set; }
    }

    public class BuffEvent : Message
    {
        public BuffEvent( IBuff _buff, EntityId _entity, bool _gotRemoved )
        {
            Buff = _buff;
            Removed = _gotRemoved;
            Entity = _entity;
        }

        public IBuff Buff { get; private set; }

        public bool Removed { get; private set; }

        public EntityId Entity { get; private set; }
    }

    public sealed class NPCKillEvent : Message
    {
        public NPCKillEvent( NpcCharacter _entity )
        {
            LogicEntity = _entity;
        }

        public NpcCharacter LogicEntity { get; private set; }
    }

    public class TraverseLinkFinishedEvent : Message
    {

        public TraverseLinkFinishedEvent( Vector3 _targetPosition )
        {
            TargetPosition = _targetPosition;
        }

        public Vector3 TargetPosition { get; private set; }
    }

    public class TraverseLinkStartedEvent : Message
    {

        public TraverseLinkStartedEvent( Vector3 _targetPosition )
        {
            TargetPosition = _targetPosition;
        }

        public Vector3 TargetPosition { get; private set; }
    }

    /// <summary>
    /// SerializableAttribute is not inherited, so each event class carries it in addition to the
    /// base Message.
    /// </summary>
    [Serializable]
    public class MoveToEvent : Message
    {
        public enum EInputType
        {
            Hotspot,
            GroundTap,
            GroundDrag
        }

        /// <summary>
        /// Facing is off with a zero direction in this overload, while the one taking
        /// _facingDirection turns it on; speed factor defaults to -1, link to null, dispatcher to
        /// Unknown and decal hiding to off.
        /// </summary>
        public MoveToEvent( NavMeshPath _path, EInputType _type, float _speedFactor = -1.0f, OffMeshLink _link = null, EDispatcherType _dispatcher = EDispatcherType.Unknown, bool _hideDecals = false )
        {
            Path = _path;
            Type = _type;
            SpeedFactor = _speedFactor;
            Link = _link;
            Dispatcher = _dispatcher;
            EnableFacing = false;
            FacingDirection = Vector3.zero;
            HideDecals = _hideDecals;
        }

        public MoveToEvent( NavMeshPath _path, Vector3 _facingDirection, EInputType _type, float _speedFactor = -1.0f, OffMeshLink _link = null, EDispatcherType _dispatcher = EDispatcherType.Unknown, bool _hideDecals = false )
        {
            Path = _path;
            Type = _type;
            SpeedFactor = _speedFactor;
            Link = _link;
            Dispatcher = _dispatcher;
            EnableFacing = true;
            FacingDirection = _facingDirection;
            HideDecals = _hideDecals;
        }

        public NavMeshPath Path { get; private set; }

        public EInputType Type { get; private set; }

        public float SpeedFactor { get; private set; }

        public float DeltaPercentage { get; private set; }

        public OffMeshLink Link { get; private set; }

        public EDispatcherType Dispatcher { get; private set; }

        public bool EnableFacing { get; private set; }

        public Vector3 FacingDirection { get; private set; }

        public bool HideDecals { get; private set; }
    }

    [Serializable]
    public class ParcourEvent : Message
    {
        /// <summary>
        /// Each member matches one subclass below: UseLinkEvent, JumpAnywhereEvent,
        /// ClimbReboundEvent and JumpHorizontalToWallEvent.
        /// </summary>
        public enum EParcourType
        {
            UseLink,
            JumpAnywhere,
            ClimbRebound,
            JumpHorizontalToWall
        }

        /// <summary>
        /// The base constructor leaves Type at its default, the first member UseLink, so a bare
        /// ParcourEvent reads as UseLink.
        /// </summary>
        public ParcourEvent()
        {
        }

        public EParcourType Type { get; protected set; }
    }

    [Serializable]
    public class JumpAnywhereEvent : ParcourEvent
    {
        public JumpAnywhereEvent( Vector3 _landPosition )
        {
            LandPosition = _landPosition;
            Type = EParcourType.JumpAnywhere;
        }

        public Vector3 LandPosition { get; private set; }
    }

    [Serializable]
    public class JumpHorizontalToWallEvent : ParcourEvent
    {
        /// <summary>
        /// Public fields rather than properties, so they stay writable after construction.
        /// </summary>
        public ClimbRoute Route;
        public Vector3 TargetPosition;
        public Vector3 StartPosition;

        public JumpHorizontalToWallEvent( ClimbRoute _route, Vector3 _startPosition, Vector3 _targetPosition )
        {
            Route = _route;
            StartPosition = _startPosition;
            TargetPosition = _targetPosition;
            Type = EParcourType.JumpHorizontalToWall;
        }
    }

    [Serializable]
    public class ClimbReboundEvent : ParcourEvent
    {
        public ClimbReboundEvent( Vector3 _wallPoint, Vector3 _wallNormal )
        {
            Type = EParcourType.ClimbRebound;
            WallPoint = _wallPoint;
            WallNormal = _wallNormal;
        }

        public Vector3 WallPoint { get; private set; }

        public Vector3 WallNormal { get; private set; }
    }

    [Serializable]
    public class UseLinkEvent : ParcourEvent
    {
        public UseLinkEvent( OffMeshLinkEntity _link )
        {
            Type = EParcourType.UseLink;
            Link = _link;
        }

        public OffMeshLinkEntity Link { get; private set; }
    }

    [Serializable]
    public class ParcourUpdateEvent : Message
    {
        public enum EUpdateType
        {
            Input,
            Cancel
        }

        /// <summary>
        /// As with ParcourEvent, a bare instance keeps UpdateType at its default, Input.
        /// </summary>
        public ParcourUpdateEvent()
        {
        }

        public EUpdateType UpdateType { get; protected set; }
    }

    [Serializable]
    public class ParcourInputEvent : ParcourUpdateEvent
    {
        public ParcourInputEvent( Vector3 _direction )
        {
            UpdateType = EUpdateType.Input;
            Direction = _direction;
        }

        public Vector3 Direction { get; private set; }
    }

    [Serializable]
    public class ParcourCancelEvent : ParcourUpdateEvent
    {
        public enum ECancelType
        {
            Hit,
            Die,

            /// <summary>
            /// These aliases share the values of Hit and Die, so Damaged equals Hit and Dead equals
            /// Die, and a switch cannot list both names of a pair as case labels.
            /// </summary>
            Damaged = Hit,
            Dead = Die,
        }

        public ParcourCancelEvent( EntityId _targetId, ECancelType _eCancelCancelType )
        {
            UpdateType = EUpdateType.Cancel;
            CancelType = _eCancelCancelType;
            TargetId = _targetId;
        }

        public ECancelType CancelType { get; private set; }

        /// <summary>
        /// The protected setter lets subclasses change TargetId, unlike CancelType.
        /// </summary>
        public EntityId TargetId { get; protected set; }
    }

    public sealed class MessageInformation
    {
        /// <summary>
        /// Pairs a message type with the listener count given at construction; both are fixed
        /// afterwards.
        /// </summary>
        public MessageInformation(Type _type, int _numListeners)
        {
            Type = _type;
            RegisteredListeners = _numListeners;
        }

        public Type Type { get; private set; }

        public int RegisteredListeners { get; private set; }
    }
}
