using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace UnplayedPlaylist
{
    /// <summary>
    /// Defines action that plugin will do when unplayed track are chosen, but not available.
    /// </summary>
    enum TrackHandlingAction
    {
        DoNothing,      // Nothing will be done
        ChooseUnplayed  // Unplayed item will be enqueued
    }

    /// <summary>
    /// The information about CLR-plugin.
    /// Note: This structure is used only for internal mechanism.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct CLR_PLUGIN_PTRS
    {
        /// <summary>
        /// Each field is meant to hold a function pointer for the delegate type of the same name.
        /// The order must match the native structure.
        /// </summary>
        public IntPtr ShowUnplayedPlaylistForm;
        public IntPtr OnPluginQuit;
        public IntPtr OnWinampSongChange;
        public IntPtr OnPlaybackEOF;
        public IntPtr OnPlayingFile;
        public IntPtr PlayUnplayedItem;
        public IntPtr AddSelItems;
        public IntPtr AddAllItems;
        public IntPtr OnGetNextPlItem;
        public IntPtr OnPlaylistModified;
        public IntPtr IsPluginEnabled;
        public IntPtr EnablePlugin;
        public IntPtr OnWinampButtonNext;
    }

    delegate void DShowUnplayedPlaylistForm();

    delegate void DOnPluginQuit();

    /// <summary>
    /// The filename arrives as a UTF-16 null-terminated string.
    /// </summary>
    delegate void DOnPlayingFile([MarshalAs(UnmanagedType.LPWStr)] string lpFilename);

    delegate void DPlayUnplayedItem();

    delegate void DAddSelItems();

    delegate void DAddAllItems();

    delegate void DOnWinampSongChange();

    delegate void DOnPlaybackEOF();

    delegate int DOnGetNextPlItem();

    delegate void DOnPlaylistModified();

    delegate void DOnWinampButtonNext();

    /// <summary>
    /// A bool return is marshalled as a 4-byte Win32 BOOL by default.
    /// </summary>
    delegate bool DIsPluginEnabled();

    delegate void DEnablePlugin(bool enable);

    /// <summary>
    /// Takes a raw pointer so the caller controls the lifetime of the buffer.
    /// </summary>
    delegate void DEnqueueFile(IntPtr lpFilename);

    /// <summary>
    /// The length is in whole seconds, and Winamp.GetTrackLength treats a negative value as
    /// unknown.
    /// </summary>
    delegate int DGetTrackLengthInSeconds(
        [MarshalAs(UnmanagedType.LPWStr)] string lpFilename);

    delegate void DUpdateSubmenuEnabledState(bool isChecked);
}
