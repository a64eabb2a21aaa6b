using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours
{
	/// <summary>
	/// A pooled object that flies a reward from a start object to an end object (a wallet icon, a
	/// header button or a slot) and then hides itself, which frees it for the pool. With meet in
	/// centre it first flies to the centre of its parent and from there to the end.
	/// </summary>
	public abstract class UIRecivedBase : MonoBehaviour
	{
		[SerializeField]
		private float m_duration = 0.6f;

		private EventDelegate.Callback m_onFinished;

		/// <summary>
		/// Set while it carries currency that the wallet counts up when it lands.
		/// </summary>
		public bool IsResourceReward { get; set; }

		protected abstract void OnAwake();

		private void Awake()
		{
			OnAwake();
		}

		public void StartAnimation(GameObject _startTarget, GameObject _endTarget, EventDelegate.Callback _onFinished, bool _meetInCenter)
		{
			StopAllCoroutines();
			m_onFinished = _onFinished;
			gameObject.SetActive(true);
			transform.position = _startTarget != null ? _startTarget.transform.position : transform.position;
			StartCoroutine(co_Fly(_endTarget, _meetInCenter));
		}

		/// <summary>
		/// Lands at once: the object hides and its callback runs.
		/// </summary>
		public void ForceStopAnimation()
		{
			if (!gameObject.activeSelf)
			{
				return;
			}
			StopAllCoroutines();
			Finish();
		}

		private IEnumerator co_Fly(GameObject _endTarget, bool _meetInCenter)
		{
			if (_meetInCenter && transform.parent != null)
			{
				yield return StartCoroutine(co_MoveTo(transform.parent.position, m_duration * 0.5f));
			}
			if (_endTarget != null)
			{
				yield return StartCoroutine(co_MoveTo(_endTarget.transform.position, m_duration));
			}
			Finish();
		}

		private IEnumerator co_MoveTo(Vector3 _end, float _duration)
		{
			Vector3 start = transform.position;
			for (float t = 0f; t < _duration; t += Time.deltaTime)
			{
				transform.position = Vector3.Lerp(start, _end, t / _duration);
				yield return null;
			}
			transform.position = _end;
		}

		private void Finish()
		{
			gameObject.SetActive(false);
			IsResourceReward = false;
			EventDelegate.Callback callback = m_onFinished;
			m_onFinished = null;
			if (callback != null)
			{
				callback();
			}
		}
	}
}
