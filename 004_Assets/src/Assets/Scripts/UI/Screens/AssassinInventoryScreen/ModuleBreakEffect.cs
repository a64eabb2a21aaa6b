/*
 * Plays a break effect. Child meshes are drawn with a copy of a portrait texture's material on the
 * "Foreground" layer, and the serialized Animation plays until it stops. The object then hides
 * itself and destroys the copy; disabling does the same cleanup.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.AssassinInventoryScreen
{
	using Animation = UnityEngine.Animation;
	public class ModuleBreakEffect : MonoBehaviour
	{
		private MeshRenderer[] m_renderers;
		[SerializeField] private Animation m_animation;
		private Material m_materialCopy;
		
		public void Play(UIPortraitTexture _texture)
		{
			m_renderers = GetComponentsInChildren<MeshRenderer>(true);
			gameObject.SetActive(true);
			// A new material instance is shared by all child renderers, so the portrait's own
			// material is not touched. Cleanup destroys it, and the null check lets cleanup run
			// more than once.
			m_materialCopy = new Material(_texture.material);
			foreach (MeshRenderer r in m_renderers)
			{
				r.sharedMaterial = m_materialCopy;
				r.sortingLayerName = "Foreground";
				r.sortingOrder = 2;
			}
			
			m_animation.Play();
			
			StartCoroutine(DeactivateOnDone());
		}
		
		private IEnumerator DeactivateOnDone()
		{
			var waitForEndOfFrame = new WaitForEndOfFrame();
			
			while (m_animation.isPlaying) 
			{
				yield return waitForEndOfFrame;
			}
			Cleanup();
		}

		private void Cleanup()
		{
			gameObject.SetActive(false);
			if(m_materialCopy != null)
			{
				Destroy(m_materialCopy);
				m_materialCopy = null;
			}
		}

		private void OnDisable()
		{
			StopAllCoroutines();
			Cleanup();
		}
	}
}
