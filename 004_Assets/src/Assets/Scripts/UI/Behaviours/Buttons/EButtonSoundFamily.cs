/*
 * Two sound families: Normal, the zero default, and Transition.
 */
namespace Assets.Scripts.UI.Behaviours.Buttons
{
    public enum EButtonSoundFamily
    {
        Normal,
        Transition
    }
}
