using UnityEngine;
using SharedBaseLib.Core;
using System.Collections.Generic;

/// <summary>
/// Singleton that drives every registered trigger on a fixed tick, delegating proximity and time
/// checks to two tick components it adds to its own GameObject.
/// </summary>
public class TriggerManager : MonoBehaviour
{
    [SerializeField]
    private float m_updateFrequencyInSeconds = 1.0f / 30.0f;

    private static TriggerManager ms_instance;
    private static bool ms_applicationQuits = false;
    /// <summary>
    /// Lazily finds an existing manager, or else adds one to the object tagged "Main". Returns null
    /// when neither exists, so Register would then throw.
    /// </summary>
    public static TriggerManager Instance
    {
        get
        {
            if (ms_instance == null)
            {
                // first try to find by type
                TriggerManager foundInstance = (TriggerManager)GameObject.FindObjectOfType(typeof(TriggerManager));

                if (foundInstance == null)
                {
                    // Try to find the "Main" tagged GameObject
                    GameObject mainObject = GameObject.FindGameObjectWithTag("Main");
                    if (mainObject != null)
                    {
                        // A manager created here or found in the scene gets Initialize() once
                        // it becomes the instance.
                        ms_instance = mainObject.AddComponent<TriggerManager>();
                        ms_instance.Initialize();
                    }
                }
                else
                {
                    ms_instance = foundInstance;
                    ms_instance.Initialize();
                }

            }

            return ms_instance;
        }
    }

    private void Initialize()
    {
        m_triggers = new BBList<Trigger>();

        // components
        m_proximityTriggers = gameObject.AddComponent<ProximityTriggerTick>();
        m_timeTriggers = gameObject.AddComponent<TimeTriggerTick>();
    }

	// Use this for initialization
	void Start ()
    {
        // The first tick comes one period after Start, not on the first frame.
        m_nextUpdateTime = m_updateFrequencyInSeconds;
	}

    private ProximityTriggerTick m_proximityTriggers;
    private TimeTriggerTick m_timeTriggers;
    private BBList<Trigger> m_triggers;
    private float m_nextUpdateTime;
    private float m_accumTime;

    /// <summary>
    /// Frequencies below 1/60 s tick every frame with the whole frame delta. Slower ones count down
    /// and tick at most once per frame.
    /// </summary>
    void Update()
    {
        var delta = Time.deltaTime;

        // Will the Tick() be called only once per frame?
        if (m_updateFrequencyInSeconds < 1.0f/60.0f)
        {
            m_accumTime += delta;
            Tick();
        }
        else
        {
            m_nextUpdateTime -= delta;
            m_accumTime += delta;


            // more than one update for the frequency? possible if the frame rate is too low and Update() is called more than once
            if (m_nextUpdateTime < -m_updateFrequencyInSeconds) // caution with the sign
            {
                m_nextUpdateTime = m_updateFrequencyInSeconds - (-m_nextUpdateTime)%m_updateFrequencyInSeconds;
                Tick();
            }
            // just one update for this frequency
            else if (m_nextUpdateTime < 0.0f)
            {
                // Adding the period keeps leftover lag, so the average rate stays at the
                // frequency.
                m_nextUpdateTime += m_updateFrequencyInSeconds;
                Tick();
            }
        }
    }

    void OnApplicationQuit()
    {
        // Set so Register/Unregister from OnDisable during shutdown do not recreate the manager.
        ms_applicationQuits = true;
    }

    private void StartTick()
    {
        // We need to reinitialize the camera planes, otherwise they won't be valid since they are cached and not updated
        ms_frustumPlanes = null;
        m_proximityTriggers.StartTick();
        m_timeTriggers.StartTick();
    }

    private void Tick()
    {
        SolraDor.Debug.Profiling.Start("TriggerManager::Tick()");

        // Frustum cache is cleared before any tick component can ask for planes.
        StartTick();

        if (Application.isEditor)
        {
            TickValidate();
        }

        SolraDor.Debug.Profiling.Start("ProximityTriggerTick::Tick()");
        // Each tick receives all time accumulated since the previous tick, which is reset right
        // after.
        m_proximityTriggers.Tick(m_accumTime);
        SolraDor.Debug.Profiling.Stop();

        SolraDor.Debug.Profiling.Start("TimeTriggerTick::Tick()");
        m_timeTriggers.Tick(m_accumTime);
        SolraDor.Debug.Profiling.Stop();

        m_accumTime = 0f;

        EndTick();

        SolraDor.Debug.Profiling.Stop();
    }

    private void EndTick()
    {
        m_proximityTriggers.EndTick();
        m_timeTriggers.EndTick();
    }

    /// <summary>
    /// Editor only. Invalid triggers are collected first and disabled afterwards, because disabling
    /// unregisters them and would change m_triggers mid-iteration.
    /// </summary>
    private void TickValidate()
    {
        BBList<Trigger> errorTriggers = null;
        foreach (var trigger in m_triggers)
        {
            if (!trigger.Validate(true))
            {
                if (errorTriggers == null)
                {
                    errorTriggers = new BBList<Trigger>();
                }

                errorTriggers.Add(trigger);
            }
        }

        if (errorTriggers != null)
        {
            foreach (var errorTrigger in errorTriggers)
            {
                errorTrigger.enabled = false;
            }
        }
    }

    private void RegisterTrigger(Trigger _trigger)
    {
        m_triggers.Add(_trigger);

        _trigger.RegisterTick();
    }

    private void UnregisterTrigger(Trigger _trigger)
    {
        m_triggers.Remove(_trigger);

        _trigger.UnregisterTick();
    }

    internal static void Register(Trigger _trigger)
    {
        // Outside play mode or after quit, registration is skipped entirely.
        if (!ms_applicationQuits && Application.isPlaying)
        {
            Instance.RegisterTrigger(_trigger);
        }
    }

    internal static void Unregister(Trigger _trigger)
    {
        if (!ms_applicationQuits && Application.isPlaying)
        {
            Instance.UnregisterTrigger(_trigger);
        }
    }

    private static Plane[] ms_frustumPlanes = null;
    /// <summary>
    /// Retrieves the frustum planes. Not supposed to be "black-boxed", but should only called by objects that need it.
    /// Those functions can be called frequently, so they are cached and expected to be only calculated once per frame.
    /// </summary>
    /// <returns></returns>
    public static Plane[] GetFrustumPlanes()
    {
        // Null means stale or no main camera; the result may still be null if Camera.main is
        // missing.
        if (ms_frustumPlanes == null)
        {
            var camera = Camera.main;
            if (camera != null)
            {
                ms_frustumPlanes = GeometryUtility.CalculateFrustumPlanes(camera);
            }
        }

        return ms_frustumPlanes;
    }
}
