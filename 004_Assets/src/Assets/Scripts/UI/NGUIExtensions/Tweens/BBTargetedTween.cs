using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.NGUIExtensions.Tweens
{
	/// <summary>
	/// Base targeted NGUI tween class.</br>
	/// This class main idea is to manipulate a target component with tween. </br>
	/// This also allows you to have certain configurations and copies allong the project.</br>
	/// Member variables:</br>
	/// - Target : component/gamobject that manipulates itself with provided tween. Can not be null.</br>
	/// - Template Tween : If set, The given target will have the tween configurations based on this templat</br>
	/// - Increment Value with From : This handy option sometimes is used to have a special kind of shorcut in animations, normaly the animation would start from ex: value A to B, but sometimes you just want to have it starte in different way, for ex: value A + X to B + X. With this configuration you set X value and that will be stored in the “From” variable, but the “To” variable wont be manipulated, Giving flexibility to the animations, letting u make them more different from eachother.</br>
	/// - Reference Tween : this is used in the case that you dont have template and you want to give to te target a global tween configurations witch are: “style”, “ignore timeScale”, “animation curve”.</br>
	/// - Is Deactivated : This option will stop all the target manipulation with your tween if checked.</br>
	/// - Hide Target on Prepare : Tweens are played after a preparation phase (awake), where they are able to copy themselfs into the target. Alot of time we need to hide/show objects depending on the begining of the animation or end of the animation so this could be done manually, but with this option you are given the option to hide/show your target during the animation. </br>
	/// </summary>
	public abstract class BBTargetedTween : UITweener
	{
		[SerializeField]
		private GameObject 		m_target;
		[SerializeField]
		private BBTargetedTween	m_templateTween;
		[SerializeField]
		protected bool			m_incrementValueWithFrom;
		[SerializeField]
		private bool			m_isDeactivated;
		[SerializeField]
		private UITweener 		m_refTween;
		[SerializeField]
		private bool			m_forceActiveOnPlay = true;
		[SerializeField] 
		private bool 			m_hideTargetOnPrepareTween;
		[SerializeField]
		private int				m_startOrder = 0;
		[SerializeField]
		private float			m_delayModifier = 0f;

		protected bool			m_isInitialized;
		private bool 			m_isTweenValidationAllowed = true;
		
		/// <summary>
		/// After this function is called, "To" and "From" will be swaped. 
		/// </summary>
		public abstract void SwapToAndFromValues();
		
		/// <summary>
		/// Called when the cached data of the target needs to be cleared.
		/// </summary>
		protected abstract void ClearCache();
		
		[HideInInspector]
		public List<EventDelegate> OnBeforeTweenStart = new List<EventDelegate>();

		#region Properties
		public bool IsTweenValidationAllowed 
		{
			get { return this.m_isTweenValidationAllowed; }
			set { 
				this.m_isTweenValidationAllowed = value;
			}
		}

		/// <summary>
		/// Reference to the tween that has the needed configurations of this tween
		/// </summary>
		public UITweener ReferenceTween { 
			get {
				return this.m_refTween; 
			}
			set {
				this.m_refTween = value;
			}
		}

		public int StartOrder 
		{
			get { return this.m_startOrder; }
			set {
				this.m_startOrder = value;
				// Example: modifier 0.1 and order 3 give a delay of 0.3.
				this.delay = m_delayModifier * m_startOrder;
			}
		}
		
		/// <summary>
		/// Should the target manipulation be stoped
		/// </summary>
		public bool IsDeactivated { 
			get {
				return this.m_isDeactivated; 
			}
			set {
				this.m_isDeactivated = value;
			}
		}
		/// <summary>
		/// The obejct that is the target for this earler animation
		/// </summary>
		public GameObject Target 
		{
			get { 
				// Falls back to this tween's own GameObject when no target is set.
				return this.m_target == null ? this.gameObject : this.m_target; 
			}
			set {
				this.m_target = value;
				// Derived classes cache target data, which must be dropped when the target
				// changes.
				this.ClearCache();
			}
		}
		
		public bool ActivateOnPlay
		{
			get {
				return this.m_forceActiveOnPlay; 
			}
			set {
				this.m_forceActiveOnPlay = value; 
			}
		}
		#endregion

		/// <summary>
		/// A template overrides everything, including delay and duration. Otherwise the reference
		/// tween supplies only style, timescale and curve. With start order 0, the delay set in the
		/// inspector is kept.
		/// </summary>
		public virtual void ValidateTween()
		{
			if (!IsTweenValidationAllowed)
			{
				return;
			}
			this.Init();
			if (this.m_templateTween != null)
			{
				this.CopyFrom(this.m_templateTween);
			}
			else 
			{
				if (m_refTween != null)
				{
					this.style = m_refTween.style; 
					this.ignoreTimeScale = m_refTween.ignoreTimeScale; 
					this.animationCurve = m_refTween.animationCurve; 
				}
				if (m_startOrder > 0)
				{
					delay = m_delayModifier * m_startOrder;
				}
			}
		}

		/// <summary>
		/// The target, the template and ActivateOnPlay are not copied, so each tween keeps its own
		/// target.
		/// </summary>
		public virtual void CopyFrom(BBTargetedTween _template)
		{
			this.m_incrementValueWithFrom = _template.m_incrementValueWithFrom;
			this.m_isDeactivated = _template.m_isDeactivated;
			this.m_hideTargetOnPrepareTween = _template.m_hideTargetOnPrepareTween;
			this.m_refTween = _template.m_refTween;
			this.m_startOrder = _template.m_startOrder;
			this.m_delayModifier = _template.m_delayModifier;
			this.style = _template.style; 
			this.ignoreTimeScale = _template.ignoreTimeScale; 
			this.animationCurve = _template.animationCurve; 
			this.duration = _template.duration; 
			this.delay = _template.delay; 
			this.tweenGroup = _template.tweenGroup; 
		}

		[ContextMenu("Play Forward")]
		public void StartTweenPlayForward()
		{
			if (this.m_forceActiveOnPlay)
			{
				// The target is activated before sampling so the start value applies to a live
				// object.
				Target.gameObject.SetActive(true);
			}
			this.TriggerOnBeforeStart();
			this.SetTweenToBeginning();
			// Disabled after sampling; PlayForward re-enables it and starts from the sampled
			// factor.
			this.enabled = false;
			this.PlayForward();
		}
		
		[ContextMenu("Play Reverse")]
		public void StartTweenPlayReverse()
		{
			if (this.m_forceActiveOnPlay)
			{
				Target.gameObject.SetActive(true);
			}			
			TriggerOnBeforeStart();
			this.SetTweenToEnd();
			this.enabled = false;
			this.PlayReverse();
		}
		
		public void PrepareTweenForStart()
		{
			this.enabled = false;
			// A deactivated tween never hides its target.
			if (!this.m_isDeactivated && this.m_hideTargetOnPrepareTween)
			{
				this.Target.gameObject.SetActive(false);
			}
		}

		public void SetTweenToBeginning()
		{
			this.enabled = false;
			if (!this.m_isDeactivated)
			{
				tweenFactor = 0;
				base.Sample(tweenFactor, false);		
				if (this.m_hideTargetOnPrepareTween)
				{
					this.Target.gameObject.SetActive(true);
				}
			}
		}
		
		public void SetTweenToEnd()
		{
			this.enabled = false;
			tweenFactor = 1;
			// Unlike SetTweenToBeginning, this samples even when the tween is deactivated.
			this.Sample(this.tweenFactor, false);
			if (!this.m_isDeactivated && this.m_hideTargetOnPrepareTween)
			{
				this.Target.gameObject.SetActive(true);
			}
		}

		private void Awake()
		{
			Init();
		}

		private void OnDestroy()
		{
			ClearCache();
			OnBeforeTweenStart.Clear();
		}

		protected virtual void Init ()
		{
			m_isInitialized = true;
		}
		
		protected void OnValidate()
		{
			// Inspector edits may change the target, so cached target data is dropped.
			ClearCache();
		}
		
		private void TriggerOnBeforeStart()
		{
			if (OnBeforeTweenStart != null)
			{
				List<EventDelegate> copyDelegates = OnBeforeTweenStart;
				// The list is swapped before running, so handlers added during execution land in
				// the fresh list. The executed handlers are re-added after them.
				OnBeforeTweenStart = new List<EventDelegate>();
				EventDelegate.Execute(copyDelegates);
				for (int i = 0; i < copyDelegates.Count; i++) {
					EventDelegate.Add(OnBeforeTweenStart, copyDelegates[i]);
				}
				copyDelegates = null;
			}
		}
	}
}
