/*
 * Serializable enum of device family types named by screen density, with None as zero.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.ScreenManager.Layout
{
    /// <summary>
    /// Family types
    /// </summary>
    [Serializable]
    public enum EFamilyType
    {
        None = 0,
        IphoneDPI326 = 1,
        IPadRetinaDPI264 = 2,
        IPadDPI132 = 3,
    }
}
