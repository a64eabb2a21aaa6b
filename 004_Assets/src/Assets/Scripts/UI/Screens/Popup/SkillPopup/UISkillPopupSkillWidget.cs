/*
 * Shows one skill's icon and, optionally, its name prefixed by a colour code from the UI text
 * colours. Awake builds that prefix and turns on label encoding so the prefix is read as colour
 * markup. Init looks up the skill definition for the given id and level.
 */
namespace Assets.Scripts.UI.Screens.Popup.SkillPopup
{
    using Mission.Definitions;
    using Types;
    using UnityEngine;
    using UI.Utils;
    using SolraDor.Utils;
    using Localization;

    public class UISkillPopupSkillWidget : MonoBehaviour
    {
#pragma warning disable 649
        [SerializeField]
        private UIExtendedLabel m_label;
        [SerializeField]
        private UITexture m_icon;
#pragma warning restore 649

        private void Awake()
        {
            m_colorCode = ((Color)UIDataMapper.UITextColors.SkillColor).ToNGUIColorString();
            m_label.supportEncoding = true;
        }

        public void Init(Utils.Extensions.SkillData _data, bool _showName)
        {
            // A level of 0 or below is looked up as level 1.
            SkillData.ISkillDefinition sd = Singleton<SkillData>.Instance.GetDefinition(_data.SkillId, (_data.Level > 0) ? _data.Level : 1);

            // When no definition exists, the icon and text keep whatever they showed before, and
            // only the name visibility is updated.
            if (sd != null)
            {
                m_icon.mainTexture = sd.IconUp.GetObject<Texture2D>();
                m_label.text = m_colorCode + LocalizationManager.Instance.Get(sd.NameLocaKey.Key);
            }

            // Visibility is applied in every case, even when the definition lookup failed.
            m_label.gameObject.SetActive(_showName);
        }

        private string m_colorCode;
    }
}
