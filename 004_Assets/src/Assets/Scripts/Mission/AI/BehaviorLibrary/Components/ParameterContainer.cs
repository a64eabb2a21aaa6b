/*
 * Base for parameter sets that fill their properties from XML by reflection. Subclasses list the
 * readable properties in ParameterDefinitions. Read scans forward to the first element named after
 * the subclass and converts each attribute to the matching property's type. Clone returns a
 * shallow copy.
 */
using System;
using System.Reflection;
using System.Xml;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.AI.BehaviorLibrary.Components
{
    public abstract class ParameterContainer : IParameterContainer, ICloneable
    {
        protected ParameterContainer()
        {
        }

        public PropertyInfo[] ParameterDefinitions { get; protected set; }

        public void Read(XmlReader _children)
        {
            // The reader moves past nodes until it reaches the element named after the concrete
            // class, such as CompareFloatParameters. If no such element exists, the reader is
            // consumed to its end and nothing is set.
            while (_children.Read())
            {
                if (_children.NodeType == XmlNodeType.Element && _children.Name == GetType().Name)
                {
                    for (int numAttribs = 0; numAttribs < _children.AttributeCount; ++numAttribs)
                    {
                        // Attributes are visited in order, and each name must match a property
                        // name exactly, case included.
                        _children.MoveToNextAttribute();
                        string paramName = _children.Name;

                        // An attribute with no matching definition leaves paramInfo null, so every
                        // attribute on the element must name a listed property.
                        PropertyInfo paramInfo = Array.Find(ParameterDefinitions, (PropertyInfo _prop) => string.Equals(_prop.Name, paramName));

                        if (paramInfo.PropertyType.IsEnum)
                        {
                            // This Enum.Parse overload is case-sensitive and also accepts numeric
                            // strings.
                            object paramValue = Enum.Parse(paramInfo.PropertyType, _children.Value);

                            paramInfo.SetValue(this, paramValue, null);
                        }
                        else if (paramInfo.PropertyType.IsEnumStruct())
                        {
                            object paramValue = EnumExtensions.ToEnum(_children.Value, paramInfo.PropertyType);

                            paramInfo.SetValue(this, paramValue, null);
                        }
                        else
                        {
                            // Convert.ChangeType uses the current culture, so a value such as
                            // "0.5" for a float depends on the locale's decimal separator.
                            object paramValue = Convert.ChangeType(_children.Value, paramInfo.PropertyType);
                            paramInfo.SetValue(this, paramValue, null);
                        }
                    }
                    // Only the first matching element is read; the loop stops there, leaving the
                    // reader on that element's last attribute.
                    break;
                }
            }
        }

        public object Clone()
        {
            // The copy is shallow, so clones share the same ParameterDefinitions array.
            return this.MemberwiseClone();
        }
    }
}
