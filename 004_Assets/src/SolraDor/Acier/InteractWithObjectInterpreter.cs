/*
 * Lets the player leave an object interaction by tapping the ground. Icon taps from
 * IconInterpreter are tried first. If none is handled, the tap ray from the main camera is
 * intersected with a horizontal plane at the player's height. The hit point goes to the hotspot
 * service's LeaveInteraction. The other overrides only forward to the base class.
 */
using UnityEngine;

using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;

using LogicInterface = Assets.Scripts.Mission.Logic.Components.LogicInterface;
using PlayerHelper = Assets.Scripts.Mission.Logic.PlayerHelper;

// using IndicatorManager = Assets.Scripts.Mission.Selection.IndicatorManager; (names no type of the project; unused)

using SharedBaseLib.System;
using SolraDor.Messenger;

using Layers = SharedBaseLib.System.Layers;

// using EntityCategory = Assets.Scripts.Mission.Logic.EntityCategory; (names no type of the project; unused)
using SolraDor;
using Assets.Scripts.Mission.UI;
using SolraDor.Utils;
using SolraDor.Utils.Extensions;
using Assets.Scripts.Mission.Motion.Hotspots;

namespace SolraDor.Acier
{
    public class InteractWithObjectInterpreter: IconInterpreter
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// A plane with normal up and distance d holds points where y equals -d.
        /// </summary>
        Plane m_dragPlane = new Plane(Vector3.up, 0);
        #endregion


        public InteractWithObjectInterpreter()
        {

        }


        public override bool OnSecondTap(TapEvent _event)
        {
            return OnTap(_event);
        }


        public override bool OnTap(TapEvent _event)
        {
            bool handled = base.OnTap(_event);
            if (!handled)
            {
                // Reached only when no icon accepted the tap; it reads _event.Position rather than
                // ScreenPosition.
                handled = EvaluateGetOutTap(_event.Position);
            }
            return handled;
        }

        public override IconMaterial GetDefaultActionIcon()
        {
            // The base icon is returned whether or not it is Invalid.
            var ret = base.GetDefaultActionIcon();
            if (ret != IconMaterial.Invalid)
                return ret;

            return IconMaterial.Invalid;
        }

        public override bool OnTriggerDefaultAction()
        {
            if (base.OnTriggerDefaultAction())
                return true;

            return false;
        }

        public override bool OnDrag(DragEvent _event)
        {
            return base.OnDrag(_event);
        }



        public override bool OnSwipe(SwipeEvent _event)
        {
            return base.OnSwipe(_event);
        }


        public override bool OnTwist(TwistEvent _event)
        {
            return base.OnTwist(_event);
        }


        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        bool EvaluateGetOutTap(Vector2 _position)
        {
            NavMeshAgent navMeshAgent = IconInterpreter.NavMeshAgent;
            // The player must exist here, since the agent is used without a null check.
            Vector3 posPlayer = navMeshAgent.transform.position;

            // For example, a player at y=3 gives a distance of -3, which puts the plane at y=3.
            m_dragPlane.distance = -posPlayer.y;
            Ray ray = Camera.main.ScreenPointToRay(_position);

            Vector3 hitPoint;
            // RayCast fails when the ray is parallel to the plane or meets it behind its origin;
            // the tap is then unhandled.
            if (m_dragPlane.RayCast(ray, out hitPoint))
            {
                return HotspotService.Instance.InteractableMissionObjectManager.LeaveInteraction(PlayerHelper.Entity, hitPoint);
            }

            return false;
        }
    }
}
