using UnityEngine;

public class LightningListener : MonoBehaviour
{
    private WeatherSystem m_wheather;

    // Use for initialization
    void Start ()
	{
		m_wheather = FindObjectOfType<WeatherSystem>();
	}
	
	public void OnLightningEvent()
	{
	    // Forwards to the WeatherSystem found once in Start.
	    m_wheather.OnLightningEvent();
    }

}
