/*
 * Holds the inspector-assigned widgets of one skill slot, plus the tier and class it currently
 * shows.
 */
using static AcierProtocol.Assassin;
using Assets.Scripts.UI.NGUIExtensions.Tweens;
using UnityEngine;

public class SkillModel : MonoBehaviour
{
    public int Index;
    public UITexture SkillIcon;
    public UITexture SkillIconPressed;
    public UIEventTrigger EventTrigger;
    public BoxCollider Collider;
    public UISprite Background;
    public UISprite GoldenFrame;
    public UIExtendedLabel Level;

    [HideInInspector]
    public int TierID;
    [HideInInspector] 
    public EClassTypeId ClassTypeID;

    public TweenAlpha Highlight;
    public TweenPosition TweenPosition; 

	/// <summary>
	/// Empties the slot: class back to Admin, tier 0, icon cleared, collider off so it ignores
	/// clicks, and level label hidden.
	/// </summary>
	public void ResetSkillModel()
    {
        ClassTypeID = EClassTypeId.Admin;
        TierID = 0;
        SkillIcon.ClearTexture();
        Collider.enabled = false;
        Level.gameObject.SetActive(false);
    }
}
