/*
 * Each frame, pulls every live particle toward followTransform. It adds a fixed-size velocity step
 * along the direction to the target.
 */
using UnityEngine;

public class ParticlesFollowPoint : MonoBehaviour
{
    ParticleSystem.Particle[] particles;
    public Transform followTransform;
    public float Strength;

    private int numParticles;
    public int maxParticles;

    void Start()
    {
        // The buffer is sized once from the system's cap. Raising the cap later doesn't grow it.
        maxParticles = GetComponent<ParticleSystem>().maxParticles;
        particles = new ParticleSystem.Particle[maxParticles];
    }

    void Update()
    {
        numParticles = GetComponent<ParticleSystem>().GetParticles(particles);

        // Long frames are capped at 0.05 s. Example: with Strength 10 and a 0.1 s frame, each
        // velocity changes by 0.5 rather than 1.
        float strength = Strength * Mathf.Min(Time.deltaTime, 0.05f);

        for (int i = 0; i < numParticles; i++)
        {
            Vector3 dir = followTransform.position - particles[i].position;
            particles[i].velocity += dir.normalized * strength;
        }

        GetComponent<ParticleSystem>().SetParticles(particles, numParticles);
    }
}
