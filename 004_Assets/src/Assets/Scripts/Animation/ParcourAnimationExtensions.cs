/*
 * Extension methods decide, from the animation controller's entity type, which characters react to
 * parkour input and cancel events.
 */
using static Assets.Scripts.Mission.Logic.Entities.EntityTypes;

namespace Assets.Scripts.Animation
{
    public static class ParcourAnimationExtensions
    {
        public static bool GetHandlesParkourInputEvents(this IParkourAnimation _animation)
        {
            EType entityType = _animation.AnimationController.EntityId.Type;
            return entityType == EType.PlayerCharacter;
        }

        public static bool GetHandlesParkourCancelEvents(this IParkourAnimation _animation)
        {
            EType entityType = _animation.AnimationController.EntityId.Type;
            // Cancel events also reach enemy characters, while input events reach player
            // characters only.
            return entityType == EType.PlayerCharacter || entityType == EType.EnemyCharacter;
        }
    }
}
