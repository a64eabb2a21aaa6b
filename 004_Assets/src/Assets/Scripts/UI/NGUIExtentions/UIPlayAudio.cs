/*
 * Plays a UI sound when a chosen NGUI input event reaches the object, or when the object is
 * enabled. The controller ID is resolved lazily from a serialized GUID, and Awake creates and
 * loads a single handle that later calls reuse. Each event handler compares the incoming event
 * with TriggerEvent and funnels into Play, which applies the Once limit and the play type.
 * OnDestroy unloads the handle right away if it is idle, otherwise switches it to the UnloadAll
 * strategy.
 */
using UnityEngine;
using Assets.Scripts.Audio;
using Assets.Scripts.UI.Utils;
using Database;

namespace Assets.Scripts.UI.NGUIExtentions
{
	public class UIPlayAudio : MonoBehaviour
	{
	    [SerializeField]
        private string m_guidString;
        private GameID m_audioController = GameID.Invalid;

        [SerializeField]
        private AudioControllerAsset m_audioAsset;

		[SerializeField]
		private ETriggerEvent m_triggerEvent;
		public enum ETriggerEvent
		{
			Click,
			HoverIn,
			HoverOut,
			Pressed,
			Released,
			Selected,
			Deselected,
			Enabled,
            /// <summary>
            /// No handler matches None, so the sound then plays only when Play is called directly.
            /// </summary>
            None,
		}

		[SerializeField]
		private EPlayType m_playType;
		public enum EPlayType
		{
			/// <summary>
			/// Stops and restarts the sound on every trigger.
			/// </summary>
			StopAndPlay,
			/// <summary>
			/// Ignores triggers while the sound is still playing.
			/// </summary>
			PlayIfNotPlaying,
		}
        
        /// <summary>
        /// When true, Play acts only the first time for the lifetime of this component.
        /// </summary>
        [SerializeField]
        private bool m_once = false;

        [SerializeField]
        private float m_volume = 1.0f;
        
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

            // Swapping the controller at runtime unloads the old handle and loads a new one; in
            // edit mode only the serialized fields change.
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

                    if (GameID.IsValid(AudioController))
                    {
                        m_handle = AudioManager.Instance.CreateHandle(AudioController, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
                        m_handle.UnloadOnPlayFailed = false;
                        m_handle.Load();
                    }
                }
            }
        }

        public ETriggerEvent TriggerEvent
        {
            get { return m_triggerEvent; }
            set { m_triggerEvent = value; }
        }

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

        public EPlayType PlayType
        {
            get { return m_playType; }
            set { m_playType = value; }
        }

        public bool Once
        {
            get { return m_once; }
            set { m_once = value; }
        }

        private IAudioHandle m_handle;
        private bool m_hasBeenPlayed;

		private void Awake()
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

		private void OnEnable()
		{
			// Besides the enable callback, the object's own active flag must be set before an
			// Enabled trigger plays.
			if (m_triggerEvent == ETriggerEvent.Enabled && gameObject.activeSelf)
			{
				Play();
			}
		}

        public void Play()
        {
            // The played flag is set before the play type is applied, so with Once on, a
            // PlayIfNotPlaying call skipped because the sound was already playing still uses up
            // the single play.
            if (m_handle == null || (m_once && m_hasBeenPlayed)) { return; }
            m_hasBeenPlayed = true;
            m_handle.Volume = Volume;

            if (PlayType == EPlayType.StopAndPlay)
            {
                m_handle.Stop();

                m_handle.Play();
            }
            else if (PlayType == EPlayType.PlayIfNotPlaying)
            {
                if (!m_handle.IsPlaying)
                {
                    m_handle.Play();
                }                
            }
        }

		private void OnClick() 
		{ 
			if (TriggerEvent == ETriggerEvent.Click) { Play(); }
		}

		/// <summary>
		/// HoverIn plays on entering and HoverOut on leaving; other trigger types ignore hover.
		/// </summary>
		private void OnHover(bool _isHover)
		{
			if (TriggerEvent == ETriggerEvent.HoverIn && _isHover) { Play(); }
			else if (TriggerEvent == ETriggerEvent.HoverOut && !_isHover) { Play(); }
		}

		private void OnPress(bool _isPressed) 
		{ 
			if (TriggerEvent == ETriggerEvent.Pressed && _isPressed) { Play(); }
			else if (TriggerEvent == ETriggerEvent.Released && !_isPressed) { Play(); }
		}

		private void OnSelect(bool _isSelected)
		{
			if (TriggerEvent == ETriggerEvent.Selected && _isSelected){ Play(); }
			else if (TriggerEvent == ETriggerEvent.Deselected && !_isSelected) { Play();}
		}

		private void OnDestroy()
		{
            if (m_handle != null)
            {
                // No Stop is issued here, so a playing sound is left running and the handle is
                // switched to the UnloadAll strategy instead of being unloaded at once.
                if (m_handle.IsPlaying)
                {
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
