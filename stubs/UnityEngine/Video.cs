// Stand-in for the game engine's video player (namespace UnityEngine.Video). It shows nothing and decodes
// nothing; it keeps the playing state and a clock, so a played video ends: when its length is known (set
// `length`, or a clip with a length) it ends that many seconds of game time after Play, and the host or a test
// can end it at once with Finish(). Ending raises loopPointReached; a video that does not loop stops playing.
// Written from the scripts' calls.
using System;
using UnityEngine;

namespace UnityEngine.Video
{
    /// <summary>A video asset: its name and length (seconds, 0 = unknown).</summary>
    public partial class VideoClip : Object
    {
        public double length { get; set; }
    }

    /// <summary>
    /// Plays nothing; keeps state. isPlaying is true from Play (or from being enabled with playOnAwake, the
    /// default, as in the engine) until Stop, the end of the video, or the component or its object being
    /// disabled. The clock follows game time (Time.time). The video ends when its length (seconds; 0 = unknown,
    /// then it only ends by Finish) has played, or when Finish() is called.
    /// It derives from MonoBehaviour here (Behaviour in the engine) so that the stand-in's frame loop, which
    /// sends messages to MonoBehaviours, delivers its OnEnable and OnDisable.
    /// </summary>
    public partial class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        /// <summary>Raised when the video reaches its end (each time round when it loops).</summary>
        public event EventHandler loopPointReached;
        public event EventHandler started;
        public event EventHandler prepareCompleted;

        bool playingFlag, preparedFlag;
        double clipTime;          // time when the clock last stopped or started
        float startedAt;          // Time.time when it last started playing
        int generation;           // invalidates scheduled ends after Stop/Play/seek
        double lengthValue = -1;  // < 0: take the clip's
        VideoClip clipValue;

        public VideoClip clip { get => clipValue; set { clipValue = value; Reschedule(); } }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public float playbackSpeed { get; set; } = 1;

        /// <summary>Seconds the video lasts: set here, or the clip's length; 0 = unknown (ends only by Finish).</summary>
        public double length
        {
            get => lengthValue >= 0 ? lengthValue : clipValue?.length ?? 0;
            set { lengthValue = Math.Max(0, value); Reschedule(); }
        }
        public bool isPlaying => playingFlag && isActiveAndEnabled;
        /// <summary>Playback position in seconds.</summary>
        public double time
        {
            get
            {
                double t = clipTime + (playingFlag ? (Time.time - startedAt) * playbackSpeed : 0);
                return length > 0 ? Math.Min(t, length) : t;
            }
            set { clipTime = Math.Max(0, value); startedAt = Time.time; Reschedule(); }
        }
        /// <summary>How many times the video has been started (Play while not playing).</summary>
        public int playCount { get; private set; }
        public int endCount { get; private set; }

        public void Prepare()
        {
            if (preparedFlag) return;
            preparedFlag = true;
            prepareCompleted?.Invoke(this);
        }
        public void Play()
        {
            if (playingFlag) return;
            Prepare();
            startedAt = Time.time;
            playingFlag = true;
            playCount++;
            started?.Invoke(this);
            Reschedule();
        }
        public void Stop()
        {
            playingFlag = preparedFlag = false;
            clipTime = 0;
            generation++;
        }
        /// <summary>Stand-in's own: plays the video to its end now, as if its last frame had been shown: raises
        /// loopPointReached, and stops it unless it loops (then it starts again from 0).</summary>
        public void Finish()
        {
            generation++;
            endCount++;
            if (isLooping && playingFlag) { clipTime = 0; startedAt = Time.time; Reschedule(); }
            else { playingFlag = false; clipTime = length; }
            loopPointReached?.Invoke(this);
        }

        void Reschedule()
        {
            int gen = ++generation;
            if (!playingFlag || length <= 0) return;
            double left = (length - time) / Math.Max(1e-6f, playbackSpeed);
            EngineHost.Schedule((float)Math.Max(0, left), () => { if (gen == generation && Alive(this) && playingFlag) Finish(); });
        }

        // The engine starts a playOnAwake video when the player is enabled and stops it when disabled.
        void OnEnable() { if (playOnAwake && !playingFlag) Play(); }
        void OnDisable() { if (playingFlag) Stop(); }
    }
}
