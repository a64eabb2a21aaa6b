/*
 * Holds UI map data: a sound mood, a world rectangle in XZ, a minimap drawn over that rectangle as
 * a selection gizmo, and a runtime GUID.
 */
using SolraDor.Debug;
using UnityEngine;

public class UIMapData : MonoBehaviour
{
    public enum ESoundMood
    {
        Day = 0,
        Night = 1,
        Evening = 2,
        Sunset = Evening,
        Sunny = 3,
        ThunderStorm = Sunny,
        Storm = 4,
        NightStormy = Storm,
        Mist = 5,
        NightVariant0 = Mist,
        Overcast = 6,
        NightVariant1 = Overcast,
        NightRain = 7,
        Forlie = NightRain,
        Dusk = 8,
        Unknown = Dusk,
        Siege = 9,
        ForlieDusk = Siege,
    }

    public ESoundMood m_mood;

    public Vector2 m_startPos = new Vector2(-124.8f, -198.5f);

    public Vector2 m_endPos = new Vector2(121.6f, 47.4f);

    public Texture2D m_miniMap;

    /// <summary>
    /// Private and not marked SerializeField, so it is empty at each Awake and a new GUID is made
    /// on every run.
    /// </summary>
    private string m_GUID;

    public string GUID => m_GUID;

    private void Awake()
    {
        if (string.IsNullOrEmpty(m_GUID))
        {
            m_GUID = System.Guid.NewGuid().ToString();
        }
    }

    public void OnDrawGizmosSelected()
    {
        if (!(m_miniMap == null))
        {
            Vector2 size = m_endPos - m_startPos;
            // Vector2 y maps to world z, and the quad lies at height 0. The defaults give a quad
            // 246.4 by 245.9.
            RuntimeGizmos.DrawQuad(new Vector3(m_startPos.x, 0f, m_startPos.y), size.x, size.y, m_miniMap, Color.white);
        }
    }
}
