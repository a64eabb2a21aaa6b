/*
 * Unity property attribute with no data; it only marks the field it decorates.
 */
using UnityEngine;

namespace Assets.Scripts.Mission.Mission
{
    public class CodexEntryGuidAttribute : PropertyAttribute
    {
        public CodexEntryGuidAttribute()
        {
        }
    }
}
