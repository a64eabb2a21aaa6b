/*
 * Plays a completion effect: it turns on both swipe objects and the effects object, then after two
 * seconds turns off only the effects, leaving the swipes active.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class NotificationPopUpCompleteEffect : MonoBehaviour
{
	public GameObject Effects;
	public GameObject Swipe;
	public GameObject Swipe2;
	
	public void StartEffects(){
		Debug.Log("Effect Start!");
		StartCoroutine(PlayEffects());
	}
	
	IEnumerator PlayEffects(){
		Swipe.SetActive(true);
		Swipe2.SetActive(true);
		Effects.SetActive(true);
		yield return new WaitForSeconds(2);
		Effects.SetActive(false);
	}
}
