/*
 * Scrolls a texture offset on this object's renderer material from a start vector to an end vector
 * over AnimationLength seconds of real time, then deactivates the object. Each enable restarts the
 * run after Delay seconds, while ActivateEffect restarts it at once with no delay.
 */
using UnityEngine;

namespace Assets.UI.Debriefing {
    public class TextureOffsetAnimation : MonoBehaviour 
    {
        public string PropertyName = string.Empty;
        public float Delay;
        public float VerticalStart;
        public float VerticalEnd;
        public float HorizontalStart;
        public float HorizontalEnd;
        public float AnimationLength;

        public bool PlayOnStart = true;

        float m_startTime;

        public void ActivateEffect() 
        {
            m_startTime = Time.realtimeSinceStartup;
            transform.GetComponent<Renderer>().material.SetTextureOffset(PropertyName, new Vector2(HorizontalStart, VerticalStart));
        }

        void Awake()
        {
            transform.GetComponent<Renderer>().sortingOrder = 1;
            // With an empty PropertyName the object switches itself off in Awake, so OnEnable and
            // Update never set an offset.
            if(PropertyName == string.Empty)
            {
                gameObject.SetActive(false);
            }
        }

        void OnEnable() 
        {
            m_startTime = Time.realtimeSinceStartup + Delay;
            transform.GetComponent<Renderer>().material.SetTextureOffset(PropertyName, new Vector2(HorizontalStart, VerticalStart));
        }

        void Update() { 

            // Before the start time this value is negative, and Lerp clamps it to 0, so the start
            // offset holds. For example, with Delay 0.5 and AnimationLength 2, 1.5 s after
            // enabling gives (1.5 − 0.5) / 2 = 0.5, the midpoint.
            float normalisedElapsedTime = ( Time.realtimeSinceStartup - m_startTime ) / AnimationLength;

            Vector2 currentOffset = new Vector2(Mathf.Lerp(HorizontalStart, HorizontalEnd, normalisedElapsedTime), Mathf.Lerp (VerticalStart, VerticalEnd, normalisedElapsedTime));
            transform.GetComponent<Renderer>().material.SetTextureOffset(PropertyName, currentOffset);

            if (normalisedElapsedTime > 1.0f)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
