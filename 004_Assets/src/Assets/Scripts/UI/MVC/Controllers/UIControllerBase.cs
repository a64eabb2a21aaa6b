/*
 * Base class for UI controllers. IsActive is tracked by Show and Hide, and IsInitialized is set
 * only by subclasses. Unity's Awake, Start, OnDestroy, OnEnable, OnDisable and Update messages are
 * forwarded to protected virtual hooks.
 */
namespace Assets.Scripts.UI.MVC.Controllers
{
  using UnityEngine;

  public abstract class UIControllerBase : MonoBehaviour
  {
    public bool IsInitialized { get; protected set; }

    public bool IsActive { get; set; }
    public virtual void Show()
    {
      IsActive = true;
    }

    public virtual void Hide()
    {
      IsActive = false;
    }

    public virtual void OnControllerClicked()
    {
    }

    public virtual void OnChanged(UIControllerBase _changedController)
    {
    }

    protected virtual void OnAwakeUnity()
    {
    }

    protected virtual void OnStartUnity()
    {
    }

    protected virtual void OnDestroyUnity()
    {
    }

    protected virtual void OnEnableUnity()
    {
    }

    protected virtual void OnDisableUnity()
    {
    }

    protected virtual void OnUpdateUnity()
    {
    }

    /// <summary>
    /// The Unity message methods are private. Subclasses override the On...Unity hooks, since
    /// declaring their own Awake or Update would bypass this forwarding.
    /// </summary>
    private void Awake()
    {
      OnAwakeUnity();
    }

    private void Start()
    {
      OnStartUnity();
    }

    private void OnDestroy()
    {
      OnDestroyUnity();
    }

    private void OnEnable()
    {
      OnEnableUnity();
    }

    private void OnDisable()
    {
      OnDisableUnity();
    }

    private void Update()
    {
      OnUpdateUnity();
    }
  }
}
