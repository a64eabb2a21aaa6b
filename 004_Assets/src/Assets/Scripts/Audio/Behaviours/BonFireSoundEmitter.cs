/*
 * Each frame while the logic runs and the player is active, compares the squared player distance
 * with the square of the AudioSource's maxDistance. Crossings of that range are offered to Trigger
 * subscribers, and the active flag flips only when a subscriber returns true.
 */
namespace Assets.Scripts.Audio.Behaviours
{
    using SolraDor.Utils.Extensions;

    using UnityEngine;

    public class BonFireSoundEmitter : MonoBehaviour
    {
        private float m_enterRadius;

        private bool m_isActive;

        public delegate bool BonFireTriggerDelegate(BonFireSoundEmitter _sender, bool _activated);
    	public event BonFireTriggerDelegate Trigger;

        public AudioSource AudioSource { get; private set; }
        /// <summary>
        /// Squared distance, not metres.
        /// </summary>
        public float Distance { get; private set; }

        public void OnEnable()
    	{
            AudioSource = gameObject.AddComponentIfNotExist<AudioSource>();
            // Squared so it can be compared with sqrMagnitude; maxDistance 20 gives 400. It is
            // read only on enable.
            m_enterRadius = AudioSource.maxDistance * AudioSource.maxDistance;
    	}

        public void Update()
        {
            if (!LogicMain.IsRunning)
            {
                return;
            }

            if (!LogicMain.PlayerEntity.IsActive)
            {
                return;
            }

            Distance = (LogicMain.PlayerEntity.Position - transform.position).sqrMagnitude;
            IsActive = Distance < m_enterRadius;
        }

        public bool IsActive
        {
            get
            {
                return m_isActive;
            }
            set
            {
                if (m_isActive == value)
                {
                    return;
                }

                // With no subscriber the flag never changes. A subscriber returning false is asked
                // again on the next frame.
                if (Trigger != null && Trigger(this, value))
                {
                    m_isActive = value;
                }
            }
        }
    }
}
