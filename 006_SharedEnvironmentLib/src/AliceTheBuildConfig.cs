/*
 * Per-scene build switches kept on a component: a flag to skip the scene and two int bit masks for
 * preprocessing and export steps, read and written through plain properties. FindAlice locates the
 * instance.
 */
using UnityEngine;

public class AliceTheBuildConfig : MonoBehaviour
{
    public enum PreprocessingSteps
    {
        Wind = 0,
        Atlases = 1,
        Lightmap = 2,
        Occlusion = 3
    }

    public enum ExportSteps
    {
        AssetPackages = 0,
        AssetBundles = 1
    }

    [SerializeField]
    private bool m_skipScene;

    /// <summary>
    /// Defaults to int.MaxValue, which has every bit set except the sign bit.
    /// </summary>
    [SerializeField]
    private int m_preprocessingMask = int.MaxValue;

    [SerializeField]
    private int m_exportMask = int.MaxValue;

    public bool skipScene
    {
        get
        {
            return m_skipScene;
        }
        set
        {
            m_skipScene = value;
        }
    }

    public int preprocessingMask
    {
        get
        {
            return m_preprocessingMask;
        }
        set
        {
            m_preprocessingMask = value;
        }
    }

    public int exportMask
    {
        get
        {
            return m_exportMask;
        }
        set
        {
            m_exportMask = value;
        }
    }

    /// <summary>
    /// Returns null when no active instance is loaded.
    /// </summary>
    public static AliceTheBuildConfig FindAlice()
    {
        return (AliceTheBuildConfig)Object.FindObjectOfType(typeof(AliceTheBuildConfig));
    }
}
