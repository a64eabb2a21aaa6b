using Assets.Scripts.UI.ScreenManager;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.Popup
{
	/// <summary>
	/// The 3-D player id card shown by account creation and the social screen. Each position type
	/// has a placeholder transform in the scene; the card is placed, turned or tweened between them.
	/// </summary>
	public class UIPlayerCard : MonoBehaviour
	{
		public enum EPositionType
		{
			Default,
			OffScreenLeft,
			OffScreenRight,
			CreateAccountAccept
		}

		[SerializeField]
		private PlayerIdCard m_card;
		// One placeholder per EPositionType, in the enum's order.
		[SerializeField]
		private Transform[] m_positions = new Transform[0];
		[SerializeField]
		private float m_tweenDuration = 0.5f;

		public PlayerIdCard Card { get { return m_card; } }

		public void SetVisibility(bool _visible)
		{
			m_card.gameObject.SetActive(_visible);
		}

		/// <summary>
		/// The card is seen on the screens that show it (account creation and the social screen).
		/// </summary>
		public void SetVisibilityByScreen()
		{
			UIScreen screen = Singleton<UIScreenManager>.Instance.CurrentScreen;
			SetVisibility(screen != null && (screen.ScreenId == EScreenID.AccountCreation || screen.ScreenId == EScreenID.SocialSelectionScreen));
		}

		public void SetPosition(EPositionType _type)
		{
			m_card.transform.position = Placeholder(_type).position;
		}

		public void SetRotation(EPositionType _type)
		{
			m_card.transform.rotation = Placeholder(_type).rotation;
		}

		/// <summary>
		/// Moves the card from one placeholder to the other over the tween duration.
		/// </summary>
		public void Tween(EPositionType _from, EPositionType _to)
		{
			SetPosition(_from);
			SetRotation(_from);
			TweenPosition tween = m_card.GetComponent<TweenPosition>();
			if (tween == null)
			{
				tween = m_card.gameObject.AddComponent<TweenPosition>();
			}
			tween.worldSpace = true;
			tween.duration = m_tweenDuration;
			tween.from = Placeholder(_from).position;
			tween.to = Placeholder(_to).position;
			tween.ResetToBeginning();
			tween.PlayForward();
		}

		private Transform Placeholder(EPositionType _type)
		{
			return m_positions[(int)_type];
		}
	}
}
