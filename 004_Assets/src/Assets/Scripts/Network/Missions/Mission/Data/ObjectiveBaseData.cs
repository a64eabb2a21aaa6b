/*
 * Abstract base for mission objectives, holding the settings every objective shares. These are
 * descriptions, visibility flags, primary, optional and elite markers, success and fail ids, the
 * phase message, tracker icon and termination result. Subclass messages embed
 * ObjectiveBaseContent: the protected constructor reads it after passing MissionBaseContent
 * further up. SerializeProto builds it with the base content nested inside, and subclasses cast
 * the result to ObjectiveBaseContent.
 */
using AcierProtocol;


namespace Assets.Scripts.Network.Missions.Mission.Data
{
    public abstract class ObjectiveBaseData : MissionBaseData
    {
        /// <summary>
        /// The text fields start as empty strings rather than null on the parameterless path.
        /// </summary>
        public string Description = string.Empty;
        public bool HideDescription;
        public bool ShowFailMessageEvenIfHidden;
        public bool IsOptionalObjective;
        public bool IsPrimaryObjective;

        public bool IsVisibleInEagleVision = true;
        /// <summary>
        /// Both ids default to -2 on the parameterless path and are copied unchanged from the
        /// message otherwise.
        /// </summary>
        public long OnFailId = -2;
        public long OnSuccessId = -2;
        /// <summary>
        /// Defaults to -1 on the parameterless path.
        /// </summary>
        public int PhaseCompletedMessage = -1;
        public string ShortDescription = string.Empty;
        public string SecondaryDescription = string.Empty;
        public EObjectiveResult TerminationResult;
        public bool IsEliteObjective;

        /// <summary>
        /// The tracker icon defaults to Assasinate_EObjectiveType, spelled as in the enum.
        /// </summary>
        public EObjectiveType TrackerIcon = EObjectiveType.Assasinate_EObjectiveType;

        protected ObjectiveBaseData()
        {
        }

        /// <summary>
        /// Copies every shared objective field from the message; fields not set in the message take
        /// whatever the message object holds.
        /// </summary>
        protected ObjectiveBaseData(ObjectiveBaseContent _data)
            : base(_data.MissionBaseContent)
        {
            IsPrimaryObjective = _data.IsPrimaryObjective;
            IsOptionalObjective = _data.IsOptionalObjective;
            HideDescription = _data.HideDescription;
            ShowFailMessageEvenIfHidden = _data.ShowFailMessageEvenIfHidden;
            Description = _data.Description;
            ShortDescription = _data.ShortDescription;
            SecondaryDescription = _data.SecondaryDescription;
            PhaseCompletedMessage = _data.PhaseCompletedMessage;
            OnSuccessId = _data.OnSuccessId;
            OnFailId = _data.OnFailId;
            IsVisibleInEagleVision = _data.IsVisibleInEagleVision;
            TrackerIcon = _data.TrackerIcon;
            TerminationResult = _data.TerminationResult;
            IsEliteObjective = _data.IsEliteObjective;
        }

        /// <summary>
        /// Must return ObjectiveBaseContent, because subclasses cast the result to that type when
        /// embedding it.
        /// </summary>
        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            var objectiveBaseContent = new ObjectiveBaseContent
                                       {
                                           MissionBaseContent = (MissionBaseContent)base.SerializeProto(),
                                           Description = Description,
                                           HideDescription = HideDescription,
                                           ShowFailMessageEvenIfHidden = ShowFailMessageEvenIfHidden,
                                           IsOptionalObjective = IsOptionalObjective,
                                           IsPrimaryObjective = IsPrimaryObjective,
                                           OnFailId = OnFailId,
                                           OnSuccessId = OnSuccessId,
                                           PhaseCompletedMessage = PhaseCompletedMessage,
                                           ShortDescription = ShortDescription,
                                           SecondaryDescription = SecondaryDescription,
                                           IsVisibleInEagleVision = IsVisibleInEagleVision,
                                           TrackerIcon = TrackerIcon,
                                           TerminationResult = TerminationResult,
                                           IsEliteObjective = IsEliteObjective
                                       };

            return objectiveBaseContent;
        }
    }
}
