namespace SolraDor.Debug.UI
{
    using UnityEngine;

    /// <summary>
    /// Debug menu page for the rendering: the quality level, applied when the menu closes.
    /// </summary>
    public class DebugMenuRendering : DebugMenuItem
    {
        private int m_qualityLevel;

        public override string GetName()
        {
            return "Rendering";
        }

        public override void OnMenu()
        {
            string[] names = QualitySettings.names;
            for (int i = 0; i < names.Length; ++i)
            {
                bool selected = i == m_qualityLevel;
                Toggle(ref selected, names[i]);
                if (selected)
                {
                    m_qualityLevel = i;
                }
            }
        }

        public override void OnOpen()
        {
            m_qualityLevel = QualitySettings.GetQualityLevel();
        }

        public override void OnApply()
        {
            if (m_qualityLevel != QualitySettings.GetQualityLevel())
            {
                QualitySettings.SetQualityLevel(m_qualityLevel);
            }
        }
    }
}
