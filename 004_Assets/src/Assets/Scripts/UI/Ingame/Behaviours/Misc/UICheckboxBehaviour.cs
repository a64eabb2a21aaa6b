/*
 * Displays a labeled checkbox whose sprites follow a four-state value; SetData sets label and
 * state together, and Show and Exclude toggle the whole row.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours.Misc
{
	using Animation = UnityEngine.Animation;
public class UICheckboxBehaviour : MonoBehaviour
{
    public enum ECheckedState
    {
        None,
        Fail,
        Success,
        Dot,
        /// <summary>
        /// Checked and Unchecked are aliases of Success and None, so they compare equal and take
        /// the same switch case.
        /// </summary>
        Checked = Success,
        Unchecked = None
    }

    public UILabel   Text;
    public UISprite  Frame;
    public UISprite  Checkbox;

    [SerializeField]
    private Animation m_checkboxAnimation;

    private ECheckedState  m_checkedState;

    public Animation CheckboxAnimation
    {
        get { return m_checkboxAnimation; }
    }

    public ECheckedState Checked
    {
        get { return m_checkedState;  }
        set 
        {
            m_checkedState          = value;
            // None keeps these defaults: an empty frame with the inner sprite hidden. Fail and
            // Success add the false or true sprite over the empty frame, while Dot hides the inner
            // sprite and swaps the frame for a dot.
            string checkboxSpriteName       = string.Empty;
            string checkboxFrameSpriteName  = "hud_Checkbox_empty";
            
            switch ( m_checkedState )
            {
                case ECheckedState.Fail:
                    checkboxSpriteName      = "hud_Checkbox_false";
                    break;
                case ECheckedState.Success:
                    checkboxSpriteName      = "hud_Checkbox_true";
                    break;
                case ECheckedState.Dot:
                    checkboxSpriteName      = string.Empty;
                    checkboxFrameSpriteName = "missiontrack_modifier_dot";
                    break;
            }

            // The inner sprite is deactivated whenever no name was chosen, so an empty sprite name
            // is never drawn.
            Checkbox.gameObject.SetActive( !string.IsNullOrEmpty( checkboxSpriteName ) );
            Checkbox.spriteName     = checkboxSpriteName;
            Frame.spriteName        = checkboxFrameSpriteName;
        }
    }

    #region Unity Events

    private void Awake()
    {
        
    }

    #endregion

    public void Show()
    {
        gameObject.SetActive( true );
    }

    public void Exclude()
    {
        gameObject.SetActive( false );
    }

    public void SetData( string _text, ECheckedState _checkedState )
    {
        Text.text     = _text;
        Checked       = _checkedState;
    }
}
}
