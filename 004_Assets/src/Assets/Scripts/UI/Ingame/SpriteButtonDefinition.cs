/*
 * Sprite control definition whose behaviour is exposed as a button behaviour. The getter yields
 * null when the stored behaviour is not a button behaviour.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Ingame
{
    public class SpriteButtonDefinition : SpriteControlDefinition, ISpriteButtonDefinition
    {
        public ISpriteButtonBehaviour ButtonSprite
        {
            get { return SpriteBehaviour as ISpriteButtonBehaviour; }
            set { SpriteBehaviour = value; }
        }
    }
}
