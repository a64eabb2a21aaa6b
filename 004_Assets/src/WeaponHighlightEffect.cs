/*
 * Overlays a coloured highlight on the player's weapon that fades in while the weapon is drawn and
 * the effect is on. Until a sibling tagged Weapon is found, each Update retries by copying that
 * mesh and re-parenting under it. After that, Update starts FadeIn or FadeOut depending on whether
 * the weapon is drawn, and the FadingIn flag lets each coroutine end itself once the opposite
 * direction is requested.
 */
using System.Collections;
using UnityEngine;

public class WeaponHighlightEffect : EffectBase
{
    private void Start()
    {
        weaponHandler = LogicMain.Player.GetComponent<WeaponHandler>();
    }

    void FindMesh()
    {
        bool foundMesh = false;

        foreach (Transform child in transform.parent)
        {
            if (child.tag == "Weapon")
            {
                // Taking the weapon's mesh makes the overlay match its shape, and moving under the
                // weapon makes the overlay follow it.
                transform.GetComponent<MeshFilter>().mesh = child.GetComponent<MeshFilter>().mesh;
                StartColor = EffectColor;
                StartColor.a = Visibility;
                this.transform.parent = child;
                foundMesh = true;
            }
        }
        // The warning repeats every frame until a weapon child appears, since Update keeps calling
        // FindMesh.
        if (!foundMesh)
        {
            Debug.LogWarning("No Weapon mesh found! " + name);
        }
        else
        {
            IsSetUp = true;
        }
    }

    private void Update()
    {
        if (!IsSetUp)
        {
            FindMesh();
        }

        if (IsActive)
        {
            if (weaponHandler.WeaponDrawn)
            {
                // The flag ensures only one FadeIn is started for each period in which the weapon
                // is drawn.
                if (!FadingIn)
                {
                    FadingIn = true;
                    StartCoroutine(FadeIn());
                }
            }
            else
            {
                FadingIn = false;
                StartCoroutine(FadeOut());
            }
        }

        // The A and B keys switch the effect on and off directly.
        if (Input.GetKeyDown(KeyCode.A)) On();
        if (Input.GetKeyDown(KeyCode.B)) Off();
    }

    public Color EffectColor;
    public float FadeSpeed = 5.0f;
    public ParticleSystem AppearEffect;

    private bool IsSetUp;
    private Color StartColor;
    private float Visibility;
    private bool FadingIn;
    private bool IsActive;
    private WeaponHandler weaponHandler;

    public override void On()
    {
        Debug.Log("On");
        AppearEffect.Play();
        IsActive = true;
    }

    public override void Off()
    {
        Debug.Log("Off");
        FadingIn = false;
        IsActive = false;
        StartCoroutine(FadeOut());
    }

    public override void Trigger()
    {
        Debug.Log("Trigger");
        AppearEffect.Play();
        IsActive = true;
    }

    IEnumerator FadeIn()
    {
        while (true)
        {
            if (!IsSetUp) yield return 0;

            if (!FadingIn) yield break;

            // Each frame closes FadeSpeed times deltaTime of the remaining gap; at 5 and 60 fps
            // that is about 8% per frame, so the 0.99 cut-off is reached after just under a second
            // of scaled time.
            StartColor.a = Mathf.Lerp(StartColor.a, 1, FadeSpeed * Time.deltaTime);
            transform.GetComponent<Renderer>().material.SetColor("_Color", StartColor);
            
            if (StartColor.a >= 0.99f)
            {
                yield break;
            }
            yield return 0;
        }
    }

    IEnumerator FadeOut()
    {
        while (true)
        {
            if (!IsSetUp) yield return 0;

            if (FadingIn) yield break;

            StartColor.a = Mathf.Lerp(StartColor.a, 0, FadeSpeed * Time.deltaTime);
            transform.GetComponent<Renderer>().material.SetColor("_Color", StartColor);
            if (StartColor.a <= 0.01f)
            {
                yield break;
            }
            yield return 0;
        }
    }
}
