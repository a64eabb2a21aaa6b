/*
 * Makes a pigeon fly off when colliders enter its trigger, and brings it back later. Start caches
 * the animator, renderer and optional sound updater, starts the idle loop at a random point and
 * begins a random pecking loop. A count of overlapping colliders means only the first entry
 * launches a takeoff and only the last exit schedules Reset. Hide runs 3 s after takeoff, and
 * Reset shows the bird again unless it is on screen.
 */
using System;
using System.Collections;
using Assets.Scripts.Mission.Logic;
using Assets.Scripts.Mission.Logic.Entities;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PigeonTakeoffTrigger : MonoBehaviour
{
	// Use this for initialization
	public void Start()
	{
		m_Animator = gameObject.GetComponent<Animator>();
		m_Renderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
        m_soundStartStateUpdater = gameObject.GetComponent<AnimatorSoundStartStateUpdater>();
		
		//Offset animations
		m_Animator.Play("PigeonIdle", 0, UnityEngine.Random.Range(0f, 1f));
		StartCoroutine(PeckingCycle());
    }

    public void OnTriggerEnter( Collider other )
    {
        if ( m_triggerRefCount == 0 )
        {
            if( m_soundStartStateUpdater != null ) {
                m_soundStartStateUpdater.enabled = true;
            }
            // Random.Range with ints excludes the upper bound, so with s_NumberOfTakeOffs at 3 the
            // TakeOffID is 1 or 2; 0 is the resting value that Reset writes back.
            m_Animator.SetInteger(s_TakeOffIDHash, UnityEngine.Random.Range(1, s_NumberOfTakeOffs));
            Invoke("Hide", s_HideDelay);
            if (other != null)
            {
                GameObject otherGo = other.gameObject;
                if (otherGo != null)
                {
                    // Only a takeoff caused by the player entity counts toward the mission's
                    // flushed-pigeon tally.
                    GameObjectEntity otherEntity = Helpers.TryGetEntity(otherGo);
                    if (otherEntity == LogicMain.PlayerEntity)
                    {
                        LogicMain.MissionResult.IncreaseFlushedPigeons();
                    }
                }
            }
        }
        m_triggerRefCount++;
    }

    public void OnTriggerExit( Collider other )
    {
        m_triggerRefCount--;

        if ( m_triggerRefCount == 0 )
        {
            if( m_soundStartStateUpdater != null ) {
                m_soundStartStateUpdater.enabled = false;
            }
            // Cancelling first keeps a single pending Reset, so each time the trigger empties the
            // 20 s wait restarts instead of stacking calls.
            CancelInvoke("Reset");
            Invoke("Reset", s_ResetDelay);
        }
        
    }

    public void Reset()
    {
		//if the pigeon is on the screen, we don't respawn it
        if (Camera.main != null)
        {
            Vector3 viewPos = Camera.main.WorldToViewportPoint(transform.position);
            // Viewport z above 0 means the point is in front of the camera, and x,y inside 0..1
            // means it is on screen; then the respawn is pushed back another s_ResetDelay and
            // checked again.
            if (viewPos.z > 0f && new Rect( 0, 0, 1, 1 ).Contains( viewPos ))
            {
                CancelInvoke( "Reset" );
                Invoke( "Reset", s_ResetDelay );
                return;
            }
        }
		
		//Otherwise, all is good, the player is not looking at the birds, we can respawn it in
		m_Animator.SetInteger( s_TakeOffIDHash, 0 );
		m_Renderer.enabled = true;
    }

    public void Hide()
    {
        m_Renderer.enabled = false;
    }

    private IEnumerator PeckingCycle()
    {
        while( true)
        {
            // Range(0, 25) yields 0..24, so each 0.75 s tick has a 1 in 25 chance of triggering a
            // peck.
            if( UnityEngine.Random.Range(0, 25) == 0 )
            {
                m_Animator.SetTrigger(s_PeckingHash);
            }
            yield return new WaitForSeconds(0.75f);
        }
    }

    public void OnDestroy()
    {
        StopAllCoroutines();
    }

    private static int s_TakeOffIDHash = Animator.StringToHash("TakeOffID");
    private static int s_PeckingHash = Animator.StringToHash("StartPecking");

    private static int s_NumberOfTakeOffs = 3;
    private static float s_ResetDelay = 20f;  // seconds until respawn
    private static float s_HideDelay = 3f;      // seconds until the pigeon is removed, from the moment the flush-bird script triggers

    private Animator m_Animator;
    private SkinnedMeshRenderer m_Renderer;
    private AnimatorSoundStartStateUpdater m_soundStartStateUpdater;

    /// <summary>
    /// Number of colliders currently inside the trigger; takeoff and reset logic only acts when it
    /// crosses 0.
    /// </summary>
    private int m_triggerRefCount;
}
