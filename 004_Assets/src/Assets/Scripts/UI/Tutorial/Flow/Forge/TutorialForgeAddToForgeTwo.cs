/*
 * Second add-to-forge step: it inherits the callback handling of TutorialForgeAddToForge, so it
 * also advances the forge category when an item is added. It changes only the name, the flow index
 * and the description text (6930 instead of 6928).
 */
using AcierProtocol;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Tutorial.Flow.Forge
{
    public class TutorialForgeAddToForgeTwo : TutorialForgeAddToForge
    {
        /// <summary>
        /// This private field is separate from the base's own m_index, so Index is overridden below
        /// to expose it.
        /// </summary>
        private readonly STutorialFlowId m_index = FlowIdHelper.ToTutorialFlowId(EFlowId.GuideMysteryBoxLootAgain);

        public override string Name
        {
            get { return "TutorialForgeAddToForgeTwo"; }
        }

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
            return 6930;
        }
    }
}
