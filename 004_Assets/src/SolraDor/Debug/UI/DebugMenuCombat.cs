/*
 * Draws the "Combat" debug menu page, which shows and edits the live CombatController settings and
 * a few static combat switches. Every call to OnMenu reads the current values, draws the controls
 * and writes the results straight back, so the page keeps no state of its own. Inside the Animus
 * it hands off to OnMenuAnimus, and outside it the page needs a CombatController or it only shows
 * an error label. Numeric settings pair a text field with a slider: the typed value is parsed
 * first, and the slider then limits it to its range.
 */
using System;
using UnityEngine;

using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Combat;

namespace SolraDor.Debug.UI
{
    /// <summary>
    /// Combat test and validation tools
    /// misc commands
    /// </summary>
    public class DebugMenuCombat : DebugMenuItem
    {
        /// <summary>Menu title</summary>
        public override String GetName()
        {
            return "Combat";
        }

        /// <summary>Menu opened</summary>
        public override void OnOpen()
        { /* nothing to do */ }

        /// <summary>Menu closed, apply chnages</summary>
        public override void OnApply()
        { /* nothing to do */ }

        /// <summary>Draw the menu</summary>
        public override void OnMenu()
        {
            // Widths in pixels shared by each label and text-field row, so the rows line up.
            float label_width = 150f;
            float textbox_width = 50f;

            // In the Animus the regular combat page is not drawn at all.
            if (Main.Instance.SceneLoader.InAnimus)
            {
                OnMenuAnimus();
                return;
            }

            CombatController combat = CombatController.Instance;
            if (combat == null)
            {
                GUILayout.Label("Could not find combat controller!");
                return;
            }
            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical();
            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.Label("Debug");
            combat.DebugShowInfo = GUILayout.Toggle(combat.DebugShowInfo, "Show debug info");
            combat.CombatUiData.m_ShowHealthBars = GUILayout.Toggle(combat.CombatUiData.m_ShowHealthBars, "Show health bars");
            GUILayout.EndVertical();
            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.Label("Cheats");
            combat.DebugPlayerImmortal = GUILayout.Toggle(combat.DebugPlayerImmortal, "Player immortal");
            combat.DebugEnemiesImmortal = GUILayout.Toggle(combat.DebugEnemiesImmortal, "Enemies immortal");
            combat.DebugDisableCriticalDamage = GUILayout.Toggle(combat.DebugDisableCriticalDamage, "Disable Critical Damage");
            if (GUILayout.Button("Heal Player"))
            {
                // Refills the health of the player entity through the character helper.
                Assets.Scripts.Mission.Logic.CharacterHelper.RefillHealth(LogicMain.PlayerEntity);
            }
            GUILayout.EndVertical();
            GUILayout.EndVertical();

            GUILayout.BeginVertical();

            CombatInterpreter.AutoAttack = GUILayout.Toggle(CombatInterpreter.AutoAttack, "Player auto attacks");
            GUILayout.BeginVertical();
            combat.EnableEnemyAttack = GUILayout.Toggle(combat.EnableEnemyAttack, "Enable enemy attack");
            GUILayout.BeginHorizontal();
            GUILayout.Label("Attack period", GUILayout.Width(label_width));
            // TryParse writes straight into the field and sets it to 0 when the text cannot be
            // parsed. The slider then keeps the value between 0 and 10, so typing "12" ends up as
            // 10.
            Single.TryParse(GUILayout.TextField(combat.SchedulerGlobalCooldown.ToString("F2"), 10, GUILayout.Width(textbox_width)), out combat.SchedulerGlobalCooldown);
            combat.SchedulerGlobalCooldown = GUILayout.HorizontalSlider(combat.SchedulerGlobalCooldown, 0f, 10f);
            GUILayout.EndHorizontal();

            // Saves GUI.enabled so that each "force" row can grey out its own text field and
            // restore the setting afterwards.
            Boolean enabled = GUI.enabled;

            GUILayout.BeginHorizontal();
            // The chained assignment stores the toggle in the controller and also sets
            // GUI.enabled, so the id field can be edited only while the force option is on.
            GUI.enabled = combat.ForceAttackAnimationId = GUILayout.Toggle(combat.ForceAttackAnimationId, "Force Attack Animation");
            String str_attack_animation = GUILayout.TextField("" + combat.AttackAnimationId);
            Int32 val = 0;
            if (Int32.TryParse(str_attack_animation, out val))
            {
                // Only ids 1 to 4 are accepted, and any other input leaves the previous id in
                // place.
                if (val >= 1 && val <= 4)
                {
                    combat.AttackAnimationId = val;
                }
            }
            GUI.enabled = enabled;
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUI.enabled = combat.ForceComboAnimationId = GUILayout.Toggle(combat.ForceComboAnimationId, "Force Combo Animation");
            str_attack_animation = GUILayout.TextField("" + combat.ComboAnimationId);
            if (Int32.TryParse(str_attack_animation, out val))
            {
                // Combo ids 1 to 6 are accepted except 5, so typing "5" or "7" keeps the current
                // combo id.
                if (val >= 1 && val <= 6 && val != 5)
                {
                    combat.ComboAnimationId = val;
                }
            }
            GUI.enabled = enabled;
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUI.enabled = combat.ForceRandomAnimationParam = GUILayout.Toggle(combat.ForceRandomAnimationParam, "Force Random Animation");
            str_attack_animation = GUILayout.TextField(combat.RandomAnimationParam.ToString("0.00"));

            Single rand;
            // The text is parsed only on GUI events that changed a control, and values outside 0
            // to 1 are ignored.
            if (GUI.changed)
            {
                if (Single.TryParse(str_attack_animation, out rand))
                {
                    if (rand >= 0f && rand <= 1f)
                    {
                        combat.RandomAnimationParam = rand;
                    }
                }
            }
            GUI.enabled = enabled;
            GUILayout.EndHorizontal();

            GUILayout.EndVertical();

            GUILayout.BeginVertical(GUI.skin.box);
            GUILayout.Label("Player behavior");
            combat.EnableComboChangeTarget = GUILayout.Toggle(combat.EnableComboChangeTarget, "Allow changing targets during combos");
            combat.EnableKillTokenKillRuntime = GUILayout.Toggle(combat.EnableKillTokenKillRuntime, "Enable combo kill");
            // The token settings are shown only while combo kill is enabled.
            if (combat.EnableKillTokenKillRuntime)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("Tokens needed", GUILayout.Width(label_width));
                Int32 requiredTokens = combat.KillTokenCountRequired;
                // If the text cannot be parsed, requiredTokens becomes 0. The slider result is
                // rounded to a whole count, so a slider at 3.6 stores 4.
                Int32.TryParse(GUILayout.TextField(requiredTokens.ToString("D"), 10, GUILayout.Width(textbox_width)), out requiredTokens);
                combat.KillTokenCountRequired = Mathf.RoundToInt(GUILayout.HorizontalSlider(requiredTokens, 0f, 10f));
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Decay in combat after (s)", GUILayout.Width(label_width));
                Single.TryParse(GUILayout.TextField(combat.KillTokenDecayDurationCombat.ToString("F2"), 10, GUILayout.Width(textbox_width)), out combat.KillTokenDecayDurationCombat);
                combat.KillTokenDecayDurationCombat = GUILayout.HorizontalSlider(combat.KillTokenDecayDurationCombat, 0f, 10f);
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Decay out of combat after (s)", GUILayout.Width(label_width));
                Single.TryParse(GUILayout.TextField(combat.KillTokenDecayDurationNormal.ToString("F2"), 10, GUILayout.Width(textbox_width)), out combat.KillTokenDecayDurationNormal);
                combat.KillTokenDecayDurationNormal = GUILayout.HorizontalSlider(combat.KillTokenDecayDurationNormal, 0f, 10f);
                GUILayout.EndHorizontal();

                // Writes static flags that are shared by all kill-token bars and combat helpers,
                // not only this controller.
                Assets.Scripts.UI.Ingame.Behaviours.UIKillTokenBarBehavior.AttachToCharacter = GUILayout.Toggle(Assets.Scripts.UI.Ingame.Behaviours.UIKillTokenBarBehavior.AttachToCharacter, "Token bar follows player");

                Assets.Scripts.Mission.Logic.Combat.CombatHelper.LoseAllTokensOnHit = GUILayout.Toggle(Assets.Scripts.Mission.Logic.Combat.CombatHelper.LoseAllTokensOnHit, "Lost all tokens on hit");

                GUILayout.BeginHorizontal();
                GUILayout.Label("Parry delay", GUILayout.Width(label_width));
                // Parry delay is parsed like the other values and then held between 0 and 1 by its
                // slider.
                Single.TryParse(GUILayout.TextField(CombatInterpreter.ParryDelay.ToString("F2"), 10, GUILayout.Width(textbox_width)), out CombatInterpreter.ParryDelay);
                CombatInterpreter.ParryDelay = GUILayout.HorizontalSlider(CombatInterpreter.ParryDelay, 0f, 1f);
                GUILayout.EndHorizontal();
            }

            GUILayout.EndVertical();
            
            GUILayout.EndVertical();

            // Closes the outer horizontal row, so both columns appear side by side.
            GUILayout.EndHorizontal();
        }
        private void OnMenuAnimus()
        {
        }
    }
}
