/*
 * Turns a child PlayAudio on while the player is inside a sphere trigger, and off when the player
 * leaves or this component is disabled. When no PlayAudio is assigned, Awake creates one on a new
 * child: any AudioSource on this object has its settings copied to the child's source and is then
 * destroyed. The trigger SphereCollider's radius is then set to the child AudioSource's
 * maxDistance. In the editor, enabling and disabling this component leave PlayAudio's state alone.
 */
namespace Assets.Scripts.Audio
{
    using Assets.Scripts.Mission.Logic;
    using Assets.Scripts.Mission.Logic.Entities;

    using SolraDor.Utils.Extensions;

    using UnityEngine;

    [RequireComponent(typeof(SphereCollider))]
    [ExecuteInEditMode]
    public class PlayAudioTrigger : MonoBehaviour
    {
        public PlayAudio PlayAudio;

        private SphereCollider m_collider;

        private AudioSource m_audio;

        private void Awake()
        {
            m_audio = GetComponent<AudioSource>();

            SetupHierarchy();
            // Must follow SetupHierarchy, because the radius comes from PlayAudio.Audio.
            SetupCollision();
        }

        private void SetupHierarchy()
        {
            if (this.PlayAudio == null)
            {
                GameObject play = new GameObject("PlayAudio");
                play.transform.parent = transform;
                play.transform.localPosition = Vector3.zero;

                AudioSource source = play.AddComponent<AudioSource>();
                if (m_audio != null)
                {
                    AudioSourceFactory.CopyFromTemplate(m_audio, source);
                    // The template source is destroyed after copying, so only the child's source
                    // remains.
                    Destroy(m_audio);
                }

                this.PlayAudio = play.AddComponent<PlayAudio>();
            }
        }

        private void SetupCollision()
        {
            m_collider = gameObject.AddComponentIfNotExist<SphereCollider>();
            m_collider.isTrigger = true;
            // The trigger radius matches the range at which the sound is audible.
            m_collider.radius = this.PlayAudio.Audio.maxDistance;
        }

        private void OnEnable()
        {
            if (Application.isEditor)
            {
                return;
            }

            // Set from the current distance instead of waiting for a trigger event.
            this.PlayAudio.enabled = IsPlayerInsideTrigger();
        }

        private void OnDisable()
        {
            if (Application.isEditor)
            {
                return;
            }

            this.PlayAudio.enabled = false;
        }

        private bool IsPlayerInsideTrigger()
        {
            // Unsquared world distance, compared against the collider radius.
            return Vector3.Distance(transform.position, PlayerHelper.Entity.Position) < m_collider.radius;
        }

        private bool IsPlayer(Collider _collider)
        {
            EntityWrapperComponent wrapperComponent = _collider.GetComponent<EntityWrapperComponent>();
            // Only a player character entity counts; colliders without an EntityWrapperComponent
            // are ignored.
            return wrapperComponent != null && wrapperComponent.Entity.Type == EntityTypes.EType.PlayerCharacter;
        }

        private void OnTriggerEnter(Collider _collider)
        {
            if (IsPlayer(_collider))
            {
                this.PlayAudio.enabled = true;
            }
        }

        private void OnTriggerExit(Collider _collider)
        {
            if (IsPlayer(_collider))
            {
                this.PlayAudio.enabled = false;
            }
        }
    }
}
