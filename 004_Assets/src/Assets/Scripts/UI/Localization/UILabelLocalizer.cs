/*
 * Puts the text for the key into the UILabel on the same object whenever UILocalization asks for
 * it, with placeholders filled by the default mapper.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Localization
{
    [ExecuteInEditMode]
    [AddComponentMenu("NGUI/Extras/Label Localizer")]
    public class UILabelLocalizer : UILocalization
    {
        private UILabel m_targetLabel;

        private void Awake()
        {
            m_targetLabel = GetComponent<UILabel>();
        }
        protected override void DoLocalize(StringId _key)
        {
            // The label is fetched again while still null; an object without one is left
            // unchanged.
            if (m_targetLabel == null)
            {
                m_targetLabel = GetComponent<UILabel>();
            }

            if (m_targetLabel != null)
            {
                m_targetLabel.text = LocalizationManager.Instance.Get(_key);
            }
        }
    }
}
