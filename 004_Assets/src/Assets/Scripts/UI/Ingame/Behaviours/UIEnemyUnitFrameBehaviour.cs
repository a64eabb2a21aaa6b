/*
 * Unit frame for the enemy that initializes only once, starting hidden.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIEnemyUnitFrameBehaviour : UIUnitFrameBehaviour
    {
        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.EnemyUnitFrame; }
        }

        public override void Init()
        {
            // Later calls return early, so they don't hide a frame that is already shown.
            if (IsInitialized)
            {
                return;
            }
            base.Init();
            gameObject.SetActive(false);
        }
    }
}
