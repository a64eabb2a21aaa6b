/*
 * Holds callbacks run when an object fade ends. Each one removes the fade component. The second
 * one first unlinks the entity and deactivates the object.
 */
using System;
using UnityEngine;
using Assets.Scripts.Mission.Logic;

public static class ObjectFadeCallbacks
{
    public static void OnFadeFinishedDestroySelf(GameObject _gameObject, MonoBehaviour _fadeBehavior)
    {
        ObjectFade objectFade = _fadeBehavior as ObjectFade;
        if (objectFade != null)
        {
            // An ObjectFade component turns its renderers back on before it is destroyed.
            objectFade.ReenableRenderers();
        }
        UnityEngine.Object.Destroy(_fadeBehavior);
    }

    public static void OnFadeFinishedDeactivateGameObject(GameObject _gameObject, MonoBehaviour _fadeBehavior)
    {
        EntityWrapperComponent entityWrapperComponent = _gameObject.GetComponent<EntityWrapperComponent>();
        
        // The entity link is cleared before the object goes inactive.
        if(entityWrapperComponent != null && entityWrapperComponent.Entity != null)
        {
            entityWrapperComponent.Entity = null;
        }

        _gameObject.SetActive(false);
        OnFadeFinishedDestroySelf(_gameObject, _fadeBehavior);
    }
}
