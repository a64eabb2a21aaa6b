namespace SharedBaseLib.Core
{
    /// <summary>
    /// Keeps the last Capacity values; index 0 is the oldest.
    /// </summary>
    public class BBRingBuffer<T>
    {
        private readonly T[] m_data;
        private int m_start;

        public BBRingBuffer(int _capacity) { m_data = new T[_capacity]; }

        public int Capacity { get { return m_data.Length; } }
        public int Count { get; private set; }

        public void Add(T _value)
        {
            if (Count < m_data.Length)
            {
                m_data[(m_start + Count) % m_data.Length] = _value;
                ++Count;
            }
            else
            {
                m_data[m_start] = _value;
                m_start = (m_start + 1) % m_data.Length;
            }
        }

        public T GetValue(int _index) { return m_data[(m_start + _index) % m_data.Length]; }
    }
}
