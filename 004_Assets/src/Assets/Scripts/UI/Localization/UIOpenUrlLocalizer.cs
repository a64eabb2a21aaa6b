/*
 * Opens the text for the component's key as a URL when OnOpenUrl is called; language changes don't
 * affect it.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Localization
{
    [ExecuteInEditMode]
    public class UIOpenUrlLocalizer : UILocalization
    {
        protected override void DoLocalize(StringId _key)
        {}

        public virtual void OnOpenUrl()
        {
            string uri = LocalizationManager.Instance.Get(Key);
            Application.OpenURL(uri);
        }
    }
}
