using UnityEngine;

public class DisableTrailTimer : MonoBehaviour {

    public float lifeTime;
    public EffectWeaponTrail effectWeaponTrail;

    private float startTime;

    // Use this for initialization
    void Start () {
        startTime = Time.time;
    }
	
    // Update is called once per frame
    void LateUpdate () {
        // Uses scaled time. After lifeTime, Off is called again on every frame, not just once.
        if(Time.time > startTime + lifeTime && effectWeaponTrail != null)
        {
            effectWeaponTrail.Off();
        }
    }
}
