using UnityEngine;

public class MainButtonRevealEffect : MonoBehaviour 
{
     [SerializeField]
    private UIWidget m_uiWidget;
   
    [SerializeField]
    private DynamicSwipe m_dynamicSwipe;

    [SerializeField]
    private ParticleSystem m_revealEffect;

    private void Awake()
    {
    }

    /// <summary>
    /// Places the effect half the widget's width across and half its height down from the local
    /// origin, then starts the swipe. Play(true) also starts child systems.
    /// </summary>
    public void StartRevealEffect()
    {
        // Set position of the reveal effect
        m_revealEffect.transform.localPosition = new Vector3(m_uiWidget.width / 2f, -m_uiWidget.height / 2f, 0f);

        m_dynamicSwipe.InitializeDoubleSkew( true, m_uiWidget.width, m_uiWidget.height );
        m_dynamicSwipe.Animate();

        // The particle's system scripts will handle scaling and positioning.  Just directly emit.
        m_revealEffect.Play(true);
    }
}
