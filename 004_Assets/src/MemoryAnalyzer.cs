/*
 * Each Update, the GC heap size minus last frame's size is taken as the allocation, with negatives
 * from collections counted as 0. It is smoothed with the factor dt/(dt+0.05), so dt = 0.05 moves
 * halfway. OnGUI shows both values in kB.
 */
using UnityEngine;

internal class MemoryAnalyzer : MonoBehaviour
{
    private float m_memorySize;
    private float m_memorySizePerFrame;
	
	
	public void
	Update()
	{
        float memorySize = System.GC.GetTotalMemory( false );

        float allocatedMemory = memorySize - m_memorySize;

        m_memorySize = memorySize;

        m_memorySizePerFrame = Mathf.Lerp( m_memorySizePerFrame, Mathf.Max( allocatedMemory, 0.0f ), SolraDor.Utils.Singleton<SolraDor.Utils.Timer>.Instance.realDeltaTime / ( SolraDor.Utils.Singleton<SolraDor.Utils.Timer>.Instance.realDeltaTime + 0.05f ) );
	}

	public void
	OnGUI()
	{
        Rect r = new Rect( 200, 80, 500, 60 );
		var text = string.Format("Allocated memory: {0}kB (per frame: {1}kB)",
            ( m_memorySize / 1024.0f ).ToString( "F2" ),
            ( m_memorySizePerFrame / 1024.0f ).ToString( "F2" ) );
		
		GUI.Label(r, text);
	}
}
