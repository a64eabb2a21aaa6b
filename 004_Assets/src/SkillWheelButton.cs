/*
 * Holds one skill wheel button's references and state (index, entry, icon, highlight, tweens,
 * locked and empty flags), with no behaviour of its own.
 */
using AcierProtocol;
using UnityEngine;

public class SkillWheelButton : MonoBehaviour
{
    public int Index = 0;
    public UIEventTrigger EventTrigger = null;
    public SkillWheelEntry entry = null;
    public UITexture SkillIcon = null;
    public bool locked = false;
    public bool empty = false;
    public UISprite Highlight = null;
    public TweenScale TweenScale = null;
    public TweenAlpha HighLightTween = null;
}
