using UnityEngine;

public class TapToToggle : MonoBehaviour
{
    public UISlider Slider;

    // Timestamp onchange manages the timing, telling it to toggle back, after a specific time passes
    private float m_changedTime;
    public void Awake()
    {
        EventDelegate.Add(Slider.onChange, new EventDelegate.Callback(OnChange));
        Slider.onDragFinished += new UIProgressBar.OnDragFinished(OnDragFinished);
    }

    public void OnChange()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the timing still works while the game is
        // paused.
        m_changedTime = Time.realtimeSinceStartup;
    }

    public void OnDragFinished()
    {
        // reset value if gesture isnt considered a tap
        if (Time.realtimeSinceStartup > m_changedTime + 1f)
        {
            // Mirrors the value around 0.5, e.g. 0.3 becomes 0.7.
            Slider.value = 1f - Slider.value;
        }

        // Reset
        m_changedTime = 0f;
    }
}
