using UnityEngine;

/// <summary>
/// don't forget to enable event in animation!
/// </summary>
public class PlayParticleEffectFromAnimation : MonoBehaviour 
{
    public ParticleSystem m_particleSystem;

    /// <summary>
    /// Called by name from an animation event. Does nothing when no particle system is assigned.
    /// </summary>
    public void PlayParticleEffect()
    {
        if (m_particleSystem != null)
        {
            m_particleSystem.Play();
        }
    }
}
