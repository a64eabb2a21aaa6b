using UnityEngine;

#region Time Scale Independent Particles class
/// <summary>
/// A MonoBehaviour that simulates a particle system independently of the scaled game time.  This allows 3D
/// particles to appear independent of the game time, for use in a game that allows slow mo, fast forward, or pausing. 
/// 
/// This MonoBehaviour should be applied to any particle system you want to appear unscaled.
/// 
/// The MonoBehaviour simulates the particles from realtimeSinceStartup.
/// 
/// The particle system is stopped once the playback time exceeds the system duration.
/// </summary>
public class TimeScaleIndependentParticles : MonoBehaviour
{
    //the realtimeSinceStartup the last time we updated the particles.
    private float lastTime;

    //The particle system associated with this particle system.
    private ParticleSystem particle;

    /// <summary>
    /// Handles setup of simulation
    /// </summary>
    void Awake()
    {
        // Needs a ParticleSystem on the same object.
        particle = GetComponent<ParticleSystem>();
    }


    void Start()
    {

        lastTime = Time.realtimeSinceStartup;
    }


    void OnEnable()
    {
        // Resets on enable, so time spent disabled is not simulated as one large step.
        lastTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Each frame, advances the particle system by the unscaled elapsed time.
    /// </summary>
    void Update()
    {
        //start by calculating the delta time.
        float deltaTime = Time.realtimeSinceStartup - lastTime;
        // lastTime moves forward before the zero check, so the next frame measures from now.
        lastTime = Time.realtimeSinceStartup;

        //in the case where we are paused, there is no real reason to go through and update
        //particles that aren't moving, so we early out.  It is also important to make
        //sure we don't simulate zero delta times because that is bad for performance.  If we
        //timescale particles, it is perfectly valid have no elapsed time, so we can just kick
        //out early and save calculation time.
        if (deltaTime == 0f)
        {
            return;
        }

        //Simulate the particle system, even if we are on the first frame.  This brings all the particles
        //up to the point, then we display the first frame's set of particles.  If we didn't do this, we
        //would have a frame of one state, then a disconnected frame where it filled in the cached sim time.
        particle.Simulate(deltaTime, true, false);

        //stop the particle if we are past the duration.
        if (particle.time >= particle.duration)
        {
            // Stops once playback time reaches the duration set on the system.
            particle.Stop();
        }
    }
}
#endregion Time Scale Independent Particles class
