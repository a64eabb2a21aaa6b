using Assets.Scripts.UI.Types;
using UnityEngine;
using static Assets.Scripts.Mission.Definitions.SkillData;

/// <summary>
/// One skill button of the skill distributors: the skill it shows and its icon textures.
/// </summary>
public class SkillButton : MonoBehaviour
{
	public bool available;
	public UIStringType SkillID;
	public UITexture SkillIcon;
	public UISprite Background;
	public BoxCollider BoxCollider;
	public Texture2D SkillTextureUp;
	public Texture2D SkillTextureDown;

	/// <summary>
	/// Takes the skill's up/down icons; the button shows the up icon.
	/// </summary>
	public void SetupSkillButton(ISkillDefinition _skill)
	{
		if (_skill == null)
		{
			return;
		}
		SkillTextureUp = _skill.IconUp.AccessObject<Texture2D>();
		SkillTextureDown = _skill.IconDown.AccessObject<Texture2D>();
		SkillIcon.mainTexture = SkillTextureUp;
	}
}
