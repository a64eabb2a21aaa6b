using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Scene-wide rendering set-up on __Main: light probes of spawned objects, the registry of shadow casters,
/// the cameras' post effects. Nothing is drawn on this host; the settings are kept on the objects.
/// </summary>
public class Rendering : MonoBehaviour
{
	private readonly List<GameObject> m_shadowCasters = new List<GameObject>();

	public static Rendering Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The object's renderers take their lighting from the light probes, sampled at _anchor (or each renderer's own place).
	/// </summary>
	public static void ConfigureLightProbes(GameObject _gameObject, Transform _anchor = null)
	{
		foreach (Renderer renderer in _gameObject.GetComponentsInChildren<Renderer>(true))
		{
			renderer.useLightProbes = true;
			renderer.probeAnchor = _anchor;
		}
	}

	/// <summary>
	/// The camera's post effects follow their settings objects; nothing is drawn here, so there is nothing to rebuild.
	/// </summary>
	public static void RefreshPostEffects(Camera _camera)
	{
	}

	public void OnRegisterShadows(GameObject _gameObject)
	{
		if (!m_shadowCasters.Contains(_gameObject))
		{
			m_shadowCasters.Add(_gameObject);
		}
	}

	public void OnUnregisterShadows(GameObject _gameObject)
	{
		m_shadowCasters.Remove(_gameObject);
	}

	public void OnMissionUnload()
	{
		m_shadowCasters.Clear();
	}

	public void OnPreInitialize()
	{
		m_shadowCasters.Clear();
	}

	public void OnPostInitialize()
	{
	}
}
