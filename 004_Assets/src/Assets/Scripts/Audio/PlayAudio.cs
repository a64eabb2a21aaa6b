/*
 * Plays one audio controller once the component is enabled and a start delay has passed,
 * optionally looping and, for loops, stopping after a stop delay. The handle comes from the
 * serialized asset in Awake or from ReloadAudioHandle. Enabling starts a load tracked by
 * m_isLoading and m_isLoaded through the handle's OnLoaded callback. Disabling resets the timers
 * and releases the handle. A sound still playing that does not loop is left to finish, with its
 * finished strategy switched to UnloadAll and its channel detached. Loops and idle handles are
 * stopped and unloaded at once.
 */
using Database;

namespace Assets.Scripts.Audio
{

    using Database;

    using UnityEngine;

    public class PlayAudio : MonoBehaviour
    {
        [SerializeField]
        private AudioControllerAsset m_audioAsset;

        [SerializeField]
        private float m_startDelay;

        [SerializeField]
        private float m_stopDelay;

        [SerializeField]
        private bool m_loop;

        private IAudioHandle m_handle;
        private bool m_isLoaded;
        private bool m_isLoading;

        private bool m_wasPlayCalled;
        private float m_startDelayTick;
        private float m_stopDelayTick;

        public float StartDelay
        {
            get { return m_startDelay; }
            set { this.m_startDelay = value; }
        }

        public float StopDelay
        {
            get { return m_stopDelay; }
            set { this.m_stopDelay = value; }
        }

        public bool Loop
        {
            get { return m_loop; }
            set { this.m_loop = value; }
        }

        public AudioSource Audio { get; private set; }

        /// <summary>
        /// A null argument falls back to the asset's GameId, or to GameID.Invalid without an asset.
        /// The old handle is released first, and loading restarts only while enabled.
        /// </summary>
        public void ReloadAudioHandle(GameID _audioController = null)
        {
            if (m_handle != null)
            {
                this.OnDisable();
            }

            GameID audioController = _audioController ?? (m_audioAsset != null ? m_audioAsset.GameId : GameID.Invalid);
            m_handle = AudioManager.Instance.CreateHandle(audioController, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);

            if (this.enabled)
            {
                this.OnEnable();
            }
        }

        private void Awake()
        {
            if (m_audioAsset != null)
            {
                m_handle = AudioManager.Instance.CreateHandle(m_audioAsset.GameId, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
            }
            // Audio is assigned with or without an asset: PlayAudioTrigger reads it right after
            // adding this component without one.
            Audio = this.GetComponent<AudioSource>();
        }

        private void OnEnable()
        {
            Load();
        }

        private void OnDisable()
        {
            this.m_wasPlayCalled = false;
            // Zeroing the ticks means re-enabling waits the full start delay again.
            this.m_startDelayTick = 0;
            this.m_stopDelayTick = 0;
            this.m_isLoading = false;

            // Shares the release logic with destruction.
            OnDestroy();
        }

        protected bool AllowUpdate()
        {
            return this.m_handle != null;
        }

        protected bool AllowStartTick()
        {
            return !this.m_wasPlayCalled;
        }

        /// <summary>
        /// Only loops with a positive stop delay are timed out. One-shots, and loops with a stop
        /// delay of 0, are never stopped here.
        /// </summary>
        protected bool AllowStopTick()
        {
            return this.m_loop && this.m_stopDelay > 0;
        }

        private void Update()
        {
            if (!AllowUpdate())
            {
                return;
            }

            // Until Play runs, the start tick accumulates: a startDelay of 0.5 at 60 frames per
            // second plays after about 30 frames.
            if (AllowStartTick())
            {
                this.m_startDelayTick += Time.deltaTime;
                if (this.m_startDelayTick >= this.m_startDelay)
                {
                    this.Play();
                }
            }
            else if (AllowStopTick())
            {
                this.m_stopDelayTick += Time.deltaTime;
                if (this.m_stopDelayTick >= this.m_stopDelay)
                {
                    // The stop tick is never reset here, so Stop is called again every later
                    // frame.
                    m_handle.Stop();
                }
            }
        }

        private void Play()
        {
            // Does nothing when already loaded or loading, so Play can run before OnLoaded fires.
            Load();
            m_handle.Play(m_loop, GetComponent<AudioSource>());

            this.m_wasPlayCalled = true;
        }

        private void Load()
        {
            if (m_handle != null && !m_isLoaded && !m_isLoading)
            {
                m_isLoading = true;
                // The callback is added before Load, so a load that completes inside that call is
                // still recorded.
                m_handle.LoadStrategyEvent.OnLoaded.Add(OnLoaded);
                m_handle.Load();
            }
        }

        private void Unload()
        {
            m_isLoaded = false;
            m_isLoading = false;
            m_handle.Stop();
            // Removes the callback added in Load.
            m_handle.LoadStrategyEvent.OnLoaded.Remove(OnLoaded);
            m_handle.Unload();
        }

        private void OnLoaded(params object[] _objects)
        {
            m_isLoaded = true;
            m_isLoading = false;
        }

        private void OnDestroy()
        {
            if (m_handle != null)
            {
                if (m_handle.IsPlaying)
                {
                    if (m_loop)
                    {
                        Unload();
                    }
                    else
                    {
                        // Cleared so that a later Load starts a fresh load for this handle.
                        m_isLoaded = false;
                        m_handle.ChangeStoppedFinishedStrategy(EStoppedFinishedStrategy.UnloadAll);
                        m_handle.DetachChannelFromParent();
                    }
                }
                else
                {
                    Unload();
                }
            }
        }
    }
}
