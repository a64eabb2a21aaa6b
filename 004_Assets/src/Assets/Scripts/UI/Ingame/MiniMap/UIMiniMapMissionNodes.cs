/*
 * Shows minimap icons for the current mission phase's entries, one icon per target position.
 * OnMissionLoaded stores the map data, subscribes to phase progress and builds a
 * MiniMapMissionNode for each distinct entry that has a map icon, and each progress event rebuilds
 * that list. Update recreates a node's icons whenever its target count changes, converts target
 * world positions into player-relative offsets clamped to the background radius, and decides
 * visibility. That decision uses the mission state, the clamping flag and, for mission areas,
 * whether an area edge is already within view. OnMissionUnload unsubscribes and destroys all
 * icons.
 */
using System.Collections.Generic;
using AcierProtocol;
using Assets.Scripts.Engine;
using Assets.Scripts.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using SolraDor.Utils;
using UnityEngine;

namespace Assets.Scripts.UI.Ingame.MiniMap
{
    public class UIMiniMapMissionNodes
    {
        /// <summary>
        /// Same zoom fraction as for entity icons: normalized offsets are divided by it.
        /// </summary>
        private readonly float m_visibleSize;
        private GameObject m_goRoot;
        private Object m_iconTemplet;
        private UIMapData m_uiMapData;
        private readonly List<MiniMapMissionNode> m_missionNodes = new List<MiniMapMissionNode>();

        public UIMiniMapMissionNodes(GameObject _parent, Object _iconTemplate, float _visibleSize)
        {
            m_iconTemplet = _iconTemplate;
            m_visibleSize = _visibleSize;

            m_goRoot = NGUITools.AddChild(_parent);
            m_goRoot.name = "MissionNodes";
        }

        public void OnMissionLoaded(UIMapData _uiMapData)
        {
            m_uiMapData = _uiMapData;
            // Subscribes before the first build, so every later phase progress triggers a rebuild.
            Singleton<MissionManager>.Instance.Phase.OnProgress += OnMissionProgressed;
            UpdateMissionNodes();
        }

        public void OnMissionUnload()
        {
            Singleton<MissionManager>.Instance.Phase.OnProgress -= OnMissionProgressed;

            for (int i = 0; i < m_missionNodes.Count; i++)
            {
                m_missionNodes[i].Destroy();
            }
            m_missionNodes.Clear();

            m_iconTemplet = null;
            m_goRoot = null;
            m_uiMapData = null;
        }

        private void OnMissionProgressed()
        {
            UpdateMissionNodes();
        }

        /// <summary>
        /// A rebuild destroys every icon. New nodes start with no GameObjects, so Update sees a
        /// count mismatch and creates their icons on the next frame.
        /// </summary>
        private void UpdateMissionNodes()
        {
            for (int i = 0; i < m_missionNodes.Count; i++)
            {
                m_missionNodes[i].Destroy();
            }
            m_missionNodes.Clear();

            // The HashSet drops repeated entries, so each mission entry gets at most one node.
            HashSet<IMissionBase> missionObjectives = new HashSet<IMissionBase>();
            foreach (IMissionBase missionObjective in Singleton<MissionManager>.Instance.Phase.MissionEntries)
            {
                missionObjectives.Add(missionObjective);
            }

            foreach (IMissionBase missionNode in missionObjectives)
            {
                if (missionNode.MapIcon == EMapIconType.Invalid_EMapIconType)
                {
                    continue;
                }

                MiniMapMissionNode miniMapNode = new MiniMapMissionNode(missionNode);
                m_missionNodes.Add(miniMapNode);
            }
        }

        public void Update(ref Vector2 _mapSize, ref Vector2 _playerPosition, ref Vector2 _bgSize, float _bgRadius, float _cameraRotation)
        {
            int mapNodesLength = m_missionNodes.Count;
            for (int i = 0; i < mapNodesLength; i++)
            {
                MiniMapMissionNode miniMapMissionNode = m_missionNodes[i];

                List<Vector3> targetPositions = miniMapMissionNode.GetTargetPositions();
                int targetPositionCount = targetPositions.Count;

                // Any change in the number of target positions destroys all of the node's icons
                // and creates one new icon per position.
                if (targetPositionCount != miniMapMissionNode.GameObjects.Count)
                {
                    miniMapMissionNode.Destroy();
                    for (int j = 0; j < targetPositionCount; j++)
                    {
                        GameObject iconGo = AddMapIcon(miniMapMissionNode.MissionNode.MapIcon);

                        if (iconGo != null)
                        {
                            miniMapMissionNode.GameObjects.Add(iconGo);
                        }
                    }
                }

                for (int j = 0; j < targetPositionCount; j++)
                {
                    GameObject iconGo = miniMapMissionNode.GameObjects[j];

                    // The map check depends only on the mission entry, not on j, so every target
                    // of one node gets the same result.
                    bool updateVisibility = IsVisibleOnMap(miniMapMissionNode.MissionNode, _mapSize, _playerPosition);

                    Vector2 offset = Vector2.zero;
                    if (updateVisibility)
                    {
                        Vector3 position = targetPositions[j];

                        Vector2 uiPositionOffset = new Vector2((position.x - m_uiMapData.m_startPos.x) / _mapSize.x, (position.z - m_uiMapData.m_startPos.y) / _mapSize.y);

                        // Change the position from given Map.Size to Visible.Size
                        uiPositionOffset.x = (uiPositionOffset.x - _playerPosition.x) / m_visibleSize;
                        uiPositionOffset.y = (uiPositionOffset.y - _playerPosition.y) / m_visibleSize;

                        // Apply background scale and zoom
                        offset = new Vector2(uiPositionOffset.x * _bgSize.x, uiPositionOffset.y * _bgSize.y);

                        // Check if POI is clamped
                        bool isIconClamped = true;
                        // The flag stays true while the offset lies within the radius and becomes
                        // false once the icon is pulled onto the rim. For example, radius 100 and
                        // offset (120, 160), magnitude 200, becomes (60, 80).
                        if (offset.magnitude > _bgRadius)
                        {
                            isIconClamped = false;
                            offset.Normalize();
                            offset *= _bgRadius;
                        }

                        updateVisibility = IsIconVisible(miniMapMissionNode, isIconClamped);
                    }

                    if (iconGo.activeSelf != updateVisibility)
                    {
                        iconGo.SetActive(updateVisibility);
                    }

                    if (!updateVisibility)
                    {
                        continue;
                    }

                    // Mission icons always take the camera rotation.
                    iconGo.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, _cameraRotation);
                    iconGo.transform.localPosition = new Vector3(offset.x, offset.y, 0.0f);
                }
            }
        }

        /// <summary>
        /// Projects the point onto segment AB. A non-positive dot product means the closest point
        /// is A, and a dot product of at least |AB|² means it is B. Example: A(0,0), B(10,0),
        /// P(4,3) gives dot 40 and |AB|² 100, so t = 0.4, the projection is (4,0) and the distance
        /// is 3.
        /// </summary>
        private float pointSegmentDistance(Vector2 point, Vector2 _lineA, Vector2 _lineB)
        {
            Vector2 pointToA = point - _lineA;
            Vector2 lineAtoB = _lineB - _lineA;

            float lineSquareMagnitude = Vector2.Dot(lineAtoB, pointToA);
            if (lineSquareMagnitude <= 0)
            {
                return pointToA.magnitude;
            }

            float lineMagnitude = Vector2.Dot(lineAtoB, lineAtoB);
            if (lineMagnitude <= lineSquareMagnitude)
            {
                return (_lineB - point).magnitude;
            }

            float t = lineSquareMagnitude / lineMagnitude;
            Vector2 projPoint = _lineA + t * lineAtoB;
            float pointProjectionDistance = (point - projPoint).magnitude;

            return pointProjectionDistance;
        }

        /// <summary>
        /// Entries other than mission areas are visible whenever their icon is valid. An area is
        /// hidden when the player stands inside it, or when any of its edges is closer to the
        /// player than miniMapSize, because the area itself is then in view.
        /// </summary>
        private bool IsVisibleOnMap(IMissionBase _missionBase, Vector2 _mapSize, Vector2 _playerPosition)
        {
            if (_missionBase.MapIcon == EMapIconType.Invalid_EMapIconType)
            {
                return false;
            }

            if (!(_missionBase is MissionArea))
            {
                return true;
            }

            // Converts the view size to world units from the map width: a 400-wide map with
            // m_visibleSize 0.2 gives 400 × 0.2 × 0.375 = 30.
            float miniMapSize = _mapSize.x * m_visibleSize * 0.75f * 0.5f;

            var boundMissionArea = _missionBase as MissionArea;
            if (boundMissionArea == null)
            {
                return false;
            }

            // Turns the normalized player position back into world X/Z; only the local copy of the
            // parameter changes.
            _playerPosition = Vector2.Scale(_playerPosition, _mapSize) + m_uiMapData.m_startPos;

            if (boundMissionArea.IsInside(new Vector3(_playerPosition.x, 0, _playerPosition.y)))
            {
                return false;
            }

            int nodesCount = boundMissionArea.AreaNodes.Count;
            for (int i = 0; i < nodesCount; i++)
            {
                AreaNode pointA = boundMissionArea.AreaNodes[i];
                // The modulo wraps the last node back to the first, so the closing edge of the
                // polygon is checked too.
                AreaNode pointB = boundMissionArea.AreaNodes[(i + 1) % nodesCount];

                float dist = pointSegmentDistance(_playerPosition, new Vector2(pointA.transform.position.x, pointA.transform.position.z),
                    new Vector2(pointB.transform.position.x, pointB.transform.position.z));

                if (dist < miniMapSize)
                {
                    return false;
                }
            }

            return true;
        }

        private GameObject AddMapIcon(EMapIconType _iconType)
        {
            if (_iconType == EMapIconType.Invalid_EMapIconType)
            {
                return null;
            }

            GameObject go = NGUITools.AddChild(m_goRoot, (GameObject)m_iconTemplet);

            UISprite sprite = go.GetComponent<UISprite>();
            // Unlike entity icons, the sprite is set with true as the third argument and isPlayer
            // false.
            UIMiniMapUtil.SetSpriteByMapIconType(_iconType, sprite, true, false);

            return go;
        }

        /// <summary>
        /// Inactive entries and entries with an Invalid icon are hidden. Otherwise an icon shows
        /// while it is inside the radius, or on the rim when ClampMapIconOnBorder is set. Mission
        /// areas show only on the rim: an area with _isOnMap true returns false.
        /// </summary>
        private static bool IsIconVisible(MiniMapMissionNode _miniMapMissionNode, bool _isOnMap)
        {
            if (!_miniMapMissionNode.MissionNode.IsActive)
            {
                return false;
            }

            if (_miniMapMissionNode.MissionNode.MapIcon == EMapIconType.Invalid_EMapIconType)
            {
                return false;
            }

            bool canBeVisible = _isOnMap || _miniMapMissionNode.MissionNode.MissionData.ClampMapIconOnBorder;

            if (canBeVisible && _miniMapMissionNode.MissionNode is MissionArea && _isOnMap)
            {
                canBeVisible = false;
            }

            return canBeVisible;
        }

        /// <summary>
        /// Pairs one mission entry with the icon objects created for its target positions; Update
        /// keeps GameObjects the same length as the target list.
        /// </summary>
        private class MiniMapMissionNode
        {
            public readonly IMissionBase MissionNode;
            public readonly List<GameObject> GameObjects = new List<GameObject>();
            private readonly List<Vector3> m_targetPositions = new List<Vector3>();

            public MiniMapMissionNode(IMissionBase _node)
            {
                MissionNode = _node;
            }

            public void Destroy()
            {
                for (int i = 0; i < GameObjects.Count; i++)
                {
                    Object.Destroy(GameObjects[i]);
                }

                GameObjects.Clear();
            }

            /// <summary>
            /// Objectives return their own TargetPositions list. Other entries with a valid icon
            /// reuse a one-element cache that is refreshed from the entry's transform, with the
            /// entry read as a MonoBehaviour.
            /// </summary>
            public List<Vector3> GetTargetPositions()
            {
                IObjectiveBase objectiveBase = (MissionNode as IObjectiveBase);
                if (objectiveBase != null)
                {
                    return objectiveBase.TargetPositions;
                }

                // An Invalid icon yields the empty cache, so Update creates no icons for that
                // node.
                if (MissionNode.MapIcon == EMapIconType.Invalid_EMapIconType)
                {
                    return m_targetPositions;
                }

                if (m_targetPositions.Count == 0)
                {
                    m_targetPositions.Add(Vector3.zero);
                }

                MonoBehaviour monoBehaviour = (MissionNode as MonoBehaviour);
                m_targetPositions[0] = monoBehaviour.transform.position;
                return m_targetPositions;
            }

            public override string ToString()
            {
                return MissionNode.MissionData.ToString();
            }
        }
    }
}
