/*
 * Base class for combat markers tied to an entity. Subclasses implement Release and call
 * TriggerOnRelease, so owners such as ParticipantHandler can drop them from their lists.
 */
using Assets.Scripts.Mission.Logic;

namespace Assets.Scripts.Mission.UI.Combat
{
  public abstract class ICombatAnnotation : UnityEngine.MonoBehaviour
  {
    public delegate void Handler(ICombatAnnotation _object);

    public event Handler OnRelease;

    protected void TriggerOnRelease()
    {
      if (OnRelease != null) OnRelease(this);
    }

    public abstract void Release();
    public abstract IGameEntity Target { get; }
    public abstract float Height { get; }
    public abstract float StackOffset { get; set; }
  }
}
