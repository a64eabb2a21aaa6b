/*
 * Plays a crowd agent's reaction to the hotspot of its current graph node once the agent is inside
 * the hotspot's trigger radius. The first qualifying PlayHotspotReactionInit call only records
 * NextHotspot and delays entry by a random time of up to one second. A later call after that delay
 * starts the reaction, then sets LeaveTime to the end of the trigger duration. Re-entry is blocked
 * until the duration plus Cooldown has passed. PlayHotspotReactionUpdate returns true while the
 * reaction lasts, then calls Reset and returns false.
 */
using System;
using Assets.Scripts.Animation;
using Assets.Scripts.Mission.Logic.Entities;
using SharedBaseLib.Core;
using static CrowdGraph;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Crowd
{
	public class CrowdReactToHotspot : MonoBehaviour
	{
		[HideInInspector]
		public CrowdBehavior CrowdBehavior;

		public static float Cooldown = 10;
		public float MinEnterTime = 0;
		public float LeaveTime = 0;

		public CrowdHotspotData Hotspot;
		public CrowdHotspotData NextHotspot;
		
		public void Reset()
		{
			// Only an active hotspot is cleared; with none set, nothing changes.
			if (Hotspot != null)
			{
				Animator animator = CrowdBehavior.Animator;
                if((ActionType)Hotspot.TriggerReactionType == ActionType.Perceive)
                    animator.SetCurrentStopAction(true);

                animator.SetCurrentReactionType(ReactionType.Invalid);
                Hotspot = null;
                NextHotspot = null;
            }
		}
		
		public void PlayHotspotReactionInit()
		{
            if (LogicMain.CurrentTime <= MinEnterTime || CrowdBehavior.CrowdFollowCrowdGraph.NodeData == null)
	            return;
	        
	        Animator animator = CrowdBehavior.Animator;
	        CrowdHotspotData hotspot = CrowdBehavior.CrowdFollowCrowdGraph.NodeData.Hotspot;

	        if (hotspot != null)
	        {
	        	float dist = (CrowdBehavior.Position - hotspot.Position).magnitude;
	        	if (dist < hotspot.TriggerRadius)
	        	{
	        		// The first visit only schedules entry. The else branch starts the reaction
	        		// for the hotspot found now.
	        		if(NextHotspot == null || (Hotspot != null && NextHotspot != Hotspot)) {
						NextHotspot = hotspot;
						MinEnterTime = LogicMain.CurrentTime + Random.value;
	        		// Don't play animation, randomize a bit first.
	        		} else {
						animator.SetCurrentReactionType(hotspot.TriggerReactionType);
						Hotspot = hotspot;
						MinEnterTime = LogicMain.CurrentTime + hotspot.TriggerDuration + Cooldown;
						LeaveTime = LogicMain.CurrentTime + hotspot.TriggerDuration;
					}
				}
			}
		}
		
		public bool PlayHotspotReactionUpdate()
		{
			if(LogicMain.CurrentTime > LeaveTime) {
				Reset();
				return false;
			}
			return true;
		}
	}
}
