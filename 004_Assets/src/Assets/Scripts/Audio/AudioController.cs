/*
 * Builds runtime audio settings from an AudioControllerDef. Channel, mixing group, priority and
 * flags are copied. From the active theme, each sound property yields one RawSoundProperty and one
 * matching SRawSoundLoadDef, and PlayBehaviour selects the play behaviour. Without an active
 * theme, both lists stay empty and AudioPlayBehaviour stays null. GetPropertyFromSound maps a load
 * definition back to its property.
 */
using System;
using System.Collections.Generic;
using Database;
using UnityEngine;
using SharedBaseLib.Core;

namespace Assets.Scripts.Audio
{

    public class AudioController
    {
        private IAudioPlayBehaviour m_audioPlayBehaviour;
        private readonly List<RawSoundProperty> m_rawSoundProperties = new List<RawSoundProperty>();
        public BBSimpleList<SRawSoundLoadDef> RawSounds = new BBSimpleList<SRawSoundLoadDef>(0);

        public AudioController(AudioControllerDef _def)
        {
            Id = _def.GameID;
            // Volume starts at 1 whatever the definition says.
            Volume = 1;
            Layer = _def.Channel;
            MixingGroups = _def.MixingGroupGameId;
            Priority = _def.Priority;
            IgnoreSlowMotion = _def.IgnoreSlowMotion;           
            Is2DSound = _def.Is2DSound;
            AudioControllerDef.SoundTheme theme = _def.GetActiveTheme();
            if (theme != null)
            {
	            foreach (AudioControllerDef.SoundProperty soundProperty in theme.SoundProperties)
                {
                    m_rawSoundProperties.Add(new RawSoundProperty(soundProperty));
                    RawSounds.Add(new SRawSoundLoadDef(soundProperty.GameID));
                }
                // A PlayBehaviour value outside these cases leaves AudioPlayBehaviour null.
                switch (_def.PlayBehaviour)
                {
                    case EPlayBehaviour.Single: 
						AudioPlayBehaviour = new AudioPlayBehaviourSingle(theme.SoundProperties);
                        break;
                    case EPlayBehaviour.Random:
						AudioPlayBehaviour = new AudioPlayBehaviourRandom(theme.SoundProperties);
						break;
                    case EPlayBehaviour.RandomNotSameTwiceInRow:
	                    AudioPlayBehaviour = new AudioPlayBehaviourRandomNotSameTwice(theme.SoundProperties);
                        break;
                }
            }
        }
        
        public GameID Id { get; private set; }
        public float Volume { get; set; }
        public ELayer Layer { get; private set; }
		public GameID MixingGroups { get; private set; }
        public int Priority { get; private set; }

        public bool IgnoreSlowMotion { get; private set; }

        public bool Is2DSound { get; private set; }
        public IAudioPlayBehaviour AudioPlayBehaviour
        {
            get { return m_audioPlayBehaviour; }
            set
            {
                // Null assignments are ignored, so once a behaviour is set it cannot be cleared.
                if (value != null)
                {
                    m_audioPlayBehaviour = value;
                }
            }
        }

        public RawSoundProperty GetPropertyFromSound(SRawSoundLoadDef _soundLoadDef)
        {
            for (int index = 0; index < m_rawSoundProperties.Count; index++)
            {
                // Returns the first property whose load definition compares equal with ==, or null
                // when none does; with duplicate GameIDs the earlier one wins.
                if (m_rawSoundProperties[index].SoundLoadDef == _soundLoadDef)
                {
                    return m_rawSoundProperties[index];
                }
            }
            return null;
        }
    }
}
