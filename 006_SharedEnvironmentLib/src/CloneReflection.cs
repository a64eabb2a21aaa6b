using UnityEngine;

/// <summary>
/// The copy carries every component of this object, except this one.
/// </summary>
public class CloneReflection : PipelineBehaviour {

    private void Start()
    {
        Clone();
    }

    /// <summary>
    /// Function that clones ReflectionPlane and puts it into its own container
    /// named Reflection as child of EnvScenario, based on the Transform of the
    /// GameObject this script got attached to.
    /// </summary>
    public void Clone() {
        GameObject g = Instantiate(gameObject);
        DestroyImmediate(g.GetComponent<CloneReflection>());

        // The copy has no parent yet, so local values equal world ones, keeping this object's
        // world pose and scale.
        g.transform.localPosition = transform.position;
        g.transform.localRotation = transform.rotation;
        g.transform.localScale = transform.lossyScale;
        g.layer = LayerMask.NameToLayer("Reflection");

        // Finds or creates EnvScenario/Reflection, and creates EnvScenario too when it is missing.
        var reflection = GameObject.Find("EnvScenario/Reflection");
        if (reflection == null) {
            reflection = new GameObject("Reflection");
            var env = GameObject.Find("EnvScenario");
            if (env == null)
            {
                env = new GameObject("EnvScenario");
            }
            reflection.transform.parent = env.transform;
        }
        g.transform.parent = reflection.transform;

        // Removes only this component; the original GameObject stays.
        Destroy(this);
    }

}
