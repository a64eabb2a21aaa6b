/*
 * Shows the profile's current assassin (name, level, class, XP bar, portrait, page indicator) and
 * a heroic-rank drop-down, and lets the player step through a list of assassin handles that can be
 * padded with placeholder slots. UpdateAssassinList rebuilds that handle list from the profile,
 * and Initialize rebuilds it and then refreshes every display part. Initialize runs on enable and
 * whenever ProfileManager raises its assassin-change or profile-update events. Navigation sets
 * Index, whose setter writes the chosen position back to ProfileManager, then calls Initialize and
 * raises OnSelectionChanged. Awake must create the list before any property reads it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Database;
using Assets.Scripts.UI.Interfaces;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.NGUIExtensions.Swiper;
using Assets.Scripts.UI.ScreenManager;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.State.ProfileManager;
using Assets.Scripts.UI.Types;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using AcierProtocol;
using Database;
using Humanoids;
using SolraDor.Utils;
using UnityEngine;
using SharedBaseLib.Core;

namespace Assets.Scripts.UI.Behaviours
{
	public class UIAssassinRankDisplay : MonoBehaviour, IInitialized
	{
		/// <summary>
		/// One entry in the switchable list. Placeholder entries have no RawAssassin and carry a
		/// randomized silhouette appearance.
		/// </summary>
		public class AssassinHandle
		{
			public CharacterAppearance Appearance { get; set; }
			public bool IsPlaceHolder { get; set; }
			public Assassin RawAssassin { get; set; }
		}
		/// <summary>
		/// Next is an alias of Right, so both have the value 1.
		/// </summary>
		public enum EDirection
		{
			Left = 0,
			Right = 1,
			Next = Right,
		}


		[SerializeField]
		private UIExtendedLabel m_classLabel;

		[SerializeField]
		private List<GameObject> m_displayElements;

		[SerializeField]
		private UISprite m_plusIconSprite;

		[SerializeField]
		private UISprite m_levelBackground;

		[SerializeField]
		private UIExtendedLabel m_levelLabel;

		[SerializeField]
		private UIExtendedLabel m_nameLabel;

		[SerializeField]
		private UIExtendedButton m_nextButton;

		[SerializeField]
		private UIPageIndicator m_pageIndicator;

		[SerializeField]
		private UIHeroicPortraitTexture m_portrait;

		[SerializeField]
		private UIExtendedButton m_previousButton;

		[SerializeField]
		private UIProgressBar m_progressBar;

		[SerializeField]
		private UIExtendedButton m_rankButton;
		
		[SerializeField]
		private UIDropDown m_rankDropDown;

		[SerializeField]
		private GameObject m_rankGameObject;

		[SerializeField]
		private UIExtendedLabel m_xpLabel;

		private bool m_showSwitchAssassins = true;
		private bool m_canSwitchAssassins = true;
		private bool m_canSwitchRank = true;
		private bool m_createVisuals = true;
		private bool m_isUpdating = true;

		private bool m_canCreateAssassins;
		private UIDropDownConfiguration m_config;
		private bool m_isBoxVisible;
		private int m_index;

		private static readonly StringId s_ClassNameStringId = StringId.Park_Assassin_Details_ClassName;

		private List<AssassinHandle> m_assassinList;
		public event Action<EDirection> OnSelectionChanged;

		public int AssassinCount
		{
			get { return m_assassinList.Count; }
		}

		/// <summary>
		/// Rebuilding the list here adds or removes the placeholder slots at once. Only the switch
		/// buttons are refreshed; the labels and portrait wait for the next Initialize.
		/// </summary>
		public bool CanCreateAssassins
		{
			get { return m_canCreateAssassins; }
			set
			{
				m_canCreateAssassins = value;
				UpdateAssassinList();
				SetSwitchButtons();
			}
		}

		public bool CanSwitchAssassins
		{
			// Hiding the switch buttons also blocks navigation, even when m_canSwitchAssassins is
			// true.
			get { return m_canSwitchAssassins && m_showSwitchAssassins; }
			set { m_canSwitchAssassins = value; }
		}

		public bool ShowSwitchAssassins
		{
			get { return m_showSwitchAssassins; }
			set
			{
				m_showSwitchAssassins = value;
				SetSwitchButtons();
			}
		}

		public bool CanSwitchRank
		{
			get { return m_canSwitchRank; }
			// SetRank shows or hides the rank object and rebuilds the drop-down when it is
			// allowed; the drop-down is then closed in either case.
			set
			{
				m_canSwitchRank = value;
				SetRank();
				Close();
			}
		}

		public bool CreateVisuals
		{
			get { return m_createVisuals; }
			set
			{
				// An unchanged value returns early, which skips a full list rebuild.
				if (m_createVisuals == value) return;
				m_createVisuals = value;

				UpdateAssassinList();
			}
		}

		public AssassinHandle Current
		{
			// Returns null when Index is past the end, for example after the list has shrunk.
			get { return Index >= m_assassinList.Count ? null : m_assassinList[Index]; }
		}

		public bool HasAssassins
		{
			get { return m_assassinList.Count > 0; }
		}

		public int Index
		{
			get { return m_index; }

			private set
			{
				// Setting the same index again skips WriteAssassinState, so ProfileManager is not
				// written a second time.
				if (value == m_index) return;
				m_index = value;

				WriteAssassinState();
			}
		}

		public AssassinHandle Next
		{
			get { return (Index + 1) >= m_assassinList.Count ? null : m_assassinList[Index + 1]; }
		}

		private bool IsBoxVisible
		{
			get { return m_isBoxVisible; }
			set
			{
				m_isBoxVisible = value;
				// Null entries in the serialized list are skipped.
				foreach (var gameObject in m_displayElements)
				{
					if (gameObject != null) gameObject.SetActive(value);
				}
			}
		}

		public bool IsUpdating
		{
			get { return m_isUpdating; }
			set { m_isUpdating = value; }
		}

		public void Clear()
		{
			m_rankDropDown.Clear();
		}

		public void Open()
		{
			if (m_rankDropDown == null)
				return;
			m_rankDropDown.SetState(UIDropDown.EState.Opened);
		}

		public void Close()
		{
			if (m_rankDropDown == null)
				return;
			m_rankDropDown.SetState(UIDropDown.EState.Closed);
		}

		/// <summary>
		/// Picks one of three target positions. For a new slot, it targets the last placeholder, or
		/// the one before it when more slots can be bought, because UpdateAssassinList then adds
		/// one extra placeholder. With 3 assassins, 1 free slot and buying allowed, the list has 5
		/// entries and this gives index 3. Otherwise it targets the first placeholder, or the
		/// profile's current assassin. Each case falls back to 0 when nothing matches.
		/// </summary>
		public void FocusValidAssassin(bool _newSlot, bool _gotoFirstEmptySlot)
		{
			int index = 0;

			if (_newSlot)
			{
				bool buyMoreAssassinSlots = StateManager.Instance.ProfileManager.Profile.CanBuyMoreAssassinSlots();
				index = m_assassinList.Count - (buyMoreAssassinSlots ? 2 : 1);
			}
			else if (_gotoFirstEmptySlot)
			{
				for (int i = 0; i < m_assassinList.Count; i++)
				{
					if (m_assassinList[i].IsPlaceHolder)
					{
						index = i;
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < StateManager.Instance.ProfileManager.Profile.assassins.assassins.Length; i++)
				{
					var assassin = StateManager.Instance.ProfileManager.Profile.assassins.assassins[i];
					if (assassin.id != StateManager.Instance.ProfileManager.CurrentAssassinId)
						continue;

					index = i;
					break;
				}
			}

			// Index is set before Initialize so ProfileManager already holds the new selection
			// when the labels and portrait read it.
			Index = index;
			Initialize();
			InvokeOnSelectionChanged(EDirection.Left);
		}

		public void Initialize()
		{
			UpdateAssassinList();

			// WriteAssassinState clamps CurrentAssassinIndex to the real assassins, so a
			// placeholder position hides the elements. With 2 assassins and Index 2,
			// CurrentAssassinIndex becomes 1 and the box is hidden.
			IsBoxVisible = Index <= StateManager.Instance.ProfileManager.CurrentAssassinIndex;
			SetRank();
			SetAssassinData();
			SetXpProgress();
			UpdatePortraits();
		}

		public void OnDisable()
		{
			// Removes the same handlers OnEnable adds, so repeated enable and disable cycles do
			// not stack subscriptions.
			StateManager.Instance.ProfileManager.OnAssassinChange.Remove(OnAssassinChanged);
			StateManager.Instance.ProfileManager.OnProfileUpdate.Remove(OnProfileUpdate);
			Clear();
		}

		public void OnEnable()
		{
			StateManager.Instance.ProfileManager.OnAssassinChange.Add(OnAssassinChanged);
			StateManager.Instance.ProfileManager.OnProfileUpdate.Add(OnProfileUpdate);
			Initialize();
		}

		private void OnProfileUpdate(object[] _params)
		{
			Initialize();
		}

		public void OnNextClicked()
		{
			if (!CanSwitchAssassins)
				return;
			
			// On an empty list, Clamp(1, 0, -1) gives 0, because the minimum is applied last.
			Index = Clamp(Index + 1, 0, m_assassinList.Count - 1);
			Initialize();
			InvokeOnSelectionChanged(EDirection.Right);
		}

		public void OnPreviousClicked()
		{
			if (!CanSwitchAssassins)
				return;
			
			Index = Clamp(Index - 1, 0, m_assassinList.Count - 1);
			Initialize();
			InvokeOnSelectionChanged(EDirection.Left);
		}

		public void Refresh()
		{
			Initialize();
		}

		/// <summary>
		/// The argument is ignored; this behaves like Refresh().
		/// </summary>
		public void Refresh(bool _placeHolder)
		{
			Initialize();
		}

		public void ShowAsValidLevel(bool _buttonEnabled)
		{
		}

		/// <summary>
		/// Returns true when the scene container's current entry is a real assassin. Otherwise it
		/// selects the last real assassin in this list and returns false. It also returns true when
		/// the list holds only placeholders.
		/// </summary>
		public bool ValidateAssassin()
		{
			UIAssassinContainer display = UIScreenManager.Instance.SceneData.AssassinContainer;
			if (display.Display.Current != null && !display.Display.Current.IsPlaceHolder)
				return true;

			for (int i = m_assassinList.Count - 1; i >= 0; i--)
			{
				if (m_assassinList[i].IsPlaceHolder)
					continue;
				Index = i;
				Initialize();
				InvokeOnSelectionChanged(EDirection.Left);
				return false;
			}
			return true;
		}

		/// <summary>
		/// When _max is below _min, the result is _min.
		/// </summary>
		private static int Clamp(int _value, int _min, int _max)
		{
			return Math.Max(Math.Min(_value, _max), _min);
		}

		private void Awake()
		{
			m_assassinList = new List<AssassinHandle>();
		}

		private void InvokeOnSelectionChanged(EDirection _direction)
		{
			var handler = OnSelectionChanged;
			if (handler != null) handler(_direction);
		}

		private void OnAssassinChanged(object[] _params)
		{
			Initialize();
		}

		private void OnRankChanged(int _rank, UIDropDownItemConfiguration _configuration)
		{
			// Portraits are redrawn afterwards using ContractHeroicMissionRank.
			StateManager.Instance.MissionSelectionManager.HeroicMissionRank = _rank;
			m_rankButton.SetLabel(_configuration.Label);
			m_rankDropDown.Close();
			UpdatePortraits();
		}

		private void RefreshPageIndicator()
		{
			// Uses ProfileManager's index and count, so placeholder positions never show as pages.
			m_pageIndicator.SelectPage(StateManager.Instance.ProfileManager.CurrentAssassinIndex, StateManager.Instance.ProfileManager.AssassinCount);
		}

		private void SetAssassinData()
		{
			SetSwitchButtons();

			var assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
			if (assassin == null)
				return;

			m_nameLabel.text = assassin.GetAssassinName();
			m_levelLabel.text = assassin.level.ToString(CultureInfo.InvariantCulture);

			RefreshPageIndicator();

			// With an extended class, both localized class names fill the Primary_Class_Name and
			// Secondary_Class_Name slots of one localized template. Both class ids are used as
			// indices into AssassinClassDescriptions.
			if (assassin.extendedClassTypeId !=  Assassin.EClassTypeId.None)
			{
				string primaryClassName = LocalizationManager.Instance.Get(UIDataMapper.Instance.AssassinClassDescriptions[(int)assassin.classTypeId].NameId);
				string secondaryClassName = LocalizationManager.Instance.Get(UIDataMapper.Instance.AssassinClassDescriptions[(int)assassin.extendedClassTypeId].NameId);
				m_classLabel.text = LocalizationManager.Instance.Get(s_ClassNameStringId, new StringMapper { { "Primary_Class_Name", primaryClassName }, { "Secondary_Class_Name", secondaryClassName } });
			}
			else
			{
				m_classLabel.text = LocalizationManager.Instance.Get(UIDataMapper.Instance.AssassinClassDescriptions[(int)assassin.classTypeId].NameId);
			}
		}

		private void SetRank()
		{
			m_rankGameObject.SetActive(m_canSwitchRank);

			if (!m_canSwitchRank)
				return;

			// Builds one item per HeroicRankMapping entry, and each loop index is used as the rank
			// value.
			m_config = new UIDropDownConfiguration { Items = new BBList<UIDropDownItemConfiguration>() };

			HeroicRankMapping.Entry[] entrys = StateManager.Instance.TemplateManager.HeroicRankMapping;
			for (int i = 0; i < entrys.Length; i++)
			{
				// The item matching the stored heroic mission rank starts selected.
				bool selected = StateManager.Instance.MissionSelectionManager.HeroicMissionRank == i;

				HeroicRankDescription description;
				UIDataMapper.Instance.HeroicRankDescription.TryGetValue(i, out description);

				string label = LocalizationManager.Instance.Get(description.NameId);
				
				// The callback captures this per-iteration copy, because the shared for-loop
				// variable would give every callback its final value.
				var rankIndex = i;
				Action<bool, UIDropDownItemConfiguration> OnStateChangedFinished = delegate(bool _selected, UIDropDownItemConfiguration _configuration)
				{
					// Only the item that becomes selected triggers OnRankChanged; deselection
					// callbacks do nothing.
					if (_selected)
						OnRankChanged(rankIndex, _configuration);
				};

				var hedropDownConfig = new UIDropDownItemConfiguration
				                       	{
				                       		Data = rankIndex,
				                       		Selected = selected,
				                       		IconName = UIDataMapper.Instance.HeroicRankDescription[rankIndex].NormalIcon,
				                       		IconNameDisabled = UIDataMapper.Instance.HeroicRankDescription[rankIndex].DisabledIcon,
				                       		Label = label,
				                       		OnStateChangedFinished = OnStateChangedFinished,
				                       		IsEnabled = EntitlementExtensions.IsHeroicRankGranted(i)
				                       	};

				m_config.Items.Add(hedropDownConfig);
			}

			// The rank button's label mirrors whichever item starts selected.
			var selectedConfiguration = m_config.Items.Find(_x => _x.Selected);
			m_rankButton.SetLabel(selectedConfiguration.Label);
			m_rankDropDown.Initialize(m_config);
		}

		private void SetSwitchButtons()
		{
			bool visiblePrev = false;
			bool visibleNext = false;

			if (m_assassinList != null)
			{
				// Each arrow needs more than one entry. Previous hides on the first entry and next
				// hides on the last.
				visiblePrev = m_assassinList.Count > 1 && Index > 0;
				visibleNext = m_assassinList.Count > 1 && Index < m_assassinList.Count - 1;
			}

			// The plus icon shows at or past the last free slot. With 2 assassins and 1 free slot,
			// it appears from Index 2 onward.
			bool plusVisible = (Index + 1) >= StateManager.Instance.ProfileManager.AssassinCount + StateManager.Instance.ProfileManager.FreeAssassinSlots;

			m_previousButton.gameObject.SetActive(visiblePrev && ShowSwitchAssassins);
			m_nextButton.gameObject.SetActive(visibleNext && ShowSwitchAssassins);
			m_plusIconSprite.gameObject.SetActive(plusVisible && ShowSwitchAssassins);
		}

		private void SetXpProgress()
		{
			Assassin assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
			// Without a current assassin, the bar is empty and the label reads "0".
			string value = "0";
			float percent = 0;

			if (assassin != null)
			{
				var p = UIUtil.FormatPercentValue(assassin.GetXPFactor());
				// Divides by 100 to turn the percent value into the bar's fraction.
				percent = p / 100f;
				value = string.Format("{0} / {1}", LocalizationManager.Instance.GetInteger(assassin.GetCurrentXPRelativeToCurrentLevel(), null), LocalizationManager.Instance.GetInteger(assassin.GetCurrentLevelMaxXP(), null));
			}

			m_progressBar.value = percent;
			m_xpLabel.text = value;
		}

		/// <summary>
		/// Builds a fresh list and swaps it in at the end. The first AssassinCount profile
		/// assassins come first, and they get appearances only when CreateVisuals is set.
		/// </summary>
		private void UpdateAssassinList()
		{
			ProfileManager manager = StateManager.Instance.ProfileManager;

			var raws = manager.Profile.assassins.assassins;
			var total = manager.AssassinCount;

			var list = new List<AssassinHandle>(total);

			for (int i = 0; i < total; i++)
			{
				var appearance = CreateVisuals ? new CharacterAppearance(raws[i]) : null;
				list.Add(new AssassinHandle { Appearance = appearance, RawAssassin = raws[i], IsPlaceHolder = false });
			}

			if (CanCreateAssassins)
			{
				// One extra placeholder follows the free slots when more slots can be bought.
				// Placeholders get a randomized silhouette appearance even when CreateVisuals is
				// false.
				var offset = manager.Profile.CanBuyMoreAssassinSlots() ? 1 : 0;
				for (int i = 0; i < manager.FreeAssassinSlots + offset; i++)
				{
					var appearance = new CharacterAppearance();
					var silhouette = Main.Instance.GameDB.GetItem<HumanoidDef>(GlobalGameIDs.Instance.m_silhouette);
					HumanoidFactory.Instance.RandomizeHumanoid(silhouette, appearance, false);
					list.Add(new AssassinHandle { Appearance = appearance, IsPlaceHolder = true });
				}
			}

			m_assassinList = list;
		}

		private void UpdatePortraits()
		{
			Assassin assassin = StateManager.Instance.ProfileManager.CurrentAssassin;
			// With no current assassin, the portrait is left as it was rather than hidden.
			if (assassin != null)
			{
				UIPortraitUtil.UpdateHeroicPortraitByAssassin(assassin, StateManager.Instance.MissionSelectionManager.ContractHeroicMissionRank, m_portrait);
				m_portrait.gameObject.SetActive(true);
			}
		}

		private void WriteAssassinState()
		{
			ProfileManager manager = StateManager.Instance.ProfileManager;

			// A placeholder position maps onto the last real assassin, so CurrentAssassinIndex
			// always names an existing one.
			manager.CurrentAssassinIndex = Clamp(Index, 0, manager.AssassinCount - 1);
			
			// Reads the current handle from the scene's assassin container. SelectedAssassin
			// becomes null for a placeholder and the raw assassin's id otherwise.
			manager.SelectedAssassin = (UIAssasinId)(UIScreenManager.Instance.SceneData.AssassinContainer.Display.Current.IsPlaceHolder ?
				null : 
				UIScreenManager.Instance.SceneData.AssassinContainer.Display.Current.RawAssassin.id);
		}
	}
}
