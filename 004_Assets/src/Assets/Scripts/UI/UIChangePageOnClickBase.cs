/*
 * Base for next and previous page buttons. Subclasses supply PageCount and the move methods;
 * OnClick dispatches them by Direction. Subclasses call OnCurrentPageChanged after a page change
 * to enable, disable or hide the button. Init runs lazily from Start, a click or a page change.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
	public class UIChangePageOnClickBase : MonoBehaviour
	{
		public enum EDirection
		{
			Next,
			Previous
		}

		public EDirection Direction;

		public bool ShowOnlyIfNeeded = true;

		public bool HideButtonIfOnLastPage = true;

		protected bool IsLooping;

		private UIButton m_button;

		public bool Initialized
		{
			get;
			protected set;
		}

		public virtual int PageCount
		{
			get
			{
				return 0;
			}
		}

		public virtual void MoveToNextPage()
		{
		}

		public virtual void MoveToPreviousPage()
		{
		}

		protected virtual void Init()
		{
			Initialized = false;
			if (m_button == null)
			{
				m_button = base.gameObject.GetComponent<UIButton>();
			}
			// With ShowOnlyIfNeeded set, a single page hides the button; the base PageCount of 0
			// therefore hides it.
			base.gameObject.SetActive(!ShowOnlyIfNeeded || PageCount > 1);
			Initialized = true;
		}

		protected void OnCurrentPageChanged(int _oldPage, int _newPage)
		{
			if (!Initialized)
			{
				Init();
			}
			// While IsLooping is set, visibility and enabled state are left unchanged.
			if (Initialized && !IsLooping)
			{
				bool show = false;
				if (!ShowOnlyIfNeeded || PageCount > 1)
				{
					show = true;
					bool canMove = true;
					// With 3 pages, Next on page 2 or Previous on page 0 cannot move.
					canMove = ((Direction != EDirection.Next) ? (_newPage > 0) : (_newPage < PageCount - 1));
					if (m_button != null)
					{
						m_button.isEnabled = canMove;
					}
					// Without HideButtonIfOnLastPage, the button stays visible but disabled at the
					// end.
					if (!canMove && HideButtonIfOnLastPage)
					{
						show = false;
					}
				}
				base.gameObject.SetActive(show);
			}
		}

		private void Start()
		{
			Init();
		}

		private void OnClick()
		{
			if (!Initialized)
			{
				Init();
			}
			if (Initialized)
			{
				if (Direction == EDirection.Next)
				{
					MoveToNextPage();
				}
				else
				{
					MoveToPreviousPage();
				}
			}
		}
	}
}
