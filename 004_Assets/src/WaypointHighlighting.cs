/*
 * Shows and hides a waypoint's highlight: three helix meshes fade in alpha alongside two particle
 * systems. The glow material switches to the objective colour while the player uses eagle eye.
 * Activate and Deactivate each stop the opposite fade coroutine before starting their own, so only
 * one fade runs at a time. Update watches eagle-eye changes on its own and writes to the material
 * only when that state flips.
 */
using System.Collections;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Components;
using SolraDor.Utils;
using UnityEngine;

public class WaypointHighlighting : HighlightBehaviour
{
    public override void Activate()
    {
        // sharedMaterial is the material asset itself, so rim colour changes made here and in
        // Update affect every renderer that uses it.
        m_GlowSphereMaterial = glowSpheres.GetComponent<Renderer>().sharedMaterial;
        // These colours are static, so every instance shares whatever the most recent Activate
        // read.
        s_HighlightColor = Highlight.ObjectiveHighlightColor;
        s_StartColor = glowSpheres.startColor;

        Helix1.GetComponent<Renderer>().enabled = true;
        Helix2.GetComponent<Renderer>().enabled = true;
        Helix3.GetComponent<Renderer>().enabled = true;
        m_GlowSphereMaterial.SetColor("_RimColor", s_StartColor);

        digitalArtifacts.Play();
        glowSpheres.Play();
        gameObject.SetActive(true);
        // StopCoroutine with a string only stops coroutines started by that name, so both fades
        // are started with strings.
        StopCoroutine("FadeOut");
        StartCoroutine("FadeIn");
    }

    public override void Deactivate()
    {
        digitalArtifacts.Stop();
        glowSpheres.Stop();
        StopCoroutine("FadeIn");
        StartCoroutine("FadeOut");
    }

    public void Update()
    {
        bool usingEagleEye = PlayerHelper.IsUsingEagleEye;

        if (m_WasUsingEagleEye != usingEagleEye)
        {
            if (usingEagleEye)
            {
                m_GlowSphereMaterial.SetColor("_RimColor", s_HighlightColor);
                m_GlowSphereMaterial.EnableKeyword("FX_HIGHLIGHT");
                m_WasUsingEagleEye = true;
            }
            else
            {
                m_GlowSphereMaterial.SetColor("_RimColor", s_StartColor);
                m_GlowSphereMaterial.DisableKeyword("FX_HIGHLIGHT");
                m_WasUsingEagleEye = false;
            }
        }
    }

    private IEnumerator FadeIn()
    {
        Color newColor = new Color(1, 1, 1, 0);

        while (true)
        {
            // Fades by real, unscaled time, so slow motion doesn't stall it; with AnimationSpeed 2
            // the helices reach full alpha in about 0.5 s.
            newColor.a += AnimationSpeed * Timer.Instance.realDeltaTime;
            Helix1.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
            Helix2.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
            Helix3.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
            if (newColor.a >= 1f)
            {
                break;
            }
            yield return StartCoroutine(Timer.WaitForSecondsUnscaled(Timer.Instance.realDeltaTime));
        }
    }

    private IEnumerator FadeOut()
    {
        // Always starts from full alpha, whatever alpha an interrupted FadeIn had reached.
        Color newColor = new Color(1, 1, 1, 1);

        while (true)
        {
            newColor.a -= AnimationSpeed * Timer.Instance.realDeltaTime;
            Helix1.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
            Helix2.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
            Helix3.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);

            if (newColor.a <= 0)
            {
                break;
            }
            yield return StartCoroutine(Timer.WaitForSecondsUnscaled(Timer.Instance.realDeltaTime));
        }

        // The renderers are switched off only after alpha reaches 0; Activate turns them back on.
        Helix1.GetComponent<Renderer>().enabled = false;
        Helix2.GetComponent<Renderer>().enabled = false;
        Helix3.GetComponent<Renderer>().enabled = false;
    }

    public float AnimationSpeed;
    public ParticleSystem digitalArtifacts;
    public ParticleSystem glowSpheres;
    public Transform Helix1;
    public Transform Helix2;
    public Transform Helix3;

    private Material m_GlowSphereMaterial;
    private bool m_WasUsingEagleEye;
    private static Vector4 s_HighlightColor;
    private static Vector4 s_StartColor;
}
