/*
 * Holds the string keys of skills as constants and supplies the name forms a lookup should try for
 * a given skill name. GetLookupName first cuts off anything after "::". It then offers the bare
 * name on try 1 and a name built by SkillData.FormatSkillName on try 2, and it ends the sequence
 * on any other try.
 */
using static Assets.Scripts.Mission.Definitions.SkillData;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Utilities;

namespace Assets.Scripts.Mission.UI.LogicInterface
{
    public class SkillTypes : IEnumDefinition
    {
        /// <summary>
        /// This suffix is appended at compile time to most keys, so Heartseeker equals
        /// "Heartseeker_01". Eagle_Vision, Call_Hireling, Flee_From_Combat and
        /// Lossy_Dreams_Approaching are left without it.
        /// </summary>
        public const string BaseSkillSuffix = "_01";
        /// <summary>
        /// Marks where parameters start in a skill name. GetLookupName drops the separator and all
        /// text after it before building any candidate.
        /// </summary>
        public const string ParameterSeparator = "::";

        public const string Eagle_Vision = "Eagle_Vision";

        public const string Call_Hireling = "Call_Hireling";
        public const string Flee_From_Combat = "Flee_From_Combat";
                               
        public const string Heartseeker = "Heartseeker" + BaseSkillSuffix;
        public const string Blinding_Metal = "Blinding_Metal" + BaseSkillSuffix;
        public const string Intimidation = "Intimidation" + BaseSkillSuffix;

        public const string Fast_Fingers = "Fast_Fingers" + BaseSkillSuffix;       
        public const string Piercing_Strike = "Piercing_Strike" + BaseSkillSuffix;

        public const string Smoke_Bomb = "Smoke_Bomb" + BaseSkillSuffix;
        public const string Splinter_Bomb = "Splinter_Bomb" + BaseSkillSuffix;
        public const string Distraction = "Distraction" + BaseSkillSuffix;

        public const string Sweet_Music = "Sweet_Music" + BaseSkillSuffix;
        public const string Disguise = "Disguise" + BaseSkillSuffix;
        public const string Sticky_Bomb = "Sticky_Bomb" + BaseSkillSuffix;

        public const string Jack_in_the_Box = "Jack_in_the_Box" + BaseSkillSuffix;
        public const string Camouflage = "Camouflage" + BaseSkillSuffix;
        public const string Carnival = "Carnival" + BaseSkillSuffix;

        public const string Stunning_Strike = "Stunning_Strike" + BaseSkillSuffix;
        public const string Sunder = "Sunder" + BaseSkillSuffix;
        public const string Silent_Dagger = "Silent_Dagger" + BaseSkillSuffix;

        public const string Surge_of_Fury = "Surge_of_Fury" + BaseSkillSuffix;
        public const string Fan_of_Knives = "Fan_of_Knives" + BaseSkillSuffix;
        public const string Pickpocketing = "Pickpocketing" + BaseSkillSuffix;

        public const string Throw_Sand = "Throw_Sand" + BaseSkillSuffix; 
        public const string Tripwire_Bomb = "Tripwire_Bomb" + BaseSkillSuffix; 

        public const string Lossy_Dreams_Approaching = "Lossy_Dreams_Approaching";

        public const string Greed = "Greed" + BaseSkillSuffix;
        public const string Double_Identity = "Double_Identity" + BaseSkillSuffix;

        public SkillTypes()
        {
        }

        /// <summary>
        /// Forwards to the shared Enum&lt;SkillTypes&gt;.Invalid value, so callers can compare
        /// against it without naming the generic type.
        /// </summary>
        public static Utilities.Enum<SkillTypes> Invalid
        {
            get { return Utilities.Enum<SkillTypes>.Invalid; }
        }

        /// <summary>
        /// Yields one candidate per _try. It returns true with _result set for tries 1 and 2. For
        /// any other value it returns false and leaves _result unchanged, so a caller can step _try
        /// upward until false.
        /// </summary>
        public bool GetLookupName(string _name, int _try, ref string _result)
        {
            // cut off parameters, if there are any
            int separator = _name.IndexOf(ParameterSeparator);
            // For example, "Smoke_Bomb_01::3" has the separator at index 13, so _name becomes
            // "Smoke_Bomb_01". A name without "::" gives -1 and is kept whole.
            if (separator >= 0)
            {
                _name = _name.Substring(0, separator);
            }

            if (_try == 1)
            {
                _result = _name;
                return true;
            }
            else if (_try == 2)
            {
                // The stripped name is passed together with 0 to FormatSkillName, and whatever
                // that returns is the second candidate.
                _result = Definitions.SkillData.FormatSkillName(_name, 0);
                return true;
            }

            return false;
        }
    }
}
