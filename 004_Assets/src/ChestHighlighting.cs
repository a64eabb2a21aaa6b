/*
 * Shows a chest highlight. Activate starts four particle systems, enables the Highlight transform
 * and slides it toward the local origin; Deactivate stops the particles, slides the transform
 * toward y = -1 and then disables it. Each call stops the opposite coroutine by name first, so the
 * two slides never run at once.
 */
using System.Collections;
using SolraDor.Utils;
using UnityEngine;

public class ChestHighlighting : HighlightBehaviour
{
    #region Unity Editor
    public float AnimationSpeed;
    public ParticleSystem BottomLeft;
    public ParticleSystem BottomRight;
    public Transform Highlight;
    public ParticleSystem SideLeft;
    public ParticleSystem SideRight;
    #endregion

    public override void Activate()
    {
        SideLeft.Play();
        SideRight.Play();
        BottomLeft.Play();
        BottomRight.Play();
        Highlight.gameObject.SetActive(true);

        StopCoroutine("FadeOut");
        StartCoroutine("FadeIn");
    }

    public override void Deactivate()
    {
        SideLeft.Stop();
        SideRight.Stop();
        BottomLeft.Stop();
        BottomRight.Stop();

        StopCoroutine("FadeIn");
        StartCoroutine("FadeOut");
    }

    private IEnumerator FadeIn()
    {
        float elapsedTime = 0;
        while (true)
        {
            float timeDelta = Singleton<Timer>.Instance.realDeltaTime;
            elapsedTime += timeDelta;
            // The lerp factor grows with accumulated real time, so each step moves the transform
            // further toward the target. Once AnimationSpeed × elapsed reaches 1, Lerp returns the
            // target itself, and the loop ends within 0.1 of the origin on y.
            Highlight.localPosition = Vector3.Lerp(Highlight.localPosition, new Vector3(0, 0, 0), AnimationSpeed * elapsedTime);

            if (Highlight.localPosition.y >= -0.1f)
            {
                break;
            }
            yield return StartCoroutine(Timer.WaitForSecondsUnscaled(timeDelta));
        }
    }
    
    private IEnumerator FadeOut()
    {
        float elapsedTime = 0;
        while (true)
        {
            float timeDelta = Singleton<Timer>.Instance.realDeltaTime;
            elapsedTime += timeDelta;
            Highlight.localPosition = Vector3.Lerp(Highlight.localPosition, new Vector3(0, -1, 0), AnimationSpeed * elapsedTime);

            if (Highlight.localPosition.y <= -0.9f)
            {
                break;
            }
            yield return StartCoroutine(Timer.WaitForSecondsUnscaled(timeDelta));
        }
        Highlight.gameObject.SetActive(false);
    }
}
