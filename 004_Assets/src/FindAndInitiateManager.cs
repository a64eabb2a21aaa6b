/*
 * Base class that attaches a TInstanceClass component to each active scene object carrying a
 * TFindClass component and lets a subclass configure it. Init first calls Shutdown, which destroys
 * the previously recorded components but not their GameObjects, so repeated Init calls do not pile
 * up entries.
 */
using System.Collections.Generic;
using UnityEngine;
using SolraDor.Utils.Extensions;

public abstract class FindAndInstantiateManager<TFindClass, TInstanceClass>
    where TFindClass : MonoBehaviour 
    where TInstanceClass : MonoBehaviour
{
    protected List<TInstanceClass> Instantiations = new List<TInstanceClass>();

    protected abstract void SetupInstance(TInstanceClass _instance);

    public virtual void Init()
    {
        Shutdown();
        FindAndSetup();
    }

    public virtual void Shutdown()
    {
        for (int i = Instantiations.Count - 1; i >= 0; --i)
        {
            var e = Instantiations[i];
            Object.Destroy(e);
        }

        Instantiations.Clear();
    }

    void FindAndSetup()
    {
        var for_instantiations = Object.FindObjectsOfType<TFindClass>();
        if (for_instantiations == null || for_instantiations.Length <= 0) return;

        for (int i = 0; i < for_instantiations.Length; ++i)
        {
            var instance = for_instantiations[i].gameObject.AddComponentIfNotExist<TInstanceClass>();

            Instantiations.Add(instance);

            SetupInstance(instance);
        }
    }
}

/// <summary>
/// Empty marker component; it exists only as the type the bonfire manager searches for.
/// </summary>
public class BonfireFindClass : MonoBehaviour { }
