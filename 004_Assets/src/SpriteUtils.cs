/*
 * Instantiates sprite button and control templates under a UI camera and wraps each instance, its
 * behaviour and its sprite renderers in a definition object. Buttons are also scaled so the mesh
 * width spans a given number of screen units, and they are positioned relative to the camera
 * view's bottom-left corner. Both construct paths require a template with unit scale, because the
 * pixel-exact scale overwrites localScale. ComputePixelWidth turns a fraction of screen width into
 * pixels for that scaling.
 */
using Assets.Scripts.Engine;
using Assets.Scripts.Engine.ExtensionMethods;
using Assets.Scripts.UI.Ingame;
using SolraDor.Utils.Extensions;
using UnityEngine;

public class SpriteUtils
{
	public static TDefinition ConstructButton<TDefinition, TButton>(GameObject _buttonTemplate, bool _isEnabled, float _uiScale, Camera _uiCamera) where TDefinition : ISpriteButtonDefinition, new() where TButton : Component, ISpriteButtonBehaviour
	{
		Helpers.Verify(_buttonTemplate != null, "Template has to be set.");
		Helpers.Verify(_buttonTemplate.transform.localScale == Vector3.one, "Template must have a scale of (1,1,1).");
		// The button is placed with offset (1, 1), which TransformPixelExact turns into a full
		// view width on each axis from the corner.
		TDefinition result = ConstructButtonDefinition<TDefinition, TButton>(_buttonTemplate, _uiCamera.gameObject, _isEnabled);
		TransformPixelExact(result, Vector2.one, _uiScale, _uiCamera);
		return result;
	}

	public static TDefinition ConstructControl<TDefinition, TControl>(GameObject _buttonTemplate, float _uiScale, Camera _uiCamera) where TDefinition : ISpriteControlDefinition, new() where TControl : Component, ISpriteControlBehaviour
	{
		Helpers.Verify(_buttonTemplate != null, "Template has to be set.");
		Helpers.Verify(_buttonTemplate.transform.localScale == Vector3.one, "Template must have a scale of (1,1,1).");
		// Controls are not scaled or positioned here, unlike buttons.
		return ConstructControlDefinition<TDefinition, TControl>(_buttonTemplate, _uiCamera.gameObject);
	}

	/// <summary>
	/// Uniform x/y scale equals the target width divided by the mesh width. A 200-wide target on a
	/// mesh 2 wide gives 100.
	/// </summary>
	public static float ScalePixelExact(GameObject _gameObjectInstance, float _screenPixelWidth, Vector2 _meshSize)
	{
		float x = _meshSize.x;
		float inverseWidth = 1f / x;
		float scale = _screenPixelWidth * inverseWidth;
		_gameObjectInstance.transform.localScale = new Vector3(scale, scale, 1f);
		return scale;
	}

	public static void TransformPixelExact(ISpriteControlDefinition _spriteButtonDefinition, Vector2 _offset, float _screenPixelWidth, Camera _uiCamera)
	{
		Helpers.Verify(_uiCamera != null, "UI Camera has to be set.");
		Helpers.Verify(_spriteButtonDefinition != null, "Definition has to be set.");
		GameObject spriteInstance = _spriteButtonDefinition.SpriteInstance;
		ISpriteControlBehaviour spriteBehaviour = _spriteButtonDefinition.SpriteBehaviour;
		Vector2 meshCenterOffset = spriteBehaviour.MeshCenterOffset;
		Vector2 meshSize = spriteBehaviour.MeshSize;
		TransformPixelExact(spriteInstance, _screenPixelWidth, _offset, meshSize, meshCenterOffset, _uiCamera);
	}

	private static TDefinition ConstructButtonDefinition<TDefinition, TSpriteType>(GameObject _template, GameObject _parent, bool _isEnabled) where TDefinition : ISpriteButtonDefinition, new() where TSpriteType : Component, ISpriteButtonBehaviour
	{
		GameObject gameObject = Object.Instantiate(_template);
		ISpriteButtonBehaviour spriteBehaviour = gameObject.GetComponent<TSpriteType>();
		spriteBehaviour.Construct();
		spriteBehaviour.IsEnabled = _isEnabled;
		gameObject.transform.parent = _parent.transform;
		// Every child gets the UI_Interactable layer.
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI_Interactable"));
		SpriteRenderer[] componentsInChildren = gameObject.GetComponentsInChildren<SpriteRenderer>();
		return new TDefinition
		{
			SpriteInstance = gameObject, 
			SpriteBehaviour = spriteBehaviour, 
			SpriteRenderers = componentsInChildren
		};
	}

	private static TDefinition ConstructControlDefinition<TDefinition, TSpriteType>(GameObject _template, GameObject _parent) where TDefinition : ISpriteControlDefinition, new() where TSpriteType : Component, ISpriteControlBehaviour
	{
		GameObject gameObject = Object.Instantiate(_template);
		TSpriteType spriteBehaviour = gameObject.GetComponent<TSpriteType>();
		// Without the requested component, the instance is destroyed and the default definition is
		// returned, which is null for class types.
		if (spriteBehaviour == null)
		{
			Object.Destroy(gameObject);
			return default(TDefinition);
		}
		spriteBehaviour.Construct();
		gameObject.transform.parent = _parent.transform;
		gameObject.SetLayerRecursively(LayerMask.NameToLayer("UI_Interactable"));
		SpriteRenderer[] componentsInChildren = gameObject.GetComponentsInChildren<SpriteRenderer>();
		return new TDefinition
		{
			SpriteInstance = gameObject, 
			SpriteBehaviour = spriteBehaviour, 
			SpriteRenderers = componentsInChildren
		};
	}

	/// <summary>
	/// The orthographic view is 2×orthographicSize tall and that times aspect wide. Both offset
	/// components are multiplied by the view width.
	/// </summary>
	private static void TransformPixelExact(GameObject _gameObjectInstance, float _screenPixelWidth, Vector2 _screenOffset, Vector2 _meshSize, Vector2 _meshCenterOffset, Camera _uiCamera)
	{
		Helpers.Verify(_uiCamera != null, "UI Camera has to be set.");
		float viewWidth = _uiCamera.orthographicSize * 2f * _uiCamera.aspect;
		float viewHeight = _uiCamera.orthographicSize * 2f;
		float offsetX = _screenOffset.x * viewWidth;
		float offsetY = _screenOffset.y * viewWidth;
		float scale = ScalePixelExact(_gameObjectInstance, _screenPixelWidth, _meshSize);
		// The mesh's centre offset, scaled by the same factor, is subtracted so the mesh origin
		// lines up with the target point.
		float centerOffsetX = (0f - _meshCenterOffset.x) * scale;
		float centerOffsetY = (0f - _meshCenterOffset.y) * scale;
		// Depth is midway between the clip planes. Near 0.3 and far 1000 gives 500.15.
		_gameObjectInstance.transform.localPosition = new Vector3(-0.5f * viewWidth + centerOffsetX + offsetX, -0.5f * viewHeight + centerOffsetY + offsetY, (_uiCamera.nearClipPlane + _uiCamera.farClipPlane) / 2f);
	}

	/// <summary>
	/// Derives the width from the screen height and the camera aspect: 1080 × 16/9 = 1920, and a
	/// relative width of 0.1 gives 192.
	/// </summary>
	public static float ComputePixelWidth(float _relativeScreenWidth, Camera _uiCamera)
	{
		Helpers.Verify(_uiCamera != null, "UI Camera has to be set.");
		float pixelWidth = (float)Screen.height * _uiCamera.aspect;
		return pixelWidth * _relativeScreenWidth;
	}
}
