using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace UnplayedPlaylist
{
    /// <summary>
    /// Wrapper for IWin32Window interface.
    /// </summary>
    class WindowWrapper : IWin32Window
    {
        /// <summary>
        /// Lets Windows Forms dialogs use the Winamp main window as their owner.
        /// </summary>
        IntPtr m_hWnd;

        public WindowWrapper(IntPtr hWnd)
        {
            m_hWnd = hWnd;
        }

        public IntPtr Handle
        {
            get { return m_hWnd; }
        }
    }

    /// <summary>
    /// Winamp messaging helper class.
    /// </summary>
    class Winamp
    {
        #region PInvoke

        /// <summary>
        /// Establishes a communication between functions in the plugin and Winamp.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint nMsg, int wParam, int lParam);

        /// <summary>
        /// Places (posts) a message in the message queue that is associated with the thread 
        /// that created the specified window and returns without waiting for the thread to process the message.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        static extern bool PostMessage(IntPtr hWnd, uint nMsg, int wParam, int lParam);

        /// <summary>
        /// Compares the character strings pointed to by lpString1
        /// and lpString2 by using the lexicographical order established by the current
        /// user−default locale of the application.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode)]
        static extern int lstrcmpi(IntPtr lpString1, IntPtr lpString2);

        #endregion

        #region Definitions

        /// <summary>
        /// WM_WA_IPC requests carry the IPC code in lParam and its argument in wParam.
        /// </summary>
        const int WM_WA_IPC = 0x0400,
            WM_COMMAND = 0x0111,
            WM_COPYDATA = 0x004A;

        /// <summary>
        /// These command IDs are sent as the WM_COMMAND wParam, as if the matching player button
        /// were pressed.
        /// </summary>
        const int WINAMP_BUTTON_PLAY = 40045,
            WINAMP_BUTTON_STOP = 40047,
            WINAMP_BUTTON_NEXT = 40048;

        const int IPC_ISPLAYING = 104,
            IPC_SETPLAYLISTPOS = 121,
            IPC_GETLISTLENGTH = 124,
            IPC_GETLISTPOS = 125,
            IPC_GETPLAYLISTTITLEW = 213,
            IPC_GETPLAYLISTFILEW = 214,
            IPC_GET_SHUFFLE = 250,
            IPC_GET_REPEAT = 251,
            IPC_PLAYLIST_GET_NEXT_SELECTED = 3029,
            IPC_PLAYLIST_GET_SELECTED_COUNT = 3030,
            IPC_GET_PLAYING_FILENAME = 3031;

        #endregion

        WindowWrapper m_WinampWindow;
        IntPtr m_hwndWinamp = IntPtr.Zero;
        DEnqueueFile d_DEnqueueFile;
        DGetTrackLengthInSeconds d_GetTrackLengthInSeconds;
        WinampPlaylistCache m_playlistCache;

        /// <summary>
        /// The native entry points are turned into delegates once here. The playlist cache is
        /// filled immediately because its accessors throw until Update has run.
        /// </summary>
        public Winamp(ref GEN_PLUGIN_PTRS pGenPluginPtrs)
        {
            m_hwndWinamp = pGenPluginPtrs.hwndWinamp;
            m_WinampWindow = new WindowWrapper(m_hwndWinamp);

            // Map unmanaged function for native entry points
            d_DEnqueueFile = (DEnqueueFile)Marshal.GetDelegateForFunctionPointer(
                pGenPluginPtrs.EnqueueFile, typeof(DEnqueueFile));
            d_GetTrackLengthInSeconds = (DGetTrackLengthInSeconds)Marshal.GetDelegateForFunctionPointer(
                pGenPluginPtrs.GetTrackLengthInSeconds, typeof(DGetTrackLengthInSeconds));

            // Create playlist cache
            m_playlistCache = new WinampPlaylistCache(this);
            m_playlistCache.Update();
        }

        /// <summary>
        /// Gets handle to main Winamp window.
        /// </summary>
        public IntPtr HwndWinamp { get { return m_hwndWinamp; } }
        /// <summary>
        /// Gets a wrapper object of main Winamp window, 
        /// that can be passed instead of IWin32Window interface.
        /// </summary>
        public WindowWrapper WinampWindow { get { return m_WinampWindow; } }

        /// <summary>
        /// Gets instance of playlist cache object.
        /// </summary>
        public WinampPlaylistCache PlaylistCache { get { return m_playlistCache; } }

        /// <summary>
        /// Performs the search on the Winamp's playlist for a file with
        /// the specified file name.
        /// </summary>
        /// <param name="lpFilename">
        /// The file name.
        /// </param>
        /// <returns>
        /// Zero-based index position of playlist file.
        /// Returns -1 if search fails.
        /// </returns>
        public int IndexOf(IntPtr lpFilename)
        {
            // Linear scan with one SendMessage per entry, compared case-insensitively by lstrcmpi.
            // This differs from WinampPlaylistCache.IndexOf, which needs an exact match.
            int len = GetListLength();
            IntPtr tmp;

            for (int i = 0; i < len; i++)
            {
                // The returned pointer is read in place and never freed here.
                tmp = GetPlaylistFilePtr(i);

                if (lstrcmpi(lpFilename, tmp) == 0)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Performs the search on the Winamp's playlist for a file with
        /// the specified file name.
        /// </summary>
        /// <param name="filename">
        /// The file name.
        /// </param>
        /// <returns>
        /// Zero-based index position of playlist file.
        /// Returns -1 if search fails.
        /// </returns>
        public int IndexOf(string filename)
        {
            // Copied into a wide null-terminated buffer for lstrcmpi and freed once the scan
            // returns.
            IntPtr tmp = Marshal.StringToHGlobalUni(filename);
            int result = IndexOf(tmp);
            Marshal.FreeHGlobal(tmp);

            return result;
        }

        /// <summary>
        /// Gets number of items in a playlist.
        /// </summary>
        public int GetListLength()
        {
            return (int)SendMessage(m_hwndWinamp, WM_WA_IPC, 0, IPC_GETLISTLENGTH);
        }

        /// <summary>
        /// Gets zero-based index position of currently playing playlist item.
        /// </summary>
        public int GetListPos()
        {
            return (int)SendMessage(m_hwndWinamp, WM_WA_IPC, 0, IPC_GETLISTPOS);
        }

        /// <summary>
        /// Gets current playback state.
        /// </summary>
        public WAPBState GetPlaybackState()
        {
            // Only 0, 1 and 3 map to WAPBState, and any other reply throws.
            int ret = (int)SendMessage(m_hwndWinamp, WM_WA_IPC, 0, IPC_ISPLAYING);

            switch (ret)
            {
                case 0: // not playing
                case 1: // playing
                case 3: // paused
                    return (WAPBState)ret;
                default:
                    throw new Exception("IPC_ISPLAYING has returned undefined playback state!");
            }
        }

        /// <summary>
        /// Gets title of playlist file at a specified position.
        /// </summary>
        /// <param name="nIndex">
        /// Zero-based index of playlist file;
        /// </param>
        /// <returns>The file title.</returns>
        public string GetPlaylistTitle(int nIndex)
        {
            // If Winamp returns zero, PtrToStringUni gives null.
            return Marshal.PtrToStringUni(
                SendMessage(m_hwndWinamp, WM_WA_IPC, nIndex, IPC_GETPLAYLISTTITLEW));
        }

        /// <summary>
        /// Gets file at a specified position.
        /// </summary>
        /// <param name="nIndex">
        /// Zero-based index of playlist file;
        /// </param>
        /// <returns>The file name.</returns>
        public string GetPlaylistFile(int nIndex)
        {
            return Marshal.PtrToStringUni(
                SendMessage(m_hwndWinamp, WM_WA_IPC, nIndex, IPC_GETPLAYLISTFILEW));
        }

        /// <summary>
        /// Gets file at a specified position.
        /// </summary>
        /// <param name="nIndex">
        /// Zero-based index of playlist file;
        /// </param>
        /// <returns>Handle to wide string.</returns>
        public IntPtr GetPlaylistFilePtr(int nIndex)
        {
            return SendMessage(m_hwndWinamp, WM_WA_IPC, nIndex, IPC_GETPLAYLISTFILEW);
        }

        /// <summary>
        /// Gets filenames of items in a playlist.
        /// </summary>
        /// <returns>Returns string array of filenames.</returns>
        public string[] GetPlaylistFiles()
        {
            // The length is read once, so each entry costs a separate SendMessage.
            int count = GetListLength();
            string[] list = new string[count];

            for (int i = 0; i < count; ++i)
                list[i] = GetPlaylistFile(i);

            return list;
        }

        /// <summary>
        /// Gets the very next selected item in the playlist.
        /// </summary>
        /// <param name="nStartIndex">
        /// Starting zero-based index position of the item to get.
        /// Set to -1 to begin scanning.
        /// </param>
        /// <returns>Returns a zero-based order index for a next selected item.</returns>
        public int GetNextSelectedFromPL(int nStartIndex)
        {
            // Pass -1 to get the first selected item, then pass each result back in to continue.
            return (int)SendMessage(m_hwndWinamp, WM_WA_IPC, nStartIndex, IPC_PLAYLIST_GET_NEXT_SELECTED);
        }

        /// <summary>
        /// Gets a count of currently selected items in the playlist.
        /// </summary>
        /// <remarks>
        /// If there are no selected items, zero will be returned.
        /// </remarks>
        public int GetSelectedCountFromPL()
        {
            return (int)SendMessage(m_hwndWinamp, WM_WA_IPC, 0, IPC_PLAYLIST_GET_SELECTED_COUNT);
        }

        /// <summary>
        /// Plays a specified file.
        /// </summary>
        /// <param name="lpFilename">
        /// The file name.
        /// </param>
        /// <returns>
        /// Zero-based index position of playlist file.
        /// Returns -1 if file can't be played.
        /// </returns>
        /// <remarks>If file does not exist, then the method fails.</remarks>
        public int PlayPlaylistFile(IntPtr lpFilename)
        {
            // A file not in the playlist gives -1, which PlayPlaylistItem ignores, so -1 is
            // returned and nothing plays.
            int nIndex = IndexOf(lpFilename);
            PlayPlaylistItem(nIndex);

            return nIndex;
        }

        /// <summary>
        /// Plays a specified file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns>
        /// Zero-based index position of playlist file.
        /// Returns -1 if file can't be played.
        /// </returns>
        /// <remarks>If file does not exist, then the method fails.</remarks>
        public int PlayPlaylistFile(string filename)
        {
            // Returns before allocating an unmanaged copy for an empty name.
            if (string.IsNullOrEmpty(filename))
                return -1;

            int nIndex = IndexOf(filename);
            PlayPlaylistItem(nIndex);

            return nIndex;
        }

        /// <summary>
        /// Plays a file at a specified position of the playlist.
        /// </summary>
        /// <param name="nPosition">Zero-based index position of playlist file.</param>
        /// <remarks>If file does not exist at that position, then the method fails.</remarks>
        public void PlayPlaylistItem(int nPosition)
        {
            // This bounds check also absorbs the -1 from a failed IndexOf.
            if (nPosition < 0 || nPosition >= GetListLength())
                return;

            // Both messages are posted in order to the same window, so the position is set before
            // Play is handled. The call returns before playback starts.
            PostMessage(m_hwndWinamp, WM_WA_IPC, nPosition, IPC_SETPLAYLISTPOS);
            PostMessage(m_hwndWinamp, WM_COMMAND, WINAMP_BUTTON_PLAY, 0);
        }

        /// <summary>
        /// Gets the filename of the actually playing file.
        /// </summary>
        /// <returns>String of the filename actualy playing.</returns>
        public string GetPlayingFilename()
        {
            return Marshal.PtrToStringUni(
                SendMessage(m_hwndWinamp, WM_WA_IPC, 0, IPC_GET_PLAYING_FILENAME));
        }

        /// <summary>
        /// Adds a specified file into the Winamp's playlist.
        /// </summary>
        /// <param name="filename">The file name.</param>
        public void EnqueueFile(string filename)
        {
            // The buffer is freed as soon as the native call returns, so the native side must copy
            // the name if it keeps it.
            IntPtr tmp = Marshal.StringToHGlobalUni(filename);
            d_DEnqueueFile(tmp);
            Marshal.FreeHGlobal(tmp);
        }

        /// <summary>
        /// Adds a specified file into the Winamp's playlist.
        /// </summary>
        /// <param name="lpFilename">
        /// The file name. Define as pointer to wide null-terminated string.
        /// </param>
        public void EnqueueFile(IntPtr lpFilename)
        {
            // The caller owns lpFilename and must keep it valid for the duration of the call.
            d_DEnqueueFile(lpFilename);
        }

        /// <summary>
        /// Gets current shuffle mode.
        /// </summary>
        /// <returns>True, if shuffle mode is ON.</returns>
        public bool GetShuffle()
        {
            // Any nonzero reply counts as on.
            return SendMessage(m_hwndWinamp, WM_WA_IPC, 0, IPC_GET_SHUFFLE) != IntPtr.Zero;
        }

        /// <summary>
        /// Gets current repeat mode.
        /// </summary>
        /// <returns>True, if repat mode is ON.</returns>
        public bool GetRepeat()
        {
            return SendMessage(m_hwndWinamp, WM_WA_IPC, 0, IPC_GET_REPEAT) != IntPtr.Zero;
        }

        /// <summary>
        /// Gets track length for a specified file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns>Track length of a specified file.</returns>
        public TimeSpan GetTrackLength(string filename)
        {
            // A negative length is reported as TimeSpan.Zero.
            int length = d_GetTrackLengthInSeconds(filename);
            if (length < 0)
                return TimeSpan.Zero;

            // Whole seconds only, so 245 gives 00:04:05.
            return new System.TimeSpan(0, 0, length);
        }

        /// <summary>
        /// Determines whether the current item in the playlist is the last item in the playlist.
        /// </summary>
        public bool IsCurrentTrackLastInPlaylist()
        {
            // An empty list returns false before len - 1 becomes -1, which would otherwise be
            // compared with the position.
            int len = GetListLength();
            if (len < 1)
                return false;

            return GetListPos() == len - 1;
        }

        /// <summary>
        /// Stops the current playback.
        /// </summary>
        public void StopPlayback()
        {
            // Posted, so this returns without waiting for playback to stop.
            PostMessage(m_hwndWinamp, WM_COMMAND, WINAMP_BUTTON_STOP, 0);
        }

        /// <summary>
        /// Skip to the next playlist entry.
        /// </summary>
        public void PlayNextInPlaylist()
        {
            PostMessage(m_hwndWinamp, WM_COMMAND, WINAMP_BUTTON_NEXT, 0);
        }
    }
}
