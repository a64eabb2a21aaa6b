/*
 * Holds which movement exceptions apply to a prevent-movement mission element. The value is read
 * from MissionPreventMovementContent after the base content has been handled, and it is written
 * back beside the base content.
 */
using AcierProtocol;


using UnityEngine;

namespace Assets.Scripts.Network.Missions.Mission.Data
{
    [System.Serializable]
    public class MissionPreventMovementData : MissionBaseData
    {
        /// <summary>
        /// SerializeField lets Unity serialize this private field, while the property below exposes
        /// it read-only to other classes.
        /// </summary>
        [SerializeField]
        private PreventMovementExceptionTypes m_PreventMovementException;

        public MissionPreventMovementData()
        {
        }

        public MissionPreventMovementData(MissionPreventMovementContent _missionPreventMovementContent)
            : base(_missionPreventMovementContent.MissionBaseContent)
        {
            PreventMovementException = _missionPreventMovementContent.PreventMovementException;
        }

        public override global::ProtoBuf.IExtensible SerializeProto()
        {
            return new MissionPreventMovementContent { MissionBaseContent = (MissionBaseContent)base.SerializeProto(), PreventMovementException = PreventMovementException };
        }

        /// <summary>
        /// The setter is private, so the value changes only through the content constructor.
        /// </summary>
        public PreventMovementExceptionTypes PreventMovementException
        {
            get
            {
                return m_PreventMovementException;
            }

            private set
            {
                m_PreventMovementException = value;
            }
        }
    }
}
