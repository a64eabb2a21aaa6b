using UnityEngine;

/// <summary>
/// Weather controller class. Holds the weather flags, removes tagged
/// objects on start and receives lightning events.
/// </summary>
public class WeatherSystem : MonoBehaviour
{
    [SerializeField] private bool m_rain;
    [SerializeField] private bool m_stormy;
    [SerializeField] private bool m_lightning;

    // Use this for initialization
    void Start()
    {
        // Destroys every object with this tag at Start. The tag must be defined, or the lookup
        // throws.
        var obj = GameObject.FindGameObjectsWithTag("Bla bla bla, Mr. Freeman");

        foreach (GameObject g in obj)
        {
            Destroy(g);
        }
    }

    public void OnLightningEvent()
    {
    }
}
