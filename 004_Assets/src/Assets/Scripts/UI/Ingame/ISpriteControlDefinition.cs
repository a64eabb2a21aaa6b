/*
 * Holds a settable GameObject instance alongside a behaviour and an array of SpriteRenderers for
 * one sprite control.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Ingame
{
    public interface ISpriteControlDefinition
    {
        GameObject SpriteInstance { get; set; }
        ISpriteControlBehaviour SpriteBehaviour { get; set; }
        SpriteRenderer[] SpriteRenderers { get; set; }
    }
}
