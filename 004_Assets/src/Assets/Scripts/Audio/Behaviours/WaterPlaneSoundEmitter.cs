/*
 * Keeps a sound instance on the water area outlined by the WaterPlaneSoundSender's border
 * transforms. The instance sits at the player's x/z while the player is inside the polygon,
 * otherwise at the closest point on it, always at the border's mean height. OnEnable instantiates
 * the sender's audio configuration under the sender, flattens the border points to 2D once and
 * reads the range from the instance's AudioSource. Each frame the squared distance to that point
 * is compared with the squared maxDistance, and changes go to Trigger subscribers, whose true
 * return lets the flag flip.
 */
namespace Assets.Scripts.Audio.Behaviours
{
    using Assets.Scripts.Engine.ExtensionMethods;

    using UnityEngine;
    using Assets.Scripts.Network.Missions.Helpers;

    public class WaterPlaneSoundEmitter : MonoBehaviour
    {
        private float m_enterRadius;

        private bool m_isActive;

        private WaterPlaneSoundSender m_sender;

        /// <summary>
        /// Taken once in OnEnable, so border transforms that move later are not reflected.
        /// </summary>
        private Vector2[] m_corners;

        private GameObject m_instance;

        /// <summary>
        /// Mean y of the border transforms, used as the height of the sound's position.
        /// </summary>
        private float m_height;

        private Vector3 m_targetPos;

        public delegate bool WaterPlaneTriggerDelegate(WaterPlaneSoundEmitter _sender, bool _activated);
    	public event WaterPlaneTriggerDelegate Trigger;

        public AudioSource AudioSource { get; private set; }
        public float Distance { get; private set; }

        public void OnDrawGizmosSelected()
        {
            if (m_sender.Border == null)
            {
                return;
            }

            // Running i up to Count closes the outline: with 4 points, i = 4 draws from index 3
            // back to index 0.
            for (int i = 1; i <= m_sender.Border.Count; i++)
            {
                Vector3 p1 = m_sender.Border[(i - 1) % m_sender.Border.Count].position;
                Vector3 p2 = m_sender.Border[i % m_sender.Border.Count].position;

                Gizmos.DrawLine(p1, p2);
            }

            // Shows the last position computed in Update.
            Gizmos.DrawSphere(m_targetPos, 3);
        }

        public void OnEnable()
        {
            m_sender = GetComponent<WaterPlaneSoundSender>();
            m_instance = (GameObject)Instantiate(m_sender.AudioConfiguration);
            m_instance.transform.parent = m_sender.transform;
            m_instance.transform.localPosition = Vector3.zero;

            m_corners = GetPositions();

            AudioSource = m_instance.GetComponent<AudioSource>();
            // Squared to match sqrMagnitude: maxDistance 30 gives 900.
            m_enterRadius = AudioSource.maxDistance * AudioSource.maxDistance;
    	}

        private Vector2[] GetPositions()
        {
            int count = m_sender.Border.Count;

            Vector2[] outPositions = new Vector2[count];
            m_height = 0;

            for (int i = 0; i < count; i++)
            {
                outPositions[i] = m_sender.Border[i].position.To2D();
                m_height += m_sender.Border[i].position.y;
            }

            m_height /= count;

            return outPositions;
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

            Vector3 playerPos = LogicMain.PlayerEntity.Position;

            if (MissionMathHelper.IsInside(m_corners, playerPos))
            {
                // Inside the polygon only the height differs from the player's position.
                m_targetPos = new Vector3(playerPos.x, m_height, playerPos.z);
            }
            else
            {
                // Outside the polygon, the nearest 2D point is lifted back to the water height.
                m_targetPos = MissionMathHelper.ClosestPointOnPolygon(m_corners, playerPos).To3D(m_height);            
            }
            
            m_instance.transform.position = m_targetPos;

            // Squared. Inside the polygon this is the squared vertical gap: a player 2 units above
            // the water gives 4.
            Distance = (playerPos - m_targetPos).sqrMagnitude;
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

                // A false return or no subscriber leaves the flag as is, so the change is offered
                // again the next frame.
                if (Trigger != null && Trigger(this, value))
                {
                    m_isActive = value;
                }
            }
        }
    }
}
