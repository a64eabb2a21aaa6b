/*
 * Goto step that initializes its screen in Unity's Start and pairs that with OnScreenDestroy in
 * OnDestroyBase.
 */
namespace Assets.Scripts.UI.Tutorial.Flow.Bases
{
    public abstract class TutorialRootGotoBase : TutorialGotoBase
    {
        protected void Start()
        {
            OnScreenInit();
        }



        protected override void OnDestroyBase()
        {
            base.OnDestroyBase();

            OnScreenDestroy();
        }
    }
}
