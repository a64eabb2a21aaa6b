/*
 * Loads every AnimationClip under the Resources path Camera/Custom at Awake and lets keyboard keys
 * pick one of them by index. Update polls seventeen mapped keys. Releasing one stores the clip at
 * that index in CurrentClip and sets the static ShouldActivateCamera flag only when such a clip
 * exists, leaving other code to act on it. Awake also creates a child object carrying the
 * Animation component, and OnDestroy unloads the loaded clips.
 */
using SharedBaseLib.Core;
using UnityEngine;

public class CameraCustomAnimationHelper : MonoBehaviour
{
    public static bool ShouldActivateCamera;

    /// <summary>
    /// Key i selects clip i; keys beyond the loaded clip count select null.
    /// </summary>
    private readonly string[] m_keyMapping = new string[17]
    {
        "y", "x", "c", "v", "b", "n", "m", "e", "z", "u",
        "i", "o", "p", "h", "j", "k", "l"
    };

    private BBList<AnimationClip> m_cameraAnimations = new BBList<AnimationClip>();

    public string[] KeyMapping => m_keyMapping;

    public Animation Animation { get; private set; }

    public AnimationClip CurrentClip { get; private set; }

    public void Update()
    {
        for (int i = 0; i < m_keyMapping.Length; i++)
        {
            string name = m_keyMapping[i];
            if (Input.GetKeyUp(name))
            {
                TriggerDebugCameraByKey(i);
            }
        }
    }

    /// <summary>
    /// Returns null when the index is at or beyond the loaded clip count.
    /// </summary>
    public AnimationClip GetAnimationByIndex(int _index)
    {
        if (m_cameraAnimations.Count > _index)
        {
            return m_cameraAnimations[_index];
        }
        return null;
    }

    private void Awake()
    {
        m_cameraAnimations.Clear();
        Object[] clips = Resources.LoadAll("Camera/Custom", typeof(AnimationClip));
        foreach (Object clip in clips)
        {
            m_cameraAnimations.Add((AnimationClip)clip);
        }
        // The child sits at this object's origin with identity rotation and unit scale, on the
        // same layer.
        GameObject gameObject = new GameObject();
        Transform transform = gameObject.transform;
        transform.parent = base.gameObject.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        gameObject.layer = base.gameObject.layer;
        gameObject.name = "CameraStateCustomAnimation";
        Animation = gameObject.AddComponent<Animation>();
    }

    private void OnDestroy()
    {
        for (int i = 0; i < m_cameraAnimations.Count; i++)
        {
            AnimationClip animationClip = m_cameraAnimations[i];
            if (animationClip != null)
            {
                Resources.UnloadAsset(animationClip);
            }
        }
        m_cameraAnimations.Clear();
        m_cameraAnimations = null;
        Animation = null;
    }

    private void TriggerDebugCameraByKey(int _index)
    {
        CurrentClip = GetAnimationByIndex(_index);
        ShouldActivateCamera = CurrentClip != null;
    }
}
