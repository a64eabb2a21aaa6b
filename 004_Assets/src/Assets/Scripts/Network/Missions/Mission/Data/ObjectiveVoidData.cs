/*
 * An objective with no fields of its own. It carries only the shared base data, which it wraps in
 * ObjectiveVoidContent in each direction.
 */
using System;
using ProtoBuf;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [Serializable]
    public sealed class ObjectiveVoidData : ObjectiveBaseData
    {   
        public ObjectiveVoidData()
        {
        }

        /// <summary>
        /// Nothing besides the base content is read, so the body is empty.
        /// </summary>
        public ObjectiveVoidData(AcierProtocol.ObjectiveVoidContent _objectiveVoidContent)
            : base(_objectiveVoidContent.ObjectiveBaseContent)
        {
        }

        public override IExtensible SerializeProto()
        {
            return new AcierProtocol.ObjectiveVoidContent
                   {
                       ObjectiveBaseContent = (AcierProtocol.ObjectiveBaseContent)base.SerializeProto()
                   };
        }
    }
}
