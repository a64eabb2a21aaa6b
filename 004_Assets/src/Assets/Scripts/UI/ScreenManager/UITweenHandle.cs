/*
 * Carries an optional in and out tweener for a screen change; a null one makes
 * UIScreenStack.ChangeScreen use the screen's default tweener.
 */
namespace Assets.Scripts.UI.ScreenManager
{
    public class UITweenHandle
    {
        public UITweenHandle()
        {
            InTween = null;
            OutTween = null;
        }

        public UITweenHandle(UITweener _inTweener, UITweener _outTweener)
        {
            InTween = _inTweener;
            OutTween = _outTweener;
        }

        public UITweener InTween { get; private set; }
        public UITweener OutTween { get; private set; }
    }
}
