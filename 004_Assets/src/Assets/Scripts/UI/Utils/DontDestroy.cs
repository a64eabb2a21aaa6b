/*
 * Keeps its GameObject alive across scene loads by flagging it in Awake.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Utils
{
	public class DontDestroy : MonoBehaviour
	{
		private void Awake()
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
	}
}
