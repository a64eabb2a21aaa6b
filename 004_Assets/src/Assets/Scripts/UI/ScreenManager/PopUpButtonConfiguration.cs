/*
 * Data for one popup button: label, icon and atlas, style, sound intent, delay, resource and
 * enabled state. When pressed, OnButtonPressed is passed the button's Data object.
 */
namespace Assets.Scripts.UI.ScreenManager
{
    using AcierProtocol;
    using Assets.Scripts.UI.Behaviours.Buttons;

    public class PopUpButtonConfiguration
    {
        public delegate void ButtonPressHandler(object _userData);
        public ButtonPressHandler OnButtonPressed;
        public object Data;
        public string Label;
        public string IconSpriteName;
        public UIScreenManager.EAtlasType IconSpriteAtlas;
        public EButtonType ButtonType;
        public EButtonIntent SoundIntent;
        /// <summary>
        /// Buttons start enabled unless a configuration turns them off.
        /// </summary>
        public bool IsEnabled = true;
        public float Delay;
        public Resource Resource;
        public bool IsDisabledClickAllowed;
        public bool SuppressAudio;

        public enum EButtonType
        {
            eNormal,
            eSuggestedClick
        }
    }
}
