/*
 * Mirrors a native block of pointers handed to the plugin, and the constructor reads it out of
 * unmanaged memory with Marshal.PtrToStructure and copies each field into this instance.
 */
using System;
using System.Runtime.InteropServices;

namespace UnplayedPlaylist
{
    /// <summary>
    /// The information about native plugin.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct GEN_PLUGIN_PTRS
    {
        /// <summary>
        /// Fields are read by position under sequential layout, so their order and count must match
        /// the native structure exactly.
        /// </summary>
        public IntPtr hwndWinamp;                       // HWND
        public IntPtr pClrPluginPtrs;                   // CLR_PLUGIN_PTRS*
        public IntPtr EnqueueFile;
        public IntPtr GetTrackLengthInSeconds;
        public IntPtr UpdateSubmenuEnabledState;

        /// <summary>
        /// Explicit conversion constructor.
        /// </summary>
        public GEN_PLUGIN_PTRS(IntPtr pGenPluginPtrs)
        {
            // The pointer must address a complete, readable structure of this layout, or the read
            // fails or returns garbage.
            GEN_PLUGIN_PTRS structure = (GEN_PLUGIN_PTRS)Marshal.PtrToStructure(pGenPluginPtrs, typeof(GEN_PLUGIN_PTRS));

            hwndWinamp = structure.hwndWinamp;
            pClrPluginPtrs = structure.pClrPluginPtrs;
            EnqueueFile = structure.EnqueueFile;
            GetTrackLengthInSeconds = structure.GetTrackLengthInSeconds;
            UpdateSubmenuEnabledState = structure.UpdateSubmenuEnabledState;
        }
    }
}
