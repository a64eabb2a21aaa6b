using System;
using System.Collections.Generic;
using System.Linq;
using AssetBundleData;
using Assets.Scripts.Audio;
using SharedBaseLib.Serialization;

namespace Database
{
    /// <summary>
    /// Definition of a group of audio events to be played for a specific sound theme.
    /// </summary>
    [Database("AudioControllerDefinition")]
    public class AudioControllerDef : DBEntry
    {
        /// <summary>
        /// Priority defines how important a sound is. 
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// If true, UsePitchForSlowMotion in the middleware is disabled. Should not be used for sounds that
        /// will be Effected by slow motion (but still be audible).
        /// </summary>
        public bool IgnoreSlowMotion { get; set; }

        /// <summary>
        /// The layer on which this sound should be played.
        /// </summary>
        public ELayer Channel { get; set; }

        /// <summary>
        /// Defines how a sound plays (random, sequential, shuffled sequential).
        /// </summary>
        public EPlayBehaviour PlayBehaviour { get; set; }

        /// <summary>
        /// If true, the panner is disabled and the audible position of the sound is ignored.
        /// </summary>
        public bool Is2DSound { get; set; }

        /// <summary>
        /// Defines the mixing group that this audio controller is part of. (Mixing group has to be loaded by then)
        /// </summary>
        public GameID MixingGroupGameId { get; set; }


        /// <summary>
        /// Defines the mixing group that this audio controller is part of - this is also the AssetBundle!
        /// </summary>
        public string MixingGroupGuidString { get; set; }

        /// <summary>
        /// A list of StandardGameIDs for AkMediaReferences as they are produced by WWise authoring app for ac_sounds.
        /// 
        /// These Sounds form a *theme* per *AudioController* so if a developer requests to play an audio event 
        /// which is assigned to an *AudioController*, WWiseAudioManager checks for each AudioController whether 
        /// the requested *ESoundTheme* matches one in the SoundProperties / SoundTheme of the *current theme* of the 
        /// *AudioController*. 
        /// 
        /// If that happens to be the case, it will play back a weighted random selected *ac_sound* from its field
        /// that corresponds to the *ESoundTheme* of the requested *audio event* if existing. 
        /// If not (and that theme has entries), it will play back a weighted random selected *ac_sound* from the *AudioControllers* 
        /// SoundTheme field with the Standard theme (Default). 
        /// If the last check fails because there is no entry, WWiseAudioManager will play back nothing and inform developer 
        /// he requested a theme that did not exist.
        /// WWiseAudioManager will also inform the developer if there was no entry for those requested themes and the standard 
        /// theme (Default)
        /// </summary>
        public List<SoundTheme> SoundThemes { get; private set; }

        public string AssetPath { get; private set; }

        public string AssetPathWithoutFirstAssetFolder { get; private set; }

        /// <summary>
        /// Needed as GUID!!!
        /// </summary>
        public string AudioControllerAssetPathGuid { get; private set; }

        public AudioControllerDef(AssetBundleInfo _assetBundleInfo) : base(_assetBundleInfo) { }

        /// <summary>
        /// These keys and their order must match existing data. The GUID is stored under "Guid",
        /// not under the property name.
        /// </summary>
        public override void Serialize(DataSerializerBase _s)
        {
            base.Serialize(_s);

            Priority = _s.SerializeInt("Priority", Priority);
            IgnoreSlowMotion = _s.SerializeBool("IgnoreSlowMotion", IgnoreSlowMotion);
            Channel = (ELayer)_s.SerializeEnum("Channel", Channel.GetType(), (int)Channel);
            PlayBehaviour = (EPlayBehaviour)_s.SerializeEnum("PlayBehaviour", PlayBehaviour.GetType(), (int)PlayBehaviour);
            MixingGroupGuidString = _s.SerializeString("MixingGroupGuidString", MixingGroupGuidString);
            SoundThemes = _s.SerializeList("SoundThemes", SoundThemes);
            Is2DSound = _s.SerializeBool("Is2DSound", Is2DSound);

            // The key "Guid" is part of the stored format; renaming it stops existing entries from
            // loading this value.
            AudioControllerAssetPathGuid = _s.SerializeString("Guid", AudioControllerAssetPathGuid);

        }

        /// <summary>
        /// Looks up the theme for the globally active sound theme through GetThemeByType, so the
        /// same fallback rules apply. The result can be null.
        /// </summary>
        public SoundTheme GetActiveTheme()
        {
            return GetThemeByType(AudioManager.ActiveSoundTheme);
        }


        /// <summary>
        /// Returns the first entry whose Theme matches _type and has at least one sound. Until that
        /// match is found, the last Standard entry seen is kept as the fallback. Returns null if
        /// there is neither. Example: with [Standard(2 sounds), Night(0 sounds)] and Night
        /// requested, the Standard entry is returned.
        /// </summary>
        private SoundTheme GetThemeByType(ESoundTheme _type)
        {
            SoundTheme st = null;

            for (int i = 0; i < SoundThemes.Count; i++)
            {
                var t = SoundThemes[i];
                // A matching entry with an empty SoundProperties list does not count as a match,
                // so the search falls through to the Standard entry.
                if (t.Theme == _type && t.SoundProperties.Count > 0)
                {
                    st = t;
                    // The first match wins and later entries with the same Theme are never looked
                    // at.
                    break;
                }

                // There is no break here, so a later exact match still replaces the Standard
                // entry. A Standard entry with no sounds is also kept as the fallback.
                if (t.Theme == ESoundTheme.Standard)
                {
                    st = t;
                }
            }

            return st;
        }

        public class SoundProperty : DataSerializableBase
        {
            /// <summary>
            /// The defaults are neutral: weight, volume and pitch are 1 and randomisation is off.
            /// The random ranges are also 1, so switching randomisation on without editing them
            /// still yields 1.
            /// </summary>
            public SoundProperty()
            {
                RandomWeight = 1f;
                Volume = 1f;
                UseRandomVolume = false;
                RandomVolumeMin = 1f;
                RandomVolumeMax = 1f;
                Pitch = 1f;
                UseRandomPitch = false;
                RandomPitchMin = 1f;
                RandomPitchMax = 1f;
                FadeInSeconds = 0f;
                FadeOutSeconds = 0f;
            }

            /// <summary>
            /// Copies every field, including GameID, which SerializeInternal does not store.
            /// </summary>
            public SoundProperty(SoundProperty _soundProperty)
            {
                RandomWeight = _soundProperty.RandomWeight;
                Volume = _soundProperty.Volume;
                UseRandomVolume = _soundProperty.UseRandomVolume;
                RandomVolumeMin = _soundProperty.RandomVolumeMin;
                RandomVolumeMax = _soundProperty.RandomVolumeMax;
                Pitch = _soundProperty.Pitch;
                UseRandomPitch = _soundProperty.UseRandomPitch;
                RandomPitchMin = _soundProperty.RandomPitchMin;
                RandomPitchMax = _soundProperty.RandomPitchMax;
                FadeInSeconds = _soundProperty.FadeInSeconds;
                FadeOutSeconds = _soundProperty.FadeOutSeconds;

                GameID = _soundProperty.GameID;
                SoundGuid = _soundProperty.SoundGuid;
            }

            public GameID GameID;
            
            public string SoundGuid { get; set; }
            public float RandomWeight { get; set; }
            public float Volume { get; set; }
            public bool UseRandomVolume { get; set; }
            public float RandomVolumeMin { get; set; }
            public float RandomVolumeMax { get; set; }
            public float Pitch { get; set; }
            public bool UseRandomPitch { get; set; }
            public float RandomPitchMin { get; set; }
            public float RandomPitchMax { get; set; }
            public float FadeInSeconds { get; set; }
            public float FadeOutSeconds { get; set; }

            /// <summary>
            /// GameID is not part of the stored data; SoundGuid is what identifies the sound after
            /// loading.
            /// </summary>
            protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
            {
                SoundGuid = _s.SerializeString("SoundGuid", SoundGuid);
                RandomWeight = _s.SerializeFloat("RandomWeight", RandomWeight);
                Volume = _s.SerializeFloat("Volume", Volume);
                UseRandomVolume = _s.SerializeBool("UseRandomVolume", UseRandomVolume);
                RandomVolumeMin = _s.SerializeFloat("RandomVolumeMin", RandomVolumeMin);
                RandomVolumeMax = _s.SerializeFloat("RandomVolumeMax", RandomVolumeMax);
                Pitch = _s.SerializeFloat("Pitch", Pitch);
                UseRandomPitch = _s.SerializeBool("UseRandomPitch", UseRandomPitch);
                RandomPitchMin = _s.SerializeFloat("RandomPitchMin", RandomPitchMin);
                RandomPitchMax = _s.SerializeFloat("RandomPitchMax", RandomPitchMax);
                FadeInSeconds = _s.SerializeFloat("FadeInSeconds", FadeInSeconds);
                FadeOutSeconds = _s.SerializeFloat("FadeOutSeconds", FadeOutSeconds);
            }
        }

        public class SoundTheme : DataSerializableBase
        {
            /// <summary>
            /// A new theme is Standard with an empty list. GetThemeByType still accepts such an
            /// entry as its fallback.
            /// </summary>
            public SoundTheme()
            {
                SoundProperties = new List<SoundProperty>();

                Theme = ESoundTheme.Standard;
            }

            /// <summary>
            /// The SoundProperties list is shared with _soundTheme, not copied, so adding or
            /// removing sounds on one also changes the other.
            /// </summary>
            public SoundTheme(SoundTheme _soundTheme)
            {
                SoundProperties = _soundTheme.SoundProperties;
                Theme = _soundTheme.Theme;
            }

            public List<SoundProperty> SoundProperties { get; set; }
            public ESoundTheme Theme { get; set; }

            protected override void SerializeInternal(DataSerializerBase _s, object _customData = null)
            {
                // The stored key is "SoundTheme", not "Theme".
                Theme = (ESoundTheme)_s.SerializeEnum("SoundTheme", Theme.GetType(), (int)Theme);
                SoundProperties = _s.SerializeList("SoundProperties", SoundProperties);
            }
        }
    }
}
