/*
 * Draws one class tab of the skill-tree screen, primary or secondary, from a SkillTreeData, and
 * redraws it whenever that data's onDataChanged fires. Init stores the data and the tab's role,
 * subscribes and draws once. Clear, which runs on disable, unsubscribes. Each redraw first hides
 * every element, then shows only what the class state needs: the class image, name and points, or,
 * for a secondary slot without a class, a dimmed placeholder with a header and an availability
 * message. Clicks are forwarded to the onClick list.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.SkillTreeScreen
{
	public class ClassTabHandler : MonoBehaviour
	{
		/// <summary>
		/// The secondary class may be CLASS_TYPE_INVALID when none has been chosen.
		/// </summary>
		public Assassin.EClassTypeId ClassType
		{
			get
			{
				return (!this.m_primary) ? this.m_data.SecondaryClass : this.m_data.PrimaryClass;
			}
		}

		/// <summary>
		/// OnDisable unsubscribes and nothing subscribes again on enable, so a re-enabled tab needs
		/// Init again to follow data changes.
		/// </summary>
		public void Init(SkillTreeData _data, bool _primary)
		{
			this.m_data = _data;
			this.m_primary = _primary;
			EventDelegate.Add(this.m_data.onDataChanged, new EventDelegate.Callback(this.OnDataUpdated));
			this.UpdateHandler();
		}

		public void Clear()
		{
			if (this.m_data != null)
			{
				EventDelegate.Remove(this.m_data.onDataChanged, new EventDelegate.Callback(this.OnDataUpdated));
			}
		}

		private void Awake()
		{
		}

		private void OnDisable()
		{
			this.Clear();
		}

		/// <summary>
		/// NGUI sends OnClick to the object. This forwards it to every listener in onClick.
		/// </summary>
		private void OnClick()
		{
			EventDelegate.Execute(this.onClick);
		}

		private void DeactivateHandler()
		{
			this.m_image.gameObject.SetActive(false);
			this.m_classNameLabel.gameObject.SetActive(false);
			this.m_pointsLabel.gameObject.SetActive(false);
			this.m_PointObject.SetActive(false);
			this.m_subHeader.gameObject.SetActive(false);
			// The unlock label is optional in this method.
			if (this.m_unlockLabel != null)
			{
				this.m_unlockLabel.gameObject.SetActive(false);
			}
		}

		private void OnDataUpdated()
		{
			this.UpdateHandler();
		}

		/// <summary>
		/// Hiding everything first means that switching from the empty placeholder to a class, or
		/// back, leaves no stale elements visible.
		/// </summary>
		private void UpdateHandler()
		{
			this.DeactivateHandler();
			if (this.m_primary)
			{
				this.UpdatePrimaryClass();
			}
			else
			{
				this.UpdateSecondaryClass();
			}
		}

		private void UpdatePrimaryClass()
		{
			this.UpdateWithClass(this.m_data.PrimaryClass);
			// PointSpent(true) gives the points spent in the primary tree, shown as a localized
			// integer.
			this.m_pointsLabel.text = LocalizationManager.Instance.GetInteger(this.m_data.Assassin.PointSpent(true), null);
			this.m_pointsLabel.gameObject.SetActive(true);
			this.m_PointObject.SetActive(true);
			this.m_subHeader.gameObject.SetActive(true);
		}

		private void UpdateSecondaryClass()
		{
			// A secondary class shows the same elements as the primary tab plus a white tint.
			// Without one, a placeholder sprite at half alpha, the header and the availability
			// text are shown, while the points and sub-header stay hidden.
			if (this.m_data.SecondaryClass != Assassin.EClassTypeId.CLASS_TYPE_INVALID)
			{
				this.UpdateWithClass(this.m_data.SecondaryClass);
				this.m_pointsLabel.text = LocalizationManager.Instance.GetInteger(this.m_data.Assassin.PointSpent(false), null);
				this.m_pointsLabel.gameObject.SetActive(true);
				this.m_PointObject.SetActive(true);
				this.m_subHeader.gameObject.SetActive(true);
				this.m_image.color = Color.white;
			}
			else
			{
				this.m_image.spriteName = "aUI_img_chrDual_empty";
				this.m_image.gameObject.SetActive(true);
				this.m_image.alpha = 0.5f;
				this.m_classNameLabel.text = LocalizationManager.Instance.Get(ClassTabHandler.s_DefaultHeader, null);
				this.m_classNameLabel.gameObject.SetActive(true);
				this.m_unlockLabel.text = LocalizationManager.Instance.Get(ClassTabHandler.s_classAvailable, null);
				this.m_unlockLabel.gameObject.SetActive(true);
			}
		}

		private void UpdateWithClass(Assassin.EClassTypeId _type)
		{
			// The class id, cast to int, indexes AssassinClassDescriptions, which supplies the tab
			// sprite and the id of the name string.
			this.m_image.spriteName = SolraDor.Utils.Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int)_type].TrainingTab;
			this.m_classNameLabel.text = LocalizationManager.Instance.Get(SolraDor.Utils.Singleton<UIDataMapper>.Instance.AssassinClassDescriptions[(int)_type].NameId, null);
			this.m_image.gameObject.SetActive(true);
			this.m_classNameLabel.gameObject.SetActive(true);
		}

		private const string s_SiloutteSprite = "aUI_img_chrDual_empty";

		private static readonly StringId s_DefaultHeader = StringId.SecondaryClassHeader;

		private static readonly StringId s_classAvailable = StringId.PopupSecondaryClassAvailable;

		[SerializeField]
		private UISprite m_image;

		[SerializeField]
		private UIExtendedLabel m_classNameLabel;

		[SerializeField]
		private UIExtendedLabel m_pointsLabel;

		[SerializeField]
		private UIExtendedLabel m_unlockLabel;

		[SerializeField]
		private GameObject m_PointObject;

		[SerializeField]
		private UIExtendedLabel m_subHeader;

		private SkillTreeData m_data;

		private bool m_primary;

		/// <summary>
		/// Listeners run, in list order, when the tab is clicked.
		/// </summary>
		public List<EventDelegate> onClick = new List<EventDelegate>();
	}
}
