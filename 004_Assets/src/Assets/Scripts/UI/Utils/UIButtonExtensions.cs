/*
 * Sets a button's label text or localization key and its sound intent through whichever components
 * are present on the button. A UIButtonLabelHandler on the button itself takes precedence;
 * otherwise the first UIExtendedLabel found on it or its children is used. When no matching
 * component exists, each call does nothing.
 */
using UnityEngine;
using SolraDor;

using FensaZa;
using AcierProtocol;

using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Behaviours.Buttons;

namespace Assets.Scripts.UI.Utils
{
    public static class UIButtonExtensions
    {
        public static void SetLabel(this UIExtendedButton _button, string _text)
        {
            UIButtonLabelHandler _label = _button.gameObject.GetComponent<UIButtonLabelHandler>();
            if (_label != null)
            {
                _label.SetText(_text);
            }
            else
            {
                // GetComponentInChildren checks the button object first and, by default, only
                // active children.
                UIExtendedLabel _uilabel = _button.GetComponentInChildren<UIExtendedLabel>();
                if (_uilabel != null)
                {
                    _uilabel.text = _text;
                }
            }
        }

        public static void SetLabel(this UIExtendedButton _button, StringId _id)
        {
            UIButtonLabelHandler _label = _button.gameObject.GetComponent<UIButtonLabelHandler>();
            if (_label != null)
            {
                _label.SetText(_id, null);
            }
            else
            {
                UIExtendedLabel _uilabel = _button.GetComponentInChildren<UIExtendedLabel>();
                if (_uilabel != null)
                {
                    // Assigns the key rather than text, leaving the lookup to the label.
                    _uilabel.LocalizationKey = _id;
                }
            }
        }

        public static void SetSoundIntent(this UIExtendedButton _button, EButtonIntent _intent)
        {
            UIButtonSounds _sounds = _button.GetComponent<UIButtonSounds>();
            if (_sounds != null)
            {
                // The intent is written only when it differs, so repeated calls with the same
                // intent leave the component untouched.
                if (_sounds.ButtonIntent != _intent)
                {
                    _sounds.ButtonIntent = _intent;
                }
            }
        }
    
    }
}
