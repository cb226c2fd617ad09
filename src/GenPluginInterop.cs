using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing;
using System.Collections;

namespace UnplayedPlaylist
{
    /// <summary>
    /// Static bridge between the native proxy plugin and the managed form. Native code calls in
    /// through the function pointers written into CLR_PLUGIN_PTRS, and this class turns Winamp's
    /// playback callbacks into play, pause, resume, stop and end-of-file notifications for the
    /// form.
    /// </summary>
    public static class GenPluginInterop
    {
        /// <summary>
        /// Holds a GCHandle for every delegate handed to native code. Without it the delegates
        /// could be collected while Winamp still holds their function pointers, and a later
        /// callback would jump into freed memory.
        /// </summary>
        private static ArrayList m_arrGCHandles = new ArrayList();
        private static DUpdateSubmenuEnabledState
            UpdateSubmenuEnabledState = null;

        internal static Winamp m_Winamp = null;
        private static UnplayedPlaylistForm m_formUPList = null;

        private static string m_LastPlayedSong = null;
        private static string m_lastPausedSong = null;

        /// <summary>
        /// Set after an end-of-file so that the Stopped state change Winamp raises as playback ends
        /// naturally is not also counted as a user stop.
        /// </summary>
        private static bool m_skipNextNonEOFStopEvent = false;
        /// <summary>
        /// True when the plugin is enabled during playback. While it is set, CanWork is false and
        /// the first Stop or end-of-file event is swallowed, because the song in progress was never
        /// recorded as started.
        /// </summary>
        private static bool m_waitForStopEvent = false;

        private static bool m_restoreFormLocation = false;
        private static GEN_PLUGIN_PTRS m_genPluginPtrs;

        private static WAPBState m_OldPlaybackState;
        internal static WinampEvents m_prevEvent;

        #region Helper functions

        /// <summary>
        /// Pins the delegate with a GCHandle before exporting its pointer. The handle is kept in
        /// m_arrGCHandles until FreeGCHandles runs at plugin quit.
        /// </summary>
        private static IntPtr GetSafePtrForDelegate(Delegate d)
        {
            m_arrGCHandles.Add(GCHandle.Alloc(d));
            return Marshal.GetFunctionPointerForDelegate(d);
        }

        /// <summary>
        /// Must run only once native code can no longer call the exported pointers. OnPluginQuit
        /// clears the native struct right after this call.
        /// </summary>
        private static void FreeGCHandles()
        {
            for (int i = 0; i < m_arrGCHandles.Count; i++)
                ((GCHandle)m_arrGCHandles[i]).Free();
        }

        #endregion Helper functions

        #region CLR ProxyDLL exports

        /// <summary>
        /// Entry point called by the proxy DLL. param is the address of the native GEN_PLUGIN_PTRS
        /// block written as a decimal integer, and it is parsed into a pointer. Any failure is
        /// shown to the user and then asks the host window to close. The method always returns 0.
        /// </summary>
        public static Int32 InitializeInterop(string param)
        {
            try
            {
                // Load settings from the Settings.xml file
                UserSettings.LoadSettings();

                // Fill in the GEN_PLUGIN_PTRS struct
                m_genPluginPtrs = new GEN_PLUGIN_PTRS((IntPtr)int.Parse(param));

                // Delegate for updating submenu enabled state
                UpdateSubmenuEnabledState
                    = (DUpdateSubmenuEnabledState)Marshal.GetDelegateForFunctionPointer(
                                m_genPluginPtrs.UpdateSubmenuEnabledState,
                                typeof(DUpdateSubmenuEnabledState));

                // Winamp wrapper class
                m_Winamp = new Winamp(ref m_genPluginPtrs);

                // Create the main form, but don't show it
                m_formUPList = new UnplayedPlaylistForm();

                // Fill in the CLR_PLUGIN_PTRS struct and write to the unmanaged
                // memory pointed at by ClR_PLUGIN_PTRS
                CLR_PLUGIN_PTRS clrPlugInPtrs = new CLR_PLUGIN_PTRS();
                // Each export needs its own pinned delegate. The order of these fields must match
                // the native CLR_PLUGIN_PTRS layout, because the struct is copied byte-wise by
                // StructureToPtr.
                clrPlugInPtrs.ShowUnplayedPlaylistForm = GetSafePtrForDelegate(new DShowUnplayedPlaylistForm(ShowUnplayedPlaylistForm));
                clrPlugInPtrs.OnPluginQuit = GetSafePtrForDelegate(new DOnPluginQuit(OnPluginQuit));
                clrPlugInPtrs.OnWinampSongChange = GetSafePtrForDelegate(new DOnWinampSongChange(OnWinampSongChange));
                clrPlugInPtrs.OnPlaybackEOF = GetSafePtrForDelegate(new DOnPlaybackEOF(OnPlaybackEOF));
                clrPlugInPtrs.OnPlayingFile = GetSafePtrForDelegate(new DOnPlayingFile(OnPlayingFile));
                clrPlugInPtrs.PlayUnplayedItem = GetSafePtrForDelegate(new DPlayUnplayedItem(PlayUnplayedItem));
                clrPlugInPtrs.AddSelItems = GetSafePtrForDelegate(new DAddSelItems(AddSelItems));
                clrPlugInPtrs.AddAllItems = GetSafePtrForDelegate(new DAddAllItems(AddAllItems));
                clrPlugInPtrs.OnGetNextPlItem = GetSafePtrForDelegate(new DOnGetNextPlItem(OnGetNextPlItem));
                clrPlugInPtrs.OnPlaylistModified = GetSafePtrForDelegate(new DOnPlaylistModified(OnPlaylistModified));
                clrPlugInPtrs.IsPluginEnabled = GetSafePtrForDelegate(new DIsPluginEnabled(IsPluginEnabled));
                clrPlugInPtrs.EnablePlugin = GetSafePtrForDelegate(new DEnablePlugin(EnablePlugin));
                clrPlugInPtrs.OnWinampButtonNext = GetSafePtrForDelegate(new DOnWinampButtonNext(OnWinampButtonNext));
                // fDeleteOld is false because the native memory holds no managed-owned data yet.
                Marshal.StructureToPtr(clrPlugInPtrs, m_genPluginPtrs.pClrPluginPtrs, false);

                // Enable/disable the plugin
                EnablePlugin(UserSettings.EnablePlugin);

                #region Preload the form so that it doesn't take long to show it later

                // Hide this form (move it off-screen)
                m_formUPList.StartPosition = FormStartPosition.Manual;
                // Off-screen location, so that the Show call below can build the window handle and
                // controls without the user seeing a flash.
                m_formUPList.Location = new Point(-2400, -2400);

                // Show the window.
                // Assumption: If the plugin isn't enabled, the form will be
                // hidden anyway and nothing will show. If it is enabled, we
                // want it preloaded anyway.
                ShowUnplayedPlaylistForm();

                // Hide the form
                m_formUPList.Hide();

                // Set the flag so that we don't display the form at a pinned
                // location after this.
                m_restoreFormLocation = true;

                #endregion Preload the form so that it doesn't take long to show it later
            }
            catch (Exception e)
            {
                // Lists source, message and stack trace, since no debugger or log is attached
                // inside the host.
                String msg = String.Format("Source: {0}\n\nMessage: {1}\n\nStack Trace:\n{2}", e.Source, e.Message, e.StackTrace);
                MessageBox.Show(msg, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Asks the host to close instead of running with half-initialised statics. The
                // callbacks below would otherwise dereference null fields.
                Process.GetCurrentProcess().CloseMainWindow();
            }

            return 0;
        }

        #region Form show/Hide

        private static void ShowUnplayedPlaylistForm()
        {
            // Set once after the off-screen preload. The first real show recentres the form on the
            // primary screen's working area. For example, with a 1920x1040 area and a 600x400
            // form, the form lands at (660, 320).
            if (m_restoreFormLocation)
            {
                m_formUPList.StartPosition = FormStartPosition.CenterScreen;

                // Move the form to center if we're using default position
                Size wSize = Screen.PrimaryScreen.WorkingArea.Size;
                m_formUPList.Location = new Point((wSize.Width - m_formUPList.Size.Width) / 2,
                                    (wSize.Height - m_formUPList.Size.Height) / 2);
                m_restoreFormLocation = false;
            }

            // Activate brings an already visible form to the front. Show on a visible form would
            // do nothing.
            if (!m_formUPList.Visible)
                m_formUPList.Show();
            else
                m_formUPList.Activate();
        }

        #endregion Form show/Hide

        /// <summary>
        /// Host shutdown. If a song is still playing or paused, it is reported as a non-EOF stop so
        /// that its play is recorded before settings and the list are saved.
        /// </summary>
        private static void OnPluginQuit()
        {
            if (CanWork && m_OldPlaybackState != WAPBState.Stopped)
                m_formUPList.OnWinampNonEofStop(m_LastPlayedSong);

            // Save settings to the Settings.xml file
            UserSettings.SaveSettings();

            // Save the list's unsaved changes, the play just recorded included
            m_formUPList.OnPluginQuit();

            // Handles are freed here, and the native pointer struct is zeroed right below so that
            // no callback can reach a freed delegate afterwards.
            FreeGCHandles();

            // Nullify the pointer to the CLR_PLUGIN_PTRS instance in the
            // native plugin, so that Exit button in Winamp won't cause
            // the client to get freed prematurely.
            Marshal.StructureToPtr(new CLR_PLUGIN_PTRS(), m_genPluginPtrs.pClrPluginPtrs, true);
        }

        /// <summary>
        /// Winamp raises this callback for any state change. The handler compares against
        /// m_OldPlaybackState so that it acts only on real Playing, Paused or Stopped transitions.
        /// </summary>
        private static void OnWinampSongChange()
        {
            if (!UserSettings.EnablePlugin)
                return;

            WAPBState wapbState = m_Winamp.GetPlaybackState();

            // This is the Stop that follows enabling the plugin mid-song. It is dropped, and
            // CanWork becomes true again afterwards.
            if (m_waitForStopEvent && wapbState == WAPBState.Stopped)
            {
                // We've turned on the plugin during playback
                // Ignore the first Stop event that follows
                m_waitForStopEvent = false;

                return;
            }

            // Until then, pauses and resumes belong to the song that was never recorded as started.
            if (!CanWork)
                return;

            // Regular handling
            if (wapbState != m_OldPlaybackState)
            {
                // Detect state transitions
                m_OldPlaybackState = wapbState;

                if (wapbState == WAPBState.Paused)
                {
                    // The paused filename is remembered so that a later Playing state for the same
                    // file, compared case-insensitively, is reported as a resume and not as a new
                    // play.
                    m_lastPausedSong = m_Winamp.GetPlayingFilename();
                    m_formUPList.OnWinampPause(m_lastPausedSong);
                }
                else if (wapbState == WAPBState.Playing)
                {
                    // Check if song was resumed
                    if (!String.IsNullOrEmpty(m_lastPausedSong) &&
                            m_lastPausedSong.Equals(m_Winamp.GetPlayingFilename(), StringComparison.CurrentCultureIgnoreCase))
                        m_formUPList.OnWinampResume(m_lastPausedSong);

                    // (1) After Winamp plays a file, the playback state is set to
                    //      'Playing', but GetPlayingFilename() still returns the
                    //      last played file until OnPlayingFile is called. We cannot
                    //      trap the 'Stopped' event since that could also occur at the
                    //      end of the playlist. If the Play button is pressed again
                    //      after the 'Stopped' event (i.e. at the end of the playlist),
                    //      then we'll have OnWinampSongChange -> Playing at the end
                    //      with the last played filename.
                    // (2) If we press Stop and then Play again, we might skip playing the song
                    //      that had resumed if we don't set this to null.
                    m_lastPausedSong = null;
                }
                else if (wapbState == WAPBState.Stopped)
                {
                    // Both branches clear the skip flag, so one end-of-file suppresses at most one
                    // following Stopped transition.
                    if (!m_skipNextNonEOFStopEvent)
                        OnPlaybackStopped(SongStopReason.UserAction);

                    m_skipNextNonEOFStopEvent = false;
                }
            }

            // m_prevEvent lets OnGetNextPlItem tell a Next button press apart from other causes.
            m_prevEvent = WinampEvents.WinampSongChange;
        }

        /// <summary>
        /// Natural end of the current track. It is recorded as an EOF play, and the Stopped state
        /// change that Winamp raises next is ignored.
        /// </summary>
        private static void OnPlaybackEOF()
        {
            if (!UserSettings.EnablePlugin)
                return;

            if (m_waitForStopEvent)
            {
                // We've turned on the plugin during playback
                // Wait for the next Stop event and ignore it
                m_waitForStopEvent = false;
                return;
            }
            else
            {
                // Regular handling
                OnPlaybackStopped(SongStopReason.EndOfFile);

                // OnWinampSongChange called when Winamp was almost about to stop naturally.
                // We don't want to catch that.
                m_skipNextNonEOFStopEvent = true;
            }

            m_prevEvent = WinampEvents.PlaybackEOF;
        }

        /// <summary>
        /// Called by Winamp when a file is played by Winamp. (The user may have pressed play or Winamp may have
        /// moved on to the next item in the playlist.)
        /// </summary>
        private static void OnPlayingFile([MarshalAs(UnmanagedType.LPWStr)] String lpFilename)
        {
            // Skipped while disabled, or until the stop following a mid-playback enable has been
            // seen.
            if (!CanWork)
                return;

            m_LastPlayedSong = lpFilename;
            m_formUPList.OnWinampPlay(m_LastPlayedSong);

            // Skip checking for song resumes if user presses Play in the set of
            // unplayed songs. Checking for song resumes also causes lockups
            // because we interact with Winamp's APIs in the callback.
            m_lastPausedSong = null;

            m_prevEvent = WinampEvents.PlayingFile;
        }

        private static void PlayUnplayedItem()
        {
            m_formUPList.PlayUnplayedItem();
        }

        private static void AddSelItems()
        {
            m_formUPList.AddSelItems();
        }

        private static void AddAllItems()
        {
            m_formUPList.AddAllItems();
        }

        /// <summary>
        /// Called by Winamp when it requests the next playlist item to play.
        /// </summary>
        private static int OnGetNextPlItem()
        {
            // -1 is returned when the plugin is inactive.
            if (!CanWork)
                return -1;

            // The argument tells the form whether the request came straight after the Next button,
            // rather than from a track ending.
            int newSongInd = m_formUPList.OnWinampRequestNext(m_prevEvent == WinampEvents.WinampButtonNext);
            m_lastPausedSong = null;

            m_prevEvent = WinampEvents.GetNextPlItem;
            return newSongInd;
        }

        private static void OnPlaylistModified()
        {
            if (!CanWork)
                return;

            m_formUPList.OnPlaylistModified();

            m_prevEvent = WinampEvents.PlaylistModified;
        }

        /// <summary>
        /// Callback for checking enabled state of plugin
        /// </summary>
        private static bool IsPluginEnabled()
        {
            return UserSettings.EnablePlugin;
        }

        /// <summary>
        /// Callback for enabling plugin. These things are handled via the main form instance, so
        /// we signal it accordingly
        /// </summary>
        internal static void EnablePlugin(bool enable)
        {
            // Enabling while a song plays or is paused arms m_waitForStopEvent. Disabling resets
            // all tracking state and invalidates the playlist cache, so nothing stale carries over
            // to a later enable.
            if (enable)
            {
                // If the plugin is enabled while playing, we should skip event handling
                // till the next stop event.
                m_waitForStopEvent = m_Winamp.GetPlaybackState() != WAPBState.Stopped;
            }
            else
            {
                // Clear variables
                m_OldPlaybackState = WAPBState.Stopped;
                m_LastPlayedSong = null;
                m_lastPausedSong = null;
                m_skipNextNonEOFStopEvent = false;
                m_waitForStopEvent = false;
                m_prevEvent = WinampEvents.WinampSongChange;
                m_Winamp.PlaylistCache.Invalidate();
            }

            // Call the form callback
            m_formUPList.OnEnablePlugin(enable);

            // Update the submenu item on Winamp's side
            UpdateSubmenuEnabledState(UserSettings.EnablePlugin);
        }

        private static void OnWinampButtonNext()
        {
            if (!CanWork)
                return;

            m_prevEvent = WinampEvents.WinampButtonNext;
        }

        #endregion CLR ProxyDLL exports

        /// <summary>
        /// True only when the plugin is enabled and no post-enable Stop is still pending.
        /// </summary>
        private static bool CanWork
        {
            get { return (UserSettings.EnablePlugin && (!m_waitForStopEvent)); }
        }

        /// <summary>
        /// Clearing the paused song here keeps a later Play of the same file from being reported as
        /// a resume.
        /// </summary>
        private static void OnPlaybackStopped(SongStopReason songStopReason)
        {
            if (songStopReason == SongStopReason.EndOfFile)
                m_formUPList.OnWinampEOF(m_LastPlayedSong);
            else if (songStopReason == SongStopReason.UserAction)
                m_formUPList.OnWinampNonEofStop(m_LastPlayedSong);

            m_lastPausedSong = null;
        }
    }
}
