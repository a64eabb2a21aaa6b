using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.AccordionTab
{
	/// <summary>
	/// A category tab: opening it shows the table of its sub-tabs; a locked category shows its lock.
	/// </summary>
	public class UIAccordionCategoryTab : UIAccordionBaseTab
	{
		[SerializeField]
		private UITable m_childTable;
		[SerializeField]
		private GameObject m_lockedIcon;

		private bool m_isOpend;

		public UITable ChildTable { get { return m_childTable; } }

		public bool IsLocked { get { return ModelData != null && ModelData.IsLocked; } }

		public bool IsOpend
		{
			get { return m_isOpend; }
			set
			{
				m_isOpend = value;
				m_childTable.gameObject.SetActive(value);
			}
		}

		public override void Init(bool _isActivated)
		{
			base.Init(_isActivated);
			IsOpend = false;
			if (m_lockedIcon != null)
			{
				m_lockedIcon.SetActive(IsLocked);
			}
		}
	}
}
