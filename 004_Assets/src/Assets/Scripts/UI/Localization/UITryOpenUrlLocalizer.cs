/*
 * Opens the URL for its key and, when OpenURL returns within half a second, also calls the
 * Fallback component's OnOpenUrl.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Localization
{
    [ExecuteInEditMode]
    public class UITryOpenUrlLocalizer : UIOpenUrlLocalizer
    { 
        public UIOpenUrlLocalizer Fallback;

        public override void OnOpenUrl()
        {
            float originTime = Time.realtimeSinceStartup;
             
            string uri = LocalizationManager.Instance.Get(Key);
            Application.OpenURL(uri);

            // Real elapsed time decides: 0.2 s or exactly 0.5 s gives false and runs Fallback,
            // while 0.8 s skips it.
            bool bApp = (Time.realtimeSinceStartup - originTime) > 0.5f;
            if (!bApp && Fallback != null)
            {
                Fallback.OnOpenUrl();
            }
        } 
    }
}
