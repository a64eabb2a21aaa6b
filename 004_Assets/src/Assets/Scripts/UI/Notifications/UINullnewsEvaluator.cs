/*
 * Evaluator for ENewsType.Invalid that overrides Init, Destroy and Update to do nothing, skipping
 * the base subscriptions, so its Value stays false.
 */
namespace Assets.Scripts.UI.Notifications
{
    public class UINullnewsEvaluator : UINewsEvaluatorBase
    {
        #region INewsEvaluator Implementation

        public override ENewsType Type
        {
            get { return ENewsType.Invalid; }
        }

        public override void Init()
        {
        }

        public override void Destroy()
        {
        }

        public override void Update()
        {
        }

        #endregion
    }
}
