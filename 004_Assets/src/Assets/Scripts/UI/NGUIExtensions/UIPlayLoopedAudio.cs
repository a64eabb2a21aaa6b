/*
 * Plays a looping sound while a button is held, after a delay. The audio controller ID is resolved
 * lazily from a serialized GUID string through the game database, and Awake creates and loads one
 * audio handle for it; assigning AudioController at runtime unloads that handle and builds a new
 * one. A press starts a coroutine that waits TriggerDelay milliseconds and plays only if the press
 * is still held, while a release stops the sound. OnDestroy stops the handle and then unloads it,
 * or defers the unload while it still reports playing.
 */
using UnityEngine;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Utils;
using System.Collections;
using Database;

namespace Assets.Scripts.UI.NGUIExtensions
{
    public class UIPlayLoopedAudio : MonoBehaviour
    {
        [SerializeField]
        private string m_guidString;
        private GameID m_audioController = GameID.Invalid;

        [SerializeField]
        private AudioControllerAsset m_audioAsset;

        [SerializeField]
        private float m_volume = 1.0f;

        /// <summary>
        /// Resolves the ID only while the cached value is invalid, so the database lookup runs
        /// again only until it succeeds; with an empty GUID string the invalid ID is returned as
        /// is.
        /// </summary>
        public GameID AudioController
        {
            get
            {
                if (!GameID.IsValid(m_audioController))
                {
                    if (!string.IsNullOrEmpty(m_guidString))
                    {
                        GameDB db = Main.SafeGameDb;
                        m_audioController = db.FindGameIdFromGuid(m_guidString);
                    }
                }

                return m_audioController;
            }

            // Keeps the GUID string in step with the ID so a later lazy lookup yields the same
            // controller; outside play mode only the fields change and no handle is created.
            set
            {
                m_audioController = value;
                m_guidString = value.GuidString;

                if (Application.isPlaying)
                {
                    if (m_handle != null)
                    {
                        m_handle.Stop();
                        m_handle.Unload();
                        m_handle = null;
                    }

                    // This reads the getter, so an invalid value can still resolve through the
                    // GUID string just copied from it.
                    if (GameID.IsValid(AudioController))
                    {
                        m_handle = AudioManager.Instance.CreateHandle(AudioController, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
                        m_handle.UnloadOnPlayFailed = false;
                        m_handle.Load();
                    }
                }
            }
        }

        /// <summary>
        /// A new volume also goes to an existing handle at once; Play applies it again anyway.
        /// </summary>
        public float Volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                if (m_handle != null)
                {
                    m_handle.Volume = m_volume;
                }
            }
        }

        private IAudioHandle m_handle;

        public void Awake()
        {
            // we always create the audio handle in Awake and not on OnEnable 
            // because the ContainerStackItem sends OnEnable events directly on transitions, not enabling/disabling the containers
            // the result is that the audio handle is loaded on OnEnable, but will not be unloaded on the next transition because there was no OnDisable call

            if (GameID.IsValid(AudioController))
            {
                m_handle = AudioManager.Instance.CreateHandle(AudioController, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
                m_handle.UnloadOnPlayFailed = false;
                m_handle.Load();
            }
        }

        public void Play()
        {
            if (m_handle == null) { return; }
   
            m_handle.Volume = Volume;

            // Stopping first makes every call restart the loop rather than leave a running one
            // going.
            m_handle.Stop();

            m_handle.Play(true);
        }

        public bool IsPlaying
        {
            get
            {
                return m_handle != null ? m_handle.IsPlaying : false;
            }
        }   

         
        /// <summary>
        /// Delay in milliseconds; the default 500 waits half a second before the loop starts.
        /// </summary>
        [SerializeField]
        int m_triggerDelay = 500;
        public int TriggerDelay
        { 
            get { return m_triggerDelay; }
            set { m_triggerDelay = value; }
        }  

        private bool m_isPressed = false;
    
        /// <summary>
        /// Treats the proxied button being in the Pressed state as a press and any other state as a
        /// release.
        /// </summary>
        public void PlayByButtonState( UIButtonProxy _proxy )
        {
            OnPress(_proxy.Button.state == UIButtonColor.State.Pressed);
        }
        
        private void OnPress(bool _isPressed)
        {
            // PlayDelayed reads this flag after its wait, so a release within the delay cancels
            // the pending start.
            m_isPressed = _isPressed;
            if (_isPressed)
            {
                StartCoroutine(PlayDelayed());                
            }
            else
            {
                Stop();
            }
        }

        private IEnumerator PlayDelayed()
        {
            // Integer milliseconds are divided by 1000.0f to get seconds, so 250 becomes 0.25.
            yield return new WaitForSeconds(TriggerDelay/1000.0f);
            if ( m_isPressed )
            {
                Play();
            }
        }

        public void Stop()
        {
            if (m_handle == null) { return; }
            m_handle.Stop();
        }

        public void OnDestroy()
        {
            if (m_handle != null)
            {
                m_handle.Stop();
                if (m_handle.IsPlaying)
                {
                    // A sound still playing after Stop unloads itself through UnloadAll once it
                    // has stopped; otherwise it is unloaded at once.
                    m_handle.ChangeStoppedFinishedStrategy(EStoppedFinishedStrategy.UnloadAll);
                }
                else
                {
                    m_handle.Unload();
                }
            }
        }
    }
}
