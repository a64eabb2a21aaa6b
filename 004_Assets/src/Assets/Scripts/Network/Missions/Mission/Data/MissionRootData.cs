/*
 * Holds the top-level description of a mission and converts it to and from MissionRootContent.
 * This covers era, region, type, mood, objective type, difficulty, rank, crowd settings, texts,
 * scene and the GUIDs that identify the mission and the player characters. There are three ways to
 * build an instance: fresh, from a protocol message, or by copying another instance. Each ends
 * with a non-empty GUID, generating one through ResetGUID when needed. SerializeProto writes all
 * fields back and nests the base class content. It stamps the generation time with the current
 * local time, not the stored GenerationTime.
 */
using System;

using AcierProtocol;

using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public class MissionRootData : MissionBaseData
    {
        /// <summary>
        /// Initialized to an empty string, not null. It is not read from or written to the protocol
        /// message by this class.
        /// </summary>
        public string RegionAppearanceOption = String.Empty;
        public EEra Age;
        public string BaseName { get; set; }
        public string BriefingText;

        public int CrowdDensity;
        public string DebriefingText;

        public int DifficultyLevel;

        public int Rank;
        public bool Hidden;

        public string GUID { get; set; }

        /// <summary>
        /// The setter is private. The value comes from the message's formatted text via
        /// XmlReaderHelper.ParseDateTime, or from the instance being copied.
        /// </summary>
        public DateTime GenerationTime { get; private set; }
        public string MissionUrl { get; set; }

        public int MaxCrowdEntities;
        public EMissionType MissionType;
        public EMood Mood;
        public string Name;
        public EObjectiveType ObjectiveType;
        public ERegion Region;
        public string Scene;
        public string PlayerAssassinGUID;
        public string PlayerHirelingGUID;
        public EMissionKind MissionKind;

        public MissionRootData()
        {
            // A new mission starts hidden and gets a freshly generated GUID.
            Hidden = true;
            ResetGUID();
        }

        public MissionRootData(MissionRootContent _missionRootContent)
            : base(_missionRootContent.MissionBaseContent)
        {
            // Age goes through Fix() on every path: reading from content, copying, and
            // serializing.
            Age = _missionRootContent.Age.Fix();
            DifficultyLevel = _missionRootContent.DifficultyLevel;
            Rank = _missionRootContent.Rank;
            GUID = _missionRootContent.GUID;
            BaseName = _missionRootContent.BaseName;
            MissionType = _missionRootContent.MissionType;
            Mood = _missionRootContent.Mood;
            Name = _missionRootContent.Name;
            ObjectiveType = _missionRootContent.ObjectiveType;
            Region = _missionRootContent.Region;
            Hidden = _missionRootContent.Hidden;
            MaxCrowdEntities = _missionRootContent.MaxCrowdEntities;
            CrowdDensity = _missionRootContent.CrowdDensity;
            Scene = _missionRootContent.Scene;
            BriefingText = _missionRootContent.BriefingText;
            DebriefingText = _missionRootContent.DebriefingText;
            GenerationTime = XmlReaderHelper.ParseDateTime(_missionRootContent.GenerationTime);
            MissionUrl = _missionRootContent.MissionUrl;
            PlayerAssassinGUID = _missionRootContent.PlayerAssassinGUID;
            PlayerHirelingGUID = _missionRootContent.PlayerHirelingGUID;
            MissionKind = _missionRootContent.MissionKind;

            // A message with a null or empty GUID still produces a usable identity. For example,
            // GUID "" triggers ResetGUID and receives a new random value, while any non-empty GUID
            // is kept as is.
            if (string.IsNullOrEmpty(GUID))
            {
                ResetGUID();
            }
        }

        /// <summary>
        /// Copies the fields declared in this class; it calls no base constructor with content, so
        /// base-class data starts as the parameterless base constructor leaves it.
        /// RegionAppearanceOption is not copied and keeps its empty-string initializer.
        /// </summary>
        public MissionRootData(MissionRootData _original)
        {
            Age = _original.Age.Fix();
            DifficultyLevel = _original.DifficultyLevel;
            Rank = _original.Rank;
            GUID = _original.GUID;
            BaseName = _original.BaseName;
            MissionType = _original.MissionType;
            Mood = _original.Mood;
            Name = _original.Name;
            ObjectiveType = _original.ObjectiveType;
            Region = _original.Region;
            Hidden = _original.Hidden;
            MaxCrowdEntities = _original.MaxCrowdEntities;
            CrowdDensity = _original.CrowdDensity;
            Scene = _original.Scene;
            BriefingText = _original.BriefingText;
            DebriefingText = _original.DebriefingText;
            GenerationTime = _original.GenerationTime;
            MissionUrl = _original.MissionUrl;
            PlayerAssassinGUID = _original.PlayerAssassinGUID;
            PlayerHirelingGUID = _original.PlayerHirelingGUID;
            MissionKind = _original.MissionKind;

            if (string.IsNullOrEmpty(GUID))
            {
                ResetGUID();
            }
        }

        /// <summary>
        /// Replaces the GUID with a new random Guid in its default string form, discarding any
        /// previous identity.
        /// </summary>
        public void ResetGUID()
        {
            GUID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// GenerationTime is written as DateTime.Now formatted by XmlReaderHelper, so every
        /// serialization restamps the time. The value read into the object is not echoed back.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionRootContent
                   {
                       Age = Age.Fix(),
                       BaseName = BaseName,
                       BriefingText = BriefingText,
                       CrowdDensity = CrowdDensity,
                       DebriefingText = DebriefingText,
                       DifficultyLevel = DifficultyLevel,
                       Rank = Rank,
                       GUID = GUID,
                       GenerationTime = XmlReaderHelper.FormatDateTime(DateTime.Now),
                       Hidden = Hidden,
                       MaxCrowdEntities = MaxCrowdEntities,
                       MissionBaseContent = (MissionBaseContent)base.SerializeProto(),
                       MissionType = MissionType,
                       Mood = Mood,
                       Name = Name,
                       ObjectiveType = ObjectiveType,
                       Region = Region,
                       Scene = Scene,
                       MissionUrl = MissionUrl,
                       PlayerAssassinGUID = PlayerAssassinGUID,
                       PlayerHirelingGUID = PlayerHirelingGUID,
                       MissionKind = MissionKind
                   };
        }
    }
}
