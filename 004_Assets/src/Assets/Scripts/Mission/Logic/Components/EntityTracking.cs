/*
 * Reports whether a character or game object is visible from the main camera, and only turns true
 * after visibility has lasted a tracking time. Each frame a hidden camera copies the main camera
 * with a 10% narrower field of view, and its frustum planes are cached. A check takes the target's
 * collider bounds, or else the merged bounds of its visible renderers. It casts seven rays from
 * the camera to points inside those bounds and needs at least four that are within 50 units and
 * unblocked by static colliders. It then tests the bounds against a frustum. One timer is shared
 * by all checks.
 */
namespace Assets.Scripts.Mission.Logic.Components
{
  using Assets.Scripts.Engine;
  using Assets.Scripts.Mission.Logic.CharacterPooling;
  using UnityEngine;
  using System;
  using Logic.Entities;

  public class EntityTracking : FrameUpdateableComponent
  {
    private Camera m_Camera;
    private Plane[] m_CameraFrustum;
    private bool m_isTrackingTarget;
    /// <summary>
    /// Starts at 1.5 and is overwritten with the caller's track time whenever a check begins while
    /// not tracking.
    /// </summary>
    private float m_trackingTime = 1.5f;

    public EntityTracking(IEntity _entity)
      : base(_entity)
    {
      IsActive = true;
    }

    #region IUpdateableComponent

    public override void OnActivate()
    {
      base.OnActivate();

      // The camera is created on activation and destroyed on unregistration. It stays disabled and
      // is used only to compute frustum planes.
      var entityCamera = new GameObject("Entity Tracking Camera");
      m_Camera = entityCamera.AddComponent<Camera>();
      m_Camera.enabled = false;

      m_isTrackingTarget = false;
    }

    public override void OnUnregistered()
    {
      base.OnUnregistered();

      if (m_Camera != null)
        UnityEngine.Object.Destroy(m_Camera.gameObject);

      m_Camera = null;
    }
    #endregion

    #region IFrameUpdateableComponent

    public override void DoFrameUpdate(float _deltaTime)
    {
      // This dereferences m_Camera, so OnActivate must have run first.
      m_Camera.CopyFrom(Camera.main);

      // For example, 60 degrees becomes 54.
      m_Camera.fieldOfView *= 0.9f;
      m_CameraFrustum = GeometryUtility.CalculateFrustumPlanes(m_Camera);

      base.DoFrameUpdate(_deltaTime);
    }

    #endregion

    private bool IsInLineOfSight(GameObject _instance, Renderer[] _instanceRenderers, Vector3 _eyePos, bool _restrictFOV)
    {
      Bounds? visibleRegion = null;
      Collider collider = _instance.GetComponent<Collider>();

      // A collider wins over renderers. Renderers that are not visible, or whose bounds are
      // centred at the world origin, are skipped.
      if (collider != null)
      {
        visibleRegion = collider.bounds;
      }
      else
      {
        for (int idx = 0; idx < _instanceRenderers.Length; idx++)
        {
          Renderer renderer = _instanceRenderers[idx];

          if (renderer.isVisible == true && renderer.bounds.center != Vector3.zero)
          {
            if (visibleRegion != null)
            {
              Bounds region = visibleRegion.Value;
              region.Encapsulate(renderer.bounds);
              visibleRegion = region;
            }
            else
              visibleRegion = renderer.bounds;
          }
        }
      }

      if (visibleRegion == null)
        return false;

      Bounds visibleFootprintBounds = visibleRegion.Value;
      // Sample points stay near the centre. A 2-unit-tall bound has y extents of 1 and a clamp of
      // 0.5, which the 0.5 scale below turns into at most 0.25 above or below the centre.
      Vector3 visibleFootprintExtendsHalf = visibleFootprintBounds.extents * 0.5f;

      // Starts at seven and loses one for each ray that is too long or hits a static collider.
      int hitCount = 7;
      Vector3 rayCastDirection = Camera.main.transform.up;
      // 360 / 7 degrees, so the seven rays are spread evenly around the target's forward axis,
      // starting from the camera's up vector.
      Quaternion rayCastRotationDelta = Quaternion.AngleAxis(51.42857f, _instance.transform.forward);

      for (int i = 0; i < 7; i++)
      {
        rayCastDirection = rayCastRotationDelta * rayCastDirection;

        Vector3 visibleFootprintpreClampPart = new Vector3(Mathf.Clamp(rayCastDirection.x, -visibleFootprintExtendsHalf.x, visibleFootprintExtendsHalf.x)
                                   , Mathf.Clamp(rayCastDirection.y, -visibleFootprintExtendsHalf.y, visibleFootprintExtendsHalf.y)
                                   , Mathf.Clamp(rayCastDirection.z, -visibleFootprintExtendsHalf.z, visibleFootprintExtendsHalf.z));

        Vector3 visibleFootprintPoint = (visibleFootprintpreClampPart * 0.5f) + visibleFootprintBounds.center;

        Vector3 direction = visibleFootprintPoint - _eyePos;

        // A squared distance over 2500 means more than 50 units.
        if (direction.sqrMagnitude > 2500f)
        {
          hitCount--;
          continue;
        }

        Debug.DrawLine(_eyePos, visibleFootprintPoint, Color.white, 0.05f);

        RaycastHit hit;
        if (Physics.Raycast(_eyePos, direction, out hit, direction.magnitude, (int)SharedBaseLib.System.Layers.StaticCollidersLayersMaskPreset))
        {
          hitCount--;
        }
      }

      // Fewer than four clear rays return false without touching the tracking timer.
      if (hitCount < 4)
      {
        return false;
      }

      // The narrowed frustum is used when _restrictFOV is true, and the camera controller's last
      // frustum otherwise.
      bool isVisible = GeometryUtility.TestPlanesAABB(_restrictFOV ? m_CameraFrustum : AcierCameraController.Instance.LastCameraFrustum, visibleFootprintBounds);

      return UpdateTracking(isVisible);
    }

    /// <summary>
    /// Each visible call subtracts Time.deltaTime, and the result is true once the timer drops
    /// below zero. For example, a track time of 1 at 60 frames per second needs about 61 visible
    /// calls. Reporting true clears the tracking flag, so the next public call restarts the
    /// countdown. A non-visible result also clears it.
    /// </summary>
    private bool UpdateTracking(bool _isVisible)
    {
      if (_isVisible == true)
      {
        m_trackingTime -= Time.deltaTime;
        m_isTrackingTarget = (m_trackingTime >= 0);
        return !m_isTrackingTarget;
      }

      m_isTrackingTarget = false;
      return m_isTrackingTarget;
    }

    private static int RaycastOrder(RaycastHit _left, RaycastHit _right)
    {
      return _left.distance.CompareTo(_right.distance);
    }

    public bool IsCharacterInLineOfSight(EntityId _entityID, bool _restrictFOV = true, float _trackTime = 1f)
    {
      // Ids that do not belong to a Character return false.
      if (!Engine.Helpers.Verify(_entityID.GameEntity is Character))
      {
        return false;
      }

      // The countdown starts here, before the target is searched for.
      if (m_isTrackingTarget == false)
      {
        m_trackingTime = _trackTime;
        m_isTrackingTarget = true;
      }

      Vector3 eyePos = Camera.main.transform.position;

      DefaultCharacterManager manager = (DefaultCharacterManager)LogicMain.CharacterManager;
      System.Collections.ObjectModel.ReadOnlyCollection<DefaultCharacterManager.CacheEntry> activeCacheEntries = manager.ActiveCacheEntries;
      // Only an attached active cache entry with this id is tested; if none matches, the result is
      // false.
      for (int idx = 0; idx < activeCacheEntries.Count; ++idx)
      {
        DefaultCharacterManager.CacheEntry instanceEntry = activeCacheEntries[idx];

        if (instanceEntry.EntityData.Entity.Id == _entityID && instanceEntry.Attached == true)
        {
          return IsInLineOfSight(instanceEntry.Instance, instanceEntry.Renderers, eyePos, _restrictFOV);
        }
      }

      return false;
    }

    public bool IsInLineOfSight(GameObject _instance, bool _restrictFOV, float _trackTime)
    {
      if (m_isTrackingTarget == false)
      {
        m_trackingTime = _trackTime;
        m_isTrackingTarget = true;
      }

      Vector3 eyePos = Camera.main.transform.position;
      // Renderers are gathered from the children on every call.
      Renderer[] instanceRenderers = _instance.GetComponentsInChildren<Renderer>();

      return IsInLineOfSight(_instance, instanceRenderers, eyePos, _restrictFOV);
    }

    public override int Priority
    {
      get
      {
        return (int)LogicConstants.ComponentPriorities.EntityTracking;
      }
    }
  }
}
