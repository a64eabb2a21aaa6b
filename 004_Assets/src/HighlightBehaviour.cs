/*
 * Makes highlight components switchable by a single bool, with an optional appear effect that does
 * nothing unless overridden.
 */
using UnityEngine;

public abstract class HighlightBehaviour : MonoBehaviour
{
    public abstract void Activate();

    public abstract void Deactivate();

    public void Activate(bool _activate)
    {
        if (_activate)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }
    }

    public virtual void PlayAppearEffect()
    {

    }
}
