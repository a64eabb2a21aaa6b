/*
 * Base for MonoBehaviours that react when their GameObject is enabled or disabled.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Animations
{
    public abstract class IAnimationObserver : MonoBehaviour
    {
        protected IAnimationObserver()
        {
        }
    }
}
