/*
 * Animates scene fog and a ground tint on start. With FadeIn set, the ground's _TintColor alpha
 * drops from 1 to 0 while linear fog pushes outward from 0–3 until its end distance reaches 300,
 * and then fog is switched off. Otherwise the tint rises toward 1 while the fog distances are
 * lerped inward. Start sets the initial fog and tint, then launches one of the two coroutines by
 * name; each waits StartDelay and then advances by the Timer's realDeltaTime on every step.
 */
using SolraDor.Utils;
using UnityEngine;
using System.Collections;

public class AnimusFadeIn : MonoBehaviour 
{
	public Color FogColor = new Color(26/256.0f,46/256.0f,56/256.0f);
    public float FadeSpeed = 3.0f;	
	public Transform Ground;
	public float AnimationSpeed;
	public float animationAcceleration = 20;
	public bool FadeIn;
	public float StartDelay = 3.0f;
	
	void Start() 
	{		
		RenderSettings.fog = true;
		RenderSettings.fogColor = FogColor;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogDensity = 0.1f;
		if(FadeIn)
		{
			// FadeIn starts from an opaque tint with fog close to the camera, and FogFadeIn reads
			// this alpha back on every step.
			Ground.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", new Color(1.0f,1.0f,1.0f,1.0f));
			RenderSettings.fogStartDistance = 0.0f;
			RenderSettings.fogEndDistance= 3.0f;
			StartCoroutine("FogFadeIn");
		}
		else
		{
			Ground.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", new Color(1.0f,1.0f,1.0f,0.0f));
			RenderSettings.fogStartDistance = 150.0f;
			RenderSettings.fogEndDistance= 300.0f;
			StartCoroutine("FogFadeOut");
		}
	}	
	

	public IEnumerator FogFadeIn()
	{
		yield return StartCoroutine(Timer.WaitForSecondsUnscaled(StartDelay));
		while(true)
		{			
			Color alpha =Ground.GetComponent<UnityEngine.Renderer>().material.GetColor("_TintColor");
			// A negative result is clamped to 0 before it is written. With FadeSpeed 3, a full
			// tint clears in about a third of a second of real time.
			alpha.a -= FadeSpeed * Singleton< Timer >.Instance.realDeltaTime;
			if(alpha.a > 0.0f)
			{
				Ground.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", alpha);
			}
			else if(alpha.a != 0.0f)
			{
				alpha.a = 0.0f;
				Ground.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", alpha);
			}
			RenderSettings.fogEndDistance+= AnimationSpeed * Singleton< Timer >.Instance.realDeltaTime;
			RenderSettings.fogStartDistance+= AnimationSpeed/2.0f * Singleton< Timer >.Instance.realDeltaTime;
			// Speed grows linearly, so distance grows quadratically. Starting from AnimationSpeed
			// 0 with acceleration 20, the end distance is 3 + 10t² and crosses 300 after roughly
			// 5.5 s.
			AnimationSpeed += animationAcceleration * Singleton< Timer >.Instance.realDeltaTime;
				
			if(RenderSettings.fogEndDistance >= 300.0f)
			{
				RenderSettings.fog = false;
				break;
			}
			yield return StartCoroutine(Timer.WaitForSecondsUnscaled(Singleton< Timer >.Instance.realDeltaTime));
		}
		yield break;
	}
	
	public IEnumerator FogFadeOut()
	{
		yield return StartCoroutine(Timer.WaitForSecondsUnscaled(StartDelay));
		while(true)
		{			
			Color alpha = Ground.GetComponent<UnityEngine.Renderer>().material.GetColor("_TintColor");
			alpha.a += FadeSpeed * Singleton< Timer >.Instance.realDeltaTime;
			
			if(alpha.a < 1.0f)
				Ground.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", alpha);
			else if(alpha.a != 1.0f)
			{
				alpha.a = 1.0f;
				Ground.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", alpha);
			}
			RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, 1.0f, AnimationSpeed * Singleton< Timer >.Instance.realDeltaTime);
			RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, 0.0f, (AnimationSpeed*2.0f) * Singleton< Timer >.Instance.realDeltaTime);
			AnimationSpeed +=animationAcceleration * Singleton< Timer >.Instance.realDeltaTime;
			
			if( RenderSettings.fogEndDistance <= 0.0f)
			{
				RenderSettings.fog = false;
				break;
			}
			yield return StartCoroutine(Timer.WaitForSecondsUnscaled(Singleton< Timer >.Instance.realDeltaTime));
		}
		yield break;
	}	
}
