/*
 * Shows one forge slot, either an input slot at a numbered forge index or, when m_index equals
 * OUTCOME_INDEX, the predicted forge result. Initialize subscribes to the shared screen data's
 * forge and state events, and Clear removes those subscriptions. The add and remove handlers
 * mostly record the new element and raise Changed without redrawing. The redraw happens when the
 * update-item observer fires ActivateItem, which runs UpdateDisplay and then resets Changed.
 * UpdateDisplay picks the outcome or input branch and ends in CompareItems, which sets the better,
 * worse or neutral marker against the assassin's equipped equivalent.
 */
namespace Assets.Scripts.UI.Screens.InventoryScreen
{
	using SolraDor.Utils;
	using System;

	using Assets.Scripts.UI.Animations.ValueObservers;
	using Assets.Scripts.Audio;
	using Assets.Scripts.UI.Interfaces;
	using Assets.Scripts.UI.NGUIExtensions.Tweens;
	using Assets.Scripts.UI.Screens.AssassinInventoryScreen;
	using Assets.Scripts.UI.Utils;
	using Assets.Scripts.UI.Utils.Development;
	using Assets.Scripts.UI.Utils.Extensions;

	using UnityEngine;

	public class UIForgeItemHandler : MonoBehaviour, IInitialized<UIInventoryScreenData>
	{
		public event Action<UIForgeItemHandler> OnClick;

		/// <summary>
		/// Slot index that marks the outcome slot; input slots use the forge index passed with the
		/// add and remove events.
		/// </summary>
		public const Int32 OUTCOME_INDEX = -1;

		[SerializeField][CheckAssigned]
		private int m_index;

		[SerializeField][CheckAssigned]
		private UIPortraitTexture m_texture;
		[SerializeField][CheckAssigned]
		private CompareItemHandler m_comparerHandler;

		[SerializeField][CheckAssigned]
		private BBTweenAlpha m_highlightAlpha;

		[SerializeField][CheckAssigned]
		private GameObject m_emptyBackground;

		[SerializeField][CheckAssigned]
		private UIExtendedButton m_button;
		[SerializeField][CheckAssigned]
		private BoxCollider m_collider;

		[SerializeField][CheckAssigned]
		private UIBoolObserver m_updateItemObserver;
		[SerializeField][CheckAssigned]
		private UIBoolObserver m_updateVisibilityObserver;
		[SerializeField][CheckAssigned]
		private UIBoolObserver m_hideObserver;

		[SerializeField][CheckAssigned]
		private Animation m_animation;

		[SerializeField][CheckAssigned]
		private GameObject m_swipeEffect;

	    [SerializeField]
	    [CheckAssigned]
	    private UIWidget m_contentWidget;
        

		private Boolean m_selected;

		private UIInventoryScreenData m_data;

		private AcierProtocol.InventoryElement m_element;

		private UIWidget m_widget;


		/// <summary>
		/// The highlight tween starts only when the value actually flips, so setting the same value
		/// twice does not restart it.
		/// </summary>
		public Boolean Selected
		{
			get
			{
				return this.m_selected;
			}

			set
			{
				if (this.m_selected != value)
				{
					this.m_selected = value;

					if (value)
					{
						this.m_highlightAlpha.StartTweenPlayForward();
					}
					else
					{
						this.m_highlightAlpha.StartTweenPlayReverse();
					}
				}
			}
		}
		public Boolean Empty
		{
			get
			{
				// Null element means nothing sits in this slot; the outcome slot's display comes
				// from m_data instead.
				return this.m_element == null;
			}
		}
		public AcierProtocol.InventoryElement Element
		{
			get
			{
				return this.m_element;
			}
		}

		/// <summary>
		/// Hides every piece of the slot, samples the animation at time zero and makes the whole
		/// widget transparent, ready for a reveal animation. Content alpha is set back to 1 because
		/// OnHideItem drops it to 0.
		/// </summary>
		public void PrepareVisibility()
		{
			this.m_emptyBackground.SetActive(false);
			this.m_comparerHandler.gameObject.SetActive(false);
			this.m_texture.gameObject.SetActive(false);
			this.m_animation.SampleAnimation(0f, string.Empty);
			m_widget.alpha = 0f;

		    this.m_contentWidget.alpha = 1;
		}

		/// <summary>
		/// True after an add or remove touched this slot and before ActivateItem has redrawn it;
		/// OnDisable also resets it.
		/// </summary>
		public Boolean Changed
		{
			get;
			private set;
		}

		public Boolean Visible
		{
			get
			{
				// Asks the data whether this index should be shown, whereas ItemCurrentlyVisible
				// reports what is actually active on screen.
				return this.m_data.IndexVisible(this.m_index);
			}
		}

		public Boolean ItemCurrentlyVisible
		{
			get
			{
				return this.m_texture.gameObject.activeSelf ||
				       this.m_emptyBackground.activeSelf;
			}
		}
		
		#region UnityMessage

		public void Start()
		{
		    this.m_swipeEffect.layer = 5;
		}
		
        #endregion

        #region Initialize/Clear

        public void Initialize(UIInventoryScreenData _data)
		{
			// Clear must run before the data is swapped or dropped, or these handlers stay
			// attached to the old data.
			this.m_data = _data;
			this.m_data.OnAddedToForge += this.OnItemAddedToForge;
			this.m_data.OnRemovedFromForge += this.OnItemRemovedFromForge;
			this.m_data.OnForgeCleared += this.OnForgeCleared;
			this.m_data.OnStateChanged += this.OnStateChanged;
		}
		public void Clear()
		{
			// Clear assumes Initialize ran first, since it dereferences m_data.
			this.m_data.OnAddedToForge -= this.OnItemAddedToForge;
			this.m_data.OnRemovedFromForge -= this.OnItemRemovedFromForge;
			this.m_data.OnForgeCleared -= this.OnForgeCleared;
			this.m_data.OnStateChanged -= this.OnStateChanged;

			this.m_element = null;
			this.m_data = null;
		}

		#endregion

		#region UnityMessages

		private void Awake()
		{
			// The widget on this object is fetched here because PrepareVisibility fades the whole
			// slot through it.
			this.m_widget = this.GetComponent<UIWidget>();
		}
		private void OnEnable()
		{
			EventDelegate.Add(this.m_button.onClick, this.OnButtonClick);

			this.m_updateVisibilityObserver.OnActive += this.UpdateVisibility;
			this.m_updateItemObserver.OnActive += this.ActivateItem;
			this.m_hideObserver.OnActive += this.OnHideItem;

			// Puts the highlight at its start state on enable, so a slot reopens unhighlighted
			// whatever m_selected holds.
			this.m_highlightAlpha.SetTweenToBeginning();

			// UpdateDisplay copes with m_data still null: the outcome path returns early and the
			// input path keeps the empty background off.
			this.UpdateDisplay();
		}
		private void OnDisable()
		{
			this.Changed = false;
			// Dropping the element leaves the slot empty on the next enable, even if the forge
			// still holds the item.
			this.m_element = null;

			// Each child reference is null-checked before use; the button and observers further
			// down are used without a check.
			if (this.m_emptyBackground != null)
			{
				this.m_emptyBackground.SetActive(true);
			}
			if (this.m_comparerHandler != null)
			{
				this.m_comparerHandler.gameObject.SetActive(false);
			}
			if (this.m_texture != null)
			{
				this.m_texture.gameObject.SetActive(false);
			}

			EventDelegate.Remove(this.m_button.onClick, this.OnButtonClick);

			this.m_updateVisibilityObserver.OnActive -= this.UpdateVisibility;
			this.m_updateItemObserver.OnActive -= this.ActivateItem;
			this.m_hideObserver.OnActive -= this.OnHideItem;

			this.m_highlightAlpha.SetTweenToBeginning();
		}

		#endregion		
		
		#region Callbacks

		private void OnForgeCleared()
		{
			// Unlike add and remove, clearing the forge redraws at once instead of waiting for
			// ActivateItem.
			this.m_element = null;

			this.UpdateDisplay();
		}
		private void OnButtonClick()
		{
			if (this.OnClick != null)
			{
				this.OnClick(this);
			}
		}
		private void OnItemAddedToForge(AcierProtocol.InventoryElement _inventoryElement, Int32 _i)
		{
            global::Database.GameID soundToPlay = _inventoryElement.GetEquipSoundGameIDByItemType();

            AudioManager.Instance.Play(soundToPlay);

			// The outcome slot is flagged when a blueprint is added, since a blueprint affects the
			// result.
			if (_inventoryElement.IsBlueprint() && m_index == OUTCOME_INDEX)
			    Changed = true;

            // The outcome slot is also flagged whenever the data reports a ForgeSize of 1 after an
            // add.
            if (m_index == OUTCOME_INDEX && m_data.ForgeSize == 1)
                Changed = true;

			// Only the slot whose index matches the event's index takes the element.
			if(_i != this.m_index)
			    return;
			
			this.m_element = _inventoryElement;
			this.Changed = true;
		}
		private void OnItemRemovedFromForge(AcierProtocol.InventoryElement _inventoryElement, Int32 _i)
		{
            global::Database.GameID soundToPlay = _inventoryElement.GetEquipSoundGameIDByItemType();

            AudioManager.Instance.Play(soundToPlay);

            AudioManager.Instance.Play(AudioGameIds.Instance.ac_sfx_ui_generic_unequip);

		    // Removing a blueprint flags the outcome slot, mirroring the add handler; the generic
		    // unequip sound plays on top of the item's own sound.
		    if (_inventoryElement.IsBlueprint() && m_index == OUTCOME_INDEX)
		        Changed = true;

		    if (_i != m_index)
		        return;
            
            // Deselecting plays the reverse highlight tween, so an emptied slot does not stay
            // highlighted.
            Selected = false;
            m_element = null;
            Changed = true;
        }

		private void OnStateChanged(UIInventoryScreenData.StateChangeData _stateChangeData)
		{
			// Only leaving the Forge state clears the element, and the display is not refreshed
			// here.
			if (_stateChangeData.OldState == UIInventoryScreenData.EScreenState.Forge &&
			    _stateChangeData.NewState != UIInventoryScreenData.EScreenState.Forge)
			{
				this.m_element = null;
			}
		}

		#endregion

		public void UpdateVisibility()
		{
			// Shows only the empty frame for visible indexes, hiding the item texture and
			// comparison marker until ActivateItem redraws.
			this.m_emptyBackground.SetActive(this.m_data != null && this.m_data.IndexVisible(this.m_index));
			this.m_comparerHandler.gameObject.SetActive(false);
			this.m_texture.gameObject.SetActive(false);
		}
		private void OnHideItem()
		{
            m_contentWidget.alpha = 0;
        }
		public void ActivateItem()
		{
			this.UpdateDisplay();
			
			this.Changed = false;
		}

		private void UpdateOutcome()
		{
			if(this.m_data == null)
				return;

			// A valid forge shows the outcome icon; otherwise the outcome slot shows just the
			// empty background.
			if (this.m_data.IsForgeValid)
			{
				this.m_emptyBackground.SetActive(false);
				this.m_texture.gameObject.SetActive(true);

				// Starts from the unknown-outcome description and switches to the description for
				// the outcome type once it is known.
				global::Database.GameID itemDescriptionGUID = GlobalGameIDs.Instance.m_unkownOutcomeGUID;

				if (this.m_data.IsOutcomeKnown) 
				{
					// The outcome type and quality enums are cast to indexes into the mapper's
					// description tables.
					itemDescriptionGUID = UIDataMapper.Instance.ForgeDescriptions[(Int32)this.m_data.ForgeOutcomeType].GUID;
				}

                global::Database.GameID colorGUID = UIDataMapper.Instance.ItemQualityDescriptions[(Int32)this.m_data.ForgeOutcomeQuality].ColorGUID;
				var colorDef = UIItemUtil.GetColorDefForColorGuid(colorGUID);

				var unknown = !this.m_data.IsOutcomeKnown;

				// The quality colour tints the icon, and the unknown flag is passed so an unknown
				// outcome is drawn as such.
				UIItemUtil.UpdateItemByColorDef(itemDescriptionGUID, colorDef.Color0, false, colorDef, this.m_texture, false, UIItemUtil.ItemUVCoordType.ENone, unknown);
			}
			else
			{
				this.m_emptyBackground.SetActive(true);
				this.m_texture.gameObject.SetActive(false);
			}
			
		}
		private void UpdateDisplay()
		{
            if (this.m_index == OUTCOME_INDEX)
			{
				this.UpdateOutcome();
			}
			else
			{
				if (this.m_element != null)
				{
					this.m_emptyBackground.SetActive(false);
					this.m_texture.gameObject.SetActive(true);

					UIItemUtil.UpdateItem(this.m_element, false, this.m_texture, false, string.Empty);

					// The collider is on only while the slot holds an element, so empty slots take
					// no clicks.
					this.m_collider.enabled = true;
				}
				else
				{
					// An empty input slot shows its frame only when data is set, the forge is
					// valid and the index is visible.
					this.m_emptyBackground.SetActive(this.m_data != null && this.m_data.IsForgeValid && this.m_data.IndexVisible(this.m_index));	
					this.m_texture.gameObject.SetActive(false);

					this.m_collider.enabled = false;
				}
			}

			this.CompareItems();
		}

		private void CompareItems()
		{
			// Empty slots and blueprints get no better or worse marker.
			if (this.m_element == null || this.m_element.IsBlueprint())
			{
				this.m_comparerHandler.State = CompareItemHandler.EState.Neutral;
			}
			else
			{
				var equiped = Singleton<UI.State.StateManager>.Instance.ProfileManager.CurrentAssassin.GetEquipedEquivalent(this.m_element);

				// CompareTo returning 1 means better and -1 worse; any value other than -1, 0 or 1
				// leaves the previous state in place.
				switch(ItemExtensions.CompareTo(this.m_element, equiped))
				{
				case 0:
					this.m_comparerHandler.State = CompareItemHandler.EState.Neutral;
					break;
				case 1:
					this.m_comparerHandler.State = CompareItemHandler.EState.Better;
					break;
				case -1:
					this.m_comparerHandler.State = CompareItemHandler.EState.Worse;
					break;
				}
			}
		}
	}
}
