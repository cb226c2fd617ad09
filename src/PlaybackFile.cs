using System;
using System.Diagnostics;

namespace UnplayedPlaylist
{
    /// <summary>
    /// The names mirror the native callbacks listed in CLR_PLUGIN_PTRS.
    /// </summary>
    enum WinampEvents
    {
        WinampSongChange,
        PlaybackEOF,
        GetNextPlItem,
        PlayingFile,
        PlaylistModified,
        WinampButtonNext
    }

    /// <summary>
    /// The values equal the IPC_ISPLAYING replies, so GetPlaybackState can cast directly. The value
    /// 2 is unused.
    /// </summary>
    enum WAPBState
    {
        Stopped = 0,
        Playing = 1,
        Paused = 3
    }

    enum SongStopReason
    {
        UserAction, // User has pressed Stop by itself
        EndOfFile   // Winamp has sent "EOF" message
    }

    class PlaybackFile
    {
        string m_filename;
        TimeSpan m_trackLength;
        WAPBState m_pbState;
        Stopwatch m_playTime;
        bool m_eofStop;

        /// <summary>
        /// An empty name also throws ArgumentNullException. The track length is fetched once and
        /// never refreshed.
        /// </summary>
        public PlaybackFile(string filename)
        {
            if (string.IsNullOrEmpty(filename))
                throw new ArgumentNullException("filename");

            m_filename = filename;
            // Requires GenPluginInterop.m_Winamp to be set before any PlaybackFile is created.
            m_trackLength = GenPluginInterop.m_Winamp.GetTrackLength(m_filename);
            m_playTime = new Stopwatch();
        }

        /// <summary>
        /// Gets item's filename.
        /// </summary>
        public string Filename { get { return m_filename; } }

        /// <summary>
        /// Gets length of item.
        /// Note: The complete length is importent, not the length of played part.
        /// </summary>
        public TimeSpan TrackLength { get { return m_trackLength; } }

        /// <summary>
        /// Gets item's playback state.
        /// </summary>
        public WAPBState PlaybackState { get { return m_pbState; } }

        /// <summary>
        /// Gets information where track stopped.
        /// </summary>
        public bool IsEofStop { get { return m_eofStop; } }

        /// <summary>
        /// Gets total time of play itemm.
        /// </summary>
        public TimeSpan TotalPlayTime { get { return m_playTime.Elapsed; } }

        /// <summary>
        /// Gets Total Play Time as percentage of item's length.
        /// </summary>
        public double TotalPlayPercent
        {
            get
            {
                // For example, 126000 ms played of a 180000 ms track gives 126000 / 1800 = 70.00.
                // A zero length gives Infinity, or NaN when nothing has been played.
                return Math.Round(
                    m_playTime.Elapsed.TotalMilliseconds / (m_trackLength.TotalMilliseconds / 100.0d), 2);
            }
        }

        /// <summary>
        /// Executes when the item became playing state.
        /// </summary>
        public void Play()
        {
            if (m_pbState == WAPBState.Playing)
                return;

            // The stopwatch is reset only when starting from Stopped, so resuming from Paused
            // keeps the time already played.
            if (m_pbState == WAPBState.Stopped)
                m_playTime.Reset();

            m_playTime.Start();
            m_pbState = WAPBState.Playing;
        }

        /// <summary>
        /// Executes when the item became stopped state.
        /// </summary>
        /// <param name="eofStop">
        /// Specify "true", if you need to remember if Winamp stopped playback by itself or by the user.
        /// </param>
        public void Stop(bool eofStop)
        {
            if (m_pbState == WAPBState.Stopped)
                return;

            // From Paused the stopwatch is already stopped.
            if (m_pbState == WAPBState.Playing)
                m_playTime.Stop();

            m_pbState = WAPBState.Stopped;
            // The reason is recorded only on a transition to Stopped. A repeated Stop keeps the
            // first reason.
            m_eofStop = eofStop;
        }

        /// <summary>
        /// Executes when the item became paused state.
        /// </summary>
        public void Pause()
        {
            // Pause applies only while Playing, so Paused or Stopped stay as they are.
            if (m_pbState != WAPBState.Playing)
                return;

            m_playTime.Stop();
            m_pbState = WAPBState.Paused;
        }
    }
}
