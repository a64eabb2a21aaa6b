/*
 * Base for the HUD subsystems, holding a list of sprite definitions that it shows, hides,
 * hit-tests and destroys. The subsystem starts inactive with a bottom-left anchor. OnMissionLoaded
 * activates it unless the scene loader reports InAnimus. OnMissionUnloaded destroys every sprite
 * and deactivates it again. The remaining lifecycle hooks are empty for subclasses to override.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.UI;
using Assets.Scripts.Mission.Utilities;
using Assets.Scripts.UI.Ingame;
using SolraDor.Messenger;
using SolraDor.Utils;
using UnityEngine;

public abstract class UISubSystem : UISubSystemLayout, IUISubSystemLayout, IUiSubSystem
{
	public bool IsActive { get; protected set; }
	public virtual bool InitiallyVisible
	{
		get { return true; }
	}

	/// <summary>
	/// Filled through AddSprite and emptied only by TearDownSprites.
	/// </summary>
	private readonly List<ISpriteControlDefinition> m_Sprites = new List<ISpriteControlDefinition>();
	public UISubSystem()
	{
		ScreenAnchor = Assets.Scripts.Mission.HUD.ScreenAnchor.BottomLeft;
		IsActive = false;
	}

	public ISpriteControlDefinition GetSprite(int _idx)
	{
		// Out-of-range indexes throw, since this is a plain List indexer.
		return m_Sprites[_idx];
	}

	public void AddSprite(ISpriteControlDefinition _val)
	{
		m_Sprites.Add(_val);
	}

	/// <summary>
	/// Each sprite's behaviour is disposed before its instance is destroyed. The list is cleared
	/// afterwards, so SpriteCount drops to 0.
	/// </summary>
	public virtual void TearDownSprites()
	{
		for (var i = 0; i < m_Sprites.Count; i++)
		{
			m_Sprites[i].SpriteBehaviour.Dispose();
			Object.Destroy(m_Sprites[i].SpriteInstance);
		}
		m_Sprites.Clear();
	}

	public int SpriteCount
	{
		get { return m_Sprites.Count; }
	}

	protected Camera UICamera
	{
		get
		{
			return Singleton<UiMain>.Instance.UICamera;
		}
	}

	/// <summary>
	/// Only the first sprite's layer is used as the raycast mask. For example, layer 5 gives mask 1
	/// &lt;&lt; 5 = 32. The hit then counts only if its collider belongs to one of this subsystem's
	/// sprites. With no sprites, it returns false without a raycast.
	/// </summary>
	public virtual bool IsOnUi(Vector2 _position)
	{
		if (SpriteCount > 0)
		{
			var ray = UICamera.ScreenPointToRay(_position);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, 1 << GetSprite(0).SpriteInstance.layer))
			{
				for (int i = 0; i < SpriteCount; i++)
				{
					var spriteControlDefinition = GetSprite(i);
					if (spriteControlDefinition.SpriteBehaviour.Collider != null && spriteControlDefinition.SpriteBehaviour.Collider.Contains(hitInfo.collider))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public abstract bool Tap(TapEvent _gesture);
	public abstract void UpdateFrame(float _deltaTime);
	public virtual void OnSceneLoaded()
	{
	}
	public virtual void OnSceneUnload()
	{
	}
	public virtual void OnCameraCreated()
	{
	}
	public virtual void OnSharedUILoaded()
	{
	}
	public virtual void OnMissionEnded()
	{
	}
	public virtual void OnMissionOutroStarted()
	{
	}
	public virtual void OnUIAlignmentChanged(bool _isRightHanded)
	{
	}
	public virtual void OnUIReadyToUse()
	{
	}
	public virtual void OnMissionLoad()
	{
	}
	public virtual void OnMissionLoaded()
	{
		// Set on every mission load, so a subsystem is inactive when InAnimus is true.
		IsActive = !Main.Instance.SceneLoader.InAnimus;
	}
	public virtual void OnMissionUnload()
	{
	}
	public virtual void OnMissionUnloaded()
	{
		// Sprites are destroyed before IsActive is cleared, and subclasses that hide sprites must
		// do so before calling this.
		TearDownSprites();
		IsActive = false;
	}
	/// <summary>
	/// Visibility is set on each sprite's behaviour individually, so it has no effect once the
	/// sprite list has been torn down.
	/// </summary>
	public virtual void SetVisible(bool _visible)
	{
		for (var i = 0; i < SpriteCount; i++)
		{
			var def = GetSprite(i);
			def.SpriteBehaviour.IsVisible = _visible;
		}
	}
}
