using UnityEngine;

namespace Assets.Scripts.UI.Screens.CreditsScreen
{
    /// <summary>
    /// Base class for a single entry.
    /// </summary>
    public abstract class CreditsTab : MonoBehaviour
    {
        /// <summary>
        /// Whether the tab is currently visible or beyond area.
        /// </summary>
        public bool Visible { get { return Distance <= 0; } }

        /// <summary>
        /// Distance from parent for position updating; 0 means first entry, < 0 means moved further down.
        /// </summary>
        public float Distance { get; set; }

        /// <summary>
        /// Assigned item.
        /// </summary>
        public ICreditsItem Item { get; private set; }

        /// <summary>
        /// One time initialization function.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Updates the tab with the assigned item reference.
        /// </summary>
        /// <param name="_item">Base class for all parsable items to update the tab.</param>
        public virtual void UpdateItem(ICreditsItem _item)
        {
            // Clears the previous item's back-reference so it no longer points at a tab that now
            // shows another item.
            if (Item != null && Item != _item)
            {
                Item.Tab = null;
            }
            Item = _item;
            Item.Tab = this;

            // Item positions grow downward, so y is negated.
            transform.localPosition = new Vector3(0, -_item.Position, 0);
        }
    }
}
