/*
 * Empty base type shared by the UI model classes; it holds no data.
 */
namespace Assets.Scripts.UI.MVC.Models
{
    public class UIModelBase
    {
        public UIModelBase() {}
    }
}
