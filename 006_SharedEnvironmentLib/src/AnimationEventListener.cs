using UnityEngine;

public class AnimationEventListener : MonoBehaviour
{

  public delegate void OnEventDelegate(string _desc);


    public OnEventDelegate OnEvent {
        set;
        get;

    }

  public void OnAnimationEvent(string _desc)
  {

      // With no handler assigned the event is dropped.
      if (OnEvent != null)
      {

          OnEvent(_desc);

      }

  }

}
