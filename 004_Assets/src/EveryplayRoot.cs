/*
 * Connects the record indicator's button to EveryplayManager.OnRecordButtonClicked on Start and
 * removes the same handler on destroy.
 */
using UnityEngine;

public class EveryplayRoot : MonoBehaviour {
	[SerializeField]
	public EveryplayRecordIndicator        RecordIndicator;

    // Use this for initialization
    void Start () 
    {
        EventDelegate.Add(RecordIndicator.RecordButton.onClick, Assets.Scripts.EveryplayManager.OnRecordButtonClicked);
	}

    void OnDestroy()
    {
		EventDelegate.Remove(RecordIndicator.RecordButton.onClick, Assets.Scripts.EveryplayManager.OnRecordButtonClicked);
    }
	

}
