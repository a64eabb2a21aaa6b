/*
 * Tutorial UI message naming a widget or system by path and what to do with it: show, hide,
 * highlight, block, or activate and deactivate. ToString gives, for example, "TutorialUiEvent
 * Menu/Map:ShowWidget".
 */
namespace Assets.Scripts.Mission.UI
{
    public class TutorialUiEvent : LogicUiEvent
    {
        public enum EType
        {
            ShowWidget,
            HideWidget,
            SetHighlight,
            RemoveHighlight,

            ActivateSystem,
            DeactivateSystem,

            BlockWidget,
            UnBlockWidget,

            /// <summary>
            /// The second group are aliases with the same values as the first, so ShowWidget and
            /// WidgetVisibilityEnable compare equal.
            /// </summary>
            WidgetVisibilityEnable = ShowWidget,
            WidgetVisibilityDisable = HideWidget,
            WidgetHighlightEnable = SetHighlight,
            WidgetHighlightDisable = RemoveHighlight,
            Active = ActivateSystem,
            Inactive = DeactivateSystem,
            WidgetBlocked = BlockWidget,
            WidgetUnblocked = UnBlockWidget
        }

        public TutorialUiEvent(string _path, EType _type)
        {
            Type = _type;
            Path = _path;
        }

        public EType Type { get; private set; }
        public string Path { get; private set; }

        public override string ToString()
        {
            return string.Format("TutorialUiEvent {0}:{1}",Path,Type);
        }
    }
}
