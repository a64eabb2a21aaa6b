/*
 * When isAlwaysOnTop is set, Start moves the particle system's renderer to the "Foreground"
 * sorting layer at order 2.
 */
using UnityEngine;

public class particleEffectTool : MonoBehaviour {


		public ParticleSystem particleSys;
		public int numParticlesX;
		public int numParticlesY;
		public float minLifeTime;
		int m_maxParticles;
		public bool isAlwaysOnTop;
		// Use this for initialization
		void Start ()
		{
				if(isAlwaysOnTop)
				{
						particleSys.GetComponent<Renderer>().sortingLayerName = "Foreground";
						particleSys.GetComponent<Renderer>().sortingOrder = 2;
				}
		}
}
