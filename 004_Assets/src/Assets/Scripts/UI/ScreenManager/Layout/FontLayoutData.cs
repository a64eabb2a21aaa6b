/*
 * Serialized font size for a layout family, 32 by default.
 */
namespace Assets.Scripts.UI.ScreenManager.Layout
{
    using System;
    using UnityEngine;

    [Serializable]
    public class FontLayoutData
    {
        [SerializeField]
        public int FontSize = 32;
    }
}
