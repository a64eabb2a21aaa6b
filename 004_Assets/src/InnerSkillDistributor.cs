using static Assets.Scripts.Mission.Definitions.SkillData;
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.Types;
using UnityEngine;

/// <summary>
/// Fills the HUD skill buttons from the game database, plus two fixed buttons for Call_Hireling and
/// Eagle_Vision.
/// </summary>
public class InnerSkillDistributor : MonoBehaviour
{
    public List<SkillButton> SkillButtons;
    public SkillButton CallHireling;
    public SkillButton EagleVision;
    
	public void GetDeactivated()
	{
	}

	public void SelfUpdate()
	{
		//Starting from top to bottom, set all SkillButtons to what they're supposed to display.
		foreach (SkillButton SB in SkillButtons)
		{
			//Checking if the SkillButton supposed to display a Skill.
			if (SB.available)
			{
				//Getting Skill Definition.
				SkillDefinition Skill = Main.Instance.GameDB.GetItem<SkillDefinition>(Main.Instance.GameDB.FindGameIdFromGuid((string)SB.SkillID));

				SB.SetupSkillButton(Skill);
			}
            else
            {
                // An unavailable button only loses its icon; the rest of its state is left as it
                // was.
                SB.SkillIcon.ClearTexture();
            }
		} // foreach (SkillButton SB in SkillButtons) {

        // These two are always marked available and filled, whatever state they had before.
        CallHireling.available = true;
        EagleVision.available = true;
        CallHireling.SetupSkillButton(Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Call_Hireling")));
        EagleVision.SetupSkillButton(Helpers.GetDefinition(EnumExtensions.ToEnum<SkillTypes>("Eagle_Vision")));

	}
}
