/*
 * Holds a UI objective's action, input-wait flag and target path, and copies them to and from
 * ObjectiveUiContent. Shared objective fields pass through the base class as nested base content.
 */
using System;
using ProtoBuf;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [Serializable]
    public sealed class ObjectiveUiData : ObjectiveBaseData
    {   
        public AcierProtocol.EAction Action;
        public bool              WaitForInput;
        /// <summary>
        /// Starts as an empty string rather than null, but the protocol constructor replaces it
        /// with whatever the message carries.
        /// </summary>
        public string            TargetPath = string.Empty;
        
        public ObjectiveUiData()
        {
        }

        public ObjectiveUiData(AcierProtocol.ObjectiveUiContent _objectiveUiContent)
            : base(_objectiveUiContent.ObjectiveBaseContent)
        {
            TargetPath       = _objectiveUiContent.TargetPath;
            Action           = _objectiveUiContent.Action;
            WaitForInput     = _objectiveUiContent.WaitForInput;
        }

        public override IExtensible SerializeProto()
        {
            return new AcierProtocol.ObjectiveUiContent
                   {
                       Action               = Action,
                       ObjectiveBaseContent = (AcierProtocol.ObjectiveBaseContent)base.SerializeProto(),
                       TargetPath           = TargetPath,
                       WaitForInput         = WaitForInput,
                   };
        }
    }
}
