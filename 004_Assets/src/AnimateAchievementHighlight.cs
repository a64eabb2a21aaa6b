/*
 * Slides this object's main-texture offset from StartOffset toward TargetOffset using unscaled
 * real time, so it still animates while game time is paused. When the offset is close enough, it
 * snaps to the target and deactivates its own GameObject, which ends the coroutine.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AnimateAchievementHighlight : MonoBehaviour
{
	public bool startOnEnable = true;
	public float AnimationSpeed;
	public Vector2 StartOffset;
	public Vector2 TargetOffset;
	public float startDelay = 0f;
	float lastTime;
	private ParticleSystem particle;


	void OnEnable()
	{
		if (startOnEnable)
		{
			StartCoroutine(AnimateHighlight(new Color(1,1,1,1)));
		}
	}

	void Start()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// The tint and start offset are set before the delay runs, so the highlight shows in its start
	/// position while it waits.
	/// </summary>
	public IEnumerator AnimateHighlight(Color _colorTint)
	{
		Renderer renderer = GetComponent<Renderer>();
		renderer.material.SetColor("_TintColor", _colorTint);
		renderer.material.SetTextureOffset("_MainTex", StartOffset);
		lastTime = Time.realtimeSinceStartup;

		while (Time.realtimeSinceStartup < lastTime + startDelay)
		{
			yield return null;
		}

		while (true)
		{
			float deltaTime = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;

			if (deltaTime == 0f)
			{
				yield return 0;
			}

			if(renderer)
			{
				// The Lerp factor is AnimationSpeed times the frame time, so each frame covers a
				// fraction of the remaining gap. For example, with speed 5 at 0.016 s per frame,
				// it covers 8% of the gap.
				Vector2 newOffset = Vector2.Lerp(renderer.material.GetTextureOffset("_MainTex"), TargetOffset, AnimationSpeed * deltaTime);
				renderer.material.SetTextureOffset("_MainTex", newOffset);

				// The 0.05 tolerance ends the exponential approach, which would otherwise never
				// reach the target exactly.
				if (Vector2.Distance(newOffset, TargetOffset) <= 0.05f)
				{
					renderer.material.SetTextureOffset("_MainTex", TargetOffset);
					gameObject.SetActive(false);
					yield break;
				}
				else
				{
					yield return 0;
				}
			}
			else
			{
				yield break;
			}
		}
	}
}
