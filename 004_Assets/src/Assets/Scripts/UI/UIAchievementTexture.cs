using UnityEngine;

namespace Assets.Scripts.UI
{
	/// <summary>
	/// An achievement icon drawn inside its rank frame, greyed out by Desaturation (0 = full colour, 1 = grey).
	/// </summary>
	public class UIAchievementTexture : UITexture
	{
		[SerializeField]
		private Texture m_frameTexture;

		[SerializeField]
		private float m_desaturation;

		public float Desaturation
		{
			get { return m_desaturation; }
			set
			{
				if (m_desaturation != value)
				{
					m_desaturation = value;
					MarkAsChanged();
				}
			}
		}

		public void SetMaterialData(Texture _icon, Texture _frame, float _desaturation = 0f)
		{
			mainTexture = _icon;
			m_frameTexture = _frame;
			Desaturation = _desaturation;
		}
	}
}
