namespace Assets.Scripts.UI.ScreenManager.SceenPlaceholder
{
    using UnityEngine;

    /// <summary>
    /// This class is used to provide a container holder for the placeholder objects.
    /// This container explicitly has its zero point on the middle of the screen 
    /// to provide an easier way to calculate.
    /// </summary>
    [AddComponentMenu("UI/Placeholders")]
    public class UIPlaceholders : MonoBehaviour
    {

        public enum EPlaceholderType
        {
            Assassin,
            CreateAssassin,
            CreateAssassinStencil,
            MysteryBox,
            Inventory,
            AssassinPreview,
            Selection,
            SelectionWithEllipse,
        }

        /// <summary>
        /// Searches only direct children and skips those without a UIPlaceholder. Returns the first
        /// one of the given type, or null.
        /// </summary>
        public UIPlaceholder GetPlaceholder(EPlaceholderType _type)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                UIPlaceholder placeHolder_ = transform.GetChild(i).GetComponent<UIPlaceholder>();
                if (placeHolder_ != null)
                {
                    if (placeHolder_.PlaceholderType == _type)
                    {
                        return placeHolder_;
                    }
                }
            }

            return null;
        }

     
    }
}
