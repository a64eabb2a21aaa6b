/*
 * Pairs a codex entry type with the label shown on its filter button.
 */
using Assets.Scripts.Database;
using UnityEngine;


namespace Assets.Scripts.UI
{
    public class GenericFilterButton : MonoBehaviour
    {
        public CodexDefinition.EEntryType entry_type;
        public UIExtendedLabel label;
    }
}
