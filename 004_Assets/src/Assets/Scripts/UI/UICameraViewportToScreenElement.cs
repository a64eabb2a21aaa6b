/*
 * Fits this object's Camera pixel rect to an NGUI sprite's place on screen, every frame. The
 * position is the main UI camera's screen projection of the sprite. The size comes from projecting
 * the widget's width and height as if they were a world point, then dividing each by 768. Start
 * fetches the camera from UIScreenManager and sets the rect once; Update reuses that camera, so it
 * relies on Start having run.
 */
using Assets.Scripts.UI.ScreenManager;
using UnityEngine;

namespace Assets.Scripts.UI
{
	public class UICameraViewportToScreenElement : MonoBehaviour
	{
		public GameObject sprite;

		private Rect m_rect;

		private Camera m_mainCamera;

		private void Start()
		{
			if (m_mainCamera == null)
			{
				m_mainCamera = UIScreenManager.Instance.SceneData.MainUICamera;
			}
			m_rect = new Rect(m_mainCamera.WorldToScreenPoint(sprite.transform.position).x, m_mainCamera.WorldToScreenPoint(sprite.transform.position).y, m_mainCamera.WorldToScreenPoint(new Vector3(sprite.GetComponent<UIWidget>().width, sprite.GetComponent<UIWidget>().height, 0f)).x / 768f, m_mainCamera.WorldToScreenPoint(new Vector3(sprite.GetComponent<UIWidget>().width, sprite.GetComponent<UIWidget>().height, 0f)).y / 768f);
			GetComponent<Camera>().pixelRect = m_rect;
		}

		private void Update()
		{
			m_rect = new Rect(m_mainCamera.WorldToScreenPoint(sprite.transform.position).x, m_mainCamera.WorldToScreenPoint(sprite.transform.position).y, m_mainCamera.WorldToScreenPoint(new Vector3(sprite.GetComponent<UIWidget>().width, sprite.GetComponent<UIWidget>().height, 0f)).x / 768f, m_mainCamera.WorldToScreenPoint(new Vector3(sprite.GetComponent<UIWidget>().width, sprite.GetComponent<UIWidget>().height, 0f)).y / 768f);
			GetComponent<Camera>().pixelRect = m_rect;
		}
	}
}
