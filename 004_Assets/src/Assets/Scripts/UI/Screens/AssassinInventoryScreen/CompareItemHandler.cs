/*
 * Shows an up arrow on an item when its State says it compares better; setting State refreshes the
 * sprites at once.
 */
using UnityEngine;
using Assets.Scripts.UI.Localization;

namespace Assets.Scripts.UI.Screens.AssassinInventoryScreen
{
	public class CompareItemHandler : MonoBehaviour
	{
		public enum EState
		{
			Neutral,
			Better,
			Worse
		}
		
		#region - Inspector - 
		[SerializeField]
		private UISprite m_upSprite;
		[SerializeField]
		private UISprite m_downSprite;
		#endregion

		#region - Member - 
		public EState State
		{
			get { return this.m_state; }
			set
			{
				this.m_state = value;
				this.UpdateFromState(this.m_state);
			}
		}

		private EState m_state;
		#endregion

		#region - Monobehaviour - 

		void Awake()
		{
		}
		#endregion

		#region - Private - 
		/// <summary>
		/// Both sprites are hidden first, then only Better shows one, the up sprite; Neutral and
		/// Worse leave both hidden.
		/// </summary>
		void UpdateFromState(EState _state)
		{
			this.m_upSprite.gameObject.SetActive(false);
			this.m_downSprite.gameObject.SetActive(false);
			switch (_state)
			{
				case EState.Neutral:
					break;
				case EState.Worse:
					break;
				case EState.Better:
					this.m_upSprite.gameObject.SetActive(true);
					break;
			}
		}
		#endregion

	}
}
