/*
 * Holds a template target, meaning mission-target data plus a set of object subcategories, and
 * converts it to and from TemplateTargetContent. The subcategories are kept locally as an int mask
 * of EObjectSubCategory flags. On the wire they are a collection with one entry per flag: the mask
 * is folded together on load and split apart on save.
 */
using System;
using AcierProtocol;
using Assets.Scripts.Network.Missions.Mission.Serialization;
using ProtoBuf;

namespace Assets.Scripts.Network.Missions.Mission.Data
{   
    [Serializable]
    public class TemplateTargetData : MissionTargetData, IMissionTemplateData
    {   
        public TemplateTargetData()
        {
        }

        public TemplateTargetData(AcierProtocol.TemplateTargetContent _templateTargetContent)
            : base(_templateTargetContent.MissionTargetContent)
        {
            // FromMask combines the wire entries into one EObjectSubCategory value, which is then
            // stored as its int value.
            SubCategories = (int)global::Mission.Helpers.EnumHelpers.FromMask<AcierProtocol.EObjectSubCategory>(_templateTargetContent.SubCategories);
        }

        public int SubCategories { get; set; }

        public override IExtensible SerializeProto()
        {
            var templateTargetContent = new AcierProtocol.TemplateTargetContent
                                        {
                                            MissionTargetContent = (AcierProtocol.MissionTargetContent)base.SerializeProto()
                                        };

            // Casts the int back to the enum and appends one entry per set flag, assigning Add's
            // result back each time. For example, a mask with two flags set produces two entries.
            foreach (var subCategory in global::Mission.Helpers.EnumHelpers.ToFlagList((AcierProtocol.EObjectSubCategory)SubCategories))
                templateTargetContent.SubCategories = templateTargetContent.SubCategories.Add(subCategory);

            return templateTargetContent;
        }
    }
}
