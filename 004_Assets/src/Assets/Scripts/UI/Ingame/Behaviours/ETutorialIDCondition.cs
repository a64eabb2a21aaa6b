/*
 * Flag conditions meant to be combined with bitwise OR; each member is a distinct bit.
 */
using System;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    [Flags]
    public enum ETutorialIdCondition
    {
        PlayerIsInLowProfile = 0x0001,
        PlayerIsInHighProfile = 0x0002,
        /// <summary>
        /// 0x004 equals 4, the third bit, even though it is written with fewer digits.
        /// </summary>
        PlayerIsInCombat = 0x004,
        PlayerIsNotInCombat = 0x0008
    }
}
