/*
 * A wall highlight whose Start sizes the linked Barrier from the object's world scale (x, and z
 * times four) and initializes a BarrierManager; Activate and Deactivate do nothing.
 */
using UnityEngine;

public class AnimusWallHighlightBehavior : HighlightBehaviour
{
    public BoxCollider BarrierCollider;
    public Barrier Barrier;

    private BarrierManager m_barrierManager;

    /// <summary>
    /// Uses the cached manager if there is one, otherwise finds one in the scene, otherwise creates
    /// a GameObject that hosts one.
    /// </summary>
    private BarrierManager BarrierManager
    {
        get
        {
            if (m_barrierManager != null)
            {
                return m_barrierManager;
            }
            m_barrierManager = FindObjectOfType<BarrierManager>();
            if (m_barrierManager != null)
            {
                return m_barrierManager;
            }
            var container = new GameObject("BarrierManager");
            m_barrierManager = container.AddComponent<BarrierManager>();
            return m_barrierManager;
        }
    }

    public void Start()
    {
        Barrier.m_size = new Vector2(transform.lossyScale.x, transform.lossyScale.z * 4);
        BarrierManager.Init();
    }

    public override void Activate()
    {
    }

    public override void Deactivate()
    {
    }
}
