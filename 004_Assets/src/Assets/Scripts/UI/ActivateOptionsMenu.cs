/*
 * Opens the options menu when the serialized trigger button is clicked, and toggles the menu from
 * the gamepad pause input every frame. Start hooks the click to OptionsScreenHelper.ActivateMenu
 * and caches the UIPlayAudio components found on this object and on the scene's back button. When
 * the pause input opens the menu, Update plays this object's sounds; when it closes the menu, it
 * plays the back button's sounds. OnDestroy relies on Start having filled both arrays: it nulls
 * their entries and removes the click handler.
 */
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.NGUIExtentions;
using Assets.Scripts.UI.ScreenManager;

namespace Assets.Scripts.UI
{
    using UnityEngine;

    public class ActivateOptionsMenu : MonoBehaviour
    {
        /// <summary>
        /// Button whose onClick opens the options menu; it is also the object tested by
        /// CanHitCollider before the pause input may open the menu.
        /// </summary>
        [SerializeField]
        private UIButton m_trigger = null;

        private UIPlayAudio[] m_buttonSoundsActivate = null;
        private UIPlayAudio[] m_buttonSoundsDeactivate = null;

        private void Start()
        {
            //Activate Options
            EventDelegate.Add(m_trigger.onClick, OptionsScreenHelper.ActivateMenu);
         
            m_buttonSoundsActivate = gameObject.GetComponents<UIPlayAudio>();
            // The back button's sounds are reused for closing, so opening and closing each play
            // the sounds of the matching button.
            m_buttonSoundsDeactivate = UIScreenManager.Instance.SceneData.BackButton.GetComponents<UIPlayAudio>();
        }

        private void OnDestroy()
        {
            for (int i = 0; i < m_buttonSoundsActivate.Length; ++i)
            {
                m_buttonSoundsActivate[i] = null;
            }

            for (int i = 0; i < m_buttonSoundsDeactivate.Length; ++i)
            {
                m_buttonSoundsDeactivate[i] = null;
            }

            // Mirrors the EventDelegate.Add in Start; it must use the same delegate target for the
            // removal to match.
            EventDelegate.Remove(m_trigger.onClick, OptionsScreenHelper.ActivateMenu);
        }

        private void Update()
        {
            GamepadWrapper gamepad = AcierInputHandler.Instance.Gamepad;
            if (gamepad.PauseDown)
            {
                // Pause does nothing at all if no options screen is registered with the screen
                // manager.
                UIScreen optionsScreen = UIScreenManager.Instance.GetScreen(EScreenID.OptionsMenu);
                if (optionsScreen == null)
                {
                    return;
                }

                // Opening is gated on UIGamepadHandler.CanHitCollider for the trigger's object,
                // but closing has no such check, so pause can always close an active options
                // screen.
                if (optionsScreen.Active == false)
                {
                    //Activate Options
                    if (UIGamepadHandler.CanHitCollider(m_trigger.gameObject))
                    {
                        OptionsScreenHelper.ActivateMenu();
                        for (int i = 0; i < m_buttonSoundsActivate.Length; ++i)
                        {
                            m_buttonSoundsActivate[i].Play();
                        }
                    }
                }
                else
                {
                    //Deactivate Options
                    OptionsScreenHelper.DeactivateMenu();
                    for (int i = 0; i < m_buttonSoundsDeactivate.Length; ++i)
                    {
                        m_buttonSoundsDeactivate[i].Play();
                    }
                }
            }
        }
    }
}
