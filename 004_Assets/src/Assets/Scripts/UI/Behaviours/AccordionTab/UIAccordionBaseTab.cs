using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.MVC.Models.Accordion;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.AccordionTab
{
	/// <summary>
	/// A tab of an accordion (a node of a category tree): shows its node's name and count, and
	/// takes the node's selected text colour while it is the selected tab.
	/// </summary>
	public abstract class UIAccordionBaseTab : MonoBehaviour
	{
		[SerializeField]
		protected UILabel m_nameLabel;
		[SerializeField]
		protected UILabel m_countLabel;

		private bool m_isActivated;

		public UIAccordionCategoryBaseModel ModelData { get; private set; }

		public bool IsActivated
		{
			get { return m_isActivated; }
			set
			{
				m_isActivated = value;
				UpdateTextColor();
			}
		}

		/// <summary>
		/// The localized name the tab shows; empty before SetDisplayData.
		/// </summary>
		public string TabName
		{
			get { return ModelData != null ? LocalizationManager.Instance.Get(ModelData.NameId) : string.Empty; }
		}

		public virtual void Init(bool _isActivated)
		{
			IsActivated = _isActivated;
		}

		public virtual void SetDisplayData(UIAccordionCategoryBaseModel _model)
		{
			ModelData = _model;
			if (m_nameLabel != null)
			{
				m_nameLabel.text = LocalizationManager.Instance.Get(_model.NameId);
			}
			if (m_countLabel != null)
			{
				m_countLabel.text = _model.TotalCount.ToString();
			}
			UpdateTextColor();
		}

		/// <summary>
		/// The tab spans the width of the given target (its parent tab or the root view).
		/// </summary>
		public void UpdateTabAnchors(UIRect _target)
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget == null || _target == null)
			{
				return;
			}
			widget.leftAnchor.Set(_target.transform, 0f, 0f);
			widget.rightAnchor.Set(_target.transform, 1f, 0f);
			widget.ResetAndUpdateAnchors();
		}

		private void UpdateTextColor()
		{
			if (m_nameLabel != null && ModelData != null)
			{
				m_nameLabel.color = m_isActivated ? ModelData.SelectedTextColor : ModelData.DeselectedTextColor;
			}
		}
	}
}
