/*
 * Drives the inventory filter button and its drop-down, which offers All, Equipment and Modules.
 * Picking an entry writes the matching item filter into the shared screen data's CurrentFilter and
 * relabels the button. Screen state changes reconfigure the control. Inventory re-enables it and
 * resets it to All, Details disables it, and Forge disables it and forces the forge-items filter.
 * Opening and closing the drop-down through the button raises OnFilterOpen or OnFilterClose.
 */
namespace Assets.Scripts.UI.Screens.InventoryScreen
{
	using System;

	using AcierProtocol;

	using Assets.Scripts.UI.Behaviours;
	using Assets.Scripts.UI.Interfaces;
	using Assets.Scripts.UI.Localization;
	using Assets.Scripts.UI.Utils;
	using Assets.Scripts.UI.Utils.Extensions;

	using SharedBaseLib.Core;

	using SolraDor.Utils;

	using UnityEngine;

	public class UIInventoryFilter : MonoBehaviour, IInitialized<UIInventoryScreenData>
	{
		public event Action OnFilterOpen;

		public event Action OnFilterClose;

		[SerializeField]
		private UIExtendedButton m_filterButton;

		[SerializeField]
		private UIDropDown m_filterDropDown;

		private UIInventoryScreenData m_data;

		private UIDropDownConfiguration m_config;

		private EFilter m_filter;


		/// <summary>
		/// The button stays disabled while any of the four listed tutorial categories is active.
		/// </summary>
		private static Boolean IsSpecificTutorialActive
		{
			get
			{
				return
					Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25Forge) ||
					Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25Equip) ||
					Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs25MysteryBox) ||
					Singleton<Assets.Scripts.Mission.UI.UiMain>.Instance.TutorialManager.IsTutorialCategoryActive(ETutorialCategory.TutCatMs26Modules);
			}
		}


		public void Initialize(UIInventoryScreenData _data)
		{
			this.m_data = _data;

			// Each entry's Selected flag mirrors m_filter. Its callback acts only when the entry
			// becomes selected, so deselection events are ignored.
			this.m_config = new UIDropDownConfiguration
				            {
					            Items = new BBList<UIDropDownItemConfiguration>
						                    {
							                    new UIDropDownItemConfiguration
								                    {
									                    FilterType = EFilter.All,
									                    Selected = this.m_filter == EFilter.All,
									                    IconName = "aUI_icon_filter_all",
									                    Label = LocalizationManager.Instance.Get(StringId.IDS_nc_label_3),
									                    OnStateChangedFinished = delegate(Boolean _selected, UIDropDownItemConfiguration _configuration)
										                    {
											                    if (_selected)
											                    {
												                    this.OnFilterSelected(EFilter.All, _configuration);
											                    }
										                    },
									                    IsEnabled = true
								                    },
							                    new UIDropDownItemConfiguration
								                    {
									                    FilterType = EFilter.Equipment,
									                    Selected = this.m_filter == EFilter.Equipment,
									                    IconName = "aUI_icon_filter_equipment",
									                    Label = LocalizationManager.Instance.Get(StringId.IDS_nc_label_4),
									                    OnStateChangedFinished = delegate(Boolean _selected, UIDropDownItemConfiguration _configuration)
										                    {
											                    if (_selected)
											                    {
												                    this.OnFilterSelected(EFilter.Equipment, _configuration);
											                    }
										                    },
									                    IsEnabled = true
								                    },
							                    new UIDropDownItemConfiguration
								                    {
									                    FilterType = EFilter.Modules,
									                    Selected = this.m_filter == EFilter.Modules,
									                    IconName = "aUI_icon_filter_module",
									                    Label = LocalizationManager.Instance.Get(StringId.IDS_nc_label_5),
									                    OnStateChangedFinished = delegate(Boolean _selected, UIDropDownItemConfiguration _configuration)
										                    {
											                    if (_selected)
											                    {
												                    this.OnFilterSelected(EFilter.Modules, _configuration);
											                    }
										                    },
									                    IsEnabled = true
								                    }
						                    }
				            };

			// Finds the entry flagged Selected above to set the starting button label; m_filter is
			// All on first use and after Clear.
			var selectedItem = this.m_config.Items.Find(_x => _x.Selected);

			this.m_filterButton.SetLabel(selectedItem.Label);

			this.m_filterDropDown.Initialize(this.m_config);

			this.m_filterButton.isEnabled = !IsSpecificTutorialActive;

			// Applies the current screen state at once, before subscribing to later changes.
			this.UpdateScreenState(this.m_data.State);

			this.m_data.OnStateChanged += this.OnScreenStateChanged;
		}
		public void Clear()
		{
			this.m_data.OnStateChanged -= this.OnScreenStateChanged;

			this.m_data = null;
			this.m_filterDropDown.Clear();
			this.m_config = null;
			// Resets the remembered filter so the next Initialize starts on All.
			this.m_filter = EFilter.All;
		}

		public void Close()
		{
			this.m_filterDropDown.Close();
		}

		private void Awake()
		{
		}

		private void OnEnable()
		{
			EventDelegate.Add(this.m_filterButton.onClick, this.OnFilterClicked);
		}
		private void OnDisable()
		{
			EventDelegate.Remove(this.m_filterButton.onClick, this.OnFilterClicked);
		}

		private void OnScreenStateChanged(UIInventoryScreenData.StateChangeData _stateChangeData)
		{
			this.UpdateScreenState(_stateChangeData.NewState);
		}

		private void OnFilterClicked()
		{
			this.m_filterDropDown.Toggle();

			// The event follows the state reached after the toggle; any state other than Closed or
			// Opened throws.
			switch (this.m_filterDropDown.State)
			{
			case UIDropDown.EState.Closed:

				if (this.OnFilterClose != null)
				{
					this.OnFilterClose();
				}
				break;
			case UIDropDown.EState.Opened:

				if (this.OnFilterOpen != null)
				{
					this.OnFilterOpen();
				}
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
		}
		private void OnFilterSelected(EFilter _filter, UIDropDownItemConfiguration _configuration)
		{
			this.m_filter = _filter;

			// Maps the drop-down choice onto the shared filter; other values leave CurrentFilter
			// unchanged but still update the label and close the list.
			switch (_filter)
			{
			case EFilter.All:

				this.m_data.CurrentFilter = ItemFilters.FilterAll;
				break;
			case EFilter.Equipment:

				this.m_data.CurrentFilter = ItemFilters.FilterEquipment;
				break;
			case EFilter.Modules:

				this.m_data.CurrentFilter = ItemFilters.FilterModules;
				break;
			default:
				break;
			}

			this.m_filterButton.SetLabel(_configuration.Label);

			this.m_filterDropDown.Close();
		}

		private void UpdateScreenState(UIInventoryScreenData.EScreenState _newState)
		{
			switch (_newState)
			{
			case UIInventoryScreenData.EScreenState.Inventory:

				this.m_filterButton.isEnabled = !IsSpecificTutorialActive;

				// The entry passed here is found by the old m_filter before it becomes All. For
				// example, with Modules active, CurrentFilter becomes FilterAll and the label is
				// briefly set to the Modules text. The next line then relabels it to All.
				this.OnFilterSelected(EFilter.All, this.m_config.Items.Find(_x => _x.FilterType == this.m_filter));

				this.UpdateSelectedFilterButton(EFilter.All);
				break;
			case UIInventoryScreenData.EScreenState.Details:

				this.m_filterButton.isEnabled = false;

				this.m_filterDropDown.Close();
				break;
			case UIInventoryScreenData.EScreenState.Forge:

				this.m_filterButton.isEnabled = false;

				// The forge view uses its own item filter but leaves m_filter as it was, so the
				// drop-down simply shows All as selected.
				this.m_data.CurrentFilter = ItemFilters.FilterForgeItems;

				this.m_filterDropDown.Close();

				this.UpdateSelectedFilterButton(EFilter.All);
				break;
			default:
				break;
			}
		}

		private void UpdateSelectedFilterButton(EFilter _filter)
		{

			// Does nothing before Initialize or after Clear, when there is no config.
			if (this.m_config == null || this.m_config.Items == null)
			    return;
			UIDropDownItemConfiguration selectedItem = null;
			for (int i = 0; i < this.m_config.Items.Count; i++)
			{
				var item = this.m_config.Items[i];

				// Exactly one entry ends up Selected when _filter matches one of the configured
				// types.
				item.Selected = _filter == item.FilterType;

				if (item.Selected)
				{
					selectedItem = item;
				}
			}

			if (selectedItem != null)
			{
				this.m_filterButton.SetLabel(selectedItem.Label);	
			}

			// Initializes the drop-down again so it redraws with the updated Selected flags.
			this.m_filterDropDown.Initialize(m_config);
		}
	}
}
