using UnityEngine;

namespace Assets.Scripts.Network.Useable
{
	/// <summary>
	/// Smoothed frame time in milliseconds, with its lowest, highest and mean since Restart().
	/// </summary>
	public class PerformanceTracker : MonoBehaviour
	{
		private const float c_smoothFactor = 0.1f;

		private float m_smoothedFrameTime;
		private float m_sum;
		private int m_frames;

		public float MinSmoothedFrameTime { get; private set; }
		public float MaxSmoothedFrameTime { get; private set; }
		public float AvgSmoothedFrameTime { get { return m_frames > 0 ? m_sum / m_frames : 0.0f; } }

		public void Restart()
		{
			m_smoothedFrameTime = 0.0f;
			m_sum = 0.0f;
			m_frames = 0;
			// MaxValue lets the first smoothed sample become the minimum. Without Restart the
			// property starts at 0, and no frame time goes below that.
			MinSmoothedFrameTime = float.MaxValue;
			MaxSmoothedFrameTime = 0.0f;
		}

		private void Update()
		{
			float frameTime = Time.unscaledDeltaTime * 1000.0f;
			// The first frame seeds the average. After that each frame moves it 10% toward the new
			// time: 16 ms, then 26 ms, gives 17 ms.
			m_smoothedFrameTime = m_frames == 0 ? frameTime : Mathf.Lerp(m_smoothedFrameTime, frameTime, c_smoothFactor);
			MinSmoothedFrameTime = Mathf.Min(MinSmoothedFrameTime, m_smoothedFrameTime);
			MaxSmoothedFrameTime = Mathf.Max(MaxSmoothedFrameTime, m_smoothedFrameTime);
			m_sum += m_smoothedFrameTime;
			m_frames++;
		}
	}
}
