/*
 * On a click, hides the menu bars and changes the screen to the assassin skill wheel, passing a
 * tween handle built from two nulls.
 */
using static AcierProtocol.Assassin;
using SolraDor.Utils;
using Assets.Scripts.UI.State;
using UnityEngine;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI.SkillWheelImplementation
{
    public class ActivateSkillWheel : MonoBehaviour
    {
        
        private void OnClick()
        {
            Singleton<UIScreenManager>.Instance.SceneData.UIMenuBars.Hide();
            Singleton<UIScreenManager>.Instance.ChangeScreen(EScreenID.AssassinSkillWheel, new UITweenHandle(null, null));
        }
    }
}
