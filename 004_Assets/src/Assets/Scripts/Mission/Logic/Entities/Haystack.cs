/*
 * Hideout object that reports the Haystack type, asks for rim-colour highlighting, and plays a
 * jump-in animation through an Animator that may be absent.
 */
using Animator = UnityEngine.Animator;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class Haystack : HideoutObject
    {
        public Haystack()
        {
        }

        public Animator Animator { get; set; }

        public override EntityTypes.EType Type
        {
            get
            {
                return EntityTypes.EType.Haystack;
            }
        }

        public override bool HighlightUsesRimColor
        {
            get
            {
                return true;
            }
        }

        public void TriggerJumpInAnimation()
        {
            // Without an assigned Animator the call does nothing.
            if (Animator != null)
            {
                Animator.SetHaystackJumpIn();
            }
        }
    }
}
