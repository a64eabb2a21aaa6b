/*
 * Base for the UI view presenters. Unity's private lifecycle messages are forwarded to protected
 * virtual hooks, and the class holds the view root and the IsInitialized flag. IsInitialized
 * becomes true only after OnAwakeUnity returns and false before OnDestroyUnity runs. Show and Hide
 * are empty here and are overridden per view.
 */
using UnityEngine;

namespace Assets.Scripts.UI.MVC.UIView
{
	public class UIViewPresenterBase : MonoBehaviour
	{
		[SerializeField]
		private UIRect m_view;
		public bool IsInitialized { get; set; }
		public UIRect ViewRoot { get { return m_view; } }

		#region Methods
		public virtual void Show() {}
		public virtual void Hide() {}

		protected virtual void OnAwakeUnity() {}
		protected virtual void OnStartUnity() {}
		protected virtual void OnDestroyUnity() {}
		protected virtual void OnEnableUnity() { }
		protected virtual void OnDisableUnity() { }
		#endregion

		#region UnityMethods

		private void Awake()
		{
			// When no UIRect is assigned in the inspector, the one on this GameObject is used.
			m_view = m_view ?? GetComponent<UIRect>();
			OnAwakeUnity();
			// Set after the subclass hook, so code inside OnAwakeUnity still sees IsInitialized as
			// false.
			IsInitialized = true;
		}

		private void Start()
		{
			OnStartUnity();
		}

		private void OnDestroy()
		{
            // Cleared before the subclass hook, so anything that checks the flag during teardown
            // already treats the view as unavailable.
            IsInitialized = false;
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
		#endregion
	}
}
