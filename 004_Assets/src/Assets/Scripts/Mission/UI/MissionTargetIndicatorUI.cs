/*
 * Shows on-screen indicators pointing to the nearest unfinished mission objectives. The list of
 * objective nodes is rebuilt whenever the mission phase reports progress, and each node keeps a
 * smoothed copy of its target positions. Each frame of an in-progress mission, UpdateFrame gathers
 * those positions for unfinished objectives and sorts them by squared distance to the main camera.
 * It then drives up to five pooled renderers, keeping one renderer per rank and releasing any
 * surplus. OnMissionLoaded must run first to attach the progress handler and build the list, and
 * OnMissionUnload detaches the handler and releases every renderer.
 */
using System;

using Assets.Scripts.Engine;
using Assets.Scripts.Engine.ExtensionMethods;
using static Assets.Scripts.Mission.Definitions.NpcData;
using Assets.Scripts.Mission.HUD;
using Assets.Scripts.Mission.Logic.Entities;
using Assets.Scripts.Mission.Logic.Stats;
using Assets.Scripts.Mission.Mission;
using Assets.Scripts.Mission.Mission.Interfaces;
using Assets.Scripts.Mission.UI.LogicInterface;
using Assets.Scripts.UI.Ingame;

using SharedBaseLib.System;

using SolraDor.Messenger;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;

using UnityEngine;

using AcierProtocol;

using SharedBaseLib.Core;

namespace Assets.Scripts.Mission.UI
{
    using Camera = UnityEngine.Camera;

    public class MissionTargetIndicatorUI : IUiSubSystem
    {
        /// <summary>
        /// Stays inactive until OnMissionLoaded decides by mission type.
        /// </summary>
        public MissionTargetIndicatorUI()
        {
            IsActive = false;
        }

        /// <summary>
        /// Scales how fast a smoothed target position follows its real position; see
        /// SmoothOutPositions.
        /// </summary>
        public static float s_targetDeltaFactor = 5f;
        /// <summary>
        /// This is compared against a squared distance, so 1000 means about 31.6 units. Targets
        /// nearer than that snap to their real position instead of being smoothed.
        /// </summary>
        public static float s_targetMinDistanceToSmooth = 1000f;

        /// <summary>
        /// Per-frame scratch list of candidate icons, filled and sorted in UpdateFrame and cleared
        /// at its end.
        /// </summary>
        private BBList<IconData> m_data = new BBList<IconData>();
        /// <summary>
        /// Rebuilt by UpdateMissionNodes whenever the mission phase reports progress.
        /// </summary>
        private readonly BBList<MiniMapMissionNode> m_missionNodes = new BBList<MiniMapMissionNode>();
        /// <summary>
        /// Holds the renderers currently shown, indexed by rank among the nearest targets. The list
        /// is kept across frames so a rank reuses its renderer.
        /// </summary>
        private readonly BBList<MissionTargetIndicatorRenderer> m_rdrInstances = new BBList<MissionTargetIndicatorRenderer>();

        public Vector2 BorderOffset
        {
            get;
            set;
        }

        public ScreenAnchor ScreenAnchor
        {
            get;
            set;
        }

        public EUISubSystem SubSystem
        {
            get { return EUISubSystem.MissionTargetIndicator; }
        }

        public bool IsActive
        {
            get;
            private set;
        }

        public bool InitiallyVisible
        {
            get { return true; }
        }

        internal class IconData
        {
            internal Vector3 position;
            internal IconMaterial material;
            /// <summary>
            /// Squared distance from the camera, used only for sorting and for the scale curve.
            /// </summary>
            internal float distance;
        }

        /// <summary>
        /// Each rebuild creates fresh nodes, which drops their smoothing history. The next frame
        /// therefore shows the targets' real positions before smoothing resumes.
        /// </summary>
        private void UpdateMissionNodes()
        {
            m_missionNodes.ClearIfNotEmpty();

            BBList<IMissionBase> missionEntries = Singleton<MissionManager>.Instance.Phase.MissionEntries;
            for (int missionEntryIndex = 0; missionEntryIndex < missionEntries.Count; ++missionEntryIndex)
            {
                IMissionBase entry = missionEntries[missionEntryIndex];

                // Entries without a map icon, or that are not objectives, get no indicator.
                if(entry.MapIcon == EMapIconType.Invalid_EMapIconType)
                    continue;

                IObjectiveBase objective = entry as IObjectiveBase;
                if(ReferenceEquals(objective, null))
                    continue;

                m_missionNodes.Add(new MiniMapMissionNode(entry));
            }
        }

        internal class MiniMapMissionNode
        {
            public readonly IMissionBase MissionNode;

            private readonly BBList<Vector3> m_lerpedTargetPositions = new BBList<Vector3>();
            private readonly BBList<Vector3> m_targetPos = new BBList<Vector3>();

            public MiniMapMissionNode(IMissionBase _node)
            {
                MissionNode = _node;
            }

            /// <summary>
            /// Objectives use their own target positions. Any other node falls back to its
            /// transform position as a MonoBehaviour, held in a one-element list that is reused
            /// between calls.
            /// </summary>
            public BBList<Vector3> GetTargetPositions(Vector3 _currentPos)
            {
                IObjectiveBase objective = MissionNode as IObjectiveBase;
                if (objective != null)
                {
                    return SmoothOutPositions(objective.TargetPositions, _currentPos);
                }

                if (m_targetPos.Count == 0)
                {
                    m_targetPos.Add(Vector3.zero);
                }

                MonoBehaviour mb = MissionNode as MonoBehaviour;
                m_targetPos[0] = mb.transform.position;
                return SmoothOutPositions(m_targetPos, _currentPos);
            }

            /// <summary>
            /// Returns this node's own list, which is overwritten on the next call, so callers must
            /// read it before calling again.
            /// </summary>
            private BBList<Vector3> SmoothOutPositions(BBList<Vector3> _newPositions, Vector3 _currentPos)
            {
                const float maxDist = 5000;

                // if position count differs simply discard it.
                BBList<Vector3> newPositions = _newPositions;

                // A change in count, including the first call when the history is empty, takes the
                // new positions as they are.
                if (_newPositions.Count == m_lerpedTargetPositions.Count)
                {
                    newPositions = new BBList<Vector3>();
                    for (int i = 0; i < _newPositions.Count; ++i)
                    {
                        float delta = 1f;
                        float distance = (_newPositions[i] - _currentPos).sqrMagnitude;

                        // Worked example with a squared distance of 2000 and a 0.016 s frame: (1 -
                        // 2000/5000) * 5 * 0.016 = 0.048, which is raised to the 0.05 floor below.
                        // At 5000 or more the factor is 0, so the floor alone moves the point 5%
                        // per frame. At 1000 or less delta stays 1 and the point snaps.
                        if (distance > s_targetMinDistanceToSmooth)
                        {
                            delta = Mathf.Clamp01((1f - Math.Min(distance, maxDist) / maxDist) * s_targetDeltaFactor * Time.deltaTime);
                        }

                        newPositions.Add(Vector3.Lerp(m_lerpedTargetPositions[i], _newPositions[i], Math.Max(delta, .05f)));
                    }
                }

                // copy it, because this would free the master copy otherwise
                m_lerpedTargetPositions.Clear();
                for (int i = 0; i < newPositions.Count; ++i)
                {
                    m_lerpedTargetPositions.Add(newPositions[i]);
                }
                return m_lerpedTargetPositions;
            }
        }

        public void UpdateFrame(float _deltaTime)
        {
            // Outside an in-progress mission every renderer is released, which starts its
            // fade-out, and the list is emptied.
            if (Singleton<MissionManager>.Instance.MissionState != global::Mission.EMissionState.InProgress)
            {
                for (int i = 0; i < m_rdrInstances.Count; ++i)
                {
                    m_rdrInstances[i].Release();
                }

                m_rdrInstances.ClearIfNotEmpty();
                return;
            }

            SolraDor.Debug.Profiling.Start("MissionTargetIndicatorUI.UpdateFrame");
            int dataCount = 0;
            // Mission Targets
            int missionNodeCount = m_missionNodes.Count;
            if (missionNodeCount > 0)
            {
                // Distances are measured from the main camera.
                Vector3 camPos = Camera.main.transform.position;

                for (int i = 0; i < missionNodeCount; ++i)
                {
                    MiniMapMissionNode mmMissionNode = m_missionNodes[i];

                    // ignore finished objectives
                    global::Mission.EProgressState missionNodeState = mmMissionNode.MissionNode.Cast<IObjectiveBase>().VisualTrackerState;
                    // UpdateMissionNodes keeps only objectives, so every node in the list is an
                    // IObjectiveBase here.
                    if (missionNodeState == global::Mission.EProgressState.Fulfilled ||
                        missionNodeState == global::Mission.EProgressState.Failed)
                    {
                        continue;
                    }

                    BBList<Vector3> positions = mmMissionNode.GetTargetPositions(camPos);

                    int positionCount = positions.Count;

                    // Targets whose icon maps to Invalid are skipped. GetTargetPositions has still
                    // been called for them, so their smoothing history keeps updating.
                    IconMaterial missionTargetMaterial = TranslateMapIcon(mmMissionNode.MissionNode.MapIcon);

                    if (missionTargetMaterial != IconMaterial.Invalid)
                    {
                        for (int positionIndex = 0; positionIndex < positionCount; ++positionIndex)
                        {
                            Vector3 toPosition = positions[positionIndex] - camPos;
                            float distanceSqr = toPosition.sqrMagnitude;

                            m_data.Add(new IconData { distance = distanceSqr, material = missionTargetMaterial, position = positions[positionIndex] });
                        }
                    }
                }

                if (m_data.Count != 0)
                {
                    // Sorting by ascending squared distance puts the nearest targets first, across
                    // all objectives.
                    m_data.Sort((data1, data2) => data1.distance.CompareTo(data2.distance));

                    const float maxDistance = 1000f;

                    // At most five indicators are shown; with 8 candidates, only the 5 nearest get
                    // renderers.
                    int max = Math.Min(5, m_data.Count);
                    for (int j = 0; j < max; ++j)
                    {
                        IconData iconData = m_data[dataCount];

                        MissionTargetIndicatorRenderer missionTargetIndicatorRdr = null;

                        // A new renderer is fetched only when this rank has none yet. Otherwise
                        // the existing one is retargeted, and SetIcon returns early when the
                        // material is unchanged.
                        if (m_rdrInstances.Count <= dataCount)
                        {
                            missionTargetIndicatorRdr = MissionTargetIndicatorRenderer.Get(iconData.material);
                            m_rdrInstances.Add(missionTargetIndicatorRdr);
                        }
                        else
                        {
                            missionTargetIndicatorRdr = m_rdrInstances[dataCount];
                        }

                        missionTargetIndicatorRdr.SetIcon(iconData.material);
                        missionTargetIndicatorRdr.Position3D = iconData.position;
                        // Scale follows sin(d / 1000 * pi), where d is the squared distance capped
                        // at 1000. This gives 0.7 at d = 0, 1.0 at d = 500, and about 0.7 again
                        // from 1000 on.
                        missionTargetIndicatorRdr.Scale = (Mathf.Clamp01(Mathf.Sin((Math.Min(iconData.distance, maxDistance) / maxDistance) * Mathf.PI)) * .3f) + .7f;
                        dataCount++;
                    }
                }
            }

            // Renderers beyond this frame's count are released to fade out and dropped from the
            // list, so a later frame asks the pool again.
            while (dataCount < m_rdrInstances.Count)
            {
                m_rdrInstances[dataCount].Release();
                m_rdrInstances.RemoveAt(dataCount);
            }

            m_data.ClearIfNotEmpty();
            SolraDor.Debug.Profiling.Stop();
        }

        /// <summary>
        /// Groups map icon types into three indicator materials. Loot and every unlisted type give
        /// Invalid, which UpdateFrame skips.
        /// </summary>
        private IconMaterial TranslateMapIcon(EMapIconType _type)
        {
            IconMaterial mat = IconMaterial.Invalid;

            switch(_type)
            {
                case EMapIconType.Enemy_EMapIconType:
                case EMapIconType.Civilian:
                case EMapIconType.Helicopter:
                case EMapIconType.Camera:
                case EMapIconType.AlarmPoint:
                case EMapIconType.Chest_EMapIconType:
                case EMapIconType.RestrictedZone:
                case EMapIconType.FreeCaptured_EMapIconType:
                case EMapIconType.Archer:
                case EMapIconType.Champion:
                    mat = IconMaterial.MissionTargetIndicatorKill;
                    break;

                case EMapIconType.Assassinate_EMapIconType:
                case EMapIconType.UnknownTarget_EMapIconType:
                case EMapIconType.Target_EMapIconType:
                    mat = IconMaterial.MissionTargetIndicatorTarget;
                    break;

                case EMapIconType.Reach_EMapIconType:
                    mat = IconMaterial.MissionTargetIndicatorDestination;
                    break;

                case EMapIconType.Loot_EMapIconType:
                default:
                    break;
            }

            return mat;
        }

        public bool Tap(TapEvent _event)
        {
            return false;
        }

        public void OnMissionLoad()
        {
        }
        
        public void OnMissionLoaded()
        {
            // Indicators are off in free roaming, and only otherwise is the progress handler
            // attached.
            IsActive = SolraDor.Utils.Singleton<UiMain>.Instance.MissionType != EMissionType.Freeroaming;

            if (IsActive)
            {
                Singleton<MissionManager>.Instance.Phase.OnProgress += UpdateMissionNodes;

                // Builds the list once right away, since OnProgress only fires on later progress.
                UpdateMissionNodes();
            }
        }
        
        public void OnMissionUnload()
        {
            // The handler was attached only when active, so the detach is guarded the same way.
            if (IsActive)
            {
                m_missionNodes.ClearIfNotEmpty();

                for (int i = 0; i < m_rdrInstances.Count; ++i)
                {
                    m_rdrInstances[i].Release();
                }

                m_rdrInstances.ClearIfNotEmpty();

               Singleton<MissionManager>.Instance.Phase.OnProgress -= UpdateMissionNodes;
            }
            IsActive = false;
        }

        public void OnMissionUnloaded()
        {
        }

        public bool IsOnUi(Vector2 _mousePosition)
        {
            return false;
        }

        #region nil

        public void OnSceneLoaded()
        {
        }

        public void OnSceneUnload()
        {
        }

        public void OnCameraCreated()
        {
        }

        public void OnSharedUILoaded()
        {
        }

        public void OnMissionEnded()
        {
        }

        public void OnMissionOutroStarted()
        {
        }

        public void OnUIAlignmentChanged(bool _isRightHanded)
        {
        }

        public void OnUIReadyToUse()
        {
        }

        public void SetVisible(bool _value)
        {
            // Sets a static flag that every renderer reads in LateUpdate. When it is true, the
            // renderers drive their alpha to 0 without being released.
            MissionTargetIndicatorRenderer.ForceInvisible = !_value;
        }
        #endregion
    }
}
