/*
 * Resolves GUID-string references in a GameDB's audio definitions into GameIDs, editing the
 * entries in place, and keeps the three sub-databases it touched. The constructor runs the steps
 * in a fixed order: audio controllers, then mixing groups, then mix states. The mix-state step
 * takes the mixing-group sub-database so it can add default ducking entries. Each step blanks the
 * GUID strings it has read, so the conversion works only once: running it again on the same data
 * would find empty strings and treat every reference as missing.
 */
using System;
using Database;
using SolraDor.Utils;

namespace Assets.Scripts.Audio
{
    public class AudioGameDbInitializer
    {
        public AudioGameDbInitializer(GameDB _db)
        {
            GameDb = _db;

            AudioControllerDb = InitAudioControllers(GameDb);
            MixGroupDb = InitMixGroups(GameDb);
            MixStateDb = InitMixStates(GameDb, MixGroupDb);
        }

        public GameDB GameDb { get; private set; }
        /// <summary>
        /// These hold the SubDB references returned by GetSubDB, whose entries the Init methods
        /// edit in place.
        /// </summary>
        public GameDB.SubDB AudioControllerDb { get; private set; }

        public GameDB.SubDB MixGroupDb { get; private set; }
        public GameDB.SubDB MixStateDb { get; private set; }

        /// <summary>
        /// Gives each sound property a GameID from its SoundGuid and each controller a mixing-group
        /// GameID, then blanks the GUID strings; null sound themes are skipped.
        /// </summary>
        private GameDB.SubDB InitAudioControllers(GameDB _db)
        {
            Singleton<AudioGameIds>.Initialize();

            var subDb = GameDb.GetSubDB(typeof (AudioControllerDef));

            foreach (var dbEntry in subDb.Data)
            {
                var value = (AudioControllerDef) dbEntry.Value;

                for (int f = 0; f < value.SoundThemes.Count; ++f)
                {
                    var soundTheme = value.SoundThemes[f];
                    if (soundTheme == null) continue;

                    for (int i = 0; i < soundTheme.SoundProperties.Count; i++)
                    {
                        var soundProperty = soundTheme.SoundProperties[i];
                        // A missing GUID, or one equal to Guid.Empty, yields GameID.Invalid; the
                        // property stays in the list either way, unlike the ducking entries
                        // handled later.
                        soundProperty.GameID = !string.IsNullOrEmpty(soundProperty.SoundGuid) && soundProperty.SoundGuid != Guid.Empty.ToString()
                                                   ? _db.FindGameIdFromGuid(soundProperty.SoundGuid)
                                                   : GameID.Invalid;
                        soundProperty.SoundGuid = string.Empty;
                    }
                }

                // A controller ends with either a resolved valid id or MixGroupGameIds' Default.
                // An empty GUID string falls back directly, and a GUID that resolves to an invalid
                // id is replaced just below.
                value.MixingGroupGameId = !string.IsNullOrEmpty(value.MixingGroupGuidString)
                                              ? _db.FindGameIdFromGuid(value.MixingGroupGuidString)
                                              : Singleton<MixGroupGameIds>.Instance.Default;
                if (!GameID.IsValid(value.MixingGroupGameId))
                {
                    value.MixingGroupGameId = Singleton<MixGroupGameIds>.Instance.Default;
                }

                value.MixingGroupGuidString = string.Empty;
            }

            return subDb;
        }

        /// <summary>
        /// Resolves each ducking entry's target mixing group and drops entries whose target is
        /// missing or invalid.
        /// </summary>
        private GameDB.SubDB InitMixGroups(GameDB _db)
        {
            Singleton<MixGroupGameIds>.Initialize();

            var subDb = GameDb.GetSubDB(typeof (AudioMixingGroupDef));

            foreach (var dbEntry in subDb.Data)
            {
                var value = (AudioMixingGroupDef) dbEntry.Value;

                // Walks backwards so RemoveAt(i) only shifts entries already visited; e.g. with 3
                // entries, removing index 1 moves the old index 2 down, and that entry was already
                // handled.
                for (int i = value.DuckingInfos.Count - 1; i >= 0; --i)
                {
                    var info = value.DuckingInfos[i];

                    info.MixingGroup = !string.IsNullOrEmpty(info.MixingGroupGuidString) && info.MixingGroupGuidString != Guid.Empty.ToString()
                                           ? _db.FindGameIdFromGuid(info.MixingGroupGuidString)
                                           : GameID.Invalid;
                    if (!GameID.IsValid(info.MixingGroup))
                    {
                        value.DuckingInfos.RemoveAt(i);
                    }

                    info.MixingGroupGuidString = string.Empty;
                }
            }

            return subDb;
        }

        /// <summary>
        /// Does the same ducking cleanup as InitMixGroups. Then, for states with UseDefault, it
        /// adds one ducking entry built from DefaultState for each mixing group the state does not
        /// already mention.
        /// </summary>
        private GameDB.SubDB InitMixStates(GameDB _db, GameDB.SubDB _mixGroupDb)
        {
            Singleton<MixStateGameIds>.Initialize();

            var subDb = _db.GetSubDB(typeof (AudioMixStateDef));

            foreach (var dbEntry in subDb.Data)
            {
                var value = (AudioMixStateDef) dbEntry.Value;

                for (int i = value.DuckingInfos.Count - 1; i >= 0; --i)
                {
                    var info = value.DuckingInfos[i];

                    info.MixingGroup = !string.IsNullOrEmpty(info.MixingGroupGuidString) && info.MixingGroupGuidString != Guid.Empty.ToString()
                                           ? _db.FindGameIdFromGuid(info.MixingGroupGuidString)
                                           : GameID.Invalid;
                    if (!GameID.IsValid(info.MixingGroup))
                    {
                        value.DuckingInfos.RemoveAt(i);
                    }

                    info.MixingGroupGuidString = string.Empty;
                }

                if (!value.UseDefault) continue;
                // Example: with groups A, B and C and a state ducking only A, the state gains two
                // new entries targeting B and C; each added entry has a distinct key, so the match
                // search is not confused by them.
                foreach (var mixingGroup in _mixGroupDb.Data)
                {
                    var needsDefault = true;
                    for (int i = value.DuckingInfos.Count - 1; i >= 0; --i)
                    {
                        var duckingInfo = value.DuckingInfos[i];
                        if (duckingInfo.MixingGroup == mixingGroup.Key)
                        {
                            needsDefault = false;
                            break;
                        }
                    }

                    if (!needsDefault) continue;

                    var newDuck = new AudioMixingGroupDef.DuckingInfo(value.DefaultState);
                    newDuck.MixingGroup = mixingGroup.Key;
                    value.DuckingInfos.Add(newDuck);
                }
            }

            return subDb;
        }
    }
}
