/*
 * Lists a module's modifications as rows taken from a reusable object cache. Each row gets a unit
 * string from ModuleFormatHelper and the raw effect value. The list is rebuilt on Init and again
 * whenever the view is re-enabled, as long as a module has been set.
 */
using AcierProtocol;
using Assets.Scripts.UI.Helpers;
using Assets.Scripts.UI.Localization;
using Assets.Scripts.UI.Screens;
using Assets.Scripts.UI.Screens.AssassinInventoryScreen;
using Assets.Scripts.UI.Screens.ModuleScreen;
using Assets.Scripts.UI.Utils;
using Assets.Scripts.UI.Utils.Extensions;
using UnityEngine;
using Assets.Scripts.UI.Behaviours.Buttons;

namespace Assets.Scripts.UI.InfoPopup.Misc
{
	public class ModuleStatsListHandler : InfoStatsListHandler
	{
		private ModuleData m_module;

		/// <summary>
		/// A null module is stored and no rows are built. It also stops OnEnabled from rebuilding
		/// rows.
		/// </summary>
		public void Init(ModuleData _module)
		{
			m_module = _module;

			if (m_module != null)
			{
				Setup();
			}
		}

	    private void Setup()
	    {
			if (m_gameObjectCache == null)
			{
				m_gameObjectCache = new GameObjectCache(m_statItemPrefab, m_scrollTable.transform);
			}

			m_boxCollider.enabled = false;
			ReleaseEntries();

			// Slot i holds modification i, so the row order matches the order of the modifications
			// array.
			for (int i = 0; i < m_module.modifications.Length; i++)
			{
			    Modification modifier = m_module.modifications[i];

                ModuleModifierValueHandler mvh = this.GetCachedGameObject<ModuleModifierValueHandler>(i);
                string unitString = ModuleFormatHelper.BuildUnitStringRaw(m_module, i);
				mvh.Init(unitString, modifier.effectValue);
			}

			m_scrollTable.repositionNow = true;
	    }

		/// <summary>
		/// Rebuilds the rows for the stored module each time the view is enabled again.
		/// </summary>
		protected override void OnEnabled()
		{
			base.OnEnabled();

			if (m_module != null)
			{
				Setup();
			}
		}
	}
}
