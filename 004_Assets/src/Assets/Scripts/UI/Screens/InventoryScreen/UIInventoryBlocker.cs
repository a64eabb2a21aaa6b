/*
 * Manages a reference-counted screen blocker made of a fade overlay and a collider. Init creates
 * one handle per blocker kind, and only Full is registered. Both Awake and GetBlocker call Init,
 * so a handle can be requested before Awake. Each On call must be paired with an Off call: for
 * example, two On calls followed by one Off call leave the counter at 1, so the blocker stays up.
 */
namespace Assets.Scripts.UI.Screens.InventoryScreen
{
	using System;

	using Assets.Scripts.UI.Utils;

	using SharedBaseLib.Core;

	using UnityEngine;

	public class UIInventoryBlocker : MonoBehaviour
	{
		public sealed class BlockerHandle
		{
			private readonly UIFadeController m_fade;

			private readonly BoxCollider m_collider;

			private Int32 m_activatedCounter;


			public BlockerHandle(UIFadeController _fade, BoxCollider _collider)
			{
				this.m_fade = _fade;

				this.m_collider = _collider;
				// The handle starts hidden, passing true to the fade controller and disabling the
				// collider, whatever the scene had set.
				this.m_fade.SetState(UIFadeController.EState.Off, true);
				this.m_collider.enabled = false;
			}


			public void On(Boolean _faded = false, Boolean _animated = true)
			{
				this.m_activatedCounter++;

				// Only the first activation shows the blocker; nested calls just raise the
				// counter.
				if (this.m_activatedCounter == 1)
				{
					this.m_collider.enabled = true;

					this.ShowFade(_faded, _animated);
				}
			}
			public void Off(Boolean _animated = true)
			{
				this.m_activatedCounter--;

				// The blocker is removed only when the last holder releases it.
				if (this.m_activatedCounter == 0)
				{
					this.m_collider.enabled = false;

					this.ShowFade(false, _animated);
				}
			}
			public void ShowFade(Boolean _show, Boolean _animated)
			{
				if (_show)
				{
					// The fade controller's second argument is the opposite of _animated.
					this.m_fade.SetState(UIFadeController.EState.On, !_animated);
				}
				else
				{
					// Hiding passes true whatever _animated is.
					this.m_fade.SetState(UIFadeController.EState.Off, true);
				}
			}

			public void Reset()
			{
				// Drops every outstanding On, so later Off calls start from zero.
				this.m_activatedCounter = 0;
				this.m_collider.enabled = false;

				this.ShowFade(false, false);
			}
		}


		public enum EBlocker
		{
			Full,
		}


		private const Single k_alphaOn = 0.5f;
		private const Single k_alphaOff = 0f;
		/// <summary>
		/// Passed to the fade controller as the off alpha, the on alpha and the duration of the
		/// full-screen fade.
		/// </summary>
		private const Single k_alphaDuration = 0.15f;


		[SerializeField]
		private UIFadeController m_fullScreenFadeController;
		[SerializeField]
		private BoxCollider m_fullScreenCollider;


		private Boolean m_init;

		private readonly BBDictionary<Int32, BlockerHandle> m_blockers = new BBDictionary<Int32, BlockerHandle>();


		public BlockerHandle GetBlocker(EBlocker _blocker)
		{
			this.Init();

			BlockerHandle value;
			if (this.m_blockers.TryGetValue((Int32)_blocker, out value))
			{
				return value;
			}

			// Returns null for any blocker kind that Init did not register.
			return null;
		}


		private void Awake()
		{
			this.Init();
		}

		private void Init()
		{
			// Guards against registering the Full key twice when both Awake and GetBlocker reach
			// Init.
			if (this.m_init)
				return;
			
			this.m_init = true;

			this.m_fullScreenFadeController.Set(k_alphaOff, k_alphaOn, k_alphaDuration);

			this.m_blockers.Add((Int32)EBlocker.Full, new BlockerHandle(this.m_fullScreenFadeController, this.m_fullScreenCollider));
		}
	}
}
