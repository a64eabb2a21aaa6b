/*
 * Keeps the depth of every UIWidget below this object, inactive ones included, offset from this
 * object's own UIWidget depth. Start records each child's depth once as its offset, and
 * UpdateDepth sets each child's depth to the root depth plus that offset. LateUpdate reruns it
 * whenever the root depth differs from the last applied value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.Behaviours.Buttons
{
	[RequireComponent(typeof(UIWidget))]
	public class UIButtonDepth : MonoBehaviour
	{
		private UIWidget m_root;
		private int m_depth = -1;
		private readonly List<UIWidgetHandle> m_widgets = new List<UIWidgetHandle>(32);

		private void Awake()
		{
			m_root = GetComponent<UIWidget>();
		}

		private void Start ()
		{
			var allWidgets = gameObject.GetComponentsInChildren<UIWidget>(true);

			for (var i = 0; i < allWidgets.Length; i++)
			{
				if(allWidgets[i] != m_root)
				{
					m_widgets.Add(new UIWidgetHandle {m_widget = allWidgets[i], m_baseDepth = allWidgets[i].depth});
				}
			}

			UpdateDepth ();
		}

		private void OnEnable()
		{
			UpdateDepth ();
		}

		private void LateUpdate ()
		{
			if(m_root.depth != m_depth)
			{
				UpdateDepth();
			}
		}

		private void UpdateDepth ()
		{
			m_depth = m_root.depth;
			for(var i = 0; i < m_widgets.Count; ++i)
			{
				var widget = m_widgets[i];
				// Example: a root depth of 10 and a recorded base of 3 give a child depth of 13.
				widget.m_widget.depth = m_depth + widget.m_baseDepth;
			}
		}

		private sealed class UIWidgetHandle
		{
			public UIWidget m_widget;
			public int m_baseDepth;
		}
	}
}
