/*
 * A hideout object with three seat slots (player, left NPC, right NPC). Each seat stores a
 * position, an orientation, a small random sideways offset and an occupant id. It also records the
 * turn an assassination started, and CanInteract uses that turn to block interaction for a period
 * afterwards.
 */
using System;
using AcierProtocol;
using UnityEngine;
using Assets.Scripts.Mission.Logic.Components;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class Bench : HideoutObject
    {
        public Bench()
        {
            // Zero means no assassination has started, which CanInteract treats as no restriction.
            AssassinationStartTurn = 0;
        }

        public class Seat
        {
            public Seat(Bench _bench, Vector3 _position, Quaternion _orientation, Vector3 _randomOffset)
            {
                Bench = _bench;
                Position = _position;
                Orientation = _orientation;
                RandomOffset = _randomOffset;
                // A new seat starts unoccupied.
                EntityId = EntityId.InvalidId;
            }

            public Bench Bench
            {
                get;
                set;
            }

            public Vector3 Position
            {
                get;
                set;
            }

            public Quaternion Orientation
            {
                get;
                set;
            }

            public Vector3 RandomOffset
            {
                get;
                set;
            }

            public EntityId EntityId
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Slots stay null until SetSeat fills them, so GetSeat returns null for an unset seat.
        /// </summary>
        Seat[] m_seats = new Seat[(Int32)ESeats.Count];

        public enum ESeats : int
        {
            Player,
            LeftNPC,
            RightNPC,
            /// <summary>
            /// Count only sizes the seat array and is not a seat itself.
            /// </summary>
            Count
        }

        public override EntityTypes.EType Type
        {
            get
            {
                return EntityTypes.EType.Bench;
            }
        }

        public Seat GetSeat(ESeats _seat)
        {
            return m_seats[(Int32)_seat];
        }

        public void SetSeat(ESeats _seat, Vector3 _position, Quaternion _orientation)
        {
            m_seats[(Int32)_seat] = new Seat(this, _position, _orientation, GetRandomOffset(_orientation));
        }

        public Int32 AssassinationStartTurn
        {
            get;
            set;
        }

        /// <summary>
        /// Scales the unit X axis by a random factor between -0.15 and 0.15, then rotates it into
        /// the seat's orientation. For example, a factor of 0.1 with the identity rotation gives
        /// (0.1, 0, 0): the offset lies along the seat's local right axis.
        /// </summary>
        static Vector3 GetRandomOffset(Quaternion _orientation)
        {
            Vector3 randomOffset = Vector3.right;
            randomOffset.x *= LogicMain.Random.Rand(-0.15f, 0.15f);
            randomOffset = _orientation * randomOffset;
            return randomOffset;
        }

        public override Boolean CanInteract()
        {
            Boolean canInteract = base.CanInteract();

            if (canInteract)
            {
                if (AssassinationStartTurn == 0)
                {
                    canInteract = true;
                }
                else
                {
                    // Example: a start turn of 500 blocks turns up to 600 (600 < 600 is false) and
                    // allows interaction from turn 601. This applies only when the base
                    // CanInteract already returned true.
                    canInteract = (AssassinationStartTurn + 100f) < LogicMain.CurrentTurn;
                }
            }
            return canInteract;
        }
    }
}
