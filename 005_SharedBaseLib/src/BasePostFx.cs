using UnityEngine;

/// <summary>
/// One effect of the combined post pass: Reset finds its settings and sets IsActive; an active
/// effect prepares its inputs from the source image, then sets its keywords on the combo material.
/// </summary>
public abstract class BasePostFx
{
    public bool IsActive { get; protected set; }

    public abstract void Reset(bool _skipExpensive);

    public virtual void Prepare(RenderTexture _src)
    {
    }

    public abstract void ExecuteOrSkip(Material _ComboPass);

    public virtual void ReleaseTemporaries()
    {
    }
}
