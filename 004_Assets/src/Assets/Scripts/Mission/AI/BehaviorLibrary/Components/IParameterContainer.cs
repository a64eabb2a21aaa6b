/*
 * A behaviour parameter set that reads itself from XML and can be cloned.
 */
using System.Xml;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    public interface IParameterContainer: global::System.ICloneable
    {
        void        Read(XmlReader _childrenReader);
    }
}
