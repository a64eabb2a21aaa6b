/*
 * Draws on-screen performance graphs for frame time, garbage collection counts, memory pages, free
 * and used memory, and CPU usage. Start builds the graphs and seeds the GC baseline. The public
 * Show properties switch single graphs on or off and set the component's enabled state to whether
 * any graph is wanted, so OnGUI stops entirely when none is. On each repaint, OnGUI resets a
 * shared vertical offset and calls the render methods in a fixed order. Each shown graph is placed
 * at the offset, advances it, samples one new value and draws.
 */
namespace SolraDor.Debug.UI
{
    using UnityEngine;
    using Utils;
    using Object = UnityEngine.Object;

    [RequireComponent(typeof(GUIText))]
    public class SystemDebugOutput : MonoBehaviour
    {
        /// <summary>
        /// All six Show flags start false, so OnGUI draws nothing until a setter turns one on.
        /// </summary>
        private bool m_ShowGCStats;
        private bool m_ShowCPUStats;
        private bool m_ShowFreeMemoryPages;
        private bool m_ShowFreeMemoryBytes;
        private bool m_ShowUsedMemoryBytes;
        private bool m_ShowFrameTimeGraph;

        //Debug graphs
        private DebugGraph m_gcCollectionCount;
        private DebugGraph m_frameTime;
        private DebugGraph m_freeMemoryPages;
        private DebugGraph m_freeMemoryBytes;
        private DebugGraph m_usedMemoryBytes;
        private DebugGraph m_cpuUsage;

        //Renedering positions
        private float m_currentGraphOffsetY;
        private float m_initialGraphOffset = 100.0f;
        private float m_marginBetweenGraphs = 10.0f;
        /// <summary>
        /// Zero only before the first frame-time sample, which makes OnRenderFrameTimeGraph skip
        /// the change calculation on that sample.
        /// </summary>
        private float m_previousRealDeltaTime = 0.0f;

        //GC data
        private int[] m_gcLastCollectionCount = new int[System.GC.MaxGeneration + 1];
        private bool m_ShowFrameTimeGraphAnnotations = true;

        // Use this for initialization
        void Start()
        {
            // GUIText positions use viewport coordinates, so this places the text near the
            // top-left corner of the screen.
            transform.position = new Vector3(0.025f, 0.975f, 0f);
            transform.parent = this.transform;
            GetComponent<GUIText>().fontSize = 12;
            GetComponent<GUIText>().font = Resources.Load("UBIGAME TEXT L BOLD 32") as Font;

            // Create new debug graph to show our frametime stats
            m_frameTime = new DebugGraph("Frame-Time", new Rect(10.0f, 150.0f, Screen.width - 20.0f, 200.0f), Color.white, Color.yellow, 600, 2);
            m_frameTime.SetUnit("s");
            m_frameTime.SetDataSetColor(Color.red, 0); // Unity time DeltaTime
            m_frameTime.SetDataSetColor(Color.green, 1); //Engine frame delta time

            // Create new debug graph to show GC Stats
            m_gcCollectionCount = new DebugGraph("GC Collections", new Rect(10.0f, 360.0f, Screen.width - 20.0f, 100.0f), Color.white, Color.yellow, 600, System.GC.MaxGeneration + 1, false);
            m_gcCollectionCount.SetUnit("#");
            m_gcCollectionCount.SetDataSetColor(Color.green, 0);

            // Seeds the baseline so the first plotted GC value counts the collections since Start
            // rather than the total since the process began.
            for (int i = 0; i < System.GC.MaxGeneration + 1; ++i)
            {
                m_gcLastCollectionCount[i] = System.GC.CollectionCount(i);
            }

            // The memory and CPU graphs are created only on the iPhone player. On other platforms
            // they stay null, while the frame-time and GC graphs always exist.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                m_freeMemoryPages = new DebugGraph("Active/Free Memory Pages", new Rect(10.0f, 470.0f, Screen.width - 20.0f, 100.0f), Color.white, Color.yellow, 0, 150000.0f, 600, 2);
                m_freeMemoryPages.SetDataSetColor(Color.red, 0);
                m_freeMemoryPages.SetDataSetColor(Color.green, 1);

                m_freeMemoryBytes = new DebugGraph("Free Memory", new Rect(10.0f, 580.0f, Screen.width - 20.0f, 100.0f), Color.white, Color.yellow, 0, 500.0f, 600, 1);
                m_freeMemoryBytes.SetUnit("MB");

                m_usedMemoryBytes = new DebugGraph("Used Memory", new Rect(10.0f, 690.0f, Screen.width - 20.0f, 100.0f), Color.white, Color.yellow, 0, 500.0f, 600, 1);
                m_usedMemoryBytes.SetUnit("MB");

                m_cpuUsage = new DebugGraph("CPU Usage %", new Rect(10.0f, 580.0f, Screen.width - 20.0f, 100.0f), Color.white, Color.yellow, 0, 100.0f, 600, 1);
            }
        }

        //--------------------------------------
        //Getters / Setters

        public bool ShowFrameTimeGraph
        {
            get { return m_ShowFrameTimeGraph; }
            set
            {
                // Each Show setter stores its flag and recomputes enabled, so turning off the last
                // shown graph disables the component and stops OnGUI calls.
                m_ShowFrameTimeGraph = value;
                enabled = GetIsEnabled();
            }
        }

        public bool ShowFrameTimeGraphAnnotations
        {
            get { return m_ShowFrameTimeGraphAnnotations; }
            set
            {
                // Annotations are not part of GetIsEnabled, so changing this flag alone never
                // enables the component; it affects only the frame-time graph while that graph is
                // shown.
                m_ShowFrameTimeGraphAnnotations = value;
                enabled = GetIsEnabled();
            }
        }

        public bool ShowGCStats
        {
            get { return m_ShowGCStats; }
            set
            {
                m_ShowGCStats = value;
                enabled = GetIsEnabled();
            }
        }

        public bool ShowFreeMemoryPages
        {
            get { return m_ShowFreeMemoryPages; }
            set
            {
                m_ShowFreeMemoryPages = value;
                enabled = GetIsEnabled();
            }
        }

        public bool ShowFreeMemoryBytes
        {
            get { return m_ShowFreeMemoryBytes; }
            set
            {
                m_ShowFreeMemoryBytes = value;
                enabled = GetIsEnabled();
            }
        }

        public bool ShowUsedMemoryBytes
        {
            get { return m_ShowUsedMemoryBytes; }
            set
            {
                m_ShowUsedMemoryBytes = value;
                enabled = GetIsEnabled();
            }
        }

        public bool ShowCPUStats
        {
            get { return m_ShowCPUStats; }
            set
            {
                m_ShowCPUStats = value;
                enabled = GetIsEnabled();
            }
        }

        //--------------------------------------
        //Renderers
        void OnGUI()
        {
            // A lower GUI.depth draws over other OnGUI scripts with a higher depth, keeping the
            // graphs on top.
            GUI.depth = -1;
            m_currentGraphOffsetY = m_initialGraphOffset;

            // The call order fixes the top-to-bottom stacking, because each shown graph takes the
            // current offset and moves it down.
            OnRenderFrameTimeGraph();
            OnRenderFreeMemoryPagesGraph();
            OnRenderFreeMemoryBytesGraph();
            OnRenderUsedMemoryBytesGraph();
            OnRenderCPUStatsGraph();
            OnRenderGCStats();
        }

        bool GetIsEnabled()
        {
            return ShowFrameTimeGraph || ShowGCStats || ShowFreeMemoryPages || ShowCPUStats || ShowFreeMemoryBytes || ShowUsedMemoryBytes;
        }

        //--------------------------------------
        //Private Methods
        void OnRenderCPUStatsGraph()
        {
            // OnGUI runs several times per frame for different event types. Sampling only on
            // Repaint adds one data point per drawn frame rather than one per event.
            if (ShowCPUStats && Event.current.type == EventType.Repaint)
            {
                m_cpuUsage.SetY(m_currentGraphOffsetY);
                m_currentGraphOffsetY += m_cpuUsage.GetHeight() + m_marginBetweenGraphs;
                m_cpuUsage.OnAddDataPoint(BBProfilerBehavior.GetCPUUsage(), 0);
                m_cpuUsage.OnRender();
            }
        }

        void OnRenderFrameTimeGraph()
        {
            if (ShowFrameTimeGraph && Event.current.type == EventType.Repaint)
            {
                string annotation = null;

                m_frameTime.SetY(m_currentGraphOffsetY);
                m_currentGraphOffsetY += m_frameTime.GetHeight() + m_marginBetweenGraphs;

                if (m_previousRealDeltaTime != 0.0f)
                {
                    // Relative change of the real delta time against the mean of this frame and
                    // the previous one: 16 ms then 24 ms gives (0.024 - 0.016) / 0.020 = 0.4.
                    float percInc = (Singleton<Timer>.Instance.realDeltaTime - m_previousRealDeltaTime) / ((Singleton<Timer>.Instance.realDeltaTime + m_previousRealDeltaTime) / 2.0f);
                    if (percInc >= 0.3f)
                    {
                    }
                }

                m_previousRealDeltaTime = Singleton<Timer>.Instance.realDeltaTime;
                m_frameTime.ShowAnnotations = ShowFrameTimeGraphAnnotations;
                m_frameTime.OnAddDataPoint(Singleton<Timer>.Instance.realDeltaTime, 0, annotation);
                m_frameTime.OnAddDataPoint(Singleton<Timer>.Instance.deltaTime, 1);
                m_frameTime.OnRender();
            }
        }

        void OnRenderFreeMemoryPagesGraph()
        {
            if (ShowFreeMemoryPages && Event.current.type == EventType.Repaint)
            {
                m_freeMemoryPages.SetY(m_currentGraphOffsetY);
                m_currentGraphOffsetY += m_freeMemoryPages.GetHeight() + m_marginBetweenGraphs;
                m_freeMemoryPages.OnAddDataPoint(BBProfilerBehavior.GetActiveMemoryPages(), 0);
                m_freeMemoryPages.OnAddDataPoint(BBProfilerBehavior.GetFreeMemoryPages(), 1);
                m_freeMemoryPages.OnRender();
            }
        }

        void OnRenderFreeMemoryBytesGraph()
        {
            if (ShowFreeMemoryBytes && Event.current.type == EventType.Repaint)
            {
                m_freeMemoryBytes.SetY(m_currentGraphOffsetY);
                m_currentGraphOffsetY += m_freeMemoryBytes.GetHeight() + m_marginBetweenGraphs;
                // Converts bytes to megabytes to match the graph's MB unit, so 268435456 bytes
                // plots as 256.
                m_freeMemoryBytes.OnAddDataPoint(BBProfilerBehavior.GetFreeMemoryBytes() / 1024.0f / 1024.0f, 0);
                m_freeMemoryBytes.OnRender();
            }
        }

        void OnRenderUsedMemoryBytesGraph()
        {
            if (ShowUsedMemoryBytes && Event.current.type == EventType.Repaint)
            {
                m_usedMemoryBytes.SetY(m_currentGraphOffsetY);
                m_currentGraphOffsetY += m_usedMemoryBytes.GetHeight() + m_marginBetweenGraphs;
                m_usedMemoryBytes.OnAddDataPoint(BBProfilerBehavior.GetUsedMemoryBytes() / 1024.0f / 1024.0f, 0);
                m_usedMemoryBytes.OnRender();
            }
        }

        void OnRenderGCStats()
        {
            if (ShowGCStats && Event.current.type == EventType.Repaint)
            {
                m_gcCollectionCount.SetY(m_currentGraphOffsetY);
                m_currentGraphOffsetY += m_gcCollectionCount.GetHeight() + m_marginBetweenGraphs;
                for (int i = 0; i < System.GC.MaxGeneration + 1; ++i)
                {
                    // CollectionCount is cumulative, so subtracting the stored value plots the
                    // collections since the previous repaint. A count going from 10 to 12 plots 2
                    // and stores 12.
                    int newCollectionCount = System.GC.CollectionCount(i);
                    m_gcCollectionCount.OnAddDataPoint(newCollectionCount - m_gcLastCollectionCount[i], i);
                    m_gcLastCollectionCount[i] = newCollectionCount;
                }
                m_gcCollectionCount.OnRender();
            }
        }
    }
}
