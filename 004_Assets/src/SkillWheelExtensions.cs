/*
 * Looks up the current assassin's skills by avatar type and tier to find a skill's id or level, or
 * to set a UITexture to its icon. Each lookup searches GetSkills(true) first, then
 * GetSkills(false), and returns the first match. Only the first SkillData of each group is
 * compared. The SetIcon overloads resolve the id to a SkillDefinition through the game database.
 */
using EClassTypeId = AcierProtocol.Assassin.EClassTypeId;
using SolraDor.Utils;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils.Extensions;
using static Assets.Scripts.Mission.Definitions.SkillData;
using UnityEngine;

 public static class SkillWheelExtensions
    {
        /// <summary>
        /// Returns null when neither list holds a match.
        /// </summary>
        public static UISkillId GetSkillID(int _tierID, EClassTypeId _AvatarType)
        {
            SkillData[][] assassinSkills = null;

            assassinSkills = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetSkills(true);
            for (int i = 0; i < assassinSkills.Length; ++i)
            {
                // Only element [0] of each group is checked, so every group must hold at least one
                // SkillData.
                if (assassinSkills[i][0].AvatarType == _AvatarType
                && assassinSkills[i][0].TierId == _tierID)
                {
                    return assassinSkills[i][0].SkillId;
                }
            }

            assassinSkills = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetSkills(false);
            for (int i = 0; i < assassinSkills.Length; ++i)
            {
                if (assassinSkills[i][0].AvatarType == _AvatarType
                && assassinSkills[i][0].TierId == _tierID)
                {
                    return assassinSkills[i][0].SkillId;
                }
            }

            return null;
        }

        public static void SetIcon(this UITexture icon, int tierID, EClassTypeId AvatarType)
        {
            UISkillId skillID = GetSkillID(tierID,AvatarType);
            
            SkillDefinition skill = Main.Instance.GameDB.GetItem<SkillDefinition>(Main.Instance.GameDB.FindGameIdFromGuid(skillID));
            if (icon != null)
            {
                icon.mainTexture = skill.IconUp.AccessObject<Texture2D>();
            }
        }

        public static void SetIcon(this UITexture icon, int tierID, bool pressed, EClassTypeId AvatarType)
        {
            UISkillId skillID = GetSkillID(tierID,AvatarType);
            
            SkillDefinition skill = Main.Instance.GameDB.GetItem<SkillDefinition>(Main.Instance.GameDB.FindGameIdFromGuid(skillID));
            // When pressed is false the texture is left as it was; only the pressed icon is set
            // here.
            if (pressed && icon != null)
            {
                icon.mainTexture = skill.IconDown.AccessObject<Texture2D>();
            }
        }
       
		/// <summary>
		/// Returns 0 straight away for ECLASS_1, without searching.
		/// </summary>
		public static int GetSkillLevel(int _tierID,EClassTypeId _AvatarType)
		{
		    if(_AvatarType != EClassTypeId.ECLASS_1)
		    {
			    SkillData[][] assassinSkills = null;
				
				assassinSkills = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetSkills(true);
                for (int i = 0; i < assassinSkills.Length; ++i)
                {
                    if (assassinSkills[i][0].AvatarType == _AvatarType
                    && assassinSkills[i][0].TierId == _tierID)
                    {
                        return assassinSkills[i][0].Level;
                    }
                }
				
			    assassinSkills = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin.GetSkills(false);
                for (int i = 0; i < assassinSkills.Length; ++i)
                {
				    UnityEngine.Debug.Log(_AvatarType);
                    if (assassinSkills[i][0].AvatarType == _AvatarType
                    && assassinSkills[i][0].TierId == _tierID)
                    {
                        return assassinSkills[i][0].Level;
                    }
                }
			 }
          // Both ECLASS_1 and no match give 0, so callers cannot tell the two cases apart.
          return 0; 
		}
    }
