/*
 * Fills a UI widget or panel area with a grid of particles, emitted all at once. updateScale
 * computes the grid's cell counts from the widget size. createParticlesDynamically emits that many
 * particles and moves each into a cell centred on the origin. It also staggers the particles'
 * lifetimes by row and column, then optionally plays a UI sound. Update does one-time renderer
 * setup and can advance the system with real time instead of scaled time.
 */
using UnityEngine;

public class ParticleEffectsToolDynamic : MonoBehaviour
{
    /// <summary>
    /// Chooses which of the four position formulas is used to lay out the grid.
    /// </summary>
    [SerializeField]
    private BuildOrder buildOrder;
    /// <summary>
    /// Both uiWidget and uiPanel give the size. If both are set, the widget wins because it is read
    /// second.
    /// </summary>
    [SerializeField]
    private UIWidget uiWidget;
    [SerializeField]
    private UIPanel uiPanel;
    [SerializeField]
    private bool calculateDynamically = false;
    [SerializeField]
    private float targetParticleSize;
    [SerializeField]
    private int m_renderSortOrder = 2;
    [SerializeField]
    private ParticleSystem particleSys;
    /// <summary>
    /// Added to every particle's computed remaining lifetime.
    /// </summary>
    [SerializeField]
    private float minLifeTime;
    [SerializeField]
    private bool isAlwaysOnTop;
    [SerializeField]
    private bool isTimeScaleIndependent = false;
    /// <summary>
    /// Extra cells added to the counts beyond what the size needs.
    /// </summary>
    [SerializeField]
    private int OverflowTop = 0;
    [SerializeField]
    private int OverflowLeft = 0;
    [SerializeField]
    private int OverflowRight = 0;
    [SerializeField]
    private bool m_suppressAudio = false;

    /// <summary>
    /// Converts widget units to particle units. It cancels out of the cell counts.
    /// </summary>
    private static float uiScale = 0.0013020834f;

    private float currentParticleSize;

    private float width;
    private float height;

    private int numParticlesX;
    private int numParticlesY;

    //cache
    private int m_maxParticles;
    /// <summary>
    /// Set in Start. The first Update that has a particle system applies simulation space and
    /// sorting, then clears it.
    /// </summary>
    private bool waitForStartInit = true;
    /// <summary>
    /// When false, the next createParticlesDynamically does nothing. It is set back to true after
    /// every call, so the skip lasts one call.
    /// </summary>
    private bool showEffectAutoReset = true;

    public bool IsPlaying
    {
        get { return particleSys != null && particleSys.isPlaying; }
    }

    public ParticleSystem ParticleSys
    {
        get { return particleSys; }
        // Takes a value only while no particle system is assigned.
        set { if (particleSys == null)
        {
            particleSys = value;
        }
        }
    }

    public void SetWidget(UIWidget _widget, bool _showEffect = true)
    {
        uiWidget = _widget;
        // Passing false cancels only the next grid build.
        showEffectAutoReset = _showEffect;
    }

    /// <summary>
    /// Calls Update on the UI elements first so their width and height are current. The counts
    /// change only when calculateDynamically is set. Otherwise they keep their last values, which
    /// start at 0.
    /// </summary>
    public void updateScale()
    {
        if (uiPanel != null)
        {
            uiPanel.Update();
            width = uiPanel.width;
            height = uiPanel.height;
        }

        if (uiWidget != null)
        {
            uiWidget.Update();
            width = uiWidget.width;
            height = uiWidget.height;
        }

        if (calculateDynamically)
        {
            currentParticleSize = targetParticleSize * uiScale;
            particleSys.startSize = currentParticleSize;
            // Example: width 300 and targetParticleSize 64 give ceil(4.6875) = 5 columns, plus the
            // left and right overflow.
            numParticlesX = Mathf.CeilToInt((width * uiScale) / currentParticleSize) + OverflowLeft + OverflowRight;
            numParticlesY = Mathf.CeilToInt((height * uiScale) / currentParticleSize) + OverflowTop + OverflowRight;
        }
    }

    private void Start()
    {
        waitForStartInit = true;
    }

    private void Update()
    {
        if (particleSys == null)
        {
            return;
        }

        if (waitForStartInit)
        {
            particleSys.simulationSpace = ParticleSystemSimulationSpace.Local;
            if (isAlwaysOnTop)
            {
                particleSys.GetComponent<Renderer>().sortingLayerName = "Foreground";
                particleSys.GetComponent<Renderer>().sortingOrder = m_renderSortOrder;
            }
            waitForStartInit = false;
        }

        if (isTimeScaleIndependent)
        {
            // Advances the system by real time from the third argument's continuation, so
            // scaled-time slow motion and pause don't affect it.
            particleSys.Simulate(SolraDor.Utils.Singleton<SolraDor.Utils.Timer>.Instance.realDeltaTime, true, false);
        }
    }

    public void Stop()
    {
        particleSys.Stop();
    }

    [ContextMenu("Create Particles")]
    public void createParticlesDynamically()
    {
        if (showEffectAutoReset)
        {
            updateScale();
            // One particle per cell. The system's maxParticles is set to match, so the array read
            // back below has room for all of them.
            m_maxParticles = numParticlesX * numParticlesY;
            particleSys.maxParticles = m_maxParticles;

            particleSys.Emit(m_maxParticles);
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSys.maxParticles];
            particleSys.GetParticles(particles);


            int particleIndex = 0;
            switch (buildOrder)
            {
                case BuildOrder.BottomLeftTopRight:
                    for (float i = 0.0f; i < numParticlesY; ++i)
                    {
                        for (float j = 0.0f; j < numParticlesX; ++j)
                        {
                            // Cells are one startSize apart and centred on the origin. Example: 3
                            // columns with size 1 give x = 1, 0, -1 for j = 0, 1, 2.
                            Vector3 startPos = new Vector3((numParticlesX * particleSys.startSize) / 2 - j * particleSys.startSize - particleSys.startSize / 2f,
                                 (numParticlesY * particleSys.startSize) / 2 - i * particleSys.startSize - particleSys.startSize / 2f, 0.0f);
                            particles[particleIndex].position = startPos;
                            // Example: startLifetime 2 on a 3x3 grid adds 2/9 per step in i and j,
                            // so cell i=1, j=2 gets 2 + 3·2/9 ≈ 2.67.
                            particles[particleIndex].startLifetime = particleSys.startLifetime
                                + (particleSys.startLifetime / numParticlesX / numParticlesY) * j
                                + (particleSys.startLifetime / numParticlesX / numParticlesY) * i;
                            // Remaining lifetime shrinks by the same per-cell step, scaled from
                            // the lifetime the emitted particle was read back with, plus
                            // minLifeTime.
                            particles[particleIndex].lifetime = minLifeTime + particleSys.startLifetime - particles[particleIndex].lifetime / numParticlesX / numParticlesY * j - particles[particleIndex].lifetime / numParticlesX / numParticlesY * i;

                            particleIndex++;
                        }
                    }

                    break;
                case BuildOrder.BottomRightTopLeft:

                    // The lifetime staggering is identical in all four orders. Only the position
                    // offsets differ.
                    for (float i = 0.0f; i < numParticlesY; ++i)
                    {
                        for (float j = 0.0f; j < numParticlesX; ++j)
                        {
                            Vector3 startPos = new Vector3((numParticlesX * particleSys.startSize) / 2 - ((numParticlesX) - j) * particleSys.startSize + particleSys.startSize,
                                 (numParticlesY * particleSys.startSize) / 2 - i * particleSys.startSize - particleSys.startSize, 0.0f);
                            particles[particleIndex].position = startPos - new Vector3(particleSys.startSize, 0.0f, 0.0f);
                            particles[particleIndex].startLifetime = particleSys.startLifetime
                                + (particleSys.startLifetime / numParticlesX / numParticlesY) * j
                                + (particleSys.startLifetime / numParticlesX / numParticlesY) * i;
                            particles[particleIndex].lifetime = minLifeTime + particleSys.startLifetime - particles[particleIndex].lifetime / numParticlesX / numParticlesY * j - particles[particleIndex].lifetime / numParticlesX / numParticlesY * i;

                            particleIndex++;
                        }
                    }

                    break;
                case BuildOrder.TopRightBottomLeft:

                    for (float i = 0.0f; i < numParticlesY; ++i)
                    {
                        for (float j = 0.0f; j < numParticlesX; ++j)
                        {
                            Vector3 startPos = new Vector3((numParticlesX * particleSys.startSize) / 2 - ((numParticlesX) - j) * particleSys.startSize + particleSys.startSize,
                                 (numParticlesY * particleSys.startSize) / 2 - ((numParticlesY) - i) * particleSys.startSize + (particleSys.startSize * 1.5f), 0.0f);
                            particles[particleIndex].position = startPos - new Vector3(particleSys.startSize, particleSys.startSize, 0.0f);
                            particles[particleIndex].startLifetime = particleSys.startLifetime
                                + (particleSys.startLifetime / numParticlesX / numParticlesY) * j
                                + (particleSys.startLifetime / numParticlesX / numParticlesY) * i;
                            particles[particleIndex].lifetime = minLifeTime + particleSys.startLifetime - particles[particleIndex].lifetime / numParticlesX / numParticlesY * j - particles[particleIndex].lifetime / numParticlesX / numParticlesY * i;

                            particleIndex++;
                        }
                    }

                    break;
                case BuildOrder.TopLeftBottomRight:
                    for (float i = 0.0f; i < numParticlesY; ++i)
                    {
                        for (float j = 0.0f; j < numParticlesX; ++j)
                        {
                            Vector3 startPos = new Vector3((numParticlesX * particleSys.startSize) / 2 - ((numParticlesX) - ((numParticlesX) - j)) * particleSys.startSize - particleSys.startSize / 2f,
                                 (numParticlesY * particleSys.startSize) / 2 - ((numParticlesY) - i) * particleSys.startSize + (particleSys.startSize * 1.5f), 0.0f);
                            particles[particleIndex].position = startPos - new Vector3(0.0f, particleSys.startSize, 0.0f);
                            particles[particleIndex].startLifetime = particleSys.startLifetime
                                + (particleSys.startLifetime / numParticlesX / numParticlesY) * j
                                + (particleSys.startLifetime / numParticlesX / numParticlesY) * i;
                            particles[particleIndex].lifetime = minLifeTime + particleSys.startLifetime - particles[particleIndex].lifetime / numParticlesX / numParticlesY * j - particles[particleIndex].lifetime / numParticlesX / numParticlesY * i;

                            particleIndex++;
                        }
                    }

                    break;
                default:
                    break;
            }

            // Writes back exactly the grid count.
            particleSys.SetParticles(particles, m_maxParticles);

            // The flash sound plays only once Main is initialised with a GameDB, and when audio
            // isn't suppressed.
            if (Main.IsInitialized)
            {
                if (Main.Instance.GameDB != null && !m_suppressAudio)
                {
                    Assets.Scripts.Audio.AudioManager.Instance.Play(SolraDor.Utils.Singleton<Assets.Scripts.Audio.AudioGameIds>.Instance.ac_sfx_ui_generic_flash);
                }
            }
        }
        showEffectAutoReset = true;
    }

    public enum BuildOrder
    {
        TopLeftBottomRight,
        TopRightBottomLeft,
        BottomLeftTopRight,
        BottomRightTopLeft
    }
}
