/*
 * Plays a one-shot activation effect. Play shows the object, its highlight quad and four fan
 * objects, and starts the quad's highlight animation. It puts every child particle renderer on the
 * "Foreground" sorting layer at order 2. A coroutine then polls the particle systems each frame
 * until none is playing, and Cleanup stops and clears them and hides the object. Disabling the
 * object stops the coroutines and runs the same cleanup.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.Screens.AssassinInventoryScreen
{
	public class ModuleActivateEffect : MonoBehaviour
	{
		private ParticleSystem[] m_systems;
		public AnimateAchievementHighlight quad;
		public GameObject fan1;
		public GameObject fan2;
		public GameObject fan3;
		public GameObject fan4;

		public void Play()
		{
			// Inactive children are included because the object may still be inactive here; the
			// array is reused by the polling coroutine and by Cleanup.
			m_systems = GetComponentsInChildren<ParticleSystem>(true);
			gameObject.SetActive(true);
			quad.gameObject.SetActive(true);
			StartCoroutine(quad.AnimateHighlight(new Color(.8f, .8f, .8f, 1f)));

			fan1.SetActive(true);
			fan2.SetActive(true);
			fan3.SetActive(true);
			fan4.SetActive(true);
			
			for(int i = 0; i < m_systems.Length; ++i)
			{
				Renderer r = m_systems[i].GetComponent<Renderer>();
				r.sortingLayerName = "Foreground";
				r.sortingOrder = 2;
			}
			
			StartCoroutine(DeactivateOnDone());
		}
		
		private IEnumerator DeactivateOnDone()
		{
			var waitForEndOfFrame = new WaitForEndOfFrame();
			
			bool running = true;
			while (running) 
			{
				// The flag is set again if any system still reports isPlaying. The wait runs once
				// more after the last check, so cleanup happens one frame after all systems have
				// stopped.
				running = false;
				for(int i = 0; i < m_systems.Length; ++i)
				{
					if(m_systems[i].isPlaying)
					{
						running = true;
					}
				}
				
				yield return waitForEndOfFrame;
			}
			Cleanup();
		}

		private void Cleanup()
		{
			for(int i = 0; i < m_systems.Length; ++i)
			{
				if(m_systems[i].isPlaying)
				{
					m_systems[i].Stop(true);
					m_systems[i].Clear(true);
				}
			}

			gameObject.SetActive(false);
		}

		private void OnDisable()
		{
			StopAllCoroutines();
			Cleanup();
		}
	}
}
