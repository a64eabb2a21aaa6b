/*
 * Shows moving mission areas on the minimap as sprites and keeps them positioned relative to the
 * player. After construction, OnMissionLoaded must run before any Update call, because it stores
 * the map data that Update uses. OnMissionLoaded also subscribes to the area manager's dirty event
 * and builds one icon for each eligible area. Whenever that event fires, every icon is destroyed
 * and rebuilt. Each frame, Update converts the area's target entity position and the area radius
 * into minimap pixels, then shows or hides the icon. OnMissionUnload unsubscribes and destroys the
 * icons.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.Utilities;
using SolraDor.Utils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.UI.Ingame.MiniMap
{
    public class UIMiniMapMovingAreas
    {
        /// <summary>
        /// Links one mission area to the icon object created for it and that object's UISprite.
        /// </summary>
        private class MovingArea
        {
	        public UISprite Sprite;
	        public GameObject AreaGameObject;
	        public MissionAreaMoving MissionArea;
        }

	    /// <summary>
	    /// Fraction of the map that spans the minimap background; both the radius and the position
	    /// offsets are divided by it.
	    /// </summary>
	    private readonly float m_visibleSize;

	    private GameObject m_goRoot;
	    private Object m_iconTemplet;
	    private UIMapData m_uiMapData;
	
	    private readonly List<MovingArea> m_movingAreas = new List<MovingArea>();

	    /// <summary>
	    /// Every icon is later parented under the new "MovingAreas" child. The template must be a
	    /// GameObject with a UISprite, because CreateAreasInternal casts it and reads that
	    /// component.
	    /// </summary>
	    public UIMiniMapMovingAreas( GameObject _parent, Object _iconTemplet, float _visibleSize )
	    {
		    m_iconTemplet = _iconTemplet;
		    m_visibleSize = _visibleSize;
		
		    m_goRoot = NGUITools.AddChild( _parent );
		    m_goRoot.name = "MovingAreas";
	    }
	
	    public void OnMissionLoaded( UIMapData _uiMapData )
	    {
		    m_uiMapData = _uiMapData;
		    // From here on, any change to the area set rebuilds all icons through OnAreasChanged;
		    // OnMissionUnload removes this handler.
		    Singleton<MissionManager>.Instance.AreaManager.OnDirtyFlagSet += OnAreasChanged;

            CreateAreasInternal();
	    }

        private void CreateAreasInternal()
        {
		    List<IMissionAreaBase> moving_areas = Singleton<MissionManager>.Instance.AreaManager.GetAreas();
		    for( int i = 0; i < moving_areas.Count; ++i )
		    {
			    MissionAreaMoving missionAreaMoving = moving_areas[i] as MissionAreaMoving;
			    // Only MissionAreaMoving instances not flagged DoNotRenderOnMiniMap get an icon;
			    // all other areas are skipped.
			    if( missionAreaMoving == null || missionAreaMoving.Data.DoNotRenderOnMiniMap )
			    {
				    continue;
			    }
			
			    MovingArea movingArea = new MovingArea
			    {
				    MissionArea = missionAreaMoving,
				    AreaGameObject = NGUITools.AddChild( m_goRoot, (GameObject)m_iconTemplet )
			    };

                movingArea.Sprite = movingArea.AreaGameObject.GetComponent<UISprite>();

			    string spriteName = GetSpriteName( missionAreaMoving.AreaData.Type );
                UISpriteData spriteData = movingArea.Sprite.atlas.GetSprite(spriteName);
                // If the atlas has no sprite with this name, the sprite keeps whatever name the
                // template had.
                if(spriteData != null)
                {
                    movingArea.Sprite.spriteName = spriteName;
                }
                movingArea.Sprite.depth = 0;
                movingArea.Sprite.MakePixelPerfect();
			
			    m_movingAreas.Add( movingArea );
		    }
        }
	
	    private string GetSpriteName( EMissionAreaType _type )
	    {
		    switch( _type )
		    {
		    case EMissionAreaType.EMissionAreaType_Restricted:	return "icon_minimap_moving_area_restricted";
		    case EMissionAreaType.EMissionAreaType_Escort:		return "icon_minimap_moving_area_escort";
		    }
		
		    // Types other than Restricted fall back to the escort icon.
		    return "icon_minimap_moving_area_escort";
	    }
	
	    public void OnMissionUnload()
	    {
		    m_iconTemplet = null;
		    m_goRoot = null;
		    m_uiMapData = null;
            Singleton<MissionManager>.Instance.AreaManager.OnDirtyFlagSet -= OnAreasChanged;

		    ClearAreas();
	    }

        private void ClearAreas()
        {
            for(int i = 0; i < m_movingAreas.Count; i++)
            {
                // Destroys the icon objects themselves; the area data objects are not touched.
                Object.Destroy( m_movingAreas[i].AreaGameObject );
            }
            m_movingAreas.Clear();
        }

	    public void Update( ref Vector2 _mapSize, ref Vector2 _playerPosition, ref Vector2 _bgSize, float _bgRadius )
	    {
		    for( int i = 0; i < m_movingAreas.Count; ++i )
		    {
			    MovingArea movingArea = m_movingAreas[i];
                bool shouldBeVisible = UpdateMovingArea( movingArea, ref _mapSize, ref _bgSize, ref _playerPosition, _bgRadius );
                // SetActive is called only when the state actually changes.
                if( movingArea.AreaGameObject.activeSelf != shouldBeVisible )
                {
                    movingArea.AreaGameObject.SetActive( shouldBeVisible );
                }
		    }
	    }

        private void OnAreasChanged()
        {
            // Rebuilds from scratch instead of matching old icons to the new area list.
            ClearAreas();
            CreateAreasInternal();
        }

        private bool UpdateMovingArea( MovingArea _movingArea, ref Vector2 _mapSize, ref Vector2 _bgSize, ref Vector2 _playerPosition, float _bgRadius )
        {
		    if( _movingArea.MissionArea.Data.DoNotRenderOnMiniMap )
		    {
			    return false;
		    }
		
            // Get Game Entity
	        EntityId targetEntityId = _movingArea.MissionArea.TargetEntity.EntityID;
	        // Areas whose target entity is invalid, missing or a dead Character are hidden by
	        // returning false.
	        if( targetEntityId == EntityId.InvalidId )
	        {
		        return false;
	        }
            GameEntity gameEntity = targetEntityId.GameEntity;
	        if( gameEntity == null )
	        {
		        return false;
	        }
		
            // Dead characters don't need a marker
            Character character = gameEntity as Character;
	        if( character != null )
	        {
                if( CharacterHelper.GetIsDead( character ) )
                {
                    return false;
                }
	        }
		
            // Get Moving Area Radius
	        float mapCharacterRadius = ( _movingArea.MissionArea.Data.Radius / _mapSize.x / m_visibleSize ) * _bgSize.x;
            _movingArea.Sprite.width = (int)( mapCharacterRadius * 2 );
            _movingArea.Sprite.height = (int)( mapCharacterRadius * 2 );
		
	        // Get Moving Area Position
	        Vector2 spritePosition = new Vector2( ( gameEntity.Position.x - m_uiMapData.m_startPos.x ) / _mapSize.x
		        , (gameEntity.Position.z - m_uiMapData.m_startPos.y) / _mapSize.y );
	        spritePosition.x = ( spritePosition.x - _playerPosition.x ) / m_visibleSize;
            spritePosition.y = ( spritePosition.y - _playerPosition.y ) / m_visibleSize;
            _movingArea.AreaGameObject.transform.localPosition = new Vector3( spritePosition.x * _bgSize.x, spritePosition.y * _bgSize.y, 0 );

            // The icon stays visible while any part of its circle overlaps the background circle.
            // Example: distance 120 and radius 40 give 80, which is at most a _bgRadius of 100, so
            // it shows.
            return _bgRadius >= _movingArea.AreaGameObject.transform.localPosition.magnitude - mapCharacterRadius;
        }
    }
}
