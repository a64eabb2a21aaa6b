/*
 * Holds one fired animator event: the source animator, state hash, event type, blend id, layer and
 * payload, all set once by the constructor because every setter is private.
 */
using UnityEngine;

public class AnimatorEvent
{
    #region Properties

    public Animator Source { get; private set; }
    public int StateNameHash { get; private set; }
    public AnimatorEventType Type { get; private set; }
    public int Layer { get; private set; }
    public int BlendID { get; private set; }
    public UnityEngine.Object Payload { get; private set; }

    #endregion

    #region Constructors

    /// <summary>
    /// The blend id comes before the layer here, which is the reverse of the property order.
    /// </summary>
    public AnimatorEvent(Animator _source, int _stateNameHash, AnimatorEventType _type, int _blendID, int _layer, UnityEngine.Object _payload)
    {
        Source = _source;
        StateNameHash = _stateNameHash;
        Type = _type;
        BlendID = _blendID;
        Layer = _layer;
        Payload = _payload;
    }

    #endregion
}
