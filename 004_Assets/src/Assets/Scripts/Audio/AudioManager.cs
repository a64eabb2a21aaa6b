/*
 * Plays sounds defined in the game database through a single AudioManager that Init creates.
 * CreateHandle builds an AudioHandle that pairs a controller with a load strategy and a
 * stop/finish strategy. The handle's Play calls the private Play, which takes a pooled AudioSource
 * channel from ChannelHandler and records it as a PlayingInfo in m_playing. The UpdatePlaying
 * coroutine drops entries whose sources have finished. ChannelHandler, SlowMotionHandler and
 * DuckingSystemManager all read that same list through read-only views. Each source's volume is
 * the product of per-sound, per-handle, per-layer, per-mix-group, ducking and master factors, and
 * it is recomputed whenever any of them changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Database;
using SolraDor;
using SolraDor.Debug;
using SolraDor.Utils;
using SharedBaseLib.Core;
using Assets.Scripts.Audio.Managers.EventManager;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Audio
{
	/// <summary>
	/// Process-wide audio hub. The nested classes reach it through the static Instance, so Init
	/// must run before any handle, fader or ducking manager is used.
	/// </summary>
	public class AudioManager
	{
		#region private fields
		/// <summary>
		/// Cached across calls by the DbInitializer getter. Because it is static, it is shared by
		/// every AudioManager and is already set up by the time the constructor reads mix groups
		/// from it.
		/// </summary>
		private static AudioGameDbInitializer m_dbInitializer;
		private AudioManagerInspector m_audioManagerInspector;
		private AudioManagerCoroutineHelper m_coroutineHelper;
	    private MixGroupDuckingManager m_mixStateManager;
	    private DuckingSystemManager m_duckingSystem;
	    private AudioEventManager m_audioEventManager;
		/// <summary>
		/// One volume per ELayer, read and written by casting the layer to int. This works only
		/// when the layer values run from zero without gaps, because the constructor adds exactly
		/// one entry per enum value.
		/// </summary>
		private List<float> m_channelVolumes = new List<float>();
		private AudioSourceFactory m_audioSourceFactory;
		/// <summary>
		/// Three per-mix-group factors that UpdateVolume multiplies together: the ducking level,
		/// written by DuckingSystemManager; the user or state level, written by
		/// MixGroupDuckingManager; and the fixed default from the database.
		/// </summary>
		private BBDictionary<GameID, float> m_mixingGroupDuckingVolumes = new BBDictionary<GameID, float>();
		private BBDictionary<GameID, float> m_mixingGroupVolumes = new BBDictionary<GameID, float>();
		private BBDictionary<GameID, float> m_mixingGroupDefaultVolumes = new BBDictionary<GameID, float>();
		private float m_volume;
		private bool m_isDisabled;
		/// <summary>
		/// Controllers registered by CreateOrGetSharedPlayBehaviour, so that controllers with the
		/// same Id reuse one play behaviour. Setting Disabled clears the list.
		/// </summary>
		private List<AudioController> m_sharedAudioControllers = new List<AudioController>();
		
		/// <summary>
		/// Order is important
		/// </summary>
		private List<PlayingInfo> m_playing = new List<PlayingInfo>();
		
		/// <summary>
		/// Last state reported by Timer.OnPauseChanged. Update drives slow-motion pitch only while
		/// this equals Enabled.
		/// </summary>
		private Timer.EPauseState m_pauseReason;
		private SlowMotionHandler m_slowMotionHandler;
		private ChannelHandler m_channelHandler;
        /// <summary>
        /// Argument type lists handed to SimpleDelegate. The Trigger calls in Volume and SetVolume
        /// pass values in this same order and with these types.
        /// </summary>
        private readonly Type[] OnVolumeChangedDelegate = new Type[] { typeof(float) };
        private readonly Type[] OnChannelVolumeChangedDelegate = new Type[] { typeof(ELayer), typeof(float) };

        /// <summary>
        /// Window in milliseconds during which a second play of the same raw sound is rejected as a
        /// duplicate (see IsPlaying).
        /// </summary>
        private long m_minDelayForSameRawSound = 300L; // ms
        #endregion

        #region Singleton, init
        /// <summary>
        /// The constructor only sets up data. Scene objects, pools and managers are created later
        /// in PrivateInit, because DuckingSystemManager's constructor reads Instance, which must
        /// already be assigned.
        /// </summary>
        private AudioManager()
        {
            this.OnVolumeChanged = new SimpleDelegate(this, this.OnVolumeChangedDelegate);
            this.OnChannelVolumeChanged = new SimpleDelegate(this, this.OnChannelVolumeChangedDelegate);

            this.m_volume = 1f;
			this.m_themeSongOn = true;

			// Every layer starts at full volume 1.
			foreach (ELayer layer in Enum.GetValues(typeof(ELayer)))
			{
				this.m_channelVolumes.Add(1f);
			}
			
			// Every mix group in the database gets a runtime volume of 1, a ducking volume of 1
			// and its database default. This way the dictionary lookups in UpdateVolume find a key
			// for each group defined there.
			foreach (KeyValuePair<GameID, DBEntry> keyValuePair in DbInitializer.MixGroupDb.Data)
			{
				AudioMixingGroupDef audioMixingGroupDef = (AudioMixingGroupDef)keyValuePair.Value;
				this.m_mixingGroupVolumes.Add(audioMixingGroupDef.GameID, 1f);
				this.m_mixingGroupDuckingVolumes.Add(audioMixingGroupDef.GameID, 1f);
				this.m_mixingGroupDefaultVolumes.Add(audioMixingGroupDef.GameID, audioMixingGroupDef.Volume);
			}

			// Subscribes to pause changes so that Update knows whether to run slow-motion pitch
			// handling.
			Timer singleton = Singleton<Timer>.Instance;
			singleton.OnPauseChanged = (Timer.OnPauseChangeHandler)Delegate.Combine(singleton.OnPauseChanged, new Timer.OnPauseChangeHandler(this.OnPause));
		}

        public SimpleDelegate OnVolumeChanged;
        public SimpleDelegate OnChannelVolumeChanged;

		public static AudioManager Instance { get; private set; }

		public static bool IsAvailable
		{
			get { return Instance != null; }
		}

		/// <summary>
		/// A second call does nothing. The instance is assigned before PrivateInit runs, because
		/// objects built there read AudioManager.Instance.
		/// </summary>
		public static void Init()
		{
			if (Instance != null)
			{
				return;
			}
			
			Instance = new AudioManager();
			Instance.PrivateInit();
		}
		#endregion

		#region Database
		public static GameDB GameDb
		{
			get { return DbInitializer.GameDb; }
		}

		public static GameDB.SubDB AudioControllerSubDb
		{
			get { return DbInitializer.AudioControllerDb; }
		}

		public static ESoundTheme ActiveSoundTheme { get; set; }
		#endregion

		/// <summary>
		/// Setting either value stops every playing sound and forgets the shared controllers, then
		/// passes the flag on to AudioResourceManager. While it is true, the private Play refuses
		/// to start anything.
		/// </summary>
		public bool Disabled
		{
			get { return this.m_isDisabled; }
			set
			{
				this.m_isDisabled = value;
				// Walks backwards because Stop removes the entry from m_playing during the loop.
				for (int i = this.m_playing.Count - 1; i >= 0; i--)
				{
					AudioManager.PlayingInfo playingInfo = this.m_playing[i];
					this.Stop(playingInfo.AudioHandle);
				}
				this.m_sharedAudioControllers.Clear();
				AudioResourceManager.Instance.Disabled = this.m_isDisabled;
			}
		}

		/// <summary>
		/// Moves the listener and the channel root under the given transform and zeroes their local
		/// offsets, so that 3D sounds are heard from that object. A null parent falls back to the
		/// inspector's own transform, and no inspector means nothing happens.
		/// </summary>
		public void SetAudioListenerParent(Transform _parent)
		{
			if (this.m_audioManagerInspector == null)
			{
				return;
			}

			if (_parent == null)
			{
				if (this.m_audioManagerInspector.transform != null)
				{
					this.SetAudioListenerParent(this.m_audioManagerInspector.transform);
				}
			}
			else
			{
				this.m_audioManagerInspector.AudioListener.transform.parent = _parent;
				this.m_audioManagerInspector.AudioListener.transform.localPosition = Vector3.zero;
				this.m_audioManagerInspector.AudioListener.transform.localRotation = Quaternion.identity;
				this.m_audioManagerInspector.Channels.transform.parent = _parent;
				this.m_audioManagerInspector.Channels.transform.localPosition = Vector3.zero;
				this.m_audioManagerInspector.Channels.transform.localRotation = Quaternion.identity;

				// Also snaps every existing channel source to the new origin, so that sources
				// already in use follow the listener.
				AudioSource[] _audioSources = this.m_audioManagerInspector.Channels.GetComponentsInChildren<AudioSource>();
				foreach (AudioSource _audioSource in _audioSources)
				{
					_audioSource.transform.localPosition = Vector3.zero;
					_audioSource.transform.localRotation = Quaternion.identity;
				}
			}
		}

		public void ResetAudioListenerParent()
		{
			if (this.m_audioManagerInspector != null)
			{
				this.SetAudioListenerParent(this.m_audioManagerInspector.transform);
			}
		}

		public AudioManagerCoroutineHelper CoroutineHelper
		{
			get
			{
				return this.m_coroutineHelper;
			}
		}

		public AudioManager.DuckingSystemManager DuckingSystem
		{
			get
			{
				return this.m_duckingSystem;
			}
		}

	    public MixGroupDuckingManager MixStateManager
	    {
	        get
	        {
	            return this.m_mixStateManager;
	        }
	    }

	    public AudioEventManager EventManager
	    {
	        get
	        {
	            return this.m_audioEventManager;
	        }
	    }

		/// <summary>
		/// Starts one asynchronous load per sound of the controller's active theme. It does nothing
		/// when PrivateInit found no inspector, because there is then no coroutine host.
		/// </summary>
		public void Load(GameID _eController)
		{
			if (this.CoroutineHelper != null)
			{
				AudioControllerDef audioControllerDef = (AudioControllerDef)AudioControllerSubDb.Data[_eController];
				AudioControllerDef.SoundTheme activeTheme = audioControllerDef.GetActiveTheme();
				for (int i = 0; i < activeTheme.SoundProperties.Count; i++)
				{
					this.CoroutineHelper.StartCoroutine(AudioResourceManager.Instance.Load(new SRawSoundLoadDef(activeTheme.SoundProperties[i].GameID)));
				}
			}
		}

		/// <summary>
		/// The synchronous counterpart of Load: it unloads each sound of the active theme. It has
		/// no coroutine-host check because nothing is started.
		/// </summary>
		public void Unload(GameID _eController)
		{
			AudioControllerDef audioControllerDef = (AudioControllerDef)AudioControllerSubDb.Data[_eController];
			AudioControllerDef.SoundTheme activeTheme = audioControllerDef.GetActiveTheme();
			for (int i = 0; i < activeTheme.SoundProperties.Count; i++)
			{
				AudioResourceManager.Instance.Unload(new SRawSoundLoadDef(activeTheme.SoundProperties[i].GameID));
			}
		}

		/// <summary>
		/// Fire-and-forget play: it loads only the next sound and unloads it when it stops or
		/// finishes. An unknown id makes CreateHandle return null, so nothing plays.
		/// </summary>
		public void Play(GameID _eController)
		{
			IAudioHandle handle = this.CreateHandle(_eController, ELoadStrategy.LoadNext, EStoppedFinishedStrategy.UnloadCurrent);
			if (handle != null)
			{
				handle.Load();
				handle.Play(false, null, (0f));
			}
		}

		/// <summary>
		/// Returns the play behaviour of the first registered controller with the same Id. On the
		/// first request for an Id it registers the given controller, and that controller's
		/// behaviour becomes the shared one.
		/// </summary>
		private IAudioPlayBehaviour CreateOrGetSharedPlayBehaviour(AudioController _controller)
		{
			for (int i = 0; i < this.m_sharedAudioControllers.Count; i++)
			{
				AudioController _audioController = this.m_sharedAudioControllers[i];
				if (_audioController.Id == _controller.Id)
				{
					return _audioController.AudioPlayBehaviour;
				}
			}
			this.m_sharedAudioControllers.Add(_controller);
			return _controller.AudioPlayBehaviour;
		}

		public IAudioLoadHandle CreateLoadHandle(GameID _eController)
		{
			return this.CreateHandle(_eController, ELoadStrategy.LoadAll, EStoppedFinishedStrategy.UnloadNone);
		}

		public IAudioPlayHandle CreatePlayHandle(GameID _eController)
		{
			return this.CreateHandle(_eController, ELoadStrategy.LoadNone, EStoppedFinishedStrategy.UnloadNone);
		}

		/// <summary>
		/// Returns null when the id is not in the audio controller database. Otherwise each call
		/// builds a fresh AudioController, so handles created from an id never share controller
		/// state.
		/// </summary>
		public IAudioHandle CreateHandle(GameID _eController, ELoadStrategy _loadStrategy, EStoppedFinishedStrategy _stoppedFinishedStrategy)
		{
			if (!AudioControllerSubDb.Data.ContainsKey(_eController))
			{
				return null;
			}

			AudioController _controller = new AudioController((AudioControllerDef)AudioControllerSubDb.Data[_eController]);
			return this.CreateHandle(_controller, _loadStrategy, _stoppedFinishedStrategy);
		}

		/// <summary>
		/// Turns the two enum choices into strategy objects. An enum value outside the listed cases
		/// leaves that strategy null.
		/// </summary>
		public IAudioHandle CreateHandle(AudioController _controller, ELoadStrategy _loadStrategy, EStoppedFinishedStrategy _stoppedFinishedStrategy)
		{
			AudioController audioController = _controller;
			ILoadStrategy loadStrategy = null;
			switch (_loadStrategy)
			{
				case ELoadStrategy.LoadAll:
					loadStrategy = new LoadStrategyAll(audioController.RawSounds);
					break;
				case ELoadStrategy.LoadNext:
					loadStrategy = new LoadStrategyNext(audioController.RawSounds, audioController.AudioPlayBehaviour);
					break;
				case ELoadStrategy.LoadNone:
					loadStrategy = new LoadStrategyNone(audioController.RawSounds);
					break;
			}

			IStoppedFinishedStrategy stoppedFinishedStrategy = null;
			switch (_stoppedFinishedStrategy)
			{
				// The cast requires the chosen load strategy to implement ILoadStrategyUnloadAll;
				// a load strategy that does not makes the cast throw InvalidCastException.
				case EStoppedFinishedStrategy.UnloadAll:
					stoppedFinishedStrategy = new StoppedFinishedStrategyAll((ILoadStrategyUnloadAll)loadStrategy);
					break;
				case EStoppedFinishedStrategy.UnloadCurrent:
					stoppedFinishedStrategy = new StoppedFinishedStrategyCurrent(loadStrategy);
					break;
				case EStoppedFinishedStrategy.UnloadNone:
					stoppedFinishedStrategy = new StoppedFinishedStrategyNone();
					break;
			}
			
			return new AudioHandle(audioController, loadStrategy, stoppedFinishedStrategy);
		}

		/// <summary>
		/// Master volume, multiplied into every playing source by UpdateVolume.
		/// </summary>
		public float Volume
		{
			get
			{
				return this.m_volume;
			}
			set
			{
				// An unchanged value returns early, so listeners are not triggered and playing
				// volumes are not recomputed.
				if (this.m_volume == value)
				{
					return;
				}
				this.m_volume = value;
				this.VolumeChanged();
                this.OnVolumeChanged.Trigger(m_volume);
			}
		}

		/// <summary>
		/// Stores the layer volume, recomputes every playing source and notifies listeners with the
		/// layer and the new value.
		/// </summary>
		public void SetVolume(ELayer _eChannel, float _volume)
		{
			this.m_channelVolumes[(int)_eChannel] = _volume;
            this.VolumeChanged();
		    this.OnChannelVolumeChanged.Trigger(_eChannel, _volume);
		}

		public float GetVolume(ELayer _eChannel)
		{
			return this.m_channelVolumes[(int)_eChannel];
		}

		private bool m_themeSongOn;
		
		/// <summary>
		/// The user flag is kept as set. The event manager only sees it as on when the music layer
		/// volume is also above 0.5: with music at 0.4 it receives false even if the flag is true.
		/// </summary>
		public bool ThemeSongOn
		{
			get
			{
				return this.m_themeSongOn;
			}
            set
            {
                m_themeSongOn = value;
                EventManager.ThemeSongOn = m_themeSongOn && ThemeSongOnFinal;
            }
        }

        /// <summary>
        /// The music-volume half of ThemeSongOn, read at the moment the flag is set.
        /// </summary>
        private bool ThemeSongOnFinal
        {
            get { return GetVolume(ELayer.Music) > 0.5f; }
        }
        
	    /// <summary>
	    /// Per-frame tick. Slow-motion pitch is smoothed only while the pause state is Enabled.
	    /// </summary>
	    public void Update()
		{
			if (this.m_pauseReason == Timer.EPauseState.Enabled)
			{
				this.m_slowMotionHandler.Update();
			}
		}

		/// <summary>
		/// Stops every playing entry that uses the unloaded sound, walking backwards because Stop
		/// removes entries.
		/// </summary>
		public void OnResourceUnloaded(SRawSoundLoadDef _soundLoadDef)
		{
			for (int i = this.m_playing.Count - 1; i >= 0; i--)
			{
				if (this.m_playing[i].RawSoundLoadDef == _soundLoadDef)
				{
					this.Stop(this.m_playing[i].AudioHandle);
				}
			}
		}

		#region private
		/// <summary>
		/// Lazily builds the initializer from Main.SafeGameDb on first access and caches it in the
		/// static field.
		/// </summary>
		private static AudioGameDbInitializer DbInitializer
		{
			get
			{
                var _dbInitializer = m_dbInitializer;
				if (_dbInitializer == null)
				{
					_dbInitializer = new AudioGameDbInitializer(Main.SafeGameDb);
				}
				m_dbInitializer = _dbInitializer;
				return _dbInitializer;
			}
		}

		/// <summary>
		/// Finds the scene inspector or instantiates the "Audio/AudioManager" prefab. If neither
		/// exists it returns early, leaving the coroutine helper and all managers null; the null
		/// checks on CoroutineHelper elsewhere rely on that.
		/// </summary>
		private void PrivateInit()
		{
			this.m_audioManagerInspector = Object.FindObjectOfType<AudioManagerInspector>();
			if (this.m_audioManagerInspector == null)
			{
				GameObject _sound = Object.Instantiate<GameObject>(Resources.Load<GameObject>("Audio/AudioManager"));
				if (_sound != null)
				{
					_sound.transform.name = "AudioManager";
					this.m_audioManagerInspector = _sound.GetComponent<AudioManagerInspector>();
				}
				else
				{
					return;
				}
			}
			// Kept across scene loads so that channels, the listener and the coroutines started on
			// the helper survive scene changes.
			Object.DontDestroyOnLoad(this.m_audioManagerInspector.gameObject);
			this.m_coroutineHelper = this.m_audioManagerInspector.GetComponent<AudioManagerCoroutineHelper>();
			this.m_coroutineHelper.StartCoroutine(this.UpdatePlaying());
			m_audioEventManager = new AudioEventManager();
			m_audioEventManager.Ingame += OnIngame;
			// Both managers receive the dictionary objects themselves, not copies. The volumes
			// they write during fades are therefore the values UpdateVolume reads.
			this.m_mixStateManager = new MixGroupDuckingManager(ref this.m_mixingGroupVolumes, DbInitializer.MixStateDb);
			this.m_duckingSystem = new DuckingSystemManager(ref this.m_mixingGroupDuckingVolumes, DbInitializer.MixGroupDb);
			this.m_audioSourceFactory = new AudioSourceFactory(this.m_audioManagerInspector.AudioSourceFactory.transform);
			// Both handlers see the live m_playing list through read-only views, so later
			// additions and removals are visible to them.
			this.m_slowMotionHandler = new SlowMotionHandler(this.m_playing.AsReadOnly(), this.m_audioManagerInspector);
			this.m_channelHandler = new ChannelHandler(this.m_playing.AsReadOnly(), this.m_audioManagerInspector);
		}

        private void OnIngame(bool _active)
        {
            IsIngame = _active;
            UpdateVolumes();
        }

        public bool IsIngame { get; private set; }

		private void OnPause(Timer.EPauseState _pauseReason)
		{
			this.m_pauseReason = _pauseReason;
		}

		/// <summary>
		/// Returns a PlayResult built implicitly from bool where plain false or true is returned.
		/// It has two outcomes: the sound starts now on a channel, or the play is deferred until
		/// loading ends. Every started sound is recorded in m_playing and registered with the
		/// ducking system.
		/// </summary>
		private PlayResult Play(AudioManager.AudioHandle _handle, bool _loop = false, AudioSource _audioSource = null)
		{
			if (this.Disabled)
			{
				return false;
			}

			// For any strategy that loads, at least one sound must already be loaded. LoadNone
			// handles skip this check and rely on the readiness test below.
			if (_handle.LoadStrategy.ELoadStrategy != ELoadStrategy.LoadNone && _handle.LoadStrategy.LoadedSoundsCount <= 0)
			{
				return false;
			}

			// Takes the next sound future from the play behaviour. The deferred branch below hands
			// it back, so the same sound is taken again when the play is retried.
			IConstFuture @future = _handle.AudioController.AudioPlayBehaviour.Take;
			SRawSoundLoadDef soundLoadDef = @future.SoundLoadDef;
			if (soundLoadDef.IsInvalid)
			{
				_handle.OnFinished(@future.SoundLoadDef);
				return false;
			}
			// For a sound that is not ready, the checks run in order: not even loading fails
			// plainly; a handle that does not want deferred play reports not-ready; a full layer
			// where this priority cannot evict anything reports no channels; otherwise play is
			// scheduled for when loading completes.
			if (!AudioResourceManager.Instance.IsReadyToPlay(@future.SoundLoadDef))
			{
				if (!AudioResourceManager.Instance.IsLoading(@future.SoundLoadDef))
				{
					return false;
				}
				if (!_handle.ShouldPlayOnLoadReady)
				{
					return PlayResult.FailedNotReadyToPlayYet;
				}
				if (!this.m_channelHandler.IsChannelAvailable(_handle.AudioController.Layer, _handle.AudioController.Priority))
				{
					return PlayResult.FailedNoAvailableChannels;
				}
				_handle.SchedulePlayOnLoadReady();
				{
					_handle.AudioController.AudioPlayBehaviour.GiveBack = @future;
					return PlayResult.SuccessPlayOnReadyScheduled;
				}
			}
			// Rejects the sound if the same raw sound started less than m_minDelayForSameRawSound
			// milliseconds ago, even on a different handle.
			if (this.m_playing.FindIndex((PlayingInfo _x) => this.IsPlaying(_x, @future)) >= 0)
			{
				return PlayResult.FailedOmittedAlreadyPlaying;
			}
			// When the caller supplied its own source and got it back, a copy is made from it
			// through the factory, so the caller's source is used as a template and not played
			// directly.
			AudioSource _channel = this.m_channelHandler.GetChannel(_handle.AudioController.Layer, _handle.AudioController.Priority, _audioSource);
			if (_channel != null && _channel == _audioSource)
			{
				_channel = this.m_audioSourceFactory.GetFromTemplate(_audioSource);
			}
			RawSoundProperty propertyFromSound = _handle.AudioController.GetPropertyFromSound(@future.SoundLoadDef);
			if (_channel != null)
			{
				_channel.loop = _loop;
				_channel.clip = AudioResourceManager.Instance.GetClip(@future.SoundLoadDef);
				// Pitch comes from the sound's property and is then adjusted for slow motion. A
				// spatialBlend of 0 makes the source fully 2D and 1 fully 3D.
				_handle.Pitch = propertyFromSound.Pitch;
				_channel.pitch = this.m_slowMotionHandler.GetPitch(_handle);
				_channel.priority = _handle.AudioController.Priority;
				_channel.spatialBlend = (_handle.AudioController.Is2DSound ? 0f : 1f);
			}
			else
			{
				return PlayResult.FailedNoAvailableChannels;
			}
			// The timestamp is in milliseconds: DateTime ticks are 100 ns, so dividing by 10000
			// converts them.
			PlayingInfo _playingInfo = new PlayingInfo
			{
				AudioHandle = _handle,
				AudioSource = _channel,
				RawSoundLoadDef = @future.SoundLoadDef,
				StartTimeStamp = DateTime.Now.Ticks / 10000L
			};
			// Must be added before UpdateVolume, which looks the handle up in m_playing and
			// returns without setting any volume if it is absent.
			this.m_playing.Add(_playingInfo);
			float fadeInSeconds = propertyFromSound.FadeInSeconds;
			float fadeOutSeconds = propertyFromSound.FadeOutSeconds;
			this.UpdateVolume(_handle);
			_channel.Play();
			this.DuckingSystem.Start(_playingInfo);
			// The fade-in runs from the handle's current volume up to 1.
			if (fadeInSeconds > 0f)
			{
				_handle.VolumeFader.Start(1f, fadeInSeconds);
			}
			// The fade-out starts fadeOutSeconds before the clip ends. For a 10 s clip with a 2 s
			// fade-out it begins at 8 s. The enumerator is stored so that RemovePlaying can cancel
			// it.
			if (fadeOutSeconds > 0f)
			{
				IEnumerator _delayedFadeOut = this.DelayedFadeOut(_handle.VolumeFader, _channel.clip.length - fadeOutSeconds, fadeOutSeconds);
				_handle.FadeOutHandler = _delayedFadeOut;
				this.CoroutineHelper.StartCoroutine(_delayedFadeOut);
			}
			return true;
		}

		/// <summary>
		/// Waits with a WaitForSeconds, which is scaled by Unity's time scale, then fades the
		/// volume to zero. FadeVolume stops the handle once the volume reaches 0.
		/// </summary>
		private IEnumerator DelayedFadeOut(IVolumeFader _volumeFader, float _delay, float _fadeOutSeconds)
		{
			yield return new WaitForSeconds(_delay);
			_volumeFader.Start(0f, _fadeOutSeconds);
			yield break;
		}

		/// <summary>
		/// True when the entry plays the same raw sound and started within the duplicate window.
		/// Example: an entry started at 1000 ms and checked at 1250 ms gives a delta of 250, which
		/// is below 300, so it counts as playing.
		/// </summary>
		private bool IsPlaying(PlayingInfo _playingInfo, IConstFuture _future)
		{
			bool _smb = _playingInfo.RawSoundLoadDef == _future.SoundLoadDef;
			long _ticksDelta = DateTime.Now.Ticks / 10000L - _playingInfo.StartTimeStamp;
			bool _withinMinDelay = _ticksDelta < this.m_minDelayForSameRawSound;
			return _smb && _withinMinDelay;
		}

		/// <summary>
		/// Endless coroutine that sweeps m_playing at the end of every frame. It walks backwards
		/// because RemovePlaying deletes entries.
		/// </summary>
		private IEnumerator UpdatePlaying()
		{
			for (;;)
			{
				for (int i = this.m_playing.Count - 1; i >= 0; i--)
				{
					PlayingInfo _playing = this.m_playing[i];
					if (_playing.AudioSource != null)
					{
						// A non-looping source that has stopped counts as finished: its channel is
						// released, the handle's OnFinished runs its strategy and event, and any
						// ducking it started is undone.
						if (!_playing.AudioSource.isPlaying && !_playing.AudioSource.loop)
						{
							RemovePlaying(_playing);
							_playing.AudioHandle.OnFinished(_playing.RawSoundLoadDef);
							Instance.DuckingSystem.Stop(_playing);
						}
					}
					else
					{
						// A source that no longer exists is dropped without notifying the handle
						// or the ducking system.
						RemovePlaying(_playing);
					}
				}
				yield return new WaitForEndOfFrame();
			}
			yield break;
		}

		/// <summary>
		/// Acts only on a handle that reports IsPlaying, and only on the first m_playing entry for
		/// it. Removal comes before OnStopped, so the handle's strategy sees the channel already
		/// released.
		/// </summary>
		private void Stop(AudioManager.AudioHandle _handle)
		{
			if (_handle == null || !_handle.IsPlaying)
			{
				return;
			}

			PlayingInfo _playingInfo = null;
			for (int i = 0; i < m_playing.Count; i++)
			{
				if (m_playing[i].AudioHandle == _handle)
				{
					_playingInfo = m_playing[i];
					break;
				}
			}
			if (_playingInfo != null)
			{
				if (_playingInfo.AudioSource != null)
				{
					_playingInfo.AudioSource.Stop();
				}
				RemovePlaying(_playingInfo);
				_playingInfo.AudioHandle.OnStopped(_playingInfo.RawSoundLoadDef);
				Instance.DuckingSystem.Stop(_playingInfo);
			}
		}

		/// <summary>
		/// Current play position in seconds of the handle's source, or -1 when the handle has no
		/// playing entry.
		/// </summary>
		private float PlaybackTime(IAudioHandle _handle)
		{
			for (int i = 0; i < m_playing.Count; i++)
			{
				if (m_playing[i].AudioHandle == _handle)
				{
					return m_playing[i].AudioSource.time;
				}
			}
			return -1f;
		}

		/// <summary>
		/// Clip length in seconds, or -1 when the handle is not playing or its source has no clip.
		/// </summary>
		private float PlaybackLength(IAudioHandle _handle)
		{
			for (int i = 0; i < m_playing.Count; i++)
			{
				if (m_playing[i].AudioHandle == _handle && m_playing[i].AudioSource.clip != null)
				{
					return m_playing[i].AudioSource.clip.length;
				}
			}
			return -1f;
		}

		private bool DetachChannelFromParent(IAudioHandle _handle)
		{
			for (int i = 0; i < m_playing.Count; i++)
			{
				if (m_playing[i].AudioHandle == _handle)
				{
					PlayingInfo _playingInfo = m_playing[i];
					AudioSource _audioSource = _playingInfo.AudioSource;
					m_audioSourceFactory.DetachFromParent(_audioSource);
				}
			}
			return false;
		}

        private void VolumeChanged()
		{
			for (int i = 0; i < this.m_playing.Count; i++)
			{
				PlayingInfo _playingInfo = this.m_playing[i];
				this.UpdateVolume(_playingInfo.AudioHandle);
			}
		}

		private void UpdateVolumes()
		{
			for (int i = 0; i < this.m_playing.Count; i++)
			{
				PlayingInfo _playingInfo = this.m_playing[i];
				this.UpdateVolume(_playingInfo.AudioHandle);
			}
		}

		/// <summary>
		/// Recomputes one source's volume. It does nothing for a null or unknown handle, and it
		/// drops the entry when its source is gone.
		/// </summary>
		private void UpdateVolume(AudioManager.AudioHandle _handle)
		{
			if (_handle == null)
			{
				return;
			}

			PlayingInfo playingInfo = null;
			for (int i = 0; i < this.m_playing.Count; i++)
			{
				if (this.m_playing[i].AudioHandle == _handle)
				{
					playingInfo = this.m_playing[i];
					break;
				}
			}
			if(playingInfo == null) { return; } 
			if (playingInfo.AudioSource == null)
			{
				this.RemovePlaying(playingInfo);
				return;
			}
			RawSoundProperty propertyFromSound = _handle.AudioController.GetPropertyFromSound(playingInfo.RawSoundLoadDef);
			float _raw = propertyFromSound.Volume;
			float _channel = this.GetChannelVolume(_handle.AudioController.Layer);
			// All three lookups are keyed by the controller's mix group, which the constructor
			// filled for every group in the database.
			float _group = this.m_mixingGroupDefaultVolumes[_handle.AudioController.MixingGroups];
			float _groupVolume = this.m_mixingGroupVolumes[_handle.AudioController.MixingGroups];
			float _ducking = this.m_mixingGroupDuckingVolumes[_handle.AudioController.MixingGroups];
			// The factors multiply. Example: sound 0.8, handle 1, layer 0.5, group default 1,
			// group 1, ducking 0.5 and master 1 give 0.2.
			float _finalVolume = _raw * _handle.Volume * _channel * _group * _groupVolume * _ducking * this.m_volume;
			playingInfo.AudioSource.volume = _finalVolume;
		}

		/// <summary>
		/// While in game, the UI layer always plays at full volume and ignores its stored layer
		/// volume.
		/// </summary>
		private float GetChannelVolume(ELayer _layer)
		{
			if (IsIngame && _layer == ELayer.UI)
				return 1f;

			return m_channelVolumes[(int)_layer];
		}

	    /// <summary>
	    /// Ignores null. Otherwise it cancels a pending fade-out, returns the source to its layer
	    /// pool and to the factory, and clears the clip before removing the entry.
	    /// </summary>
	    private void RemovePlaying(PlayingInfo _playing)
		{
			if (_playing != null)
			{
				if (_playing.AudioHandle.FadeOutHandler != null)
				{
					this.CoroutineHelper.StopCoroutine(_playing.AudioHandle.FadeOutHandler);
					_playing.AudioHandle.FadeOutHandler = null;
				}
				this.m_channelHandler.Free(_playing.AudioHandle.AudioController.Layer, _playing.AudioSource);
				this.m_audioSourceFactory.GiveBack(_playing.AudioSource);
				if (_playing.AudioSource != null)
				{
					_playing.AudioSource.clip = null;
				}
				this.m_playing.Remove(_playing);
			}
		}
		#endregion
		#region nested
		/// <summary>
		/// One handle per controller instance. It carries play state, load and unload strategies
		/// and fade state, and forwards playback operations to AudioManager.Instance.
		/// </summary>
		private class AudioHandle : IAudioLoadHandle, IAudioPlayHandle, IAudioHandle
		{
			#region static fields
		    private static readonly Type[] OnFinishedPlayingTypes = new Type[] { typeof(SRawSoundLoadDef) };
            private static readonly Type[] OnSheduledPlayTypes = new Type[] { typeof(PlayResult) };
			private VolumeFader m_volumeFader;
			private AudioSource m_audioSource;
			#endregion

			public AudioHandle(AudioController _controller, ILoadStrategy _loadStrategy, IStoppedFinishedStrategy _stoppedFinishedStrategy)
			{
			    this.OnFinishedEvent = new SimpleDelegate(this, OnFinishedPlayingTypes);
                this.OnScheduledPlay = new SimpleDelegate(this, OnSheduledPlayTypes);

                this.AudioController = _controller;
				this.LoadStrategy = _loadStrategy;
				this.StoppedFinishedStrategy = _stoppedFinishedStrategy;
				// By default a play that cannot start yet waits for loading, and a failed play
				// unloads what was loaded.
				this.ShouldPlayOnLoadReady = true;
				this.UnloadOnPlayFailed = true;
			}

			#region properties
			public AudioController AudioController { get; private set; }

			public ILoadStrategy LoadStrategy { get; private set; }
			public ILoadStrategyEvent LoadStrategyEvent
			{
				get
				{
					return this.LoadStrategy;
				}
			}

			public IStoppedFinishedStrategy StoppedFinishedStrategy { get; private set; }

			public bool ShouldPlayOnLoadReady { get; set; }

			/// <summary>
			/// Default: true. 
			/// <seealso cref="Play"/>
			/// </summary>
			public bool UnloadOnPlayFailed { get; set; }

			public bool Loop { get; private set; }
			
			public PlayResult LastPlayResult { get; private set; }

			public float Pitch { get; set; }

			public bool IsPlaying { get; private set; }
			
			/// <summary>
			/// Created on first access and reused afterwards, so every fade on this handle goes
			/// through one fader.
			/// </summary>
			public IVolumeFader VolumeFader
			{
				get
				{
					return (this.m_volumeFader = (this.m_volumeFader ?? new VolumeFader(this)));
				}
			}

			public AudioManagerCoroutineHelper CoroutineHelper
			{
				get { return AudioManager.Instance.CoroutineHelper; }
			}

			public GameID AudioControllerId
			{
				get { return AudioController.Id; }
			}

			public float PlaybackTime
			{
				get { return AudioManager.Instance.PlaybackTime(this); }
			}

			public float PlaybackLength
			{
				get { return AudioManager.Instance.PlaybackLength(this); }
			}

			public IEnumerator FadeOutHandler { get; set; }

			/// <summary>
			/// Stored on the controller and clamped to 0..1. The source's volume is recomputed at
			/// once, which is how fades become audible.
			/// </summary>
			public float Volume
			{
				get
				{
					return this.AudioController.Volume;
				}
				set
				{
					this.AudioController.Volume = Mathf.Clamp01(value);
					AudioManager.Instance.UpdateVolume(this);
				}
			}

            #region Listeners
		    public SimpleDelegate OnFinishedEvent { get; set; }
		    public SimpleDelegate OnScheduledPlay { get; set; }
            #endregion
            #endregion
            #region Public
			public bool DetachChannelFromParent()
			{
				return AudioManager.Instance.DetachChannelFromParent(this);
			}

			/// <summary>
			/// Replaces the strategy only when it differs from the current one. UnloadAll casts the
			/// load strategy the same way CreateHandle does.
			/// </summary>
			public void ChangeStoppedFinishedStrategy(EStoppedFinishedStrategy _eStrategy)
			{
				if (this.StoppedFinishedStrategy.EStoppedFinishedStrategy == _eStrategy)
				{
					return;
				}
				switch (_eStrategy)
				{
					case EStoppedFinishedStrategy.UnloadAll:
						this.StoppedFinishedStrategy = new StoppedFinishedStrategyAll((ILoadStrategyUnloadAll)this.LoadStrategy);
						break;
					case EStoppedFinishedStrategy.UnloadCurrent:
						this.StoppedFinishedStrategy = new StoppedFinishedStrategyCurrent(this.LoadStrategy);
						break;
					case EStoppedFinishedStrategy.UnloadNone:
						this.StoppedFinishedStrategy = new StoppedFinishedStrategyNone();
						break;
					default:
						return;
				}
			}
			/// <summary>
			/// Switches to unload-all. If the handle is idle the unload happens now; otherwise it
			/// is left to that strategy, which OnStopped and OnFinished call.
			/// </summary>
			public void UnloadAllNowOrOnDone()
			{
				ChangeStoppedFinishedStrategy(EStoppedFinishedStrategy.UnloadAll);
				if (!IsPlaying)
				{
					((ILoadStrategyUnloadAll)LoadStrategy).UnloadAll();
				}
			}

			#region IAudioLoadHandle
			public void Load()
			{
				this.LoadStrategy.Load();
			}

			public void Unload()
			{
				this.LoadStrategy.Unload();
			}

			/// <summary>
			/// Registers OnIsReadyToPlay with the load strategy, but only while deferred play is
			/// allowed.
			/// </summary>
			public void SchedulePlayOnLoadReady()
			{
				if (this.ShouldPlayOnLoadReady)
				{
					this.LoadStrategy.OnIsReadyToPlay.Add(new SimpleDelegate.CallbackFunction(this.OnIsReadyToPlay));
				}
			}

			/// <summary>
			/// One-shot callback: it unregisters itself first and then replays with the loop flag
			/// and source stored by the earlier Play. Listeners on OnScheduledPlay receive the
			/// result.
			/// </summary>
			public void OnIsReadyToPlay(params object[] _objects)
			{
				LoadStrategy.OnIsReadyToPlay.Remove(this.OnIsReadyToPlay);
				if (ShouldPlayOnLoadReady)
				{
				    var _result = Play(Loop, m_audioSource);
                    OnScheduledPlay.Trigger(_result);
				}
			}
			#endregion
			#region IAudioPlayHandle

			/// <summary>
			/// A non-zero delay schedules the play and returns SuccessPlayDelayed; it falls through
			/// to an immediate play when there is no coroutine host. A handle that is already
			/// playing returns false without trying.
			/// </summary>
			public PlayResult Play(bool _loop = false, AudioSource _audioSource = null, float _delay = 0f)
			{
				if (!MathHelper.Approximately(_delay, (0f)) && AudioManager.Instance.CoroutineHelper != null)
				{
					AudioManager.Instance.CoroutineHelper.StartCoroutine(this.PlayDelayed(_delay, _loop, _audioSource));
					return PlayResult.SuccessPlayDelayed;
				}

				PlayResult playResult = false;

				if (!IsPlaying)
				{
					Loop = _loop;
					m_audioSource = _audioSource;
					playResult = (LastPlayResult = AudioManager.Instance.Play(this, _loop, _audioSource));
					// Only an immediate start counts as playing. A result of
					// SuccessPlayOnReadyScheduled leaves IsPlaying false, so OnIsReadyToPlay can
					// play again later.
					IsPlaying = (playResult == PlayResult.Success);
					// Unloads when the result converts to false.
					if (this.UnloadOnPlayFailed && !(bool)playResult)
					{
						this.Unload();
					}
				}
				return playResult;
			}

			/// <summary>
			/// Removes the pending ready callback first, so that a scheduled play cannot start
			/// after Stop.
			/// </summary>
			public void Stop()
			{
			    LoadStrategy.OnIsReadyToPlay.Remove(OnIsReadyToPlay);
                AudioManager.Instance.Stop(this);
			}

			public void OnStopped(SRawSoundLoadDef _soundLoadDef)
			{
				IsPlaying = false;
				StoppedFinishedStrategy.OnStoppedFinished(_soundLoadDef);
			}

			/// <summary>
			/// Same as OnStopped, except that only a natural finish raises OnFinishedEvent.
			/// </summary>
			public void OnFinished(SRawSoundLoadDef _soundLoadDef)
			{
				IsPlaying = false;
				StoppedFinishedStrategy.OnStoppedFinished(_soundLoadDef);
				OnFinishedEvent.Trigger(_soundLoadDef);
			}
            #endregion
			#endregion

			#region Private
			/// <summary>
			/// Calls Play with no delay once the wait is over, so it cannot reschedule itself.
			/// </summary>
			private IEnumerator PlayDelayed(float _delay, bool _loop = false, AudioSource _audioSource = null)
			{
				yield return new WaitForSeconds(_delay);
				this.Play(_loop, _audioSource);
				yield break;
			}
			#endregion
		}

		/// <summary>
		/// Lerps a handle's volume over time with a coroutine. Only one fade per fader runs at a
		/// time, because Start first ends the running fade.
		/// </summary>
		private class VolumeFader : IVolumeFader
		{
			public IEnumerator Coroutine { get; private set; }

			public bool IsRunning { get; private set; }

			private bool m_shouldStop;
			private readonly AudioHandle m_handle;

		    public VolumeFader(AudioHandle _handle)
			{
				this.m_handle = _handle;
			}

			/// <summary>
			/// With no coroutine host the previous fade is still stopped, but no new fade starts.
			/// </summary>
			public void Start(float _volumeTo, float _time)
			{
				this.Stop();

				if (this.m_handle.CoroutineHelper != null)
				{
					this.m_shouldStop = false;
					this.Coroutine = FadeVolume(_volumeTo, _time);
					this.m_handle.CoroutineHelper.StartCoroutine(this.Coroutine);
				}
			}

			/// <summary>
			/// Raises the stop flag and advances the coroutine once by hand. A fade paused inside
			/// its lerp loop then sees the flag and finishes immediately, without waiting for
			/// Unity's next step.
			/// </summary>
			public void Stop()
			{
				if (this.IsRunning)
				{
					this.m_shouldStop = true;
					this.Coroutine.MoveNext();
				}
			}

			/// <summary>
			/// Captures the start volume, then waits while the handle is only scheduled to play.
			/// Each frame it advances by frame time divided by the duration: a 2 s fade at 0.02 s
			/// frames takes 100 steps.
			/// </summary>
			private IEnumerator FadeVolume(float _to, float _time)
			{
				this.IsRunning = true;
				float startVolume = this.m_handle.Volume;
				float lerp = 0f;
				while (this.m_handle.LastPlayResult == PlayResult.SuccessPlayOnReadyScheduled)
				{
					yield return null;
				}
				while (lerp < 1f)
				{
					// Handles that ignore slow motion fade on real time; all others fade on scaled
					// time.
					if (this.m_handle.AudioController.IgnoreSlowMotion)
                    {
                        lerp += Singleton<Timer>.Instance.realDeltaTime / _time;
                    }
					else
                    {
                        lerp += Singleton<Timer>.Instance.deltaTime / _time;
                    }
					float volume = Mathf.Lerp(startVolume, _to, lerp);
					this.m_handle.Volume = volume;
					yield return null;
					// The checks come after the yield, so the fade ends on an external stop or
					// once the handle stops playing.
					if (this.m_shouldStop || (this.m_handle != null && !this.m_handle.IsPlaying))
					{
						break;
					}
				}
				// A fade that ends at zero volume stops the sound, so fading to 0 also stops
				// playback.
				if (this.m_handle.Volume <= (0f))
				{
					AudioManager.Instance.Stop(this.m_handle);
				}
				this.IsRunning = false;
				yield break;
			}
		}

		/// <summary>
		/// One active playback: the handle, the channel source in use and the raw sound it plays.
		/// Ducking uses it as the carrier that identifies who started a duck.
		/// </summary>
		private class PlayingInfo : IPlayingInfo
		{
			public AudioHandle AudioHandle;

			public AudioSource AudioSource;

			public SRawSoundLoadDef RawSoundLoadDef;

			public PlayingInfo()
			{
			}

			public IAudioHandle IAudioHandle
			{
				get
				{
					return AudioHandle;
				}
			}

			public GameID MixGroup
			{
				get
				{
					return AudioHandle.AudioController.MixingGroups;
				}
			}

			/// <summary>
			/// Start time in milliseconds, compared against the duplicate window.
			/// </summary>
			public long StartTimeStamp { get; set; }

		    public override string ToString()
		    {
		        return $"MixGroup: {MixGroup}, AudioSource: {AudioSource}";
		    }
		}

		/// <summary>
		/// Keeps one AudioSource pool per layer and decides which source a new sound gets. When a
		/// layer is full, it evicts the least important playing sound if the new one is more
		/// important.
		/// </summary>
		private class ChannelHandler
		{
			private readonly ReadOnlyCollection<PlayingInfo> m_playing;

			private readonly AudioManagerInspector m_audioManagerInspector;

			/// <summary>
			/// Pools keyed by the layer cast to int. Layers without a pool have a cap of 0 and get
			/// no pooled source.
			/// </summary>
			private readonly BBDictionary<int, PoolEnumeratorConstruct<AudioSource>> m_channels = new BBDictionary<int, PoolEnumeratorConstruct<AudioSource>>();

            private readonly PoolEnumeratorConstruct<AudioSource>.SwapCondition m_swapCondition = new PoolEnumeratorConstruct<AudioSource>.SwapCondition();

			public ChannelHandler(ReadOnlyCollection<PlayingInfo> _playing, AudioManagerInspector _audioManagerInspector)
			{
				this.m_playing = _playing;
				this.m_audioManagerInspector = _audioManagerInspector;
				// Per-layer capacities: 12 effects, 5 music, 6 UI and 8 environment. Each pool
				// builds new sources with CreateChannel.
				this.m_channels[(int)ELayer.Effect] = new PoolEnumeratorConstruct<AudioSource>(12, new PoolEnumeratorConstruct<AudioSource>.Construct(() => this.CreateChannel("Effect")));
				this.m_channels[(int)ELayer.Music] = new PoolEnumeratorConstruct<AudioSource>(5, new PoolEnumeratorConstruct<AudioSource>.Construct(() => this.CreateChannel("Music")));
				this.m_channels[(int)ELayer.UI] = new PoolEnumeratorConstruct<AudioSource>(6, new PoolEnumeratorConstruct<AudioSource>.Construct(() => this.CreateChannel("UI")));
				this.m_channels[(int)ELayer.Environment] = new PoolEnumeratorConstruct<AudioSource>(8, new PoolEnumeratorConstruct<AudioSource>.Construct(() => this.CreateChannel("Environment")));
				
				this.m_swapCondition.Condition = this.ChannelSwapConditionAndHandleing;
			}

			/// <summary>
			/// Uses Unity's AudioSource priority, where 0 is most important and 256 least, so a
			/// larger number loses. A source supplied by the caller skips the pool.
			/// </summary>
			public AudioSource GetChannel(ELayer _eChannel, int _priority, AudioSource _audioSource)
			{
				if (_audioSource == null)
				{
					// The requested priority is stored for ChannelSwapConditionAndHandleing, which
					// the pool consults while taking a source.
					this.m_swapCondition.CompareObj = _priority;
					PoolEnumeratorConstruct<AudioSource> _pool;
					if (this.m_channels.TryGetValue((int)_eChannel, out _pool))
                    {
                        _pool.TryGet(out _audioSource, m_swapCondition);
                    }
				}
				if (_audioSource == null)
				{
					return null;
				}
				// A source already used by a playing entry is taken over: that sound is stopped
				// and the source reused.
				if (this.IsChannelInUse(_audioSource))
				{
					this.StopAudioHandleOnChannel(_audioSource);
					return _audioSource;
				}
				// Below the layer cap the source is returned at once. At the cap, the least
				// important sound in use is evicted only if its number is larger than the new
				// priority. Example: worst in use 200 and new 100 evicts; worst 64 and new 100
				// gives null.
				List<AudioSource> sources = this.GetAudioSourcesInUse(_eChannel);
				if (sources.Count < this.GetCapForChannel(_eChannel))
				{
					return _audioSource;
				}
				AudioSource audioSourceWithLowestPriority = this.GetAudioSourceWithLowestPriority(sources);
				if (audioSourceWithLowestPriority.priority <= _priority)
				{
					return null;
				}
				this.StopAudioHandleOnChannel(audioSourceWithLowestPriority);
				return _audioSource;
			}

			/// <summary>
			/// Applies the same cap and eviction rule as GetChannel without changing anything, so
			/// the deferred-play path can check ahead of time.
			/// </summary>
			public bool IsChannelAvailable(ELayer _eChannel, int _priority)
			{
				List<AudioSource> sources = this.GetAudioSourcesInUse(_eChannel);
				if (sources.Count < this.GetCapForChannel(_eChannel))
				{
					return true;
				}
				AudioSource audioSourceWithLowestPriority = this.GetAudioSourceWithLowestPriority(sources);
				return audioSourceWithLowestPriority.priority > _priority;
			}

			public void Free(ELayer _channel, AudioSource _audioSource)
			{
				PoolEnumeratorConstruct<AudioSource> _pool;
				if (m_channels.TryGetValue((int)_channel, out _pool))
				{
					_pool.Free(_audioSource);
				}
			}

			/// <summary>
			/// Endless generator for the pool: each step instantiates the "Audio/Channel" prefab as
			/// a 3D source with spread 40, parented under the channel root.
			/// </summary>
			private IEnumerator<AudioSource> CreateChannel(string _channelName)
			{
				while (true)
				{
					AudioSource audioSource = Object.Instantiate<AudioSource>(Resources.Load<AudioSource>("Audio/Channel"));
					audioSource.spread = (40f);
					audioSource.spatialBlend = (1f);
					audioSource.transform.name = _channelName;
					this.SetDefaultChannelSettings(audioSource);
					yield return audioSource;
				}
				yield break;
			}

			private void SetDefaultChannelSettings(AudioSource _channel)
			{
				if (this.m_audioManagerInspector != null)
				{
					_channel.transform.parent = this.m_audioManagerInspector.Channels.transform;
					_channel.transform.localPosition = Vector3.zero;
					_channel.transform.localRotation = Quaternion.identity;
				}
			}

			private bool IsChannelInUse(AudioSource _audioSource)
			{
				for (int i = 0; i < this.m_playing.Count; i++)
				{
					if (this.m_playing[i].AudioSource == _audioSource)
					{
						return true;
					}
				}
				return false;
			}

			private List<AudioSource> GetAudioSourcesInUse(ELayer _eChannel)
			{
				List<AudioSource> list = new List<AudioSource>();
				for (int i = 0; i < this.m_playing.Count; i++)
				{
					if (this.m_playing[i].AudioHandle.AudioController.Layer == _eChannel)
					{
						list.Add(this.m_playing[i].AudioSource);
					}
				}
				return list;
			}

			private void StopAudioHandleOnChannel(AudioSource _audioSource)
			{
				if (_audioSource != null)
				{
					for (int i = this.m_playing.Count - 1; i >= 0; i--)
					{
						if (_audioSource == this.m_playing[i].AudioSource)
						{
							this.m_playing[i].AudioHandle.Stop();
							break;
						}
					}
				}
			}

			private int GetCapForChannel(ELayer _eChannel)
			{
				PoolEnumeratorConstruct<AudioSource> _pool;
				if (m_channels.TryGetValue((int)_eChannel, out _pool))
				{
					return _pool.Capacity;
				}
				return 0;
			}

			/// <summary>
			/// Returns the source with the largest priority number, or null for an empty list. On a
			/// tie the earlier one is kept: [64, 200, 200] gives index 1.
			/// </summary>
			private AudioSource GetAudioSourceWithLowestPriority(List<AudioSource> _list)
			{
				AudioSource _audioSource = null; 
				int _indiceAtAudioSourceLowestPriority = -1;
				for (int i = 0; i < _list.Count; i++)
				{
					if (_indiceAtAudioSourceLowestPriority == -1)
					{
						_indiceAtAudioSourceLowestPriority = i;
					}
					else if (_list[_indiceAtAudioSourceLowestPriority].priority < _list[i].priority)
					{
						_indiceAtAudioSourceLowestPriority = i;
					}
					_audioSource = _list[_indiceAtAudioSourceLowestPriority];
				}
				return _audioSource;
			}

			/// <summary>
			/// Swap test given to the pool. Among sources whose priority number exceeds the
			/// requested one, it picks the largest, stops the sound using it and returns it.
			/// Example: requested 100 and [50, 150, 220] picks 220. It returns false when none
			/// qualifies.
			/// </summary>
			private bool ChannelSwapConditionAndHandleing(List<AudioSource> _list, out AudioSource _outSource)
			{
				_outSource = null;
				int _indiceHavingLowestPriority = -1;
				for (int i = 0; i < _list.Count; i++)
				{
					if (_list[i].priority > (int)this.m_swapCondition.CompareObj)
					{
						if (_indiceHavingLowestPriority == -1)
						{
							_indiceHavingLowestPriority = i;
						}
						else if (_list[_indiceHavingLowestPriority].priority < _list[i].priority)
						{
							_indiceHavingLowestPriority = i;
						}
						_outSource = _list[_indiceHavingLowestPriority];
					}
				}
				if (_outSource != null)
				{
					this.StopAudioHandleOnChannel(_outSource);
				}
				return _outSource != null;
			}
		}

		/// <summary>
		/// Lowers pitch in slow motion. The time scale is smoothed so that the pitch drops at once
		/// when time slows and climbs back in fixed steps when time speeds up.
		/// </summary>
		private class SlowMotionHandler
		{
			/// <summary>
			/// Seconds between smoothing steps while speeding up.
			/// </summary>
			private const float Interval = 0.02f;

			private readonly AudioManagerInspector m_audioManagerInspector;

			private readonly ReadOnlyCollection<PlayingInfo> m_playing;

			private float m_tick;

			private float m_smoothTimeScale;

			private float m_factorIncrease;

			/// <summary>
			/// Starts true, so the first rise in time scale computes a step size.
			/// </summary>
			private bool m_isSlowingDown = true;

			public SlowMotionHandler(ReadOnlyCollection<PlayingInfo> _playing, AudioManagerInspector _audioManagerInspector)
			{
				this.m_playing = _playing;
				this.m_audioManagerInspector = _audioManagerInspector;
			}

			/// <summary>
			/// Does work only while the smoothed scale has not caught up with the timer's scale;
			/// then it moves the scale one step and reapplies pitch to every playing source.
			/// </summary>
			public void Update()
			{
				bool _updatePitches = !MathHelper.Approximately(this.m_smoothTimeScale, Singleton<Timer>.Instance.timeScale);
				if (_updatePitches)
				{
					this.UpdateSmoothSlowMotionScale(Singleton<Timer>.Instance.timeScale);
					this.UpdatePitchAccordingToTimeScale();
				}
			}

			/// <summary>
			/// Maps the smoothed scale from 0..1 onto SlowMotionTimeScaleMin..1 and lowers the
			/// pitch by the shortfall from 1. Example: minimum 0.5 and scale 0.5 map to 0.75, so
			/// pitch 1 becomes 0.75; at scale 1 the pitch is unchanged.
			/// </summary>
			public float GetPitch(AudioHandle _handle)
			{
				if (_handle.AudioController.IgnoreSlowMotion)
				{
					return _handle.Pitch;
				}
				return _handle.Pitch - (1f - this.TranslateFactorIntoRange(this.m_smoothTimeScale, this.m_audioManagerInspector.SlowMotionTimeScaleMin, 1f));
			}

			private void UpdateSmoothSlowMotionScale(float _timeScale)
			{
				if (this.m_audioManagerInspector == null)
				{
					return;
				}
				// Rising branch. With the step from the example above, climbing from 0.5 to 1
				// takes 25 steps of at least 0.02 s each, so about half a second.
				if (this.m_smoothTimeScale < _timeScale)
				{
					if (this.m_isSlowingDown)
					{
						this.m_isSlowingDown = false;
						// The step size is computed once per speed-up, from the smoothed scale at
						// its start. Example: SlowMotionFromZeroToOne 2 and smoothed scale 0.5
						// give distance 1, so the step is 0.02 per tick.
						float _distance = this.m_audioManagerInspector.SlowMotionFromZeroToOne - this.m_audioManagerInspector.SlowMotionFromZeroToOne * this.m_smoothTimeScale;
						this.m_factorIncrease = Interval / _distance;
					}
					// The final step snaps to the target when the remaining gap is no larger than
					// one step, so it never overshoots.
					this.m_tick += Time.deltaTime;
					if (this.m_tick >= Interval)
					{
						this.m_tick = 0f;
						float _diff = _timeScale - this.m_smoothTimeScale;
						if (_diff <= this.m_factorIncrease)
						{
							this.m_smoothTimeScale = _timeScale;
						}
						else
						{
							this.m_smoothTimeScale += this.m_factorIncrease;
						}
					}
				}
				else
				{
					// A drop or an equal scale is applied immediately and re-arms the step
					// computation for the next rise.
					this.m_isSlowingDown = true;
					this.m_tick = 0f;
					this.m_smoothTimeScale = _timeScale;
				}
				// The smoothed scale never leaves 0..1, whatever the timer reports.
				this.m_smoothTimeScale = Mathf.Clamp01(this.m_smoothTimeScale);
			}

			private void UpdatePitchAccordingToTimeScale()
			{
				for (int i = this.m_playing.Count - 1; i >= 0; i--)
				{
					PlayingInfo _playingInfo = this.m_playing[i];
					if (_playingInfo.AudioSource != null)
					{
						_playingInfo.AudioSource.pitch = this.GetPitch(_playingInfo.AudioHandle);
					}
				}
			}

			/// <summary>
			/// Linear map of a 0..1 factor onto min..max; for example factor 0.5 on 0.5..1 gives
			/// 0.75.
			/// </summary>
			private float TranslateFactorIntoRange(float _factor, float _min, float _max)
			{
				float _diff = _max - _min;
				float _value = _min + _diff * _factor;
				return _value;
			}
		}

		/// <summary>
		/// Ducking manager that can be driven either by sound starts and stops, through the base
		/// class, or by the measured loudness of each playing source, when UseAudioOutputData is
		/// true.
		/// </summary>
		public class DuckingSystemManager : MixGroupDuckingManager
		{
            #region const
		    private class Settings
		    {
                public const int QSamples = 2048;
                public const float RefValue = 0.1f;
                public const float UpdateInterval = 0.04f;
		    }
            #endregion

            #region private fields
			private readonly ReadOnlyCollection<PlayingInfo> m_playing;
			private float m_updateTick;
			/// <summary>
			/// Reusable sample buffer for GetOutputData, so no buffer is allocated per analysis.
			/// </summary>
			private readonly float[] m_floats = new float[Settings.QSamples];
            #endregion

            public DuckingSystemManager(ref BBDictionary<GameID, float> _volumes, GameDB.SubDB _subDb) : base(ref _volumes, _subDb)
			{
				// Reads AudioManager.Instance, so it can only be built after Init has assigned the
				// instance.
				this.m_playing = Instance.m_playing.AsReadOnly();
				this.UseAudioOutputData = false;
			}

			/// <summary>
			/// When false, which is the default, ducking follows sound starts and stops. When true,
			/// Start is ignored and Update ducks from measured loudness.
			/// </summary>
			public bool UseAudioOutputData { get; set; }

			public override void Start(IMixGroupCarrier _carrier)
			{
				if (this.UseAudioOutputData)
				{
					return;
				}

				base.Start(_carrier);
			}

			/// <summary>
			/// Analyses output only after more than 0.04 s has accumulated, and only in loudness
			/// mode.
			/// </summary>
			public override void Update()
			{
				Profiling.Start("DuckingSystemManager::Update");

				if (this.m_updateTick < Settings.UpdateInterval)
				{
					this.m_updateTick += Time.deltaTime;
				}
				else
				{
					this.m_updateTick = 0f;
					if (this.UseAudioOutputData)
						this.UpdateAudioOutputData();
				}

				Profiling.Stop();
			}

			/// <summary>
			/// Computes the RMS of each playing source's latest 2048 samples and checks it against
			/// its group's ducking thresholds. Sounds in the default mix group are skipped.
			/// </summary>
			private void UpdateAudioOutputData()
			{
				for (int i = 0; i < this.m_playing.Count; i++)
				{
					PlayingInfo _playingInfo = this.m_playing[i];
					if (_playingInfo.AudioHandle.AudioController.MixingGroups == Singleton<MixGroupGameIds>.Instance.Default)
                    {
                        continue;
                    }

				    if (_playingInfo.AudioSource != null)
				    {
				        _playingInfo.AudioSource.GetOutputData(m_floats, 0);
				        float _sum = 0f;
				        for (int j = 0; j < Settings.QSamples; j++)
				        {
				            _sum += m_floats[j] * m_floats[j];
				        }
				        // RMS of the samples: if every sample is 0.5, the sum of squares divided
				        // by 2048 is 0.25 and the root is 0.5.
				        float _opSum = UnityEngine.Mathf.Sqrt(_sum / Settings.QSamples);
				        this.HandleCheckOnGroup(_opSum, _playingInfo);
				    }
				}
			}

			/// <summary>
			/// For each group this sound ducks: a level above the threshold starts a reduction
			/// unless one is already fading down or in effect; a level at or below it restores to 1
			/// if a reduction is running or in effect.
			/// </summary>
			private void HandleCheckOnGroup(float _value, IPlayingInfo _playing)
			{
				GameID _group = _playing.IAudioHandle.AudioController.MixingGroups;
				AudioMixingGroupDef _mixingGroupDef = (AudioMixingGroupDef)m_subDb.Data[_group];
				for (int i = 0; i < _mixingGroupDef.DuckingInfos.Count; i++)
				{
					AudioMixingGroupDef.DuckingInfo _duckingInfo = _mixingGroupDef.DuckingInfos[i];

					if (_duckingInfo.Threshold < _value)
					{
						MixGroupDuckingManager.DuckingData _data = this.Find(_duckingInfo.MixingGroup, _playing, this.m_running);

						if (_data != null && _data.DirectionReduce)
						{
							continue;
						}
						if (this.Find(_duckingInfo.MixingGroup, _playing, this.m_ducked) != null)
						{
							continue;
						}
						this.Start(_duckingInfo.MixingGroup, _duckingInfo.VolumeReduceTo, _duckingInfo.FadeInTime, _playing);
					}
					else
					{
						MixGroupDuckingManager.DuckingData _data2 = this.Find(_duckingInfo.MixingGroup, _playing, this.m_running);
						if (_data2 != null && _data2.DirectionReduce)
						{
							this.Start(_duckingInfo.MixingGroup, 1f, _duckingInfo.FadeOutTime, _playing);
						}
						else
						{
							MixGroupDuckingManager.DuckingData _data3 = this.Find(_duckingInfo.MixingGroup, _playing, this.m_ducked);
							if (_data3 != null)
							{
								this.Start(_duckingInfo.MixingGroup, 1f, _duckingInfo.FadeOutTime, _playing);
							}
						}
					}
				}
			}
		}

		public class MixGroupCarrier : IMixGroupCarrier
		{
			public MixGroupCarrier(GameID _mixGroup)
			{
				this.MixGroup = _mixGroup;
			}

			public GameID MixGroup { get; private set; }

		    public override string ToString()
		    {
		        return $"MixGroup: {MixGroup}";
		    }
		}

		public interface IMixGroupCarrier
		{
			GameID MixGroup { get; }
		}

		public interface IPlayingInfo : IMixGroupCarrier
		{
			IAudioHandle IAudioHandle { get; }
		}

		/// <summary>
		/// Fades mix-group volumes up or down when a carrier starts or stops, using each group's
		/// ducking infos from the database. The fades write into a dictionary that AudioManager
		/// shares, and then every playing volume is recomputed.
		/// </summary>
		public class MixGroupDuckingManager
		{
			protected readonly GameDB.SubDB m_subDb;

			/// <summary>
			/// Carriers that have started ducking and not stopped yet; StopAll replays Stop for
			/// each of them.
			/// </summary>
			private readonly BBList<IMixGroupCarrier> m_initiatorMixGroupCarriers = new BBList<IMixGroupCarrier>();

			/// <summary>
			/// Fades in progress in either direction, added and removed by Duck itself.
			/// </summary>
			protected readonly List<DuckingData> m_running = new List<DuckingData>();

			/// <summary>
			/// Reductions currently in effect or on their way down. An entry is removed when its
			/// restore fade is started.
			/// </summary>
			protected readonly List<DuckingData> m_ducked = new List<DuckingData>();

			/// <summary>
			/// Fade progress per mix group, keyed by its Guid: 0 means not ducked and 1 means fully
			/// ducked.
			/// </summary>
			private BBDictionary<int, float> m_state = new BBDictionary<int, float>();

			/// <summary>
			/// The same dictionary object passed in by AudioManager, so writes here change the
			/// volumes AudioManager reads.
			/// </summary>
			protected readonly Dictionary<GameID, float> m_volumes;

			public MixGroupDuckingManager(ref BBDictionary<GameID, float> _volumes, GameDB.SubDB _subDb)
			{
				this.m_volumes = _volumes;
				this.m_subDb = _subDb;
			}

			public BBDictionary<int, float> State
			{
				get
				{
					return this.m_state;
				}
			}

			public float GetVolume(GameID _eMixingGroups)
			{
				return m_volumes[_eMixingGroups];
			}

			/// <summary>
			/// Writes the group volume directly and refreshes every playing source. A fade running
			/// on the same group can overwrite it on its next frame.
			/// </summary>
			public void SetVolume(GameID _eMixingGroups, float _volume)
			{
				m_volumes[_eMixingGroups] = _volume;
				Instance.UpdateVolumes();
			}

			/// <summary>
			/// Starts a reduction for each target group in the carrier's ducking infos unless one
			/// for that group and carrier is already running, then records the carrier. The
			/// carrier's mix group must exist in the database.
			/// </summary>
			public virtual void Start(IMixGroupCarrier _carrier)
			{
				if (_carrier == null)
				{
					return;
				}
				GameID mixGroup = _carrier.MixGroup;
				IDuckingInfoListCarrier _duckingInfoListCarrier = (IDuckingInfoListCarrier)this.m_subDb.Data[mixGroup];
				for (int i = 0; i < _duckingInfoListCarrier.DuckingInfos.Count; i++)
				{
					AudioMixingGroupDef.DuckingInfo _duckInfo = _duckingInfoListCarrier.DuckingInfos[i];
					DuckingData _data = this.Find(_duckInfo.MixingGroup, _carrier, this.m_running);
					if (_data == null)
                    {
                        this.Start(_duckInfo.MixingGroup, _duckInfo.VolumeReduceTo, _duckInfo.FadeInTime, _carrier);
                    }

				}
				this.m_initiatorMixGroupCarriers.Add(_carrier);
			}

			/// <summary>
			/// Starts a restore to 1 for each group this carrier has ducked, then forgets the
			/// carrier.
			/// </summary>
			public virtual void Stop(IMixGroupCarrier _carrier)
			{
				if (_carrier == null)
				{
					return;
				}
				GameID mixGroup = _carrier.MixGroup;
				IDuckingInfoListCarrier idicl = (IDuckingInfoListCarrier)this.m_subDb.Data[mixGroup];
				for (int i = 0; i < idicl.DuckingInfos.Count; i++)
				{
					AudioMixingGroupDef.DuckingInfo _duckInfo = idicl.DuckingInfos[i];
					DuckingData _data = this.Find(_duckInfo.MixingGroup, _carrier, this.m_ducked);
					if (_data != null)
                    {
                        this.Start(_duckInfo.MixingGroup, 1f, _duckInfo.FadeOutTime, _carrier);
                    }

				}
				this.m_initiatorMixGroupCarriers.Remove(_carrier);
			}

			/// <summary>
			/// Walks backwards because Stop removes each carrier from the list.
			/// </summary>
			public void StopAll()
			{
				for (int i = this.m_initiatorMixGroupCarriers.Count - 1; i >= 0; i--)
				{
					this.Stop(this.m_initiatorMixGroupCarriers[i]);
				}
			}

			public virtual void Update()
			{
			}

			/// <summary>
			/// Ends any running fade for the same group and starter before starting a new one, so a
			/// pair never has two fades at once. If several infos name the target group, the last
			/// one supplies the stay time.
			/// </summary>
			protected void Start(GameID _eMixingGroups, float _toVolume, float _time, IMixGroupCarrier _startedBy)
			{
				this.Stop(_eMixingGroups, _startedBy);
				if (Instance.CoroutineHelper == null)
				{
					return;
				}
				float _stayTime = 0f;
				IDuckingInfoListCarrier _duckingInfoListCarrier = (IDuckingInfoListCarrier)this.m_subDb.Data[_startedBy.MixGroup];
				for (int i = 0; i < _duckingInfoListCarrier.DuckingInfos.Count; i++)
				{
					if (_duckingInfoListCarrier.DuckingInfos[i].MixingGroup == _eMixingGroups)
					{
						_stayTime = _duckingInfoListCarrier.DuckingInfos[i].FadeStayTime;
					}
				}
				var _data = new DuckingData
				{
					MixingGroups = _eMixingGroups,
					ShouldStop = false,
					StartedBy = _startedBy,
					DirectionReduce = (_toVolume < 1f), 
					FadeStayTime = _stayTime
				};
				// A target below 1 counts as a reduction and is tracked in m_ducked. A restore
				// removes the earlier reduction entry; Remove ignores a null that Find returns
				// when none exists.
				if (_data.DirectionReduce)
				{
					this.m_ducked.Add(_data);
				}
				else
				{
					this.m_ducked.Remove(this.Find(_eMixingGroups, _startedBy, this.m_ducked));
				}
				_data.Generator = this.Duck(_data, _toVolume, _time);
				Instance.CoroutineHelper.StartCoroutine(_data.Generator);
			}

			/// <summary>
			/// Raises the stop flag and advances the fade once by hand, so it leaves its loop and
			/// cleans up at once instead of on the next frame.
			/// </summary>
			protected void Stop(GameID _eMixingGroups, IMixGroupCarrier _startedBy)
			{
				DuckingData _data = this.Find(_eMixingGroups, _startedBy, this.m_running);
				if (_data != null)
				{
					_data.ShouldStop = true;
					_data.Generator.MoveNext();
				}
			}

			/// <summary>
			/// Once the reduction has held for its stay time, it ends the duck as if the starting
			/// sound had stopped. A negative time means no automatic end.
			/// </summary>
			protected IEnumerator SimulateStoppedSound(DuckingData _data, float _time)
			{
				if (_time >= 0f)
				{
					yield return new WaitForSeconds(_time);
					this.Stop(_data.StartedBy);
				}
				yield break;
			}

			/// <summary>
			/// Matches on both target group and starter, so the same group ducked by two carriers
			/// yields two separate entries.
			/// </summary>
			protected DuckingData Find(GameID _ducking, IMixGroupCarrier _starter, List<DuckingData> _list)
			{
				for (int i = 0; i < _list.Count; i++)
				{
					DuckingData _data = _list[i];
					if (_data.MixingGroups == _ducking && _data.StartedBy == _starter)
					{
						return _data;
					}
				}
				return null;
			}

			/// <summary>
			/// Groups missing from the volume dictionary are ignored. Otherwise the fade runs once
			/// per frame until it completes or is stopped, then leaves m_running. A finished
			/// reduction also schedules its automatic end after the stay time.
			/// </summary>
			private IEnumerator Duck(DuckingData _data, float _toVolume, float _time)
			{
				if (this.m_volumes.ContainsKey(_data.MixingGroups))
				{
					this.m_running.Add(_data);
					this.m_state[_data.MixingGroups.Guid] = (!_data.DirectionReduce ? 1f : 0f);
					bool _directionReduce = _toVolume < 1f;
					float _startVolume = this.m_volumes[_data.MixingGroups];
					float _lerp = 0f;
					while (_lerp < 1f && !_data.ShouldStop)
					{
						SolraDor.Debug.Profiling.Start("DuckingSystemManager::Duck() loop");
						// Progress grows by frame time over duration, e.g. a 0.5 s fade at 60 fps
						// takes about 30 frames. A zero duration makes the step infinite, and
						// Mathf.Lerp then clamps straight to the target.
						_lerp += (Time.deltaTime) / _time;
						_data.Volume = Mathf.Lerp(_startVolume, _toVolume, _lerp);
						this.m_state[_data.MixingGroups.Guid] = (_directionReduce ? _lerp : (1f - _lerp));
						// A frame's value is not written when: a reduction would not lower the
						// current volume; another starter is still reducing this group; another
						// restore is at a lower level; or another reduction in effect is lower.
						// Example: ducks to 0.3 and 0.5, and the 0.5 one restores; the 0.3 entry
						// is lower, so the music stays at 0.3.
						bool _done = (_directionReduce && this.m_volumes[_data.MixingGroups] <= _data.Volume) || (!_directionReduce && this.RunningCount(_data.MixingGroups, true, _data.StartedBy) > 0) || (!_directionReduce && !this.IsLowestVolume(_data.MixingGroups, false, _data.StartedBy, _data.Volume, this.m_running)) || (!_directionReduce && !this.IsLowestVolume(_data.MixingGroups, true, _data.StartedBy, _data.Volume, this.m_ducked));
						if (!_done)
						{
							this.m_volumes[_data.MixingGroups] = _data.Volume;
							Instance.UpdateVolumes();
						}
						SolraDor.Debug.Profiling.Stop();
						yield return new WaitForEndOfFrame();
					}
					this.m_running.Remove(_data);
					// Final state: 1 after a reduction and 0 after a restore, including when the
					// fade was stopped early.
					this.m_state[_data.MixingGroups.Guid] = (_data.DirectionReduce ? 1f : 0f);
					if (_directionReduce && Instance.CoroutineHelper != null)
					{
						Instance.CoroutineHelper.StartCoroutine(this.SimulateStoppedSound(_data, _data.FadeStayTime));
					}
				}
				yield break;
			}

			/// <summary>
			/// Counts running fades on the group in the given direction that were started by any
			/// other carrier.
			/// </summary>
			private int RunningCount(GameID _ducking, bool _directionReduce, IMixGroupCarrier _excludeStarter)
			{
				int _count = 0;
				for (int i = 0; i < this.m_running.Count; i++)
				{
					DuckingData _data = this.m_running[i];
					if (_data.MixingGroups == _ducking && _data.DirectionReduce == _directionReduce && _data.StartedBy != _excludeStarter)
					{
						_count++;
					}
				}
				return _count;
			}

			/// <summary>
			/// False when another carrier's entry of the given direction on the same group sits
			/// below the given volume.
			/// </summary>
			private bool IsLowestVolume(GameID _ducking, bool _directionReduce, IMixGroupCarrier _excludeStarter, float _volume, List<DuckingData> _list)
			{
				for (int i = 0; i < _list.Count; i++)
				{
					DuckingData _data = _list[i];
					if (_data.MixingGroups == _ducking && _data.DirectionReduce == _directionReduce && _data.StartedBy != _excludeStarter && _data.Volume < _volume)
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// One fade or duck for one target group and one starting carrier. Volume holds the
			/// level it reached most recently.
			/// </summary>
			public class DuckingData
			{
				public IMixGroupCarrier StartedBy;

				public GameID MixingGroups;

				public bool ShouldStop;

				public IEnumerator Generator;

				public bool DirectionReduce;

				public float Volume;

				public float FadeStayTime;

                public override string ToString()
                {
                    return $"StartedBy: {StartedBy}, MixingGroups: {MixingGroups}";
                }
            }
        }
		#endregion
	}
}
