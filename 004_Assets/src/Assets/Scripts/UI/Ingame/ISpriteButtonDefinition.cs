/*
 * Adds a settable button behaviour to the sprite control definition.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Ingame
{
    public interface ISpriteButtonDefinition :ISpriteControlDefinition
    {
        ISpriteButtonBehaviour ButtonSprite { get; set; }
    }
}
