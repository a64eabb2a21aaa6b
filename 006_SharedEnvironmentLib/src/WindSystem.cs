/*
 * Drives global wind shader values every frame, in edit mode too. The object's forward axis and
 * intensity go to _WindDir, and time-based flutter, bend and amplitude go to _WindParams. Each
 * frame the yaw also sways by a sine offset, while two coroutines take turns forever: wait a
 * random delay, then ease the yaw toward a random angle. In play mode it also keeps optional rain
 * and ash effects in front of the main camera.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class WindSystem : MonoBehaviour
{
	[SerializeField] private float m_intensity = 1.0f;
	[SerializeField] private float m_bendSpeed = 1.0f;
	[SerializeField] private float m_flutterSpeed = 2.0f;
	[SerializeField] private float m_flutterAmplitude = 0.5f;
	[SerializeField] private float m_bend = 0.2f;
	[SerializeField] private float m_seedVariation = 0.5f;
	/// <summary>
	/// The default curve is flat at zero, so the bend term adds nothing until it is edited; its
	/// last key's time sets the loop length.
	/// </summary>
	[SerializeField] private AnimationCurve m_bendAnimation = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);
    [SerializeField] private float m_windFluctuation;
    private float m_windFluctuationProgress;
    
	// Wind direction change
	[SerializeField] private Vector2 m_directionChangeDelay = new Vector2(10.0f, 40.0f);
	/// <summary>
	/// The new yaw is drawn from minus this to plus this, in degrees, and is used as an absolute
	/// angle rather than an offset.
	/// </summary>
	[SerializeField] private float m_directionChangeMaxAngle = 180.0f;
	[SerializeField] private float m_windDirectionChangeTime = 2.0f;
    
	[SerializeField] private float m_windFluctuationStrength = 2.0f;
	/// <summary>
	/// Phase advance in radians per second; at 0.1 a full sine cycle takes about 63 seconds.
	/// </summary>
	[SerializeField] private float m_windFluctuatuinChangeSpeed = 0.1f;
    
	[SerializeField] private bool m_raining;
	[SerializeField] private GameObject  m_rainEffect;
    	
	[SerializeField] private bool m_showAsh;
	[SerializeField] private GameObject m_ashEffect;
	
    public float seedVariation { get { return m_seedVariation; } }
	GameObject m_rain= null;
	GameObject m_ash= null;

	private Color m_color;
	private Color m_params;
	
	private static WindSystem m_instance;
	/// <summary>
	/// Uses the first WindSystem found in the scene, or else creates a fallback GameObject carrying
	/// one.
	/// </summary>
	public static WindSystem Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(WindSystem)) as WindSystem;
				if(m_instance == null)
				{
					GameObject _System = new GameObject("Wind System (Fallback)");
					m_instance = _System.AddComponent<WindSystem>();
				}
			}
			return m_instance;
		}
	}
	
	void Start()
	{
		StartCoroutine("changeWindDirectionDelay");
        
        m_TimeLoop = 1f;

        if (m_bendAnimation != null)
        {
            // The loop length is the time of the curve's last key, which is 1 for the default
            // curve.
            m_TimeLoop = m_bendAnimation[m_bendAnimation.length - 1].time;
        }
	}
    
    float m_time;
    float m_TimeLoop;

	// Update is called once per frame
	void Update ()
	{
		if (Application.isPlaying)
		{
			// Effects are spawned on demand and destroyed once the flag is cleared or no main
			// camera exists.
			if (m_raining && Camera.main != null)
			{
				if(m_rain == null)
					m_rain = Instantiate(m_rainEffect, Vector3.zero, Quaternion.identity) as GameObject;
				
				// Places the effect 10 units up and 10 ahead in the camera's local frame, so it
				// follows the camera's facing.
				m_rain.transform.position = Camera.main.transform.position + Camera.main.transform.rotation * new Vector3(0 ,10, 10);
				m_rain.transform.rotation = Camera.main.transform.rotation;	
			}
			else
			{
				if(m_rain != null)
					Destroy(m_rain);
			}
			
			if(m_showAsh && Camera.main != null)
			{
				if(m_ash == null)
					m_ash = Instantiate(m_ashEffect, Vector3.zero, Quaternion.identity) as GameObject;

				m_ash.transform.position = Camera.main.transform.position + Camera.main.transform.rotation * new Vector3(0 ,10, 10);
				m_ash.transform.rotation = Camera.main.transform.rotation;	
			}
			else
			{
				if(m_ash != null)
					Destroy(m_ash);
			}
			
		}
			
        //Wind
        
		m_color.r = transform.forward.x;
		m_color.g = transform.forward.y;
		m_color.b = transform.forward.z;
		m_color.a = m_intensity;
		Shader.SetGlobalColor("_WindDir", m_color);

        m_time = Time.timeSinceLevelLoad;

		// PingPong keeps r between 0 and 60 × flutterSpeed; with speed 2 it rises to 120 over 120
		// seconds, then falls back.
		m_params.r = Mathf.PingPong(m_time, 60.0f * m_flutterSpeed); // patch to make sure pingpong remains accurate
        // The wrapped curve sample is added to the linear term; at time 10, speed 1 and loop 1
        // this is 10 plus curve(0).
        m_params.g = m_time * m_bendSpeed + m_bendAnimation.Evaluate(Mathf.Repeat(m_time * m_bendSpeed, m_TimeLoop)); // patch to make sure the curve remains accurate
		m_params.b = m_bend;
		m_params.a = m_flutterAmplitude;
		Shader.SetGlobalColor("_WindParams", m_params);
        
        // Up to ±2 degrees by default; it is added to the current yaw every frame, so the offsets
        // add up.
        m_windFluctuation = Mathf.Sin( m_windFluctuationProgress ) * m_windFluctuationStrength;
        m_windFluctuationProgress += m_windFluctuatuinChangeSpeed * Time.deltaTime;
        
        // Keeps the phase within one cycle so the float stays small.
        if (m_windFluctuationProgress > (Mathf.PI * 2)){
            m_windFluctuationProgress -= (Mathf.PI * 2);
        }
        
        transform.rotation = Quaternion.Euler( new Vector3( transform.rotation.eulerAngles.x , transform.rotation.eulerAngles.y + m_windFluctuation, transform.rotation.eulerAngles.z ) );
   }
	
	private IEnumerator changeWindDirectionDelay()
	{
		float _seconds = Random.Range(m_directionChangeDelay.x, m_directionChangeDelay.y);
		yield return new WaitForSeconds(_seconds);
		StartCoroutine("changeWindDirection", Random.Range(-m_directionChangeMaxAngle, m_directionChangeMaxAngle));
	}
	
	private IEnumerator changeWindDirection(float _newAngle)
	{
		// Only the yaw target changes; pitch and roll are taken from the starting rotation.
		Vector3 _targetRotation = transform.rotation.eulerAngles;
		_targetRotation.y = _newAngle;
		float _t = 0.0f;
		float _startTime = Time.time;
		var _startRotation = transform.rotation;
		while (true)
		{
			_t = (Time.time - _startTime) / m_windDirectionChangeTime;
			// SmoothStep clamps the elapsed fraction to 0..1 and eases it in and out.
			_t = Mathf.SmoothStep(0.0f, 1.0f, _t);
			transform.rotation = Quaternion.Lerp(_startRotation, Quaternion.Euler(_targetRotation), _t);
			// Stops at 95% eased progress, about 1.7 seconds into a 2-second change, then
			// schedules the next delay.
			if (_t >= 0.95f)
			{
				StartCoroutine("changeWindDirectionDelay");
				break;
			}
			yield return null;
		}
	}
}
