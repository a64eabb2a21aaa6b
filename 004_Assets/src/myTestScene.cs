/*
 * Spawns a CountX by County grid of Thing copies under this object. Each copy gets an Animator
 * with the chosen controller, the avatar when one is set, and root motion turned off.
 */
using UnityEngine;

public class myTestScene : MonoBehaviour {

	public Transform Thing;
	public RuntimeAnimatorController Controller;
	public Avatar TheAvatar;
	public int CountX;
	public int County;
	
	void Start () {
		RuntimeAnimatorController controller = Controller;
		for(int iY = 0; iY < County; ++iY)
		{
			for(int iX = 0; iX < CountX; ++iX)
			{
				// Instances sit two units apart on the XZ plane; iX 3 and iY 1 land at (6, 0, 2).
				Transform sInstance = Instantiate(Thing, new Vector3(iX * 2, 0, iY * 2), Quaternion.identity) as Transform;
				sInstance.parent = this.transform;
				
				GameObject go = sInstance.gameObject;
				Animator animator = go.GetComponent<Animator>();
				if(animator == null)
				{
					animator = go.AddComponent<Animator>();
				}
				
				if(TheAvatar != null)
				{
					animator.avatar = TheAvatar;
				}
				
				animator.runtimeAnimatorController = controller;
				animator.applyRootMotion = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
