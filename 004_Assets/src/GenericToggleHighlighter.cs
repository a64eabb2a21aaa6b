/*
 * Recolours a slider used as an on/off toggle and swaps its localized label each time the value
 * changes.
 */
using Assets.Scripts.UI.Localization;
using UnityEngine;

public class GenericToggleHighlighter : MonoBehaviour
{
    public UISlider Slider;
    public UIWidget SliderBackground;
    public UIWidget SliderThumb;
    public UIExtendedLabel SliderLabel;
    public Color BackgroundOffColor = new Color(128f / 255f, 128f / 255f, 128f / 255f);
    public Color BackgroundOnColor = new Color(255f / 255f, 255f / 255f, 255f / 255f);
    public Color ThumbOffColor = new Color(128f / 255f, 128f / 255f, 128f / 255f);
    public Color ThumbOnColor = new Color(99f / 255f, 186f / 255f, 255f / 255f);
    /// <summary>
    /// String ids for the label in each state, cast to StringId when applied.
    /// </summary>
    public int ThumbLabelOn = 5282;
    public int ThumbLabelOff = 5283;
 
    public void OnValueChange()
    {
        // Values of 0.5 and above count as on, so 0.5 shows the on colours and 0.49 shows the off
        // colours.
        bool toggledOn = Slider.value >= 0.5f;
        SliderBackground.color = toggledOn ? BackgroundOnColor : BackgroundOffColor;
        SliderThumb.color = toggledOn ? ThumbOnColor : ThumbOffColor;
        if (SliderLabel != null)
        {
            SliderLabel.SetLocalizationKey((StringId)(toggledOn ? ThumbLabelOn : ThumbLabelOff));
        }
    }
}
