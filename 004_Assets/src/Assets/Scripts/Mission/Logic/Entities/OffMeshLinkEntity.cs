/*
 * Wraps a Unity OffMeshLink, or a bare climb route with two positions, as an entity carrying
 * traversal data: start and end positions and locators, edge objects, parkour steps, link type and
 * climb route. The link-based constructor reads these once from the link's transforms and its
 * OffMeshLinkMeta component. The route-based constructor sets a ClimbDownLadder link with no
 * locators, edges or steps. Position, Scale and Rotation's setter go straight to the link's
 * transform; only Rotation's getter has a fallback for a missing link.
 */
using System.Collections.Generic;
using Assets.Scripts.Mission.Logic.Components;
using static Assets.Scripts.Mission.Logic.Components.InteractionLocators;
using Assets.Scripts.Mission.Selection;
using SolraDor.Utils.Extensions;
using UnityEngine;

namespace Assets.Scripts.Mission.Logic.Entities
{
    public class OffMeshLinkEntity : Entity, IDefinitionCarrier, IEntityStatsCarrier, ISelectable
    {
        public OffMeshLinkEntity(OffMeshLink _offMeshLink)
        {
            this.OffMeshLink = _offMeshLink;
            //Test if the _offMeshLink is still alive.
            if (_offMeshLink != null)
            {
                this.StartPosition = _offMeshLink.startTransform.position;
                this.EndPosition = _offMeshLink.endTransform.position;

                this.StartLocator = new Locator(this.OffMeshLink.startTransform.gameObject, null, null);
                this.EndLocator = new Locator(this.OffMeshLink.endTransform.gameObject, null, null);
                // The link's object must carry an OffMeshLinkMeta component. Without one,
                // GetComponent yields null and the field reads below throw.
                OffMeshLinkMeta offMeshLinkMeta = _offMeshLink.GetComponent<OffMeshLinkMeta>();
                this.EdgeList = offMeshLinkMeta.EdgeObjectList;
                this.LinkType = offMeshLinkMeta.Type;
                this.StepList = offMeshLinkMeta.ParkourStepList;
                this.ClimbRoute = offMeshLinkMeta.ClimbRoute;
            }
        }

        /// <summary>
        /// Builds a link-less entity for a climb route. OffMeshLink stays null, so the Rotation
        /// getter is the only transform-backed accessor usable on it.
        /// </summary>
        public OffMeshLinkEntity(ClimbRoute _route, Vector3 _startPosition, Vector3 _endPosition)
        {
            this.StartPosition = _startPosition;
            this.EndPosition = _endPosition;
            this.StartLocator = null;
            this.EndLocator = null;
            EdgeList = null;
            LinkType = eLinkType.ClimbDownLadder;
            StepList = null;
            ClimbRoute = _route;
        }

        public Locator StartLocator
        {
            get;
            private set;
        }

        public Locator EndLocator
        {
            get;
            private set;
        }

        public override EntityTypes.EType Type { get { return EntityTypes.EType.OffMeshLinkEntity; } }

        public override Definition Definition { get { return null; } }

        public override EntityStats EntityStats { get { return null; } }

        public OffMeshLink OffMeshLink {get; private set;}

        public Vector3 StartPosition { get; private set; }

        public Vector3 EndPosition { get; private set; }

        public List<EdgeObject> EdgeList { get; private set; }

        public List<ParkourStep> StepList { get; private set; }

        public eLinkType LinkType { get; private set; }

        public ClimbRoute ClimbRoute { get; private set; }
        
        /// <summary>
        /// Position, and Scale below, read and write the link's transform with no null check. They
        /// need an entity built from a live OffMeshLink.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                return this.OffMeshLink.transform.position;
            }
            set
            {
                this.OffMeshLink.transform.position = value;
            }
        }

        public Vector3 Scale { get { return this.OffMeshLink.transform.localScale; } set { this.OffMeshLink.transform.localScale = value; } }

        public Quaternion Rotation
        {
            get
            {
                if (this.OffMeshLink == null)
                {
                    // Fallback for entities built without a link: the rotation looks along
                    // EndPosition minus StartPosition after Mask with (1,0,1) is applied to that
                    // vector.
                    return Quaternion.LookRotation((this.EndPosition - this.StartPosition).Mask(new Vector3(1f, 0f, 1f)));
                }

                return this.OffMeshLink.transform.rotation;
            }
            set
            {
                this.OffMeshLink.transform.rotation = value;
            }
        }
    }
}
