/*
 * Declares five button types plus three aliases.
 */
namespace Assets.Scripts.UI.Behaviours.Buttons
{
    public enum EButtonTypes
    {
        Normal,
        Action,
        Image,
        List,
        Event,
        /// <summary>
        /// Each alias shares its target's value and compares equal to it.
        /// </summary>
        Standard = Normal,
        Suggested = Action,
        AccentFilling = Action
    }
}
