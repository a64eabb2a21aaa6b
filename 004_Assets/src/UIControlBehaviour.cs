/*
 * Abstract base for UI controls. Construct measures the mesh that sizing and Aspect rely on, and
 * IsOnUi hit-tests screen points against the control's own colliders. PlayAnimation plays clips on
 * the Animation component and subscribes once to Timer scale changes so clip speeds follow them. A
 * blocking play ignores further PlayAnimation calls until its clip stops. Dispose clears the
 * colliders and removes that subscription.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Engine;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.UI.Ingame;
using SolraDor;
using SolraDor.Utils;
using UnityEngine;

public abstract class UIControlBehaviour : MonoBehaviour, ISpriteControlBehaviour
{
  [SerializeField]
  private List<Collider> m_collider;
  [SerializeField]
  private float m_screenWidth;
  private bool m_isPlayingAnimationBlocked;
  private bool m_isScaleListenerAttached;

  public delegate void AnimationCompleteCallback();

  /// <summary>
  /// Height over width of the mesh measured by Construct, e.g. a 4 by 2 mesh gives 0.5; before
  /// Construct both sizes are zero.
  /// </summary>
  public float Aspect { get { return MeshSize.y / MeshSize.x; } }

  public List<Collider> Collider
  {
    get { return m_collider; }
    private set { m_collider = value; }
  }

  public Vector2 MeshCenterOffset { get; private set; }

  public Vector2 MeshSize { get; private set; }

  public float ScreenWidth
  {
    get { return m_screenWidth; }
    set { m_screenWidth = value; }
  }

  public virtual bool IsVisible { get; set; }

  public virtual bool IsRendered { get; set; }

  public bool IsEnabled { get; set; }

  protected Camera UICamera
  {
    get
    {
      if (UiMain.Instance != null)
      {
        return UiMain.Instance.UICamera;
      }

      return null;
    }
  }

  public void OnLevelHasBeenLoaded(int _index) { }

  public virtual void Dispose()
  {
    this.m_collider.ClearIfNotEmpty();

    if (this.m_isScaleListenerAttached)
    {
      Timer.Instance.OnScaleChanged -= this.OnScaleChanged;
      this.m_isScaleListenerAttached = false;
    }
  }

  public virtual void Construct()
  {
    var bounds = gameObject.ComputeMeshBounds();
    // Extents are half-sizes, so bounds centred at the origin with extents (2,1) give size (4,2)
    // and offset (-2,-1), the lower-left corner rather than the centre.
    MeshSize = new Vector2(bounds.extents.x * 2, bounds.extents.y * 2);
    MeshCenterOffset = new Vector2(bounds.min.x, bounds.min.y);
  }

  public bool IsOnUi(Vector2 _position)
  {
    var ray = UICamera.ScreenPointToRay(_position);
    RaycastHit hitInfo;

    // The mask limits the ray to this object's layer, and the hit must also be one of this
    // control's colliders, so another control on the same layer does not count.
    if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, 1 << this.gameObject.layer)
         && this.Collider != null && this.Collider.Contains(hitInfo.collider))
    {
      return true;
    }

    return false;
  }

  public void SetCollidersEnabledState(bool _state)
  {
    for (var i = 0; i < Collider.Count; i++)
    {
      Collider[i].enabled = _state;
    }
  }

  protected virtual void SetVisibility(bool _isVisible)
  {
    var renderer = GetComponentsInChildren<Renderer>();
    for (var i = 0; i < renderer.Length; i++)
    {
      renderer[i].enabled = _isVisible;
    }
  }

  protected void PlayAnimation(string _animationName, bool _playQueued = false, bool _playBlocking = false, AnimationCompleteCallback _animationCompleteCallback = null)
  {
    // While a blocking animation runs, new requests are dropped, not queued.
    if (this.m_isPlayingAnimationBlocked)
    {
      return;
    }

    if (GetComponent<Animation>() == null)
    {
      return;
    }

    if (!this.m_isScaleListenerAttached)
    {
      // Subscribing once and applying the current scale at once makes this clip start at the right
      // speed, and the flag lets Dispose unsubscribe.
      Timer.Instance.OnScaleChanged += this.OnScaleChanged;
      this.OnScaleChanged(Timer.Instance.timeScale);
      this.m_isScaleListenerAttached = true;
    }

    if (_playQueued)
    {
      GetComponent<Animation>().PlayQueued(_animationName);
    }
    else
    {
      GetComponent<Animation>().Play(_animationName);
    }

    if (_playBlocking)
    {
      StartCoroutine(this.BlockTillAnimationEnd(_animationName, _animationCompleteCallback));
    }
  }

  protected virtual void OnScaleChanged(float _new)
  {
    if (GetComponent<Animation>() != null)
    {
      // Speed is the inverse of the time scale, so a scale of 0.5 gives speed 2; a scale of zero
      // or less sets speed 0 instead of dividing by zero.
      float speed = (_new > 0f) ? 1f / _new : 0f;
      foreach (var state in GetComponent<Animation>())
      {
        var theState = (AnimationState)state;
        theState.speed = speed;
      }
    }
  }

  private IEnumerator BlockTillAnimationEnd(string _clipName, AnimationCompleteCallback _animationCompleteCallback)
  {
    this.m_isPlayingAnimationBlocked = true;
    while (GetComponent<Animation>().IsPlaying(_clipName))
    {
      // Polls every 0.05 seconds through Timer's unscaled wait until the clip stops.
      yield return StartCoroutine(Timer.WaitForSecondsUnscaled(0.05f));
    }
    // The flag is cleared before the callback, so the callback may start another blocking
    // animation.
    this.m_isPlayingAnimationBlocked = false;
    if (_animationCompleteCallback != null)
    {
      _animationCompleteCallback();
    }
  }
}
