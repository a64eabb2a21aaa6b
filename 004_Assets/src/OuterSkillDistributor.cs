/*
 * Drives a column of skill buttons that can be locked. GetDeactivated greys the button backgrounds
 * and locks; GetActivated restores white backgrounds and unlocks. SelfUpdate refreshes each button
 * from the game database while unlocked, or only disables every collider while locked.
 */
using static Assets.Scripts.Mission.Definitions.SkillData;
using System.Collections.Generic;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using UnityEngine;

public class OuterSkillDistributor : MonoBehaviour
{
	public List<SkillButton> SkillButtons;

	public bool locked;

	public void GetDeactivated()
	{
		for (int i = 0; i < SkillButtons.Count; i++)
		{
			SkillButtons[i].Background.color = new Color32(96, 96, 96, 255);
		}
		locked = true;
	}

	public void GetActivated()
	{
		locked = true;
		for (int i = 0; i < SkillButtons.Count; i++)
		{
			SkillButtons[i].Background.color = UnityEngine.Color.white;
		}
		locked = false;
	}

	public void SelfUpdate()
	{
		if (!locked)
		{
			//Starting from top to bottom, set all SkillButtons to what they're supposed to display.
			for (int i = 0; i < SkillButtons.Count; i++)
			{
				SkillButton SB = SkillButtons[i];
                // Every button is set up from its SkillID lookup before the available check.
                // Unavailable buttons are therefore set up too, then have their collider turned
                // off and their textures and icon cleared.
                SkillDefinition Skill = Main.Instance.GameDB.GetItem<SkillDefinition>(Main.Instance.GameDB.FindGameIdFromGuid((string)SB.SkillID));
                SB.SetupSkillButton(Skill);
				//Checking if the SkillButton supposed to display a Skill.
				if (SB.available)
				{
					SB.BoxCollider.enabled = true;
				}
				else
				{
					SB.BoxCollider.enabled = false;
					SB.SkillTextureUp = null;
					SB.SkillTextureDown = null;
                    SB.SkillIcon.ClearTexture();
				}
            }
		}
		else
		{
			for (int i = 0; i < SkillButtons.Count; i++)
			{
				SkillButton SB = SkillButtons[i];
				SB.BoxCollider.enabled = false;
			}
		}
	}
}
