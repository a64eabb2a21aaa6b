/*
 * Second item-selection step of the forge tutorial: it reuses TutorialForgeSelectItem's lookup and
 * swaps the item by returning TutorialForgeItemTwo from GetItemToForge, with its own name, flow
 * index and description text.
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    public class TutorialForgeSelectItemTwo : TutorialForgeSelectItem
    {
        /// <summary>
        /// Private to this class and separate from the base's m_index, so Index is overridden as
        /// well.
        /// </summary>
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.DEPRECATEDGuideHirelingSelect);

        public override string Name { get { return "TutorialForgeSelectItemTwo"; } }

        public override STutorialFlowId Index
        {
            get { return m_index; }
        }

        public override int GetHeaderText()
        {
            return 6923;
        }

        public override int GetDescriptionText()
        {
            return 6929;
        }

        public override string GetItemToForge()
        {
            return TutorialHelper.TutorialForgeItemTwo;
        }
    }
}
