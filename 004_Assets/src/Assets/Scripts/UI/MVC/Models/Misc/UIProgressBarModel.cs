/*
 * Plain data for a progress bar: current, start, maximum and animation end values, plus an icon
 * toggle.
 */
namespace Assets.Scripts.UI.MVC.Models.Misc
{
    public class UIProgressBarModel : UIModelBase
    {
        public UIProgressBarModel() {}

        public int CurrentValue { get; set; }

        public int AnimationEndValue { get; set; }

        public int MaxValue { get; set; }

        public int StartValue { get; set; }

        public bool ShowIcons { get; set; }
    }
}
