/*
 * Lays out one item container per step of a mystery box chain, taking pooled copies of a prefab
 * and setting each up from a MysteryBoxData. Setup must run first: it subscribes to the data's
 * claim and loot events so the info popup closes on either, and wires each container's click to
 * OnItemClick. A click toggles a single selection and shows that item's info popup beside it. A
 * coroutine waits until no container is animating and then fires OnAllAnimationsDone; OnDestroy
 * releases the containers and drops the subscriptions.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Helpers.InfoPopup;
using Assets.Scripts.UI.InfoPopup;
using Assets.Scripts.UI.NGUIExtensions;
using Assets.Scripts.UI.Screens.MysteryBox;
using Assets.Scripts.UI.Screens.MysteryBoxScreen;
using Assets.Scripts.UI.State;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using SharedBaseLib.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MysteryBoxScreen
{
	public class ChainManager : MonoBehaviour
	{
		[SerializeField] private GameObject m_itemPrefab;
		[SerializeField] private UIAlignmentBox m_alignmentBox;
		[SerializeField] private UIInfoPopup m_infoPopup;
		[SerializeField] private GameObject m_startTarget;
		private GameObjectCache m_gameObjectCache;
		private int m_chainLenght;
		/// <summary>
		/// The one selected container whose popup is open, or null.
		/// </summary>
		private MysteryBoxItemContainer m_lastSelected;
		private MysteryBoxData m_data;

		/// <summary>
		/// Pool entries to hand back later; m_itemContainers holds their components in the same
		/// order.
		/// </summary>
		private List<GameObjectCache.GameObjectCacheEntry> m_containerObjects = new List<GameObjectCache.GameObjectCacheEntry>();
		private List<MysteryBoxItemContainer> m_itemContainers = new List<MysteryBoxItemContainer>();

		public SimpleDelegate OnAllAnimationsDone;
		public SimpleDelegate ItemContainersAdded;

		private ChainManager()
		{
			ItemContainersAdded = new SimpleDelegate(this, typeof(List<MysteryBoxItemContainer>));
			OnAllAnimationsDone = new SimpleDelegate(this);
		}

		/// <summary>
		/// Null until Setup has been called.
		/// </summary>
		public SimpleDelegate GetChainDataClaimedEvent()
		{
			if (m_data != null)
			{
				return m_data.OnClaimedChain;
			}

			return null;
		}

		private void Awake()
		{
			m_infoPopup.OnBeforePopupCloseCallback += OnBeforePopupCloseCallback;
		}

		public void Setup(MysteryBoxData _data, UIMysteryBoxBehaviour _behaviour)
		{
			m_data = _data;
			m_data.OnClaimedChain += ClosePopup;
			m_data.OnLootedAgain += ClosePopup;

			m_chainLenght = _data.OverallChainLenght;
			if( m_gameObjectCache == null )
			{
				m_gameObjectCache = new GameObjectCache(m_itemPrefab, transform);
			}
			// The pool is reserved for the new count before the old items go back; each new item
			// is named by its index padded to three digits, so 7 becomes 007.
			m_gameObjectCache.Reserve(m_chainLenght);
			ReleaseItems();

			m_itemContainers.Clear();
			for (int i = 0; i < m_chainLenght; i++)
			{
				GameObjectCache.GameObjectCacheEntry entry = m_gameObjectCache.Dequeue();
				entry.Item.name = i.ToString("D3");
				m_containerObjects.Add(entry);
				m_itemContainers.Add(entry.Item.GetComponent<MysteryBoxItemContainer>());
			}
			// Fired before the per-container Setup below, so listeners receive containers not yet
			// set up.
			ItemContainersAdded.Trigger(m_itemContainers);

			for (int i = 0; i < m_itemContainers.Count; i++)
			{
				MysteryBoxItemContainer prevItem = null;

				// Each container gets the one after it as prevItem; with 5 containers, index 4
				// gets null and is the one flagged as last.
				if (i < m_itemContainers.Count - 1)
				{
					prevItem = m_itemContainers[i + 1];
				}

				m_itemContainers[i].Setup(_data, i, i == m_chainLenght - 1, m_startTarget, _behaviour, prevItem);
				m_itemContainers[i].ClickDelegate += OnItemClick;
			}

			m_alignmentBox.RepositionNow = true;
		}

		private void ReleaseItems()
		{
			for (int i = 0; i < m_containerObjects.Count; i++)
			{
				// The click handler is removed before an item returns to the pool, so a reused
				// item is not subscribed twice by the next Setup.
				m_containerObjects[i].Item.GetComponent<MysteryBoxItemContainer>().ClickDelegate -= OnItemClick;
				m_gameObjectCache.Release(m_containerObjects[i]);
			}
			m_containerObjects.Clear();
		}

		private void ClearScreen()
		{
			ReleaseItems();
			m_data.OnClaimedChain -= ClosePopup;
			m_data.OnLootedAgain -= ClosePopup;
		}

		public bool AnimationsActive()
		{
			for (int i = 0; i < m_itemContainers.Count; i++)
			{
				if (m_itemContainers[i].AnimationRunning)
				{
					return true;
				}
			}
			return false;
		}

		public void CheckForRunningAnimations()
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(CheckForRunningAnimationsCoroutine());
			}
		}

		/// <summary>
		/// After the first end of frame, checks one container per frame; a running animation sets i
		/// to -1 so the scan restarts from the first container, and the event fires only after a
		/// full pass finds none running. The outer loop runs once.
		/// </summary>
		private IEnumerator CheckForRunningAnimationsCoroutine()
		{
			yield return new WaitForEndOfFrame();
			bool canBreak = false;
			while (!canBreak)
			{
				for (int i = 0; i < m_itemContainers.Count; i++)
				{
					if (m_itemContainers[i].AnimationRunning)
					{
						//Set a check in the main loop again
						i = -1;
					}
					yield return new WaitForEndOfFrame();
				}
				canBreak = true;
			}
			OnAllAnimationsDone.Trigger();
		}

		private void OnItemClick(params object[] _objects)
		{
			MysteryBoxItemContainer container = (MysteryBoxItemContainer)_objects[0];

			if (m_lastSelected != null && m_lastSelected != container)
			{
				m_lastSelected.Selected = false;
			}

			// A second click on the selected container deselects it and closes the popup; a click
			// on another container moves the selection there.
			container.Selected = !container.Selected;

			if (m_lastSelected == container)
			{
				m_infoPopup.Close();
				m_lastSelected = null;
			}
			else
			{
				m_lastSelected = container;
				// An empty container stays selected but shows no popup.
				if (container.CarriedElement == null)
				{
					return;
				}

				AcierProtocol.Assassin index = Singleton<StateManager>.Instance.ProfileManager.CurrentAssassin;
				if (!container.IsRewardItem)
				{
					ItemInfoPopupHelper.ShowInfoPopup(this.m_infoPopup, index, ItemInfoPopupHelper.EMode.None, container.CarriedElement, null, container.transform, null, true, 0, string.Empty, false);
					UIInfoPopupHelper.MovePopupToTarget(m_infoPopup, container.gameObject, UIInfoPopup.EPlacementSide.Auto);
				}
				else
				{
					// For the reward, the second-to-last container, the final chain step, must
					// hold a resource or element before the reward's popup is shown.
					MysteryBoxItemContainer itemContainer = this.m_itemContainers[this.m_itemContainers.Count - 2];
					if (itemContainer.CarriedResource == null && itemContainer.CarriedElement == null)
					{
						return;
					}

					ItemInfoPopupHelper.ShowInfoPopup(this.m_infoPopup, index, ItemInfoPopupHelper.EMode.None, container.CarriedElement, null, container.transform, null, true, 0, string.Empty, false);
					UIInfoPopupHelper.MovePopupToTarget(m_infoPopup, container.gameObject, UIInfoPopup.EPlacementSide.Auto);
				}
			}
		}

		/// <summary>
		/// Clears the selection whenever the popup is about to close, including closes triggered by
		/// ClosePopup.
		/// </summary>
		private void OnBeforePopupCloseCallback()
		{
			if (m_lastSelected != null)
			{
				m_lastSelected.Selected = false;
				m_lastSelected = null;
			}
		}

		private void ClosePopup(params object[] _objects)
		{
			m_infoPopup.Close();
		}

		private void OnDestroy()
		{
			m_infoPopup.OnBeforePopupCloseCallback -= OnBeforePopupCloseCallback;
			ClearScreen();
		}
	}
}
