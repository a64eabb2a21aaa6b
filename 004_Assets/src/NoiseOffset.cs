/*
 * Scrolls two noise layers in a shader. Each frame, SpeedA advances the xy components and SpeedB
 * the zw components of one _Offsets vector.
 */
using UnityEngine;

public class NoiseOffset : MonoBehaviour
{
    [SerializeField]
    private Vector2 SpeedA;
    [SerializeField]
    private Vector2 SpeedB;
    private Vector2 ProgressA;
    private Vector2 ProgressB;
    /// <summary>
    /// Static, so every instance shares the one property id. It is set again in each Start.
    /// </summary>
    static int PropertyID;
    Material ShaderMat;
    Vector4 Offsets;
    // Use this for initialization
    void Start () {
        PropertyID = Shader.PropertyToID("_Offsets");
        // Renderer.material gives this renderer its own material instance, so other objects using
        // the asset don't scroll.
        ShaderMat = gameObject.GetComponent<Renderer>().material;
        Offsets = new Vector4();
    }

    // Update is called once per frame
    void Update () {
        Offsets.x += SpeedA.x * Time.deltaTime;
        Offsets.z += SpeedB.x * Time.deltaTime;
        Offsets.y += SpeedA.y * Time.deltaTime;
        Offsets.w += SpeedB.y * Time.deltaTime;
        ShaderMat.SetVector(PropertyID, Offsets);
    }
}
