namespace Assets.Scripts.UI.Screens.MissionScreen.EarthPins
{
    using UnityEngine;

    /// <summary>
    /// Per-pin corrections for the globe spin: how much nearer the camera zooms (ZoomOffset) and how
    /// far the spin target is moved off the pin (PinOffsetX on the heading, PinOffsetY on the
    /// elevation).
    /// </summary>
    public class EarthPinOffset : MonoBehaviour
    {
        public float ZoomOffset;

        public float PinOffsetX;

        public float PinOffsetY;
    }
}
