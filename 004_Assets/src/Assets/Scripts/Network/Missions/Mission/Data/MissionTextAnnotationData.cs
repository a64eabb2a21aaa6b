/*
 * Text annotation shown during a mission: text and header ids, type, texture name and whether
 * confirmation is awaited. All fields are copied one to one from MissionTextAnnotationContent
 * after the base content, and written back beside it.
 */
using AcierProtocol;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public class MissionTextAnnotationData : MissionBaseData
    {
        /// <summary>
        /// Both ids default to -1 on the parameterless path; the content constructor replaces them
        /// with the message values.
        /// </summary>
        public int TextId = -1;
        public int HeaderTextId = -1;
        public bool WaitForConfirmation;
        public EMissionTextAnnotationType Type;
        /// <summary>
        /// Null when built by the parameterless constructor and copied unchanged from the message.
        /// </summary>
        public string Texture;

        public MissionTextAnnotationData()
        {
        }

        public MissionTextAnnotationData(MissionTextAnnotationContent _missionTextAnnotationContent)
            : base(_missionTextAnnotationContent.MissionBaseContent)
        {
            TextId = _missionTextAnnotationContent.TextId;
            WaitForConfirmation = _missionTextAnnotationContent.WaitForConfirmation;
            Type = _missionTextAnnotationContent.Type;
            HeaderTextId = _missionTextAnnotationContent.HeaderTextId;
            Texture = _missionTextAnnotationContent.Texture;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionTextAnnotationContent
                   {
                       MissionBaseContent = (MissionBaseContent)base.SerializeProto(),
                       TextId = TextId,
                       HeaderTextId = HeaderTextId,
                       WaitForConfirmation = WaitForConfirmation,
                       Type = Type,
                       Texture = Texture
                   };
        }
    }
}
