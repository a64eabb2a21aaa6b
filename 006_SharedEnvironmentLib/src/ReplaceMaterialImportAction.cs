/*
 * Import step that replaces every use of m_sourceMaterial with m_targetMaterial on each Renderer
 * that FindObjectsOfType returns.
 */
using UnityEngine;

public class ReplaceMaterialImportAction : StaticImportAction
{
    [SerializeField]
    private Material m_sourceMaterial;

    [SerializeField]
    private Material m_targetMaterial;

    public override void Execute()
    {
        foreach (var renderer in (Renderer[])FindObjectsOfType(typeof(Renderer)))
        {
            var materials = renderer.sharedMaterials;
            for (var i = 0; i < materials.Length; i++)
            {
                if (materials[i] == m_sourceMaterial)
                {
                    materials[i] = m_targetMaterial;
                }
            }

            // sharedMaterials returns a copy of the array, so the edits take effect only once it
            // is assigned back.
            renderer.sharedMaterials = materials;
        }
    }
}
