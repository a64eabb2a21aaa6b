using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using SharedBaseLib.Core;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Load and Unload are separate from playing, so audio can be preloaded before Play is called.
    /// </summary>
    public interface IAudioLoadHandle
    {
        void Load();
        void Unload();

        /// <summary>
        /// The audio controller this handle belongs to.
        /// </summary>
        global::Database.GameID AudioControllerId { get; }
    }
    public interface IAudioPlayHandle
    {
        /// <summary>
        /// Every argument has a default, so a plain Play() plays once, with no delay, on the
        /// handle's own source.
        /// </summary>
        PlayResult Play(bool _loop = false, AudioSource _audioSource = null, float _delay = 0f);
        void Stop();
        bool IsPlaying { get; }
        float PlaybackTime { get; }
        float PlaybackLength { get; }
        /// <summary>
        /// Lets a Play issued before loading finishes go ahead once the clip is ready.
        /// </summary>
        bool ShouldPlayOnLoadReady { get; set; }
        bool UnloadOnPlayFailed { get; set; } // When playing fails (e.g. because of desired voice limiting), unload the clip to unload unused audio, else clip remains loaded even if not used ?
        float Volume { get; set; }
        IVolumeFader VolumeFader { get; }
        bool DetachChannelFromParent();

        /// <summary>
        /// Callbacks can be reassigned at any time; a null value is a valid state.
        /// </summary>
        SimpleDelegate OnFinishedEvent { get; set; }
        SimpleDelegate OnScheduledPlay { get; set; }

        AudioController AudioController { get; }
        ILoadStrategyEvent LoadStrategyEvent { get; }

        /// <summary>
        /// Holds the running fade-out coroutine so it can be stopped or replaced.
        /// </summary>
        IEnumerator FadeOutHandler { get; set; }
    }
    public interface IVolumeFader
    {
        void Start(float _volumeTo, float _time);
        void Stop();
        bool IsRunning { get; }
    }
    /// <summary>
    /// Joins loading and playing into one handle. The unload policy can be changed while the handle
    /// is in use.
    /// </summary>
    public interface IAudioHandle : IAudioLoadHandle, IAudioPlayHandle
    {
        void ChangeStoppedFinishedStrategy(EStoppedFinishedStrategy _eStrategy);
        /// <summary>
        /// Unloads every clip of the handle now, or, while it plays, once it stops or finishes.
        /// </summary>
        void UnloadAllNowOrOnDone();
        /// <summary>
        /// The result of the most recent Play, read back without calling Play again.
        /// </summary>
        PlayResult LastPlayResult { get; }
    }
}
