/*
 * When the profile has no assassins yet, OnEnable saves the widget's top and bottom anchors and
 * re-anchors it as a 100-unit band at the top edge of its anchor target (top at relative 1, offset
 * 0; bottom at relative 1, offset -100), then refreshes the layout at once. OnDisable puts the
 * saved anchors back.
 */
using SolraDor.Utils;
using Assets.Scripts.UI.State;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.AssassinNamingScreen
{
	[RequireComponent(typeof(UIWidget))]
	public class ReAnchorTitleOnTop : MonoBehaviour
	{

		#region Member Fields

		private UIWidget m_widget;
		private UIRect.AnchorPoint m_topAnchor;
		private UIRect.AnchorPoint m_bottomAnchor;

		#endregion

		#region Methods

		private void OnEnable()
		{
			if( m_widget == null )
			{
				m_widget = GetComponent<UIWidget>();
			}
			
			if( Singleton<StateManager>.Instance.ProfileManager.AssassinCount == 0 )
			{
				// Only the relative and absolute values are copied. The anchor target set on the
				// widget stays as it is.
				m_topAnchor = new UIRect.AnchorPoint();
				m_topAnchor.Set(m_widget.topAnchor.relative,(float)m_widget.topAnchor.absolute);

				m_bottomAnchor = new UIRect.AnchorPoint();
				m_bottomAnchor.Set(m_widget.bottomAnchor.relative,(float)m_widget.bottomAnchor.absolute);

				m_widget.topAnchor.Set( 1f , 0f );
				m_widget.bottomAnchor.Set( 1f , -100f );

				m_widget.ResetAnchors();
				m_widget.UpdateAnchors();
				m_widget.ForceUpdate( true );
			}
		}

		private void OnDisable()
		{
			// The saved anchors exist only after OnEnable re-anchored the widget, so the restore
			// runs at most once per re-anchor. Clearing them below stops a later disable from
			// restoring stale values.
			if( m_topAnchor != null &&
			    m_bottomAnchor != null &&
			    m_widget != null )
			{
				// Restore Anchors.
				m_widget.topAnchor.Set( m_topAnchor.relative , m_topAnchor.absolute );
				m_widget.bottomAnchor.Set( m_bottomAnchor.relative , m_bottomAnchor.absolute );

				m_topAnchor = null;
				m_bottomAnchor = null;
			}
		}

		#endregion
	}
}
