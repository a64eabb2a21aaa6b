/*
 * Builds a vertically scrolling credits list that reuses a small pool of row objects for each item
 * type instead of one object per credit line. Init works out a font scale from the screen aspect,
 * reads definitions and items from a binary resource, sizes each pool to the panel height, shifts
 * the items below the view and hooks panel clip moves to WrapContent. On each move, rows whose
 * items sit outside the visible range get a positive distance, and each visible item without a row
 * takes the row of its type that lies farthest off-screen. Exit destroys the pooled rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Engine;
using static Assets.Scripts.Engine.Helpers;
using Assets.Scripts.UI.Interaction;
using Assets.Scripts.UI.Utils;
using SharedBaseLib.Core;
using SharedBaseLib.Serialization;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.CreditsScreen
{
	using TabList = BBList<CreditsTab>;
	using CreditsItemList = BBList<ICreditsItem>;

	public class CreditsWrapContent : MonoBehaviour, IExtendedWrapContent
	{
		public const string CreditsBIN = "UI/Misc/credits";

		[SerializeField]
		private GameObject PrefabSection;
		[SerializeField]
		private GameObject PrefabDepartment;
		[SerializeField]
		private GameObject PrefabJob;
		[SerializeField]
		private GameObject PrefabPerson;
		[SerializeField]
		private GameObject PrefabText;

		/// <summary>
		/// These three arrays are indexed by (int)ECreditsItemType, so the slot order Init uses for
		/// m_prefabs must match the item type numbering.
		/// </summary>
		private readonly GameObject[] m_prefabs = new GameObject[5];
		private readonly TabList[] m_children = new TabList[5];
		private readonly CreditsDefinition[] m_definitions = new CreditsDefinition[5];
		private CreditsItemList m_items;
		/// <summary>
		/// Span from the first item's top to the lowest item bottom, after font scaling.
		/// </summary>
		private float m_allItemHeight;
		private float m_panelHeight;
		private float m_panelWidth;
		private float m_fontScale;

		private Transform m_cachedTransform;
		private UIPanel m_panel;
		private UIWrapScrollView m_wrapScrollView;
		private UIFocusChildInScrollView m_focusChildInScrollView;
		private Vector2 m_totalDimension = Vector2.zero;

		public BBList<EventDelegate> OnFocusFinishedEvent = new BBList<EventDelegate>();

		/// <summary>
		/// Search probe and comparer reused on every WrapContent call, so no new objects are made
		/// per move.
		/// </summary>
		private readonly CreditsItem m_creditsCompareItem = new CreditsItem(ECreditsItemType.Invalid);
		private readonly ItemComparerPosition m_itemComparerBottomPosition = new ItemComparerPosition();

		private class ItemComparerPosition : IComparer<ICreditsItem>
		{
			public int Compare(ICreditsItem _x, ICreditsItem _y)
			{
				// Orders items by bottom edge; the binary search in WrapContent relies on the
				// items being sorted this way.
				return (_x.Position + _x.Size).CompareTo(_y.Position + _y.Size);
			}
		}

		public UIWrapScrollView WrapScrollView
		{
			get
			{
				return m_wrapScrollView;
			}
		}

		public float FontScale
		{
			get
			{
				return m_fontScale;
			}
		}

		public Bounds Bounds
		{
			get
			{
				// Y is negated so the bounds extend downward from the origin, e.g. a size of
				// 800x3000 gives a centre of (400, -1500).
				Vector3 center = m_totalDimension*0.5f;
				center.y = -center.y;
				return new Bounds(center, m_totalDimension);
			}
		}

		public float ExitScrollPosition
		{
			get
			{
				// Scroll offset where the last panel height begins, e.g. an item height of 2000
				// and a panel of 500 give a total of 3000 and an exit position of 2500.
				return m_totalDimension.y - m_panelHeight;
			}
		}

		public float PanelHeight
		{
			get
			{
				return m_panelHeight;
			}
		}

		public UIFocusChildInScrollView FocusChildInScrollView
		{
			get
			{
				// Fetched on first use; the handler is added once here and removed in OnDestroy.
				if (m_focusChildInScrollView == null)
				{
					m_focusChildInScrollView = GetComponent<UIFocusChildInScrollView>();
					EventDelegate.Add(m_focusChildInScrollView.OnFinishedEvent, OnFocusFinished);
				}
				return m_focusChildInScrollView;
			}
		}

		public void Init()
		{
			// At 4:3 this is 2048, which makes the font scale exactly 1; at 16:9 it is about 2731,
			// giving about 1.83 before damping and 1.75 after.
			float scale = 1536.0f*Screen.width/Screen.height;
			
			// scale 1224 is one for use cases in the other screens
			m_fontScale = (scale - 1224)/824.0f;
			// this looks to low, so give it 90% of the relative size
			m_fontScale = (m_fontScale - 1)*0.9f + 1;

			m_prefabs[0] = PrefabSection;
			m_prefabs[1] = PrefabDepartment;
			m_prefabs[2] = PrefabJob;
			m_prefabs[3] = PrefabPerson;
			m_prefabs[4] = PrefabText;
			// Load must come first because ValidateChildren needs the definitions and items, and
			// WrapContent needs the pools and cached panel.
			Load();

			ValidateChildren();
			WrapContent();

			if (m_wrapScrollView != null)
			{
				// Each clip move of the panel reruns WrapContent to reassign rows.
				m_wrapScrollView.GetComponent<UIPanel>().onClipMove = OnMove;
				m_wrapScrollView.restrictWithinPanel = true;
				m_wrapScrollView.disableDragIfFits = true;
				m_wrapScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
				m_wrapScrollView.ExtendedWraperContent = this;
				m_wrapScrollView.UpdateScrollbars(true);
			}
		}

		private void Load()
		{
			TextAsset creditsAsset = Resources.Load<TextAsset>(CreditsBIN);
			using (Stream stream = new MemoryStream(creditsAsset.bytes))
			using (DataBinarySerializer serializer = new DataBinarySerializer(stream, EMode.ReadAsset))
			{
				// Nodes are read in the exact order they are laid out in the asset.
				serializer.SerializeBeginNode("credits");

				serializer.SerializeBeginNode("definitions");
				int definitionCount = serializer.SerializeItemCount();
				for (int i = 0; i < definitionCount; ++i)
				{
					CreditsDefinition def = new CreditsDefinition();
					def.Serialize("definition", serializer);
					// Definitions are stored by type, so a later definition of the same type
					// replaces an earlier one.
					m_definitions[(int)def.Type] = def;
				}
				serializer.SerializeEndNode();

				serializer.SerializeBeginNode("items");
				m_allItemHeight = 0;
				int itemCount = serializer.SerializeItemCount();
				m_items = new CreditsItemList(itemCount);
				for (int i = 0; i < itemCount; ++i)
				{
					CreditsItem item = CreditsItem.Serialize(serializer);
					item.Position *= m_fontScale;
					item.Size *= m_fontScale;
					m_items.Add(item);
					m_allItemHeight = Mathf.Max(m_allItemHeight, item.Position + item.Size);
				}
				if (m_items.Count > 0)
				{
					// Measures height from the first item's top, e.g. a first item at 100 and a
					// lowest bottom of 2100 give 2000.
					m_allItemHeight -= m_items[0].Position;
				}
				serializer.SerializeEndNode();

				serializer.SerializeEndNode();
			}
		}

		public void Exit()
		{
			// With the items cleared, OnMove returns early from then on.
			m_items = null;
			for (int i = 0; i < 5; ++i)
			{
				TabList tabs = m_children[i];
				for (int j = 0; j < tabs.Count; ++j)
				{
					NGUITools.Destroy(tabs[j].gameObject);
				}
				tabs.Clear();
			}
		}

		protected virtual void OnMove(UIPanel _panel)
		{
			if (m_items == null)
			{
				return;
			}
			WrapContent();
		}

		private void OnDestroy()
		{
			if (m_focusChildInScrollView != null)
			{
				EventDelegate.Remove(m_focusChildInScrollView.OnFinishedEvent, OnFocusFinished);
			}
			for (int i = 0; i < m_children.Length; ++i)
			{
				m_children[i] = null;
			}
		}

		private void OnFocusFinished()
		{
			EventDelegate.Execute(OnFocusFinishedEvent);
		}

		private bool CacheScrollView()
		{
			// Once a panel has been found, later calls skip the lookup and return true; false
			// means the panel has no UIWrapScrollView.
			if (m_panel != null)
			{
				return true;
			}

			m_cachedTransform = transform;
			m_panel = NGUITools.FindInParents<UIPanel>(gameObject);
			m_wrapScrollView = m_panel.GetComponent<UIWrapScrollView>();
			if (m_wrapScrollView == null)
			{
				return false;
			}
			return true;
		}

		private void WrapContent()
		{
			// Item positions grow downward, and the visible window runs from the panel offset to
			// one panel height past it.
			float rangeFrom = m_panel.transform.localPosition.y;
			float rangeTo = rangeFrom + m_panelHeight;
			for (int i = 0; i < 5; ++i)
			{
				TabList tabs = m_children[i];
				for (int j = 0; j < tabs.Count; ++j)
				{
					CreditsTab tab = tabs[j];
					bool wasVisible = tab.Visible;
					ICreditsItem item = tab.Item;
					if (item == null)
					{
						tab.Distance = Single.MaxValue;
					}
					else
					{
						// Positive when the item lies wholly outside the window, e.g. a window of
						// 1000 to 1500 and an item at 1600 with size 40 give 100. The object is
						// toggled only when Visible changes.
						tab.Distance = Mathf.Max(rangeFrom - item.Position - item.Size, item.Position - rangeTo);
					}
					if (wasVisible != tab.Visible)
					{
						tabs[j].gameObject.SetActive(tab.Visible);
					}
				}
			}

			// Defaults to Count, so no row is assigned when nothing is visible.
			int firstVisibelItemIndex = m_items.Count;

			m_creditsCompareItem.Position = rangeFrom;
			m_creditsCompareItem.Size = 0;
			// The probe's bottom edge sits at the window top; a miss returns the complement of the
			// insertion point, so ~index recovers it.
			int index = m_items.BinarySearch(m_creditsCompareItem, m_itemComparerBottomPosition);
			if (index < 0)
			{
				index = ~index;
			}

			for (; index < m_items.Count; ++index)
			{
				if (m_items[index].Position + m_items[index].Size >= rangeFrom)
				{
					firstVisibelItemIndex = index;
					break;
				}
			}
			int lastVisibleItemIndex = m_items.Count;
			// The first item whose top passes the window bottom ends the range, exclusive.
			for (index = firstVisibelItemIndex + 1; index < m_items.Count; ++index)
			{
				if (m_items[index].Position > rangeTo)
				{
					lastVisibleItemIndex = index;
					break;
				}
			}

			for (int i = firstVisibelItemIndex; i < lastVisibleItemIndex; ++i)
			{
				ICreditsItem item = m_items[i];
				if (item.Tab != null)
				{
					continue;
				}

				// Only rows with a positive distance qualify, so rows still on screen are never
				// taken; a distance of 0 after assignment keeps the same row from being taken
				// twice in one pass.
				float farestDistance = 0.0f;
				int farestIndex = -1;
				TabList tabs = m_children[(int)item.Type];
				for (int j = 0; j < tabs.Count; ++j)
				{
					if (tabs[j].Distance <= farestDistance)
					{
						continue;
					}
					farestDistance = tabs[j].Distance;
					farestIndex = j;
				}
				// When every row of this type is in use, the item stays without a row until a
				// later move.
				if (farestIndex >= 0)
				{
					CreditsTab tab = tabs[farestIndex];
					tab.UpdateItem(item);
					tab.Distance = 0;
					tab.gameObject.SetActive(true);
				}
			}
		}

		private void ValidateChildren()
		{
			if (!CacheScrollView())
			{
				return;
			}
			// Refreshes the panel so finalClipRegion holds the current size.
			m_panel.Update();

			Vector4 finalClipRegion = m_panel.finalClipRegion; //width, height
			m_panelWidth = finalClipRegion.z;
			m_panelHeight = finalClipRegion.w;

			for (int type = 0; type < 5; ++type)
			{
				ECreditsItemType itemType = (ECreditsItemType)type;
				CreditsDefinition definition = m_definitions[type];

				// Each pool holds enough rows to fill the panel at the smallest advance plus one
				// partly visible row, e.g. a height of 1080 with an advance of 40 gives 28 rows.
				int requiredCount = Mathf.CeilToInt(m_panelHeight/definition.MinTotalAdvance) + 1;
				TabList tabs = m_children[type];
				if (tabs == null)
				{
					m_children[type] = tabs = new TabList(requiredCount);
				}
				// Pools only grow; existing rows are kept.
				while (tabs.Count < requiredCount)
				{
					CreateItem(itemType);
				}
			}

			if (m_items.Count > 0)
			{
				// Shifts every item so the first one starts one panel height down, e.g. a first
				// item at 100 with a panel of 500 moves to 500.
				float offset = m_panelHeight - m_items[0].Position;
				for (int i = 0; i < m_items.Count; ++i)
				{
					m_items[i].Cast<CreditsItem>().Position += offset;
				}
			}

			m_totalDimension.x = m_panelWidth;
			// Adds a panel height of empty space above and below the items.
			m_totalDimension.y = m_allItemHeight + 2*m_panelHeight;
		}

		private void CreateItem(ECreditsItemType _type)
		{
			int typeIndex = (int)_type;
			GameObject prefab = m_prefabs[typeIndex];
			GameObject instance = NGUITools.AddChild(m_cachedTransform.gameObject, prefab);

			CreditsTab tab = instance.GetComponent<CreditsTab>();
			// The row joins its pool before Init runs, and text rows also take the font scale.
			m_children[typeIndex].Add(tab);
			tab.Init();
			CreditsTextTab creditsTextTab = tab as CreditsTextTab;
			if (creditsTextTab != null)
			{
				creditsTextTab.SetFontScale(m_fontScale);
			}
		}
	}
}
