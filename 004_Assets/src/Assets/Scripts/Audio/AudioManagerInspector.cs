/*
 * Component that holds serialized audio setup set in the Unity Inspector: the channel and
 * audio-source-factory objects, the listener and two slow-motion values. It exposes them through
 * getter-only properties, so other code can read them but cannot reassign them.
 */
using System;
using Database;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Audio
{
    public class AudioManagerInspector : MonoBehaviour
    {
        #region Properties

        [SerializeField]
        private GameObject m_channels;

        [SerializeField]
        private GameObject m_audioSourceFactory;

        [SerializeField]
        private AudioListener m_audioListener;

        /// <summary>
        /// This field has no Range attribute, so any float entered in the Inspector is passed
        /// through unchanged.
        /// </summary>
        [SerializeField]
        private float m_slowMotionFromZeroToOne;

        /// <summary>
        /// Range(0, 1) only constrains the Inspector slider; the value is 0.3 unless changed there.
        /// </summary>
        [Range(0, 1), SerializeField]
        private float m_slowMotionTimeScaleMin = 0.3f;

        public GameObject Channels
        {
            get
            {
                return m_channels;
            }
        }

        public GameObject AudioSourceFactory
        {
            get
            {
                return m_audioSourceFactory;
            }
        }

        public AudioListener AudioListener
        {
            get
            {
                return m_audioListener;
            }
        }

        public float SlowMotionFromZeroToOne
        {
            get
            {
                return m_slowMotionFromZeroToOne;
            }
        }

        public float SlowMotionTimeScaleMin
        {
            get
            {
                return m_slowMotionTimeScaleMin;
            }
        }

        #endregion
    }
}
