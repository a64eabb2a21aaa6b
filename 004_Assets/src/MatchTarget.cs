using UnityEngine;

public class MatchTarget : MonoBehaviour {

	public Transform TheTarget;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Copies the target's world position and rotation into this transform's local values every
        // frame.
        Transform theTransform = transform;
        theTransform.localPosition = TheTarget.position;
        theTransform.localRotation = TheTarget.rotation;
	}
}
