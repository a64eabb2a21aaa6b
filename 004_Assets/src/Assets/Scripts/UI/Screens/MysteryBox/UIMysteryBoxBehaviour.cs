using AcierProtocol;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.MysteryBox
{
	/// <summary>
	/// The 3-D mystery box of the mystery box screen: it appears when the screen opens, opens for
	/// each item of the chain (the special box has its own clip) and closes again after the loot
	/// has flown to its slot. The clips are played on the box's Animation.
	/// </summary>
	public class UIMysteryBoxBehaviour : MonoBehaviour
	{
		[SerializeField]
		private UnityEngine.Animation m_animation;
		[SerializeField]
		private string m_appearClip = "Appear";
		[SerializeField]
		private string m_openClip = "Open";
		[SerializeField]
		private string m_openSpecialClip = "OpenSpecial";
		[SerializeField]
		private string m_closeClip = "Close";

		public EMysteryBoxType BoxType { get; private set; }
		public AcierProtocol.Quality.EQuality Quality { get; private set; }

		public bool IsAppearing { get { return IsPlaying(m_appearClip); } }
		public bool IsOpening { get { return IsPlaying(m_openClip) || IsPlaying(m_openSpecialClip); } }

		public void Activate(EMysteryBoxType _type, AcierProtocol.Quality.EQuality _quality)
		{
			BoxType = _type;
			Quality = _quality;
			gameObject.SetActive(true);
			Play(m_appearClip);
		}

		public void Deactivate()
		{
			if (m_animation != null) m_animation.Stop();
			gameObject.SetActive(false);
		}

		public void OpenBox(bool _special, AcierProtocol.Quality.EQuality _quality)
		{
			Quality = _quality;
			Play(_special ? m_openSpecialClip : m_openClip);
		}

		public void CloseBox()
		{
			Play(m_closeClip);
		}

		private void Play(string _clip)
		{
			if (m_animation != null && m_animation[_clip] != null) m_animation.Play(_clip);
		}

		private bool IsPlaying(string _clip)
		{
			return m_animation != null && m_animation.IsPlaying(_clip);
		}
	}
}
