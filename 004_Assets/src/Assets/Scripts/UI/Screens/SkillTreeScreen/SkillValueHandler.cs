/*
 * Shows one skill's level badge in a tier, or its lock sprite with a lock effect animation.
 * InitScreen creates the effect object once, and it must run before Init, UpdateHandler or
 * StartAnimationExternally, which all use it. Init records which tier, skill type and data to read
 * and remembers the previous locked state. UpdateHandler then compares the current lock state of
 * the skill and its tier against that memory to choose between a static lock, the animated lock,
 * or the level value. The animation runs as a coroutine, which sets m_animationIsRunning while it
 * plays.
 */
using SolraDor.Utils;
using System.Collections;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
    using Animation = UnityEngine.Animation;
    public class SkillValueHandler : MonoBehaviour
    {
        #region Private serialized members
        [SerializeField]
        private ValueHandler m_valueHandler;

        [SerializeField]
        private UISprite m_LockedSprite;

        [SerializeField]
        private GameObject m_effectPrefab;
        #endregion

        #region Private members

        /// <summary>
        /// The effect object is created as a sibling of this object, under the same parent, and it
        /// is destroyed in OnDestroy.
        /// </summary>
        private GameObject m_effectObject;
        private Animation m_animation;
        private bool m_animationIsRunning;

        #endregion

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                gameObject.SetActive(value);
            }
        }

        private SkillTreeData m_data;
        private int m_tierIndex;
        private AssassinSkillInTraining.SkillType m_type;
        /// <summary>
        /// Holds the skill's locked flag from the last Init or UpdateHandler. A change from
        /// unlocked to locked is what starts the lock animation.
        /// </summary>
        private bool m_oldLockedStatus;
        private AcierProtocol.Assassin m_lastSelectedAssasin;
        private bool m_visible;

        #region Interface

        public void InitScreen()
        {
            if (m_effectObject == null)
            {
                // The null check keeps repeated InitScreen calls from making more effect copies.
                // The Animation component is taken from the prefab's first child.
                m_effectObject = NGUITools.AddChild(transform.parent.gameObject, m_effectPrefab);
                m_effectObject.SetActive(false);
                m_animation = m_effectObject.transform.GetChild(0).GetComponent<Animation>();
            }
        }

        /// <summary>
        /// The old locked status is captured only for Common and Specialization skills. Other types
        /// keep whatever value they had before.
        /// </summary>
        public void Init(SkillTreeData _data, int _tierIndex, AssassinSkillInTraining.SkillType _type)
        {
            m_effectObject.SetActive(false);

            if (_type == AssassinSkillInTraining.SkillType.Common || _type == AssassinSkillInTraining.SkillType.Specialization)
            {
                // If the assassin is the same one as last time, the lock status is read with the
                // previous data, tier and type before those fields are overwritten. A different
                // assassin reads the status from the incoming arguments instead.
                if (ReferenceEquals(m_lastSelectedAssasin, _data.Assassin))
                {
                    m_oldLockedStatus = m_data.GetSkill(m_data.PrimarySelected, m_tierIndex, m_type).Locked;
                }
                else
                {
                    m_oldLockedStatus = _data.GetSkill(_data.PrimarySelected, _tierIndex, _type).Locked;
                }
            }

            m_data = _data;
            m_tierIndex = _tierIndex;
            m_type = _type;

            m_animationIsRunning = false;
            m_lastSelectedAssasin = _data.Assassin;

            m_valueHandler.Init(_data);
        }

        /// <summary>
        /// The _skill argument is not read. The skill is always looked up again from the stored
        /// data, tier index and type.
        /// </summary>
        public void UpdateHandler(SkillData _skill = null)
        {
            var skill = m_data.GetSkill(m_data.PrimarySelected, m_tierIndex, m_type);

            DisableAll();

            var tier = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetTier(skill.TierId,
                m_data.PrimarySelected ? AssassinSkillInTraining.SkillClass.Primary : AssassinSkillInTraining.SkillClass.Secondary);

            // This branch covers a locked skill in an unlocked tier. If the skill was already
            // locked before, the lock sprite appears at once. If it has just become locked (old
            // status false), the lock animation plays instead, unless an animation is already
            // running.
            if (skill.Locked && !tier.Locked())
            {
                if (!m_animationIsRunning)
                {
                    if (m_oldLockedStatus)
                    {
                        m_LockedSprite.alpha = 1.0f;
                        m_LockedSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        // The coroutine runs for exactly the clip's length, for example 1.5
                        // seconds if the clip is 1.5 seconds long.
                        StartCoroutine(PlayAnimation(m_animation.clip.length));
                    }
                }
            }
            else
            {
                m_valueHandler.Visible = true;
                m_valueHandler.Value = skill.Level;

                if (m_animationIsRunning)
                {
                    StopAllCoroutines();
                }                
            }

            // A locked tier or an unlocked skill hides both the lock sprite and the effect. This
            // also overrides any sprite the branch above switched on.
            if (tier.Locked() || !skill.Locked)
            {
                m_LockedSprite.gameObject.SetActive(false);
                m_effectObject.SetActive(false);
            }

            // The value badge is set to its locked look when either the tier or the skill is
            // locked.
            if (tier.Locked() || skill.Locked)
            {
                m_valueHandler.Locked = true;
            }

            // Stored so the next UpdateHandler can tell a fresh lock from one that already
            // existed.
            m_oldLockedStatus = skill.Locked;
        }
        #endregion

        #region MonoBehaviour implementation

        void OnDestroy()
        {
            m_animation = null;
            m_lastSelectedAssasin = null;
            m_data = null;
            if (m_effectObject != null)
            {
                NGUITools.Destroy(m_effectObject);
            }
            m_effectObject = null;
        }
        
        #endregion

        private void DisableAll()
        {
            m_LockedSprite.gameObject.SetActive(false);
            m_valueHandler.Visible = false;
        }

        /// <summary>
        /// The lock sprite stays transparent while the effect plays. Time is summed from
        /// Time.deltaTime, so with a 1.5 second clip at 60 fps it ends after about 90 frames. The
        /// effect is then hidden, the sprite is shown at full alpha, and the running flag is
        /// cleared.
        /// </summary>
        private IEnumerator PlayAnimation(float _time)
        {
            float counter = 0;
            m_animationIsRunning = true;            
            m_LockedSprite.alpha = 0.0f;
            m_effectObject.SetActive(true);
            m_animation.Play();
            
            while(true)
            {   
                counter += Time.deltaTime;

                if (counter > _time)
                {
                    m_effectObject.SetActive(false);
                    m_LockedSprite.alpha = 1.0f;
                    m_LockedSprite.gameObject.SetActive(true);
                    m_animationIsRunning = false;

                    yield break;                    
                }

                yield return null;
            }
            
        }

        /// <summary>
        /// Starts the lock animation on request, but only for Common or Specialization skills that
        /// are locked inside an unlocked tier.
        /// </summary>
        public void StartAnimationExternally()
        {
            var skill = m_data.GetSkill(m_data.PrimarySelected, m_tierIndex, m_type);
            var tier = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetTier(skill.TierId,
                m_data.PrimarySelected ? AssassinSkillInTraining.SkillClass.Primary : AssassinSkillInTraining.SkillClass.Secondary);

            if (!tier.Locked() && skill.Locked)
            {
                if (skill.SkillType == AssassinSkillInTraining.SkillType.Common || skill.SkillType == AssassinSkillInTraining.SkillType.Specialization)
                {
                    // If the clip is still playing, the old coroutine is stopped and the
                    // "SkillLockEffect" state is rewound to time 0, so the animation restarts from
                    // its first frame.
                    if (m_animation.isPlaying)
                    {
                        StopAllCoroutines();
                        m_animation.GetComponent<Animation>()["SkillLockEffect"].time = 0;                        
                    }

                    StartCoroutine(PlayAnimation(m_animation.clip.length));
                }
            }

        }
    }
}
