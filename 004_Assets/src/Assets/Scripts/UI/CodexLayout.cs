/*
 * Unity component with no behaviour of its own; it only exposes an image resource, a texture and
 * an extended label for other code to assign.
 */
using Database;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class CodexLayout : MonoBehaviour
    {
        public UnityResource ImageResource;
        public UITexture Image;

        public UIExtendedLabel text;
    }
}
