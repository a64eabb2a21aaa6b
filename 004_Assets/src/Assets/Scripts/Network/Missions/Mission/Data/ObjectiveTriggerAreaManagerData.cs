/*
 * Holds a list of trigger-area settings for an objective and converts it to and from
 * ObjectiveTriggerAreaContent. Two private Convert overloads copy each setting field by field
 * between the protocol array and the local list, keeping the order, so a load followed by a save
 * gives the same sequence of settings. Shared objective fields pass through the base class as
 * nested base content.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [Serializable]
    public class ObjectiveTriggerAreaManagerData : ObjectiveBaseData
    {   
        /// <summary>
        /// Stays null after the parameterless constructor, so it has to be assigned before
        /// SerializeProto is called, because Convert reads its Count.
        /// </summary>
        public List<TriggerAreaSetting> Targets { get; set; }

        public ObjectiveTriggerAreaManagerData()
        {
        }

        public ObjectiveTriggerAreaManagerData(AcierProtocol.ObjectiveTriggerAreaContent _missionSpawnEffectContent)
            : base(_missionSpawnEffectContent.ObjectiveBaseContent)
        {
            // A new list is always built here, so later edits to Targets do not touch the protocol
            // array.
            Targets = Convert(_missionSpawnEffectContent.Targets);
        }

        public override IExtensible SerializeProto()
        {
            return new AcierProtocol.ObjectiveTriggerAreaContent
                   {
                       ObjectiveBaseContent = (AcierProtocol.ObjectiveBaseContent)base.SerializeProto(),
                       Targets              = Convert(Targets),
                   };
        }

        /// <summary>
        /// Copies the protocol array into a new list of TriggerAreaSetting with the same order and
        /// values. An empty array gives an empty list.
        /// </summary>
        private List<TriggerAreaSetting> Convert(AcierProtocol.ObjectiveTriggerAreaContent.TriggerAreaSetting[] _uniqueIds)
        {
            var soundTypeSettings = new List<TriggerAreaSetting>();

            for (int i = 0; i < _uniqueIds.Length; i++)
            {
                var setting = _uniqueIds[i];
                soundTypeSettings.Add(new TriggerAreaSetting()
                                      {
                                          ID = setting.ID,
                                          SoundTypeIn = setting.SoundTypeIn,
                                          SoundTypeOut = setting.SoundTypeOut
                                      });
            }

            return soundTypeSettings;
        }

        /// <summary>
        /// Builds an array whose length equals the list's Count, so slot i holds a copy of list
        /// entry i. For example, three settings produce a three-element array.
        /// </summary>
        private AcierProtocol.ObjectiveTriggerAreaContent.TriggerAreaSetting[] Convert(List<TriggerAreaSetting> _uniqueIds)
        {
            var result = new AcierProtocol.ObjectiveTriggerAreaContent.TriggerAreaSetting[_uniqueIds.Count];
            
            for (int i = 0; i < _uniqueIds.Count; i++)
            {
                var setting = _uniqueIds[i];
                result[i] = new AcierProtocol.ObjectiveTriggerAreaContent.TriggerAreaSetting()
                            {
                                ID = setting.ID,
                                SoundTypeIn = setting.SoundTypeIn,
                                SoundTypeOut = setting.SoundTypeOut
                            };
            }

            return result;
        }

        /// <summary>
        /// A mutable local copy of one protocol trigger-area entry: an ID plus the sound types used
        /// for in and out.
        /// </summary>
        public class TriggerAreaSetting
        {
            public AcierProtocol.EEffectSpawnerSoundType SoundTypeIn;
            public AcierProtocol.EEffectSpawnerSoundType SoundTypeOut;
            public int ID;
        }
    }
}
