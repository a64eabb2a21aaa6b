/*
 * Periodically plays a swipe highlight on a header button while the player is on another screen.
 * When enabled, and only if the template manager asks for the shop effect, it initialises the
 * swipe with the widget's width and height. It then starts a loop that, every Delay seconds, plays
 * the swipe if the shop screen isn't current and the button is both enabled and unlocked.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Behaviours.Buttons.Headers;

public class ShopHighlightLoop : MonoBehaviour
{
    [SerializeField]
    private UIWidget m_uiWidget;
    [SerializeField]
    private UIButtonHeaderButton m_button;
    [SerializeField]
    private DynamicSwipe m_dynamicSwipe;
    [SerializeField]
    private bool Loop;
    [SerializeField]
    private float Delay;

    private void OnEnable()
    {
        if ( StateManager.Instance.TemplateManager.ShowShopEffect)
        {
            Initialize();
            StartCoroutine( PlaySwipe() );
        }
    }

    private void Initialize()
    {
        m_dynamicSwipe.InitializeDoubleSkew( true, m_uiWidget.width, m_uiWidget.height );
    }

    private IEnumerator PlaySwipe()
    {
        while ( true )
        {
            bool isInShop = UIScreenManager.Instance.CurrentScreenId == EScreenID.ShopScreen;
            if ( !isInShop && m_button.IsEnabled && m_button.IsUnlocked )
            {
                m_dynamicSwipe.ActivateAnimation();
            }

            yield return new WaitForSeconds( Delay );
        }
    }
}
