/*
 * Helpers for skill UI: building a modifier key from a name and a rank, and comparing the
 * magnitudes of two skill previews.
 */
using System;

using static Assets.Scripts.Mission.Definitions.SkillData;
using static Assets.Scripts.Mission.Logic.Stats.StatTypes;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Types;

using UnityEngine;

using SolraDor;

using SharedBaseLib.Core;
using AcierProtocol;
using SolraDor.Utils;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class SkillDataExtensions
    {
        /// <summary>
        /// Joins the name and rank with a double colon, so "Foo" with rank 2 becomes "Foo::2".
        /// </summary>
        public static UIModifierId GenerateModifierKey(string _name, int _rank)
        {
            return new UIModifierId(string.Format("{0}::{1}", _name, _rank));
        }

        public static float CompareMagnitude(this SkillPreview _first, SkillPreview _second)
        {
            // A missing second preview returns the first magnitude unrounded.
            if (_second == null) { return _first.Magnitude; }
            // Both magnitudes are rounded before subtracting, so 2.6 against 1.4 gives 3 - 1 = 2.
            // Math.Round rounds midpoints to even, so 2.5 becomes 2.
            return (float)(Math.Round(_first.Magnitude) - Math.Round(_second.Magnitude));
        }
    }
}
