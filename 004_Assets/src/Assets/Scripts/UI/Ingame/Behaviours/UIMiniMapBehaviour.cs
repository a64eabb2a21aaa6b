/*
 * Drives a minimap widget that scrolls and turns around the player. OnMissionLoaded finds the
 * scene's map data, builds three helpers (entities, mission nodes, moving areas) from one shared
 * prefab and draws the restricted-area overlay. Each frame, UpdateFrame turns the player's world
 * x/z into map UV, sends a square region centred on it to the background and overlay materials,
 * and hands the same dimensions, UV, widget size and camera heading to every helper. UpdateFrame
 * reads the map data and helpers that a load created, and OnMissionUnload drops them, so a new
 * load must come before frames are updated again.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.Ingame.MiniMap;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.Behaviours
{
    public class UIMiniMapBehaviour : UIBaseBehaviour
    {
        /// <summary>
        /// Created only in OnMissionLoaded, and only when the map scenario object is found.
        /// Entities and moving areas draw into the clipped container, mission nodes into the
        /// unclipped one.
        /// </summary>
        private UIMiniMapEntities m_miniMapEntities;
        private UIMiniMapMissionNodes m_miniMapMissionNodes;
        private UIMiniMapMovingAreas m_miniMapMovingAreas;
        
        public UICustomTexture Background;
        public UICustomTexture RestrictedOverlay;
        public GameObject EntityContainer;
        public GameObject EntityClippedContainer;
        /// <summary>
        /// Side length of the visible square in map UV units, where 1 is the whole map; 0.25 shows
        /// a quarter of the map's width and height around the player. The same value is passed to
        /// each helper.
        /// </summary>
        public float m_visibleSize = 0.25f;
        /// <summary>
        /// Heading in degrees set by UpdateCameraRotation; only the entity and mission node helpers
        /// receive it, not the moving areas.
        /// </summary>
        public float CameraRotation { get; set; }

        [SerializeField]
        private GameObject m_mapMainContainer;

        private UIMapData m_uiMapData;

        public override UIScreenWidgetManager.EUiScreenWidget ScreenWidgetType
        {
            get { return UIScreenWidgetManager.EUiScreenWidget.MiniMap; }
        }

        public void Init()
        {
            m_mapMainContainer.gameObject.SetActive(true);
        }

        public void OnMissionLoaded()
        {
            // setup map data.
            var miniMapEnvironment = GameObject.Find("EnvScenario/MapScenario");

            // If the hierarchy path finds nothing, no map data or helpers are set up and the
            // fields stay null.
            if (miniMapEnvironment != null)
            {
                m_uiMapData = miniMapEnvironment.GetComponent<UIMapData>();
                
                // One prefab is shared by all three helpers.
                Object prefab = Resources.Load("UI/Minimap/MiniMapEntity");
                m_miniMapEntities = new UIMiniMapEntities(EntityClippedContainer, prefab, m_visibleSize);
                m_miniMapMissionNodes = new UIMiniMapMissionNodes(EntityContainer, prefab, m_visibleSize);
                m_miniMapMovingAreas = new UIMiniMapMovingAreas(EntityClippedContainer, prefab, m_visibleSize);

                m_miniMapEntities.OnMissionLoaded(m_uiMapData);
                m_miniMapMissionNodes.OnMissionLoaded(m_uiMapData);
                m_miniMapMovingAreas.OnMissionLoaded(m_uiMapData);

                Audio.AudioManager.Instance.EventManager.OnMissionLoadedUiMapData(m_uiMapData);

                Background.mainTexture = m_uiMapData.m_miniMap;
                OnAreasChanged(); // updates the restricted overlay.
            }
        }

        /// <summary>
        /// Rebuilds the overlay texture from the current mission areas. An existing Texture2D is
        /// cleared and redrawn in place; with none, the first drawable area creates the texture and
        /// later ones are added to it.
        /// </summary>
        public void OnAreasChanged()
        {
            var tex = RestrictedOverlay.mainTexture as Texture2D;
            if (tex != null)
            {
                MissionAreaPlotter.Clear(tex);
            }

            List<Mission.Mission.Interfaces.IMissionAreaBase> allAreas = SolraDor.Utils.Singleton<Mission.MissionManager>.Instance.AreaManager.GetAreas();
            for (int i = 0; i < allAreas.Count; ++i)
            {
                // Areas that are not MissionArea instances, or are flagged not to render on the
                // minimap, are skipped.
                MissionArea area = allAreas[i] as MissionArea;
                if (area == null || area.Data.DoNotRenderOnMiniMap)
                {
                    continue;
                }

                if (tex == null)
                {
                    // The fill colour is picked from the area's colour array, indexed by the area
                    // type.
                    tex = MissionAreaPlotter.CreateAreaOverlay(area.ComputeAreaNodePositions(), m_uiMapData, area.FillColor[(int)area.Data.Type],
                        area.OtherFillColor, area.LineShift, area.LineWidth);
                }
                else
                {
                    tex = MissionAreaPlotter.AddAreaOverlay(tex, area.ComputeAreaNodePositions(), m_uiMapData, area.FillColor[(int)area.Data.Type],
                        area.OtherFillColor, area.LineShift, area.LineWidth);
                }
            }

            RestrictedOverlay.mainTexture = tex;
            RestrictedOverlay.depth = 1;
            // With no existing texture and no drawable area, tex stays null and the overlay object
            // is hidden.
            RestrictedOverlay.gameObject.SetActive(tex != null);
        }

        /// <summary>
        /// The helpers are unloaded and released, so the next OnMissionLoaded builds fresh ones.
        /// </summary>
        public void OnMissionUnload()
        {
            m_uiMapData = null;

            m_miniMapEntities.OnMissionUnload();
            m_miniMapEntities = null;

            m_miniMapMissionNodes.OnMissionUnload();
            m_miniMapMissionNodes = null;

            m_miniMapMovingAreas.OnMissionUnload();
            m_miniMapMovingAreas = null;
        }

        public void UpdateFrame(float _deltaTime)
        {
            // player could have been destroyed.
            // just stop here. everything will be reset on next mission load.
            if (LogicMain.Player == null)
                return;

            UpdateCameraRotation();

            // MAP UV AND REGION CALCULATIONS
            var localMapDimensions      = m_uiMapData.m_endPos - m_uiMapData.m_startPos;
            // The map's second coordinate is matched against world z. Example: start (0,0), end
            // (200,400), player at x=50, z=100 gives UV (0.25, 0.25).
            var localMapUV              = new Vector2((LogicMain.Player.transform.position.x - m_uiMapData.m_startPos.x) / localMapDimensions.x, (LogicMain.Player.transform.position.z - m_uiMapData.m_startPos.y) / localMapDimensions.y);
            // Region is (left, bottom, width, height) in UV. With UV (0.25, 0.25) and size 0.25 it
            // becomes (0.125, 0.125, 0.25, 0.25), which keeps the player in the centre.
            var mapRegion               = new Vector4(localMapUV.x - m_visibleSize / 2.0f, localMapUV.y - m_visibleSize / 2.0f, m_visibleSize, m_visibleSize);

            UpdateMaterialRegion(Background, mapRegion);
            UpdateMaterialRegion(RestrictedOverlay, mapRegion);

            var widget              = this.gameObject.GetComponent<UIWidget>();
            var uiMapSize           = widget.localSize;
            
            // A 200-wide widget gives a radius of 95.
            var playerRadius        = uiMapSize.x / 2.0f * 0.95f; // to account for a potential background border

            SolraDor.Debug.Profiling.Start("m_miniMapEntities.Update");
            m_miniMapEntities.Update(ref localMapDimensions, ref localMapUV, ref uiMapSize, playerRadius, CameraRotation);
            SolraDor.Debug.Profiling.Stop();

            SolraDor.Debug.Profiling.Start("m_miniMapMissionNodes.Update");
            m_miniMapMissionNodes.Update(ref localMapDimensions, ref localMapUV, ref uiMapSize, playerRadius, CameraRotation);
            SolraDor.Debug.Profiling.Stop();

            SolraDor.Debug.Profiling.Start("m_miniMapMovingAreas.Update");
            m_miniMapMovingAreas.Update(ref localMapDimensions, ref localMapUV, ref uiMapSize, playerRadius);
            SolraDor.Debug.Profiling.Stop();
        }

        /// <summary>
        /// The vector goes to the source material and also to the draw call's dynamic material when
        /// there is one, because the draw call may render with its own copy.
        /// </summary>
        private void UpdateMaterialRegion(UICustomTexture _texture, Vector4 _mapUV)
        {
            _texture.material.SetVector("_Region", _mapUV);

            var drawCall = _texture.drawCall;
            if (drawCall != null && drawCall.dynamicMaterial != null)
            {
                drawCall.dynamicMaterial.SetVector("_Region", _mapUV);
            }
        }

        private void UpdateCameraRotation()
        {
            bool isCodex     = AcierCameraController.Instance.CurrentStateType == AcierCameraController.ECameraState.Codex;
            if (!isCodex)   // Don't update the map orientation during codex inspection to avoid the map from spinning extremely fast
            {
                var cameraDirection = Camera.main.transform.forward;
                // Dropping the vertical part means camera pitch does not change the heading.
                cameraDirection.y   = 0;
                cameraDirection.Normalize();

                // Unsigned angle to world forward, signed by -x. Looking along +x gives -90, along
                // -x gives +90, and straight back gives 180, since Mathf.Sign(0) is 1. The widget
                // turns the opposite way around z.
                CameraRotation          = Vector3.Angle(cameraDirection, Vector3.forward) * Mathf.Sign(-cameraDirection.x);
                transform.localRotation = Quaternion.Euler(0, 0, -CameraRotation);
            }
        }
    }
}
