/*
 * Camera state for codex interactions. On start it finds a locator child on the current
 * interaction object, plays all of its clips in sequence, and follows the animated locator, using
 * its x scale above 1 as the field of view. Without an animation it ends the codex entry after
 * three seconds of logic time. Barriers are hidden while the state runs and shown again in
 * EndState.
 */
using Assets.Scripts.Mission.Camera;
using Assets.Scripts.Mission.Logic.Components;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Motion.Hotspots;
using Assets.Scripts.Mission.UI;
using SolraDor.Utils;
using UnityEngine;
using Unity_Debug = UnityEngine.Debug;
using SolraDor.Utils.Extensions;

/// <summary>
/// Camera state for codex.
/// </summary>
public class CameraStateCodex : CameraStateBase
{
  private const string LocatorName = "Cam_Locator";

  /// <summary>
  /// Tells what camera state this is (i.e normal, bench, climb, combat...)
  /// </summary>
  public override AcierCameraController.ECameraState StateType
  {
    get { return AcierCameraController.ECameraState.Codex; }
  }

  private Animation m_animation;
  private CodexEntry m_codexEntry;
  private float m_codexExitTime;

  public override void CopyFrom( ICameraState _src )
  {
  }

  public override void StartState( ICameraState _previous )
  {
    base.StartState( _previous );

    var entity = Singleton<UiMain>.Instance.LogicInterface.CurrentInteractionObject;

    var gameObject = entity.GameEntity.GameObject;
    // The locator is searched for at any depth under the interaction object.
    Transform locator = gameObject.transform.FindChildRecursive( LocatorName );

    var interactable = entity.GetEntity<InteractableObject>();
    if( interactable is Codex )
    {
        // The codex entry is only taken when the interactable is a Codex.
        m_codexEntry = (interactable as Codex).CodexEntry;
    }

    // Used only when no animation is found; it ends the interaction three seconds of logic time
    // after start.
    m_codexExitTime = LogicMain.CurrentTime + 3.0f;

    if( locator != null )
    {
      m_animation = locator.GetComponent<Animation>();
      if( m_animation != null )
      {
        var list = new System.Collections.Generic.List<string>();

        foreach( AnimationState state in m_animation )
        {
          list.Add( state.name );
        }

        if( list.Count > 0 )
        {
          // The first clip plays now and the rest are queued, so they run one after another.
          m_animation.Play( list[ 0 ] );
        }
        for( int i = 1; i < list.Count; ++i )
        {
            m_animation.PlayQueued( list[ i ] );
        }

        // Samples the animation so the locator's pose is applied before its transform is read just
        // below.
        m_animation.Sample();

        // An x scale of 1 or less means no FOV override; the existing field of view is kept.
        if( locator.localScale.x > 1.0f )
        {
          m_outputFieldOfView = locator.localScale.x;
        }
      }
      m_outputPosition = locator.position;
      m_outputRotation = locator.rotation;
    }
    else if( _previous != null )
    {
      // If we lack the locator, do not change anything
      m_outputPosition = _previous.CurrentPosition;
      m_outputRotation = _previous.CurrentRotation;
    }
    else
    {
      // If we lack both locator and _previous, make sure we set something
      m_outputPosition = base.transform.position;
      m_outputRotation = base.transform.rotation;
    }

    BarrierManager barrierManager = GameObject.FindObjectOfType<BarrierManager>();
    if( barrierManager != null )
    {
      barrierManager.SetVisible( false );
    }
  }

  public override void UpdateState()
  {
    base.UpdateState();

    if( m_animation != null )
    {
      // Each frame the output copies the animated locator's transform.
      m_outputPosition = m_animation.transform.position;
      m_outputRotation = m_animation.transform.rotation;

      var fov = m_animation.transform.localScale.x;
      if( fov > 1.0f )
      {
          m_outputFieldOfView = fov;
      }

      // Once every queued clip has finished, the codex entry is told the interaction ended.
      if( !m_animation.isPlaying )
      {
        m_codexEntry.OnEndInteraction();
      }
    }
    else if( LogicMain.CurrentTime > m_codexExitTime )
    {
        m_codexEntry.OnEndInteraction();
    }
  }

  public override void EndState()
  {
    BarrierManager barrierManager = GameObject.FindObjectOfType<BarrierManager>();
    if( barrierManager != null )
    {
      // Restores the barriers hidden in StartState.
      barrierManager.SetVisible( true );
    }
  }
}
