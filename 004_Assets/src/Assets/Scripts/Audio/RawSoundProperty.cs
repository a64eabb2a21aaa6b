/*
 * Holds the volume, pitch and fade settings for one sound. When randomization is enabled, each
 * read of Volume or Pitch rolls a new value in the configured range and stores it. CurrentVolume
 * and CurrentPitch return the stored value without rolling, which before the first roll is the
 * configured value.
 */
using Database;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    public class RawSoundProperty
    {
        private float m_volume;
        /// <summary>
        /// The random ranges are fixed at construction, while m_volume and m_pitch change on every
        /// roll.
        /// </summary>
        private readonly float m_randomVolumeMin;
        private readonly float m_randomVolumeMax;
        private float m_pitch;
        private readonly float m_randomPitchMin;
        private readonly float m_randomPitchMax;

        public RawSoundProperty(AudioControllerDef.SoundProperty _config)
        {
            SoundLoadDef = new SRawSoundLoadDef(_config.GameID);
            m_volume = _config.Volume;
            UseRandomVolume = _config.UseRandomVolume;
            m_randomVolumeMin = _config.RandomVolumeMin;
            m_randomVolumeMax = _config.RandomVolumeMax;
            m_pitch = _config.Pitch;
            UseRandomPitch = _config.UseRandomPitch;
            m_randomPitchMin = _config.RandomPitchMin;
            m_randomPitchMax = _config.RandomPitchMax;
            FadeInSeconds = _config.FadeInSeconds;
            FadeOutSeconds = _config.FadeOutSeconds;
        }

        public float Volume
        {
            get
            {
                if (UseRandomVolume)
                {
                    // Unity's float Random.Range includes both ends, so the range 0.8..1.2 can
                    // return exactly 0.8 or 1.2.
                    m_volume = Random.Range(m_randomVolumeMin, m_randomVolumeMax);
                }
                return m_volume;
            }
        }

        /// <summary>
        /// Use this to reread the value last returned by Volume, for example when fading, without
        /// rolling again.
        /// </summary>
        public float CurrentVolume
        {
            get { return m_volume; }
        }

        public bool UseRandomVolume { get; private set; }

        public float Pitch
        {
            get
            {
                if (UseRandomPitch)
                {
                    m_pitch = Random.Range(m_randomPitchMin, m_randomPitchMax);
                }
                return m_pitch;
            }
        }

        /// <summary>
        /// Likewise returns the pitch last produced by Pitch without rolling again.
        /// </summary>
        public float CurrentPitch
        {
            get { return m_pitch; }
        }

        public bool UseRandomPitch { get; private set; }

        public SRawSoundLoadDef SoundLoadDef { get; private set; }

        public float FadeInSeconds { get; private set; }

        public float FadeOutSeconds { get; private set; }
    }
}
