using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// tool to play audio track loop
/// </summary>
public class AudioTrackSource : IgnoreTimeScale
{
    /// <summary>
    /// The max relax time.
    /// after this time, the player will auto release
    /// </summary>
    public const float PlayerMaxIdleTime = 60;

    /// <summary>
    /// The max size of the audio source.
    /// it will act as a FIFO resize pool.
    /// only Enable when needs.
    /// </summary>
    public const int MaxAudioSourceCount = 10;

    public AudioTrack track;

    public string spriteName;
    #region Properties

    [DoAction]
    public bool play;

    private readonly LinkedList<Player> availiablePlayer = new LinkedList<Player>();
    private readonly LinkedList<Player> busyPlayer = new LinkedList<Player>();

    private int volume = 100;

    void Update()
    {
        // Timing uses the real-time delta from IgnoreTimeScale, so Time.timeScale doesn't stretch
        // segments.
        UpdateRealTimeDelta();

        var node = availiablePlayer.First;
        while (node != null)
        {
            // next is taken first because Remove detaches the node.
            var next = node.Next;

            // Idle players keep counting down; e.g. a 3 s segment frees its AudioSource about 63 s
            // after it started.
            if (node.Value.TryRelease(realTimeDelta))
            {
                // release excess player
                node.Value.Destroy();
                availiablePlayer.Remove(node);
            }

            node = next;
        }

        node = busyPlayer.First;
        while (node != null)
        {
            var next = node.Next;

            if (node.Value.Update(realTimeDelta))
            {
                // player finished,go to available queue
                busyPlayer.Remove(node);
                // Put at the front so Play reuses the most recently freed player; older idle ones
                // drift to the back and time out.
                availiablePlayer.AddFirst(node);
            }

            node = next;
        }

        // editor props
        if (play)
        {
            // Inspector toggle: plays once, looped, then resets itself.
            play = false;
            Play(true);
        }
    }

    public IDisposable Play(bool loop = false)
    {
        return Play(spriteName, loop);
    }

    public IDisposable Play(string clip, bool loop = false)
    {
        /// retrieve player to play
        if (availiablePlayer.First != null)
        {
            var first = availiablePlayer.First;
            availiablePlayer.Remove(first);

            first.Value.Play(track, clip, loop);
            busyPlayer.AddFirst(first);

            // The handle stays tied to the pooled player, so disposing it after reuse stops the
            // newer playback.
            return first.Value;
        }

        /// create player to play
        if (availiablePlayer.Count + busyPlayer.Count < MaxAudioSourceCount)
        {
            var source = gameObject.AddComponent<AudioSource>();
            source.volume = volume;

            Player player = new Player(source);
            player.Play(track, clip, loop);
            busyPlayer.AddFirst(player);

            return player;
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Sets the volume.
    /// </summary>
    /// <param name="volume">Volume.</param>
    public void SetVolume(int volume)
    {
       
        if (this.volume != volume)
        {
            this.volume = volume;

            foreach (var p in availiablePlayer)
            {
                p.SetVolume(volume);
            }

            foreach (var p in busyPlayer)
            {
                p.SetVolume(volume);
            }
        }
    }

    private class Player : IDisposable
    {
        private readonly AudioSource source;

        private float start, length, remain;
        private bool isLoop;

        public Player(AudioSource source)
        {
            this.source = source;
        }

        /// <summary>
        /// Player time out and jump to start.
        /// </summary>
        /// <returns><c>true</c>, if it's a loop, <c>false</c> if normal play.</returns>
        public bool Update(float delta)
        {
            remain -= delta;

            if (remain <= 0f)
            {
                // A looping player seeks back to the segment start; otherwise it pauses and
                // reports itself done.
                if (isLoop)
                {
                    source.time = start;
                    remain = length;
                    source.Play();
                    return false;
                }
                else
                {
                    source.Pause();
                    return true;
                }
            }

            return false;
        }

        public void Play(AudioTrack Track, string spriteName, bool loop)
        {
            AudioTrack.Clip sprite = Track[spriteName];
            if (sprite == null)
            {
                // Nothing is started for an unknown clip name.
                remain = 0;
                return;
            }

            source.clip = Track.clipSource;
            source.time = start = sprite.begin;
            remain = length = sprite.length;
            isLoop = loop;

            source.Play();

            // Stops the audio on the DSP clock 0.1 s past the segment length even if Update is
            // late; the margin lets Update pause or loop first.
            source.SetScheduledEndTime(AudioSettings.dspTime + 0.1f + sprite.length);
        }

        /// <summary>
        /// Relax player and return <c>true</c> if the player need a release.
        /// </summary>
        public bool TryRelease(float delta)
        {
            remain -= delta;

            // Release happens once remain has fallen more than PlayerMaxIdleTime below zero.
            return remain < -PlayerMaxIdleTime;
        }

        public void SetVolume(int volume)
        {
            source.volume = (float)volume;
        }

        public void Destroy()
        {
            UnityEngine.GameObject.Destroy(source);
        }

        public void Dispose()
        {
            // source may already be destroyed by the pool.
            if (source != null)
            {
                source.Pause();
            }
            remain = 0;
            isLoop = false;
        }
    }
}
