/*
 * Shows a tracked list of files in a data-bound grid, steers Winamp toward entries from
 * GetItemsForPlayback, and counts plays as tracks stop. OnWinampRequestNext either returns a
 * playlist index or, under shuffle, sets m_handlingAction so the next OnWinampPlay may redirect to
 * another track and set m_ignoreNextStopEvent to swallow the stop that follows. Each play creates
 * m_lastPlaybackFile, which the pause, resume, stop and EOF handlers then drive before
 * UpdateItemPlaybackState updates the row. Playlist changes only mark the lists stale, and
 * ValidateLists refreshes them before any choice is made. Menus, keys and the mouse edit, load and
 * save the list, and a one-minute timer drives autosave.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

namespace UnplayedPlaylist {
    /// <summary>
    /// Winamp notifications reach the form through the internal On* methods, and user actions reach
    /// it through the designer-wired handlers. The form is hidden rather than closed, so one
    /// instance and its playback state outlive the window.
    /// </summary>
    internal class UnplayedPlaylistForm : Form {
        /// <summary>
        /// Taken from GenPluginInterop in the constructor. Every playlist query and play command
        /// goes through it.
        /// </summary>
        private Winamp m_Winamp;
        private UnplayedPlaylistManager m_UPManager;
        /// <summary>
        /// Replaced on each OnWinampPlay that is not redirected, and set to null when the plugin is
        /// disabled. The pause, resume, stop and EOF handlers act on whatever instance is current.
        /// </summary>
        private PlaybackFile m_lastPlaybackFile;
        /// <summary>
        /// The grid's default font and fore colour are captured once in the constructor, so
        /// UnhighlightGridRow can restore a row exactly.
        /// </summary>
        private Font m_fontDefault;
        private Font m_fontHighlight;
        private Color m_clrForeDefault;
        /// <summary>
        /// The grid row currently shown in bold red for the playing item, or null when no row is
        /// highlighted.
        /// </summary>
        private DataGridViewRow m_dgvrLastPlayingRow;
        /// <summary>
        /// A one-shot flag. OnWinampRequestNext sets ChooseUnplayed only in shuffle mode, and
        /// OnWinampPlay always resets it to DoNothing after reading it.
        /// </summary>
        private TrackHandlingAction m_handlingAction;
        /// <summary>
        /// Set when OnWinampPlay redirects Winamp to a different file. The next stop or EOF event
        /// then belongs to the abandoned track, so it is skipped once and the flag is cleared.
        /// </summary>
        private bool m_ignoreNextStopEvent;
        private OptionsForm m_optionsForm;
        /// <summary>
        /// Counts timer ticks (minutes) since the last autosave check succeeded. It is reset only
        /// when an autosave threshold is reached.
        /// </summary>
        private int m_nMinutesPassed;
        /// <summary>
        /// Set by InvalidateLists and cleared by ValidateLists, so the list is checked against the
        /// playlist at most once per invalidation.
        /// </summary>
        private bool m_verifyLists;
        private AboutBox m_aboutBox;
        /// <summary>
        /// Five recent-file items are created lazily by UpdateRecentFilesMenu. Each item keeps its
        /// full path in ToolTipText.
        /// </summary>
        private ToolStripMenuItem[] m_tsmiRecentFiles;

        internal void OnWinampPlay(string filename) {
            // Only the first play after a shuffle-mode next request is steered, and only when the
            // track Winamp picked is itself tracked. Untracked tracks always play as chosen.
            if (m_handlingAction == TrackHandlingAction.ChooseUnplayed && IsFileInUPList(filename)) {
                string chosenFilename = ChooseUnplayedItemToPlay(filename);
                // When ChooseUnplayedItemToPlay keeps the same file, or finds nothing, playback
                // proceeds as a normal start. Otherwise Winamp is told to switch.
                if (!filename.Equals(chosenFilename, StringComparison.CurrentCultureIgnoreCase)) {
                    m_Winamp.PlayPlaylistFile(chosenFilename);
                    // Switching makes Winamp stop the track it had started. That track never got a
                    // PlaybackFile, so its stop event must not reach the stop or EOF handlers.
                    m_ignoreNextStopEvent = true;
                } else {
                    m_lastPlaybackFile = new PlaybackFile(filename);
                    m_lastPlaybackFile.Play();
                    string title = m_Winamp.GetPlaylistTitle(m_Winamp.IndexOf(filename));
                    UpdateItemPlaybackState(filename, WAPBState.Playing, title);
                }
            } else {
                m_lastPlaybackFile = new PlaybackFile(filename);
                m_lastPlaybackFile.Play();
                string title = m_Winamp.GetPlaylistTitle(m_Winamp.IndexOf(filename));
                UpdateItemPlaybackState(filename, WAPBState.Playing, title);
            }
            // The flag is cleared on every path, so a later manual play is never redirected.
            m_handlingAction = TrackHandlingAction.DoNothing;
        }

        internal void OnWinampPause(string filename) {
            m_lastPlaybackFile.Pause();
        }

        internal void OnWinampResume(string filename) {
            m_lastPlaybackFile.Play();
        }

        /// <summary>
        /// Returns the playlist index Winamp should play next, or -1 to let Winamp pick. The result
        /// is -1 under shuffle, when nothing is available for playback, and when the scan below
        /// finds no match.
        /// </summary>
        internal int OnWinampRequestNext(bool nextButton) {
            m_handlingAction = TrackHandlingAction.DoNothing;

            // Before we check anything .. make very sure our lists are valid
            ValidateLists();

            
            // With shuffle on, no index is returned here. The choice is deferred to the
            // OnWinampPlay that follows, through m_handlingAction.
            if (m_Winamp.GetShuffle()) {
                // When Winamp's Shuffle mode is active, let Winamp's choose the best next track
                m_handlingAction = TrackHandlingAction.ChooseUnplayed;

                return -1;
            }

            DataRow[] unplayedItemRows = m_UPManager.GetItemsForPlayback();

            if (unplayedItemRows.Length < 1) {
                // If no unplayed items to choose .. let Winamp continue normally
                return -1;
            }

            WinampPlaylistCache wapl = m_Winamp.PlaylistCache;
            int nPlaylistCount = wapl.Count;
            int nCurIdx = wapl.CurrentPosition;

            // Scans forward from the track after the current one, wraps once, and stops before
            // reaching the current track again. Example with 5 items and current 2: indexes 3, 4,
            // then (after the wrap) 0, 1 are checked, and 2 ends the loop. With current 4 (the
            // last item), the scan starts at 0 and checks 0 to 3.
            for (int i = (nCurIdx != nPlaylistCount - 1) ? nCurIdx : -1; ++i < nPlaylistCount && i != nCurIdx; ) {
                // A track the list does not track plays in normal order. Only tracked tracks are
                // filtered against the playback candidates.
                if (!IsFileInUPList(wapl[i])) {
                    // Since this Winamp playlist item is not in the Unplayed list .. play it
                    return i;
                }

                // A tracked track is accepted only if it is among the rows from
                // GetItemsForPlayback. Other tracked tracks are skipped. The path comparison is
                // case-insensitive, matching IsFileInUPList's lookup purpose.
                foreach (DataRow unplayedRow in unplayedItemRows) {
                    if (wapl[i].Equals((string)unplayedRow[m_UPManager.m_colFilePath], StringComparison.CurrentCultureIgnoreCase)) {
                        // Let Winamp know we're playing this item next (so it highlights the correct playlist item)
                        return i;
                    }
                }

                // Wraps to the start. The loop's pre-increment then makes the next index 0.
                if (i == nPlaylistCount - 1) i = -1;
            }

            // Just to make sure we've got nothing to play, let Winamp continue normally
            return -1;
        }

        internal void OnWinampNonEofStop(string filename) {
            // The one stop event caused by a redirect in OnWinampPlay is consumed here without
            // touching m_lastPlaybackFile.
            if (m_ignoreNextStopEvent) {
                m_ignoreNextStopEvent = false;
                return;
            }

            // A stop for a file other than the one last started is treated as an error rather than
            // being counted against the wrong row.
            if (!m_lastPlaybackFile.Filename.Equals(filename, StringComparison.CurrentCultureIgnoreCase)) {
                throw new Exception("OnWinampNonEofStop - error, filenames don't match!");
            }

            // false is passed here and true in OnWinampEOF. UpdateItemPlaybackState later reads
            // IsEofStop to decide whether the stop counts as a play.
            m_lastPlaybackFile.Stop(false);

            UpdateItemPlaybackState(filename, WAPBState.Stopped);
        }

        internal void OnWinampEOF(string filename) {
            if (m_ignoreNextStopEvent) {
                m_ignoreNextStopEvent = false;
                return;
            }

            if (!m_lastPlaybackFile.Filename.Equals(filename, StringComparison.CurrentCultureIgnoreCase)) {
                throw new Exception("OnWinampEOF - error, filenames don't match!");
            }

            m_lastPlaybackFile.Stop(true);

            UpdateItemPlaybackState(filename, WAPBState.Stopped);
        }

        /// <summary>
        /// Only marks the cache and list as stale. The costly refresh waits until ValidateLists
        /// runs before the next choice.
        /// </summary>
        internal void OnPlaylistModified() {
            InvalidateLists();
        }

        /// <summary>
        /// With no argument, the choice ignores what is playing. If no candidate exists, a null
        /// filename is passed on.
        /// </summary>
        internal void PlayUnplayedItem() {
            m_Winamp.PlayPlaylistFile(ChooseUnplayedItemToPlay());
        }

        /// <summary>
        /// The title argument is used only for Playing. Stopped keeps the existing title and
        /// decides whether to bump the play count.
        /// </summary>
        private void UpdateItemPlaybackState(string filename, WAPBState wapbState, string title = null) {
            // An empty list or an untracked file leaves the grid and rows untouched.
            if (m_UPManager.RowCount < 1) return;

            DataRow dataRow = m_UPManager.FindByFilePath(filename);

            if (dataRow == null)  return;

            if (wapbState == WAPBState.Playing) {
                dataRow[m_UPManager.m_colTitle] = title;
                dataRow[m_UPManager.m_colLastPlayed] = DateTime.Now;

                // The grid can show rows in a different order from the table, so the matching grid
                // row is found by comparing each bound DataRowView's Row by reference.
                for (int i = 0, nCount = DGV_UPLIST.Rows.Count; i < nCount; i++) {
                    if (((DataRowView)DGV_UPLIST.Rows[i].DataBoundItem).Row == dataRow) {
                        m_dgvrLastPlayingRow = DGV_UPLIST.Rows[i];
                        HighlightGridRow(m_dgvrLastPlayingRow);
                        ScrollToDataGridViewRow(m_dgvrLastPlayingRow);
                        break;
                    }
                }
            } else if (wapbState == WAPBState.Stopped) {
                // A stop counts as a play if it was an EOF stop and PC_OnEOF is set, or if
                // PC_OnAnyStop is set and the played share strictly exceeds the threshold. For
                // example, with a threshold of 50, a track stopped at 62 percent counts, and one
                // stopped at exactly 50 percent does not.
                if ((m_lastPlaybackFile.IsEofStop && UserSettings.PC_OnEOF) ||
                    (UserSettings.PC_OnAnyStop && m_lastPlaybackFile.TotalPlayPercent > UserSettings.PC_PlayedLengthPercent)) {
                    dataRow[m_UPManager.m_colPlayCount] = (int)dataRow[m_UPManager.m_colPlayCount] + 1;

                    // If user set an option (and hasn't disabled it yet) to notify them whenever play counts are at least N
                    if (UserSettings.PlayCountNotification) {
                        // Fires once the smallest play count in the list reaches MinPlayCount. For
                        // example, with MinPlayCount 3, it fires once every item has been played
                        // at least 3 times. Answering Yes, which is not the default button, turns
                        // the prompt off.
                        if (UserSettings.MinPlayCount <= m_UPManager.FindMinPlayCountNumber()) {
                            string message = string.Format(Resources.MSG_NotifyAtLeast, UserSettings.MinPlayCount);
                            if (MessageBox.Show(message, Resources.MSGH_NotifyAtLeast, MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
                                // User wants to not be asked about this anymore, disable the option
                                UserSettings.PlayCountNotification = false;
                            }
                        }
                    }
                }

                // The highlight is cleared on every stop, whether or not the play was counted.
                if (m_dgvrLastPlayingRow != null) {
                    UnhighlightGridRow(m_dgvrLastPlayingRow);
                    m_dgvrLastPlayingRow = null;
                }
            }
        }

        /// <summary>
        /// Returns the file to play: the playing file if it is a candidate, otherwise a random
        /// candidate under shuffle or the first candidate. With no candidates, playingFilename is
        /// returned unchanged, which is null when no argument was given.
        /// </summary>
        private string ChooseUnplayedItemToPlay(string playingFilename = null) {
            // Before we check anything .. make very sure our lists are valid
            ValidateLists();

            DataRow[] unplayedRows = m_UPManager.GetItemsForPlayback();

            if (unplayedRows.Length > 0) {
                // Keeping the already-playing file avoids a needless switch in OnWinampPlay when
                // Winamp's own pick is acceptable.
                if (!string.IsNullOrEmpty(playingFilename)) {
                    foreach (DataRow unplayedRow in unplayedRows) {
                        if (playingFilename.Equals((string)unplayedRow[m_UPManager.m_colFilePath], StringComparison.CurrentCultureIgnoreCase)) {
                            return playingFilename;
                        }
                    }
                }

                if (m_Winamp.GetShuffle()) {
                    var rand = new Random();
                    // Random.Next excludes its upper bound, so the index always falls in 0 to
                    // Length-1.
                    return (string)unplayedRows[rand.Next(0, unplayedRows.Length)][m_UPManager.m_colFilePath];
                } else {
                    // For ease of use for the user, let us always return the first item in the list
                    return (string)unplayedRows[0][m_UPManager.m_colFilePath];
                }
            }

            return playingFilename;
        }

        private bool IsFileInUPList(string filename) {
            return m_UPManager.FindByFilePath(filename) != null;
        }

        private void InvalidateLists() {
            // The next ValidateLists call then reloads the playlist cache and re-verifies the list
            // against it.
            m_Winamp.PlaylistCache.Invalidate();

            m_verifyLists = true;
        }

        private void ValidateLists() {
            WinampPlaylistCache wapl = m_Winamp.PlaylistCache;

            // The cache is updated first because VerifyUPListAgainstPlaylist reads it.
            if (!wapl.IsValid) {
                wapl.Update();
            }

            if (m_verifyLists) {
                m_UPManager.VerifyUPListAgainstPlaylist(wapl);
                m_verifyLists = false;
            }
        }

        private void UpdateRecentFilesMenu() {
            if (m_tsmiRecentFiles == null) {
                // The items are created once and appended after the "None" entry. Later calls only
                // relabel, show or hide them.
                m_tsmiRecentFiles = new ToolStripMenuItem[5];
                for (int i = 0; i < 5; i++) {
                    m_tsmiRecentFiles[i] = new ToolStripMenuItem();
                    m_tsmiRecentFiles[i].Enabled = false;
                    m_tsmiRecentFiles[i].Visible = false;
                    m_tsmiRecentFiles[i].Click += MenuRecentFile_Click;
                    MI_FILE_RECENT.DropDownItems.Add(m_tsmiRecentFiles[i]);
                }
            }

            int nRecentFiles = UserSettings.RecentFiles.Length;

            // "None" is shown only when there are no recent files.
            MI_RECENT_NONE.Enabled = (nRecentFiles == 0);
            MI_RECENT_NONE.Visible = (nRecentFiles == 0);

            // Only the first five recent files appear. The number after the ampersand becomes the
            // item's access key, for example "&1. list.upl".
            for (int i = 0; i < 5; i++) {
                if (i < nRecentFiles) {
                    // The menu shows only the file name. The full path lives in ToolTipText, and
                    // MenuRecentFile_Click reads it back from there as the file to open.
                    m_tsmiRecentFiles[i].Text = '&' + (i + 1).ToString() + ". " + Path.GetFileName(UserSettings.RecentFiles[i]);
                    m_tsmiRecentFiles[i].ToolTipText = UserSettings.RecentFiles[i];
                    m_tsmiRecentFiles[i].Enabled = true;
                    m_tsmiRecentFiles[i].Visible = true;
                } else {
                    m_tsmiRecentFiles[i].Enabled = false;
                    m_tsmiRecentFiles[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// Returns how many grid rows were added from Winamp's selected playlist items. It returns
        /// 0 when nothing is selected or when no list file ends up open.
        /// </summary>
        internal int AddSelItems() {
            int nCount = m_Winamp.GetSelectedCountFromPL();

            if (nCount < 1) return 0;

            // With no list file open, the user is asked to create one (Yes) or open one (No). If
            // either dialog is cancelled, the path stays null and the add is abandoned.
            if (m_UPManager.LastFilePath == null) {
                if (MessageBox.Show(Resources.MSG_CreateNewUP, Resources.MSGH_CreateNewUP, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    MI_FILE_NEW_Click(null, EventArgs.Empty);
                else
                    MI_FILE_OPEN_Click(null, EventArgs.Empty);

                if (m_UPManager.LastFilePath == null) return 0;
            }

            int idx = -1, currentCount = DGV_UPLIST.RowCount;

            // GetNextSelectedFromPL is called with the previous index, starting from -1, and a
            // negative result ends the loop.
            while ((idx = m_Winamp.GetNextSelectedFromPL(idx)) > -1) {
                m_UPManager.AddItem(m_Winamp.GetPlaylistFile(idx), m_Winamp.GetPlaylistTitle(idx), true);
            }

            StatusBarUpdateRowCount();

            // The growth in grid rows is returned rather than the loop count, so it reflects the
            // rows actually added.
            return DGV_UPLIST.RowCount - currentCount;
        }

        internal int AddAllItems() {
            int nCount = m_Winamp.GetListLength();

            if (nCount < 1) return 0;

            if (m_UPManager.LastFilePath == null) {
                if (MessageBox.Show(Resources.MSG_CreateNewUP, Resources.MSGH_CreateNewUP, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    MI_FILE_NEW_Click(null, EventArgs.Empty);
                else
                    MI_FILE_OPEN_Click(null, EventArgs.Empty);

                if (m_UPManager.LastFilePath == null) return 0;
            }

            // The length is read again after any file dialog, and the add uses that value rather
            // than the one read before the dialogs.
            nCount = m_Winamp.GetListLength();
            int currentCount = DGV_UPLIST.RowCount;
            for (int i = 0; i < nCount; i++) {
                m_UPManager.AddItem(m_Winamp.GetPlaylistFile(i), m_Winamp.GetPlaylistTitle(i), true);
            }

            StatusBarUpdateRowCount();

            return DGV_UPLIST.RowCount - currentCount;
        }

        /// <summary>
        /// InitializeComponent must run first, because the grid, menus and dialogs used below are
        /// created there.
        /// </summary>
        internal UnplayedPlaylistForm() {
            InitializeComponent();

            m_Winamp = GenPluginInterop.m_Winamp;

            m_UPManager = new UnplayedPlaylistManager();

            // Only the four designer columns are shown. They bind to the table by their
            // DataPropertyName values.
            DGV_UPLIST.AutoGenerateColumns = false;
            DGV_UPLIST.DataSource = m_UPManager.UnplayedPlaylist;

            m_fontDefault = DGV_UPLIST.DefaultCellStyle.Font;
            m_fontHighlight = new Font(m_fontDefault, FontStyle.Bold);
        
            m_clrForeDefault = DGV_UPLIST.DefaultCellStyle.ForeColor;

            // Builds the recent-files items, then opens the most recent file through the same
            // click handler a user would trigger.
            UpdateRecentFilesMenu();
            if (m_tsmiRecentFiles[0].Enabled) {
                MenuRecentFile_Click(m_tsmiRecentFiles[0], EventArgs.Empty);
            }

            // All three file dialogs start in the user's desktop folder.
            OFD_UPLIST.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            SFD_UPLIST.InitialDirectory = SFD_NEW_UPLIST.InitialDirectory = OFD_UPLIST.InitialDirectory;

            m_optionsForm = new OptionsForm();
            m_aboutBox = new AboutBox();
        }

        /// <summary>
        /// Unsaved changes are written out when the plugin quits, and any left when the form is
        /// finalized.
        /// </summary>
        ~UnplayedPlaylistForm() {
            if (m_UPManager.HasChanges) {
                m_UPManager.SaveUnplayedPlaylist();
            }
        }

        /// <summary>
        /// Saves pending changes without prompting.
        /// </summary>
        internal void OnPluginQuit() {
            if (m_UPManager.HasChanges) {
                m_UPManager.SaveUnplayedPlaylist();
            }
        }

        private void UnplayedPlaylistForm_Load(object sender, EventArgs e) {

        }

        private void UnplayedPlaylistForm_FormClosing(object sender, FormClosingEventArgs e) {
            // A user or Task Manager close only hides the form, keeping its state. Other close
            // reasons are allowed to proceed.
            if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.TaskManagerClosing) {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void MI_FILE_NEW_Click(object sender, EventArgs e) {
            if (m_UPManager.HasChanges) {
                // Yes saves the current list, No discards its changes, and Cancel aborts the New
                // command.
                DialogResult dr = MessageBox.Show(string.Format(Resources.MSG_ClosingUP, Path.GetFileName(m_UPManager.LastFilePath)), Resources.MSGH_ClosingUP, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                    m_UPManager.SaveUnplayedPlaylist();
                else if (dr == DialogResult.Cancel)
                    return;
            }

            if (SFD_NEW_UPLIST.ShowDialog(this) == DialogResult.OK) {
                // Writes the template bytes from Resources to the chosen path and loads that file.
                // A new list is therefore always backed by a file, which LastFilePath then names.
                File.WriteAllBytes(SFD_NEW_UPLIST.FileName, Resources.XML_UnplayedPlaylist);
                m_UPManager.LoadUnplayedPlaylist(SFD_NEW_UPLIST.FileName);

                StatusBarUpdateRowCount();

                UserSettings.AddFileToRecent(SFD_NEW_UPLIST.FileName);
                UpdateRecentFilesMenu();

                UpdateFormTitle();
            }
        }

        private void MI_FILE_OPEN_Click(object sender, EventArgs e) {
            if (m_UPManager.HasChanges) {
                DialogResult dr = MessageBox.Show(string.Format(Resources.MSG_ClosingUP, Path.GetFileName(m_UPManager.LastFilePath)), Resources.MSGH_ClosingUP, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                    m_UPManager.SaveUnplayedPlaylist();
                else if (dr == DialogResult.Cancel)
                    return;
            }

            // Cancelling the open dialog leaves the current list, menu and title unchanged.
            if (OFD_UPLIST.ShowDialog(this) == DialogResult.OK) {
                m_UPManager.LoadUnplayedPlaylist(OFD_UPLIST.FileName);

                StatusBarUpdateRowCount();

                UserSettings.AddFileToRecent(OFD_UPLIST.FileName);
                UpdateRecentFilesMenu();

                UpdateFormTitle();
            }
        }

        private void MI_FILE_SAVE_Click(object sender, EventArgs e) {
            // With no backing file yet, Save and Save As both go through New, which creates a file
            // before anything can be written.
            if (m_UPManager.LastFilePath == null) {
                MI_FILE_NEW_Click(sender, e);
                return;
            }

            m_UPManager.SaveUnplayedPlaylist();
        }

        private void MI_FILE_SAVEAS_Click(object sender, EventArgs e) {
            if (m_UPManager.LastFilePath == null) {
                MI_FILE_NEW_Click(sender, e);
                return;
            }

            if (SFD_UPLIST.ShowDialog(this) == DialogResult.OK) {
                m_UPManager.SaveUnplayedPlaylist(SFD_UPLIST.FileName);

                UserSettings.AddFileToRecent(SFD_UPLIST.FileName);
                UpdateRecentFilesMenu();

                UpdateFormTitle();
            }
        }

        private void MenuRecentFile_Click(object sender, EventArgs e) {
            // The check also covers the constructor's startup call, which passes the first recent
            // item as sender.
            if (sender is ToolStripMenuItem) {
                if (m_UPManager.HasChanges) {
                    DialogResult dr = MessageBox.Show(string.Format(Resources.MSG_ClosingUP, Path.GetFileName(m_UPManager.LastFilePath)), Resources.MSGH_ClosingUP, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                        m_UPManager.SaveUnplayedPlaylist();
                    else if (dr == DialogResult.Cancel)
                        return;
                }

                ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
                
                // The stored full path is read from ToolTipText. A file that no longer exists is
                // dropped from the recent list.
                if (File.Exists(tsmi.ToolTipText)) {
                    m_UPManager.LoadUnplayedPlaylist(tsmi.ToolTipText);
                    StatusBarUpdateRowCount();
                    UserSettings.AddFileToRecent(tsmi.ToolTipText);
                } else {
                    // ToolStripItem.Visible reports whether the item is currently displayed.
                    // During the constructor's startup call no menu is open, so a missing file is
                    // removed without a message box.
                    if (tsmi.Visible) {
                        MessageBox.Show(Resources.ERR_FileNotFound, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    UserSettings.RemoveFileFromRecent(tsmi.ToolTipText);
                }

                UpdateRecentFilesMenu();

                UpdateFormTitle();
            }
        }

        private void MI_FILE_EXIT_Click(object sender, EventArgs e) {
            this.Hide();
        }

        private void MI_EDIT_PLAYNEXT_Click(object sender, EventArgs e) {
            m_Winamp.PlayPlaylistFile(ChooseUnplayedItemToPlay());
        }

        private void MI_EDIT_REMOVE_Click(object sender, EventArgs e) {
            // Widens any cell selection to whole rows first, so selecting a single cell removes
            // its entire item.
            SelectRowsOfSelectedCells();
            foreach (DataGridViewRow dgvr in DGV_UPLIST.SelectedRows) {
                m_UPManager.RemoveItem(dgvr);
            }
            StatusBarUpdateRowCount();
        }

        private void MI_EDIT_CLEAR_Click(object sender, EventArgs e) {
            m_UPManager.Clear();
            StatusBarUpdateRowCount();
        }

        private void MI_EDIT_SEND2PL_Click(object sender, EventArgs e) {
            SelectRowsOfSelectedCells();
            m_UPManager.SendItemToPlaylist(DGV_UPLIST.SelectedRows);
        }

        private void MI_EDIT_SEND_UNPLAYED_Click(object sender, EventArgs e) {
            m_UPManager.SendUnplayedItemsToPlaylist();
        }

        private void MI_EDIT_SEND_ALL2PL_Click(object sender, EventArgs e) {
            m_UPManager.SendAllItemsToPlaylist();
        }

        private void MI_OPT_ENABLED_Click(object sender, EventArgs e) {
            // Passes the inverse of the stored setting to GenPluginInterop. This handler updates
            // no UI itself.
            GenPluginInterop.EnablePlugin(!UserSettings.EnablePlugin);
        }

        /// <summary>
        /// Enabling re-verifies the list against the playlist. Disabling clears all per-track state
        /// (pending action, highlight, ignore flag, current PlaybackFile) and marks the lists stale
        /// for the next validation.
        /// </summary>
        internal void OnEnablePlugin(bool enable) {
            UserSettings.EnablePlugin = enable;
            
            MI_OPT_ENABLED.Checked = enable;

            if (enable) {
                m_UPManager.VerifyUPListAgainstPlaylist();
                TSS_LBL_ENABLE_PLUGIN.Text = "Enabled";
            } else {
                m_handlingAction = TrackHandlingAction.DoNothing;

                if (m_dgvrLastPlayingRow != null) {
                    UnhighlightGridRow(m_dgvrLastPlayingRow);
                    m_dgvrLastPlayingRow = null;
                }

                m_ignoreNextStopEvent = false;
                m_lastPlaybackFile = null;
                
                TSS_LBL_ENABLE_PLUGIN.Text = "Disabled";

                InvalidateLists();
            }

            UpdateFormTitle();
        }

        private void MI_OPT_OPTIONS_Click(object sender, EventArgs e) {
            m_optionsForm.ShowDialog();
        }

        private void MI_HELP_HELP_Click(object sender, EventArgs e) {
            // The readme is looked up beside the executing assembly. Process.Start opens it with
            // its associated program, and nothing happens if the file is missing.
            string path = Assembly.GetExecutingAssembly().Location;
            path = Path.GetDirectoryName(path);
            path = Path.Combine(path, Resources.STR_README_FILENAME);

            if (File.Exists(path)) {
                Process.Start(path);
            }
        }

        private void MI_HELP_ABOUT_Click(object sender, EventArgs e) {
            m_aboutBox.ShowDialog();
        }

        private void CMS_UPLIST_Opening(object sender, CancelEventArgs e) {
            // An empty grid suppresses the context menu entirely.
            if (DGV_UPLIST.RowCount < 1) {
                e.Cancel = true;
            }
        }

        private void CMS_UP_PLAY_Click(object sender, EventArgs e) {
            DataGridViewCell currentCell = DGV_UPLIST.CurrentCell;

            // A null current cell, or a header cell with a negative index, plays nothing. Files
            // missing from Winamp's playlist are enqueued.
            if (currentCell != null && currentCell.RowIndex > -1 && currentCell.ColumnIndex > -1) {
                PlayItem(m_UPManager.GetFilePath(DGV_UPLIST.Rows[currentCell.RowIndex]), true);
            }
        }

        private void CMS_UP_PLAYNEXT_Click(object sender, EventArgs e) {
            m_Winamp.PlayPlaylistFile(ChooseUnplayedItemToPlay());
        }

        private void CMS_UP_REMOVE_Click(object sender, EventArgs e) {
            // Unlike the Edit menu, there is no row widening here. A right-click through
            // DGV_UPLIST_CellMouseDown has already selected whole rows.
            foreach (DataGridViewRow dgvr in DGV_UPLIST.SelectedRows) {
                m_UPManager.RemoveItem(dgvr);
            }
            StatusBarUpdateRowCount();
        }

        private void CMS_UP_CLEAR_Click(object sender, EventArgs e) {
            m_UPManager.Clear();
            StatusBarUpdateRowCount();
        }

        private void CMS_UP_SEND2PL_Click(object sender, EventArgs e) {
            m_UPManager.SendItemToPlaylist(DGV_UPLIST.SelectedRows);
        }

        private void CMS_UP_SEND_UNPLAYED_Click(object sender, EventArgs e) {
            m_UPManager.SendUnplayedItemsToPlaylist();
        }

        private void CMS_UP_SEND_ALL2PL_Click(object sender, EventArgs e) {
            m_UPManager.SendAllItemsToPlaylist();
        }

        private void StatusBarUpdateRowCount() {
            // The label always reads "N items", including "1 items".
            TSS_LBL_ROWCOUNT.Text = DGV_UPLIST.RowCount.ToString() + " items";
        }

        private void UpdateFormTitle() {
            // The title is rebuilt from scratch each time, so repeated calls never stack suffixes.
            this.Text = Resources.STR_MainFormName;
            if (m_UPManager.LastFilePath != null) {
                this.Text += " - " + Path.GetFileName(m_UPManager.LastFilePath);
            }

            if (!UserSettings.EnablePlugin) {
                this.Text += "   [D I S A B L E D]";
            }
        }

        private void SelectRowsOfSelectedCells() {
            // Every row containing a selected cell becomes a selected row. SelectedRows then
            // drives the remove and send commands.
            foreach (DataGridViewCell cell in DGV_UPLIST.SelectedCells) {
                DGV_UPLIST.Rows[cell.RowIndex].Selected = true;
            }
        }

        private void ScrollToDataGridViewRow(DataGridViewRow dgvRow) {
            // Scrolls so the row sits about half a screen below the top, unless it is already
            // within a band at most one row wide. For example, with 20 rows displayed and the
            // first displayed row at 30, row 35 triggers a scroll to 25. Math.Max stops rows near
            // the top from producing a negative index.
            int halfTheGrid = DGV_UPLIST.DisplayedRowCount(false) / 2;
            int rowIndex = dgvRow.Index;
            if (DGV_UPLIST.FirstDisplayedScrollingRowIndex + halfTheGrid > rowIndex || DGV_UPLIST.FirstDisplayedScrollingRowIndex + DGV_UPLIST.DisplayedRowCount(false) - halfTheGrid <= rowIndex) {
                rowIndex = Math.Max(rowIndex - halfTheGrid, 0);
                DGV_UPLIST.FirstDisplayedScrollingRowIndex = rowIndex;
            }
        }

        private void HighlightGridRow(DataGridViewRow dgvRow) {
            // Sets a per-row style that overrides the grid defaults. UnhighlightGridRow puts back
            // the captured defaults.
            dgvRow.DefaultCellStyle.Font = m_fontHighlight;
            dgvRow.DefaultCellStyle.ForeColor = Color.Firebrick;
        }

        private void UnhighlightGridRow(DataGridViewRow dgvRow) {
            dgvRow.DefaultCellStyle.Font = m_fontDefault;
            dgvRow.DefaultCellStyle.ForeColor = m_clrForeDefault;
        }

        /// <summary>
        /// Starts filename unless it is already Winamp's current file and playing. A paused or
        /// stopped current file is restarted.
        /// </summary>
        public void PlayItem(string filename, bool enqueueIfMissing) {
            bool bPlayItNow = false;

            if (filename.Equals(m_Winamp.GetPlayingFilename(), StringComparison.CurrentCultureIgnoreCase)) {
                if (m_Winamp.GetPlaybackState() != WAPBState.Playing) {
                    bPlayItNow = true;
                }
            } else {
                bPlayItNow = true;
            }

            if (bPlayItNow) {
                // A file missing from disk is not played. The user may instead remove it from the
                // list.
                if (!File.Exists(filename)) {
                    string message = string.Format(Resources.MSG_FileNotFound, filename);
                    if (MessageBox.Show(message, Resources.MSGH_FileNotFound, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes) {
                        m_UPManager.RemoveItem(filename);
                        StatusBarUpdateRowCount();
                    }
                    return;
                }
            
                // A negative result is taken to mean the file is not in Winamp's playlist. If
                // enqueueIfMissing is set, the file is appended and the last playlist index is
                // played when it holds the same path. If enqueueIfMissing is false, nothing plays.
                if (m_Winamp.PlayPlaylistFile(filename) < 0) {
                    if (enqueueIfMissing) {
                        m_Winamp.EnqueueFile(filename);
                        int playlistIdx = m_Winamp.GetListLength() - 1;
                        if (playlistIdx >= 0) {
                            if (filename.Equals(m_Winamp.GetPlaylistFile(playlistIdx), StringComparison.CurrentCultureIgnoreCase)) {
                                m_Winamp.PlayPlaylistItem(playlistIdx);
                            } else {
                                // Hmmmm .. theoretically should never get here, but just in case...
                                m_Winamp.PlayPlaylistFile(filename);
                            }
                        }
                    }
                }
            }
        }

        private void DGV_UPLIST_KeyDown(object sender, KeyEventArgs e) {
            // KeyData must match exactly, so Delete removes, Ctrl+Delete clears, and other
            // modifier combinations do nothing.
            if (e.KeyData == Keys.Delete) {
                MI_EDIT_REMOVE_Click(sender, EventArgs.Empty);
            } else if (e.KeyData == (Keys.Control | Keys.Delete)) {
                MI_EDIT_CLEAR_Click(sender, EventArgs.Empty);
            } else if (e.KeyData == Keys.Return) {
                DataGridViewCell currentCell = DGV_UPLIST.CurrentCell;
                // Enter plays the current row except in the PlayCount column, where double-click
                // and single click are both used for editing.
                if (currentCell != null && currentCell.RowIndex > -1 && currentCell.ColumnIndex > -1 &&
                    !DGV_UPLIST.Columns[currentCell.ColumnIndex].Name.Equals("PlayCount")) {
                    PlayItem(m_UPManager.GetFilePath(DGV_UPLIST.Rows[currentCell.RowIndex]), true);
                }
            }
        }

        private void DGV_UPLIST_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e) {
            // [NOTE] Convert cell right-click into LEFT-CLICK to emulate standard Windows Explorer operation
            if (e.Button == MouseButtons.Right) {
                // A right-click on an unselected cell makes it current and selects its row. A
                // right-click inside the selection keeps it and widens it to whole rows. A
                // right-click outside any cell clears the selection. The context-menu handlers
                // then act on SelectedRows.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0) {
                    DataGridViewCell dgvCell = DGV_UPLIST.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if (!dgvCell.Selected) {
                        DGV_UPLIST.CurrentCell = dgvCell;
                        DGV_UPLIST.Rows[e.RowIndex].Selected = true;
                    } else {
                        SelectRowsOfSelectedCells();
                    }
                } else {
                    DGV_UPLIST.ClearSelection();
                    DGV_UPLIST.CurrentCell = null;
                }
            }
        }

        private void DGV_UPLIST_CellClick(object sender, DataGridViewCellEventArgs e) {
            // Emulate Windows Explorer single-click PlayCount column
            // [NOTE] Can't choose a DataGridViewButtonColumn as the PlayCount column, because the button needs to remain pressed while incrementing values...
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0 && DGV_UPLIST.Columns[e.ColumnIndex].Name.Equals("PlayCount")) {
                // A single click on PlayCount opens the editor at once, with its text selected.
                DGV_UPLIST.BeginEdit(true);
            }
        }

        private void DGV_UPLIST_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
            // Double-clicking a header or the empty area does nothing.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            if (DGV_UPLIST.Columns[e.ColumnIndex].Name.Equals("PlayCount")) {
                DGV_UPLIST.BeginEdit(true);
                return;
            }

            PlayItem(m_UPManager.GetFilePath(DGV_UPLIST.Rows[e.RowIndex]), true);
        }

        private void DGV_UPLIST_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            string colName = DGV_UPLIST.Columns[e.ColumnIndex].Name;
            if (colName.Equals("PlayCount")) {
                try {
                    // Any non-integer text, including an empty cell, makes Parse throw. Its
                    // message goes to the row's ErrorText, and Cancel keeps the editor open. For
                    // example, "abc" and "-3" are rejected, and "7" is accepted and clears the
                    // error.
                    int iValue = Int32.Parse(e.FormattedValue.ToString());
                    if (iValue < 0) {
                        throw new Exception("PlayCount value cannot be negative.");
                    }
                    DGV_UPLIST.Rows[e.RowIndex].ErrorText = null;
                } catch (Exception ex) {
                    e.Cancel = true;
                    DGV_UPLIST.Rows[e.RowIndex].ErrorText = ex.Message;
                }
            }
        }

        private void TIMER_PER_MINUTE_Tick(object sender, EventArgs e) {
            // Ticks every 60000 ms. With AutoSaveMinutes 5, the save check runs on the fifth tick
            // and the counter restarts. The counter resets even when there was nothing to save.
            // While AutoSave is off, it keeps counting, so turning AutoSave on can trigger a save
            // on the next tick.
            m_nMinutesPassed++;
            if (UserSettings.AutoSave && m_nMinutesPassed >= UserSettings.AutoSaveMinutes) {
                if (m_UPManager.HasChanges) {
                    m_UPManager.SaveUnplayedPlaylist();
                }
                m_nMinutesPassed = 0;
            }
        }

        protected override void Dispose(bool disposing) {
            // Only components registered with the container, the context menu and the timer, are
            // disposed here. Child controls are disposed by the base class.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, status bar, context menu, dialogs, timer and grid, and wires their
        /// events. Only the PlayCount column is editable. The column Name strings, such as
        /// "PlayCount", are what the grid handlers compare against.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            this.MS_MAIN = new MenuStrip();
            this.MMI_FILE = new ToolStripMenuItem();
            this.MI_FILE_NEW = new ToolStripMenuItem();
            this.MI_FILE_OPEN = new ToolStripMenuItem();
            this.MI_FILE_SAVE = new ToolStripMenuItem();
            this.MI_FILE_SAVEAS = new ToolStripMenuItem();
            this.TS_SEPARATOR1 = new ToolStripSeparator();
            this.MI_FILE_RECENT = new ToolStripMenuItem();
            this.MI_RECENT_NONE = new ToolStripMenuItem();
            this.TS_SEPARATOR5 = new ToolStripSeparator();
            this.MI_FILE_EXIT = new ToolStripMenuItem();
            this.MMI_EDIT = new ToolStripMenuItem();
            this.MI_EDIT_PLAYNEXT = new ToolStripMenuItem();
            this.TS_SEPARATOR2 = new ToolStripSeparator();
            this.MI_EDIT_REMOVE = new ToolStripMenuItem();
            this.MI_EDIT_CLEAR = new ToolStripMenuItem();
            this.TS_SEPARATOR6 = new ToolStripSeparator();
            this.MI_EDIT_SEND2PL = new ToolStripMenuItem();
            this.MI_EDIT_SEND_UNPLAYED = new ToolStripMenuItem();
            this.MI_EDIT_SEND_ALL2PL = new ToolStripMenuItem();
            this.MMI_OPTIONS = new ToolStripMenuItem();
            this.MI_OPT_ENABLED = new ToolStripMenuItem();
            this.TS_SEPARATOR3 = new ToolStripSeparator();
            this.MI_OPT_OPTIONS = new ToolStripMenuItem();
            this.MMI_HELP = new ToolStripMenuItem();
            this.MI_HELP_HELP = new ToolStripMenuItem();
            this.TS_SEPARATOR4 = new ToolStripSeparator();
            this.MI_HELP_ABOUT = new ToolStripMenuItem();
            this.SS_STATUS_BAR = new StatusStrip();
            this.TSS_LBL_ROWCOUNT = new ToolStripStatusLabel();
            this.TSS_LBL_ENABLE_PLUGIN = new ToolStripStatusLabel();
            this.DGV_UPLIST = new DataGridView();
            this.CMS_UPLIST = new ContextMenuStrip(this.components);
            this.CMS_UP_PLAY = new ToolStripMenuItem();
            this.CMS_UP_PLAYNEXT = new ToolStripMenuItem();
            this.CMS_UP_SPRTR1 = new ToolStripSeparator();
            this.CMS_UP_REMOVE = new ToolStripMenuItem();
            this.CMS_UP_CLEAR = new ToolStripMenuItem();
            this.CMS_UP_SPRTR2 = new ToolStripSeparator();
            this.CMS_UP_SEND2PL = new ToolStripMenuItem();
            this.CMS_UP_SEND_UNPLAYED = new ToolStripMenuItem();
            this.CMS_UP_SEND_ALL2PL = new ToolStripMenuItem();
            this.OFD_UPLIST = new OpenFileDialog();
            this.SFD_UPLIST = new SaveFileDialog();
            this.SFD_NEW_UPLIST = new SaveFileDialog();
            this.TIMER_PER_MINUTE = new Timer(this.components);
            this.Title = new DataGridViewTextBoxColumn();
            this.PlayCount = new DataGridViewTextBoxColumn();
            this.LastPlayed = new DataGridViewTextBoxColumn();
            this.FilePath = new DataGridViewTextBoxColumn();
            this.MS_MAIN.SuspendLayout();
            this.SS_STATUS_BAR.SuspendLayout();
            ((ISupportInitialize)(this.DGV_UPLIST)).BeginInit();
            this.CMS_UPLIST.SuspendLayout();
            this.SuspendLayout();
            // 
            // MS_MAIN
            // 
            this.MS_MAIN.Items.AddRange(new ToolStripItem[] {
            this.MMI_FILE,
            this.MMI_EDIT,
            this.MMI_OPTIONS,
            this.MMI_HELP});
            this.MS_MAIN.Location = new Point(0, 0);
            this.MS_MAIN.Name = "MS_MAIN";
            this.MS_MAIN.Size = new Size(784, 24);
            this.MS_MAIN.TabIndex = 0;
            this.MS_MAIN.Text = "Main Menu";
            // 
            // MMI_FILE
            // 
            this.MMI_FILE.DropDownItems.AddRange(new ToolStripItem[] {
            this.MI_FILE_NEW,
            this.MI_FILE_OPEN,
            this.MI_FILE_SAVE,
            this.MI_FILE_SAVEAS,
            this.TS_SEPARATOR1,
            this.MI_FILE_RECENT,
            this.TS_SEPARATOR5,
            this.MI_FILE_EXIT});
            this.MMI_FILE.Name = "MMI_FILE";
            this.MMI_FILE.Size = new Size(37, 20);
            this.MMI_FILE.Text = "&File";
            // 
            // MI_FILE_NEW
            // 
            this.MI_FILE_NEW.Name = "MI_FILE_NEW";
            this.MI_FILE_NEW.Size = new Size(191, 22);
            this.MI_FILE_NEW.Text = "&New Unplayed Playlist";
            this.MI_FILE_NEW.Click += new EventHandler(this.MI_FILE_NEW_Click);
            // 
            // MI_FILE_OPEN
            // 
            this.MI_FILE_OPEN.Name = "MI_FILE_OPEN";
            this.MI_FILE_OPEN.Size = new Size(191, 22);
            this.MI_FILE_OPEN.Text = "&Open";
            this.MI_FILE_OPEN.Click += new EventHandler(this.MI_FILE_OPEN_Click);
            // 
            // MI_FILE_SAVE
            // 
            this.MI_FILE_SAVE.Name = "MI_FILE_SAVE";
            this.MI_FILE_SAVE.ShortcutKeyDisplayString = "";
            this.MI_FILE_SAVE.Size = new Size(191, 22);
            this.MI_FILE_SAVE.Text = "&Save";
            this.MI_FILE_SAVE.Click += new EventHandler(this.MI_FILE_SAVE_Click);
            // 
            // MI_FILE_SAVEAS
            // 
            this.MI_FILE_SAVEAS.Name = "MI_FILE_SAVEAS";
            this.MI_FILE_SAVEAS.Size = new Size(191, 22);
            this.MI_FILE_SAVEAS.Text = "Save &As...";
            this.MI_FILE_SAVEAS.Click += new EventHandler(this.MI_FILE_SAVEAS_Click);
            // 
            // TS_SEPARATOR1
            // 
            this.TS_SEPARATOR1.Name = "TS_SEPARATOR1";
            this.TS_SEPARATOR1.Size = new Size(188, 6);
            // 
            // MI_FILE_RECENT
            // 
            this.MI_FILE_RECENT.DropDownItems.AddRange(new ToolStripItem[] {
            this.MI_RECENT_NONE});
            this.MI_FILE_RECENT.Name = "MI_FILE_RECENT";
            this.MI_FILE_RECENT.Size = new Size(191, 22);
            this.MI_FILE_RECENT.Text = "Recent &Files";
            // 
            // MI_RECENT_NONE
            // 
            this.MI_RECENT_NONE.Name = "MI_RECENT_NONE";
            this.MI_RECENT_NONE.Size = new Size(103, 22);
            this.MI_RECENT_NONE.Text = "None";
            // 
            // TS_SEPARATOR5
            // 
            this.TS_SEPARATOR5.Name = "TS_SEPARATOR5";
            this.TS_SEPARATOR5.Size = new Size(188, 6);
            // 
            // MI_FILE_EXIT
            // 
            this.MI_FILE_EXIT.Name = "MI_FILE_EXIT";
            this.MI_FILE_EXIT.Size = new Size(191, 22);
            this.MI_FILE_EXIT.Text = "&Close";
            this.MI_FILE_EXIT.Click += new EventHandler(this.MI_FILE_EXIT_Click);
            // 
            // MMI_EDIT
            // 
            this.MMI_EDIT.DropDownItems.AddRange(new ToolStripItem[] {
            this.MI_EDIT_PLAYNEXT,
            this.TS_SEPARATOR2,
            this.MI_EDIT_REMOVE,
            this.MI_EDIT_CLEAR,
            this.TS_SEPARATOR6,
            this.MI_EDIT_SEND2PL,
            this.MI_EDIT_SEND_UNPLAYED,
            this.MI_EDIT_SEND_ALL2PL});
            this.MMI_EDIT.Name = "MMI_EDIT";
            this.MMI_EDIT.Size = new Size(39, 20);
            this.MMI_EDIT.Text = "&Edit";
            // 
            // MI_EDIT_PLAYNEXT
            // 
            this.MI_EDIT_PLAYNEXT.Name = "MI_EDIT_PLAYNEXT";
            this.MI_EDIT_PLAYNEXT.Size = new Size(206, 22);
            this.MI_EDIT_PLAYNEXT.Text = "&Play unplayed";
            this.MI_EDIT_PLAYNEXT.ToolTipText = "Play an item with the lowest Play Count number.";
            this.MI_EDIT_PLAYNEXT.Click += new EventHandler(this.MI_EDIT_PLAYNEXT_Click);
            // 
            // TS_SEPARATOR2
            // 
            this.TS_SEPARATOR2.Name = "TS_SEPARATOR2";
            this.TS_SEPARATOR2.Size = new Size(203, 6);
            // 
            // MI_EDIT_REMOVE
            // 
            this.MI_EDIT_REMOVE.Name = "MI_EDIT_REMOVE";
            this.MI_EDIT_REMOVE.ShortcutKeyDisplayString = "Del";
            this.MI_EDIT_REMOVE.Size = new Size(206, 22);
            this.MI_EDIT_REMOVE.Text = "&Remove";
            this.MI_EDIT_REMOVE.Click += new EventHandler(this.MI_EDIT_REMOVE_Click);
            // 
            // MI_EDIT_CLEAR
            // 
            this.MI_EDIT_CLEAR.Name = "MI_EDIT_CLEAR";
            this.MI_EDIT_CLEAR.ShortcutKeyDisplayString = "Ctrl+Del";
            this.MI_EDIT_CLEAR.Size = new Size(206, 22);
            this.MI_EDIT_CLEAR.Text = "Remove &All";
            this.MI_EDIT_CLEAR.Click += new EventHandler(this.MI_EDIT_CLEAR_Click);
            // 
            // TS_SEPARATOR6
            // 
            this.TS_SEPARATOR6.Name = "TS_SEPARATOR6";
            this.TS_SEPARATOR6.Size = new Size(203, 6);
            // 
            // MI_EDIT_SEND2PL
            // 
            this.MI_EDIT_SEND2PL.Name = "MI_EDIT_SEND2PL";
            this.MI_EDIT_SEND2PL.Size = new Size(206, 22);
            this.MI_EDIT_SEND2PL.Text = "&Send to Playlist";
            this.MI_EDIT_SEND2PL.Click += new EventHandler(this.MI_EDIT_SEND2PL_Click);
            // 
            // MI_EDIT_SEND_UNPLAYED
            // 
            this.MI_EDIT_SEND_UNPLAYED.Name = "MI_EDIT_SEND_UNPLAYED";
            this.MI_EDIT_SEND_UNPLAYED.Size = new Size(206, 22);
            this.MI_EDIT_SEND_UNPLAYED.Text = "Send &unplayed to Playlist";
            this.MI_EDIT_SEND_UNPLAYED.Click += new EventHandler(this.MI_EDIT_SEND_UNPLAYED_Click);
            // 
            // MI_EDIT_SEND_ALL2PL
            // 
            this.MI_EDIT_SEND_ALL2PL.Name = "MI_EDIT_SEND_ALL2PL";
            this.MI_EDIT_SEND_ALL2PL.Size = new Size(206, 22);
            this.MI_EDIT_SEND_ALL2PL.Text = "Send a&ll to Playlist";
            this.MI_EDIT_SEND_ALL2PL.Click += new EventHandler(this.MI_EDIT_SEND_ALL2PL_Click);
            // 
            // MMI_OPTIONS
            // 
            this.MMI_OPTIONS.DropDownItems.AddRange(new ToolStripItem[] {
            this.MI_OPT_ENABLED,
            this.TS_SEPARATOR3,
            this.MI_OPT_OPTIONS});
            this.MMI_OPTIONS.Name = "MMI_OPTIONS";
            this.MMI_OPTIONS.Size = new Size(61, 20);
            this.MMI_OPTIONS.Text = "&Options";
            // 
            // MI_OPT_ENABLED
            // 
            this.MI_OPT_ENABLED.Checked = true;
            this.MI_OPT_ENABLED.CheckState = CheckState.Checked;
            this.MI_OPT_ENABLED.Name = "MI_OPT_ENABLED";
            this.MI_OPT_ENABLED.Size = new Size(146, 22);
            this.MI_OPT_ENABLED.Text = "&Enable Plugin";
            this.MI_OPT_ENABLED.Click += new EventHandler(this.MI_OPT_ENABLED_Click);
            // 
            // TS_SEPARATOR3
            // 
            this.TS_SEPARATOR3.Name = "TS_SEPARATOR3";
            this.TS_SEPARATOR3.Size = new Size(143, 6);
            // 
            // MI_OPT_OPTIONS
            // 
            this.MI_OPT_OPTIONS.Name = "MI_OPT_OPTIONS";
            this.MI_OPT_OPTIONS.Size = new Size(146, 22);
            this.MI_OPT_OPTIONS.Text = "&Options...";
            this.MI_OPT_OPTIONS.Click += new EventHandler(this.MI_OPT_OPTIONS_Click);
            // 
            // MMI_HELP
            // 
            this.MMI_HELP.DropDownItems.AddRange(new ToolStripItem[] {
            this.MI_HELP_HELP,
            this.TS_SEPARATOR4,
            this.MI_HELP_ABOUT});
            this.MMI_HELP.Name = "MMI_HELP";
            this.MMI_HELP.Size = new Size(44, 20);
            this.MMI_HELP.Text = "&Help";
            // 
            // MI_HELP_HELP
            // 
            this.MI_HELP_HELP.Name = "MI_HELP_HELP";
            this.MI_HELP_HELP.ShortcutKeyDisplayString = "";
            this.MI_HELP_HELP.Size = new Size(117, 22);
            this.MI_HELP_HELP.Text = "&Readme";
            this.MI_HELP_HELP.Click += new EventHandler(this.MI_HELP_HELP_Click);
            // 
            // TS_SEPARATOR4
            // 
            this.TS_SEPARATOR4.Name = "TS_SEPARATOR4";
            this.TS_SEPARATOR4.Size = new Size(114, 6);
            // 
            // MI_HELP_ABOUT
            // 
            this.MI_HELP_ABOUT.Name = "MI_HELP_ABOUT";
            this.MI_HELP_ABOUT.Size = new Size(117, 22);
            this.MI_HELP_ABOUT.Text = "&About...";
            this.MI_HELP_ABOUT.Click += new EventHandler(this.MI_HELP_ABOUT_Click);
            // 
            // SS_STATUS_BAR
            // 
            this.SS_STATUS_BAR.Items.AddRange(new ToolStripItem[] {
            this.TSS_LBL_ROWCOUNT,
            this.TSS_LBL_ENABLE_PLUGIN});
            this.SS_STATUS_BAR.Location = new Point(0, 538);
            this.SS_STATUS_BAR.Name = "SS_STATUS_BAR";
            this.SS_STATUS_BAR.Size = new Size(784, 24);
            this.SS_STATUS_BAR.TabIndex = 1;
            this.SS_STATUS_BAR.Text = "Status Bar";
            // 
            // TSS_LBL_ROWCOUNT
            // 
            this.TSS_LBL_ROWCOUNT.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.TSS_LBL_ROWCOUNT.Name = "TSS_LBL_ROWCOUNT";
            this.TSS_LBL_ROWCOUNT.Size = new Size(49, 19);
            this.TSS_LBL_ROWCOUNT.Text = "0 items";
            // 
            // TSS_LBL_ENABLE_PLUGIN
            // 
            this.TSS_LBL_ENABLE_PLUGIN.Name = "TSS_LBL_ENABLE_PLUGIN";
            this.TSS_LBL_ENABLE_PLUGIN.Size = new Size(720, 19);
            this.TSS_LBL_ENABLE_PLUGIN.Spring = true;
            this.TSS_LBL_ENABLE_PLUGIN.Text = "Enabled";
            this.TSS_LBL_ENABLE_PLUGIN.TextAlign = ContentAlignment.MiddleRight;
            // 
            // DGV_UPLIST
            // 
            this.DGV_UPLIST.AllowUserToAddRows = false;
            this.DGV_UPLIST.AllowUserToDeleteRows = false;
            this.DGV_UPLIST.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.Cornsilk;
            this.DGV_UPLIST.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.Padding = new Padding(0, 3, 0, 3);
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.DGV_UPLIST.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DGV_UPLIST.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGV_UPLIST.Columns.AddRange(new DataGridViewColumn[] {
            this.Title,
            this.PlayCount,
            this.LastPlayed,
            this.FilePath});
            this.DGV_UPLIST.ContextMenuStrip = this.CMS_UPLIST;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.DGV_UPLIST.DefaultCellStyle = dataGridViewCellStyle3;
            this.DGV_UPLIST.Dock = DockStyle.Fill;
            this.DGV_UPLIST.Location = new Point(0, 24);
            this.DGV_UPLIST.Name = "DGV_UPLIST";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.DGV_UPLIST.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.DGV_UPLIST.Size = new Size(784, 514);
            this.DGV_UPLIST.TabIndex = 2;
            this.DGV_UPLIST.CellClick += new DataGridViewCellEventHandler(this.DGV_UPLIST_CellClick);
            this.DGV_UPLIST.CellDoubleClick += new DataGridViewCellEventHandler(this.DGV_UPLIST_CellDoubleClick);
            this.DGV_UPLIST.CellMouseDown += new DataGridViewCellMouseEventHandler(this.DGV_UPLIST_CellMouseDown);
            this.DGV_UPLIST.CellValidating += new DataGridViewCellValidatingEventHandler(this.DGV_UPLIST_CellValidating);
            this.DGV_UPLIST.KeyDown += new KeyEventHandler(this.DGV_UPLIST_KeyDown);
            // 
            // CMS_UPLIST
            // 
            this.CMS_UPLIST.Items.AddRange(new ToolStripItem[] {
            this.CMS_UP_PLAY,
            this.CMS_UP_PLAYNEXT,
            this.CMS_UP_SPRTR1,
            this.CMS_UP_REMOVE,
            this.CMS_UP_CLEAR,
            this.CMS_UP_SPRTR2,
            this.CMS_UP_SEND2PL,
            this.CMS_UP_SEND_UNPLAYED,
            this.CMS_UP_SEND_ALL2PL});
            this.CMS_UPLIST.Name = "CMS_UPLIST";
            this.CMS_UPLIST.Size = new Size(207, 170);
            this.CMS_UPLIST.Opening += new CancelEventHandler(this.CMS_UPLIST_Opening);
            // 
            // CMS_UP_PLAY
            // 
            this.CMS_UP_PLAY.Name = "CMS_UP_PLAY";
            this.CMS_UP_PLAY.ShortcutKeyDisplayString = "";
            this.CMS_UP_PLAY.Size = new Size(206, 22);
            this.CMS_UP_PLAY.Text = "Play";
            this.CMS_UP_PLAY.Click += new EventHandler(this.CMS_UP_PLAY_Click);
            // 
            // CMS_UP_PLAYNEXT
            // 
            this.CMS_UP_PLAYNEXT.Name = "CMS_UP_PLAYNEXT";
            this.CMS_UP_PLAYNEXT.Size = new Size(206, 22);
            this.CMS_UP_PLAYNEXT.Text = "Play unplayed";
            this.CMS_UP_PLAYNEXT.ToolTipText = "Play an item with the lowest Play Count number.";
            this.CMS_UP_PLAYNEXT.Click += new EventHandler(this.CMS_UP_PLAYNEXT_Click);
            // 
            // CMS_UP_SPRTR1
            // 
            this.CMS_UP_SPRTR1.Name = "CMS_UP_SPRTR1";
            this.CMS_UP_SPRTR1.Size = new Size(203, 6);
            // 
            // CMS_UP_REMOVE
            // 
            this.CMS_UP_REMOVE.Name = "CMS_UP_REMOVE";
            this.CMS_UP_REMOVE.ShortcutKeyDisplayString = "Del";
            this.CMS_UP_REMOVE.Size = new Size(206, 22);
            this.CMS_UP_REMOVE.Text = "Remove";
            this.CMS_UP_REMOVE.Click += new EventHandler(this.CMS_UP_REMOVE_Click);
            // 
            // CMS_UP_CLEAR
            // 
            this.CMS_UP_CLEAR.Name = "CMS_UP_CLEAR";
            this.CMS_UP_CLEAR.ShortcutKeyDisplayString = "Ctrl+Del";
            this.CMS_UP_CLEAR.Size = new Size(206, 22);
            this.CMS_UP_CLEAR.Text = "Remove All";
            this.CMS_UP_CLEAR.Click += new EventHandler(this.CMS_UP_CLEAR_Click);
            // 
            // CMS_UP_SPRTR2
            // 
            this.CMS_UP_SPRTR2.Name = "CMS_UP_SPRTR2";
            this.CMS_UP_SPRTR2.Size = new Size(203, 6);
            // 
            // CMS_UP_SEND2PL
            // 
            this.CMS_UP_SEND2PL.Name = "CMS_UP_SEND2PL";
            this.CMS_UP_SEND2PL.Size = new Size(206, 22);
            this.CMS_UP_SEND2PL.Text = "Send to Playlist";
            this.CMS_UP_SEND2PL.Click += new EventHandler(this.CMS_UP_SEND2PL_Click);
            // 
            // CMS_UP_SEND_UNPLAYED
            // 
            this.CMS_UP_SEND_UNPLAYED.Name = "CMS_UP_SEND_UNPLAYED";
            this.CMS_UP_SEND_UNPLAYED.Size = new Size(206, 22);
            this.CMS_UP_SEND_UNPLAYED.Text = "Send unplayed to Playlist";
            this.CMS_UP_SEND_UNPLAYED.Click += new EventHandler(this.CMS_UP_SEND_UNPLAYED_Click);
            // 
            // CMS_UP_SEND_ALL2PL
            // 
            this.CMS_UP_SEND_ALL2PL.Name = "CMS_UP_SEND_ALL2PL";
            this.CMS_UP_SEND_ALL2PL.Size = new Size(206, 22);
            this.CMS_UP_SEND_ALL2PL.Text = "Send all to Playlist";
            this.CMS_UP_SEND_ALL2PL.Click += new EventHandler(this.CMS_UP_SEND_ALL2PL_Click);
            // 
            // OFD_UPLIST
            // 
            this.OFD_UPLIST.Filter = "Unplayed Playlist|*.upl|All files|*.*";
            this.OFD_UPLIST.Title = "Open Unplayed Playlist file";
            // 
            // SFD_UPLIST
            // 
            this.SFD_UPLIST.FileName = "UnplayedPlaylist";
            this.SFD_UPLIST.Filter = "Unplayed Playlist|*.upl|All files|*.*";
            this.SFD_UPLIST.Title = "Save Unplayed Playlist file";
            // 
            // SFD_NEW_UPLIST
            // 
            this.SFD_NEW_UPLIST.FileName = "UnplayedPlaylist";
            this.SFD_NEW_UPLIST.Filter = "Unplayed Playlist|*.upl|All files|*.*";
            this.SFD_NEW_UPLIST.Title = "New Unplayed Playlist file";
            // 
            // TIMER_PER_MINUTE
            // 
            this.TIMER_PER_MINUTE.Enabled = true;
            this.TIMER_PER_MINUTE.Interval = 60000;
            this.TIMER_PER_MINUTE.Tick += new EventHandler(this.TIMER_PER_MINUTE_Tick);
            // 
            // Title
            // 
            this.Title.DataPropertyName = "Title";
            dataGridViewCellStyle5.NullValue = "[unknown]";
            this.Title.DefaultCellStyle = dataGridViewCellStyle5;
            this.Title.HeaderText = "Title";
            this.Title.Name = "Title";
            this.Title.ReadOnly = true;
            this.Title.Width = 240;
            // 
            // PlayCount
            // 
            this.PlayCount.DataPropertyName = "PlayCount";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.PlayCount.DefaultCellStyle = dataGridViewCellStyle6;
            this.PlayCount.HeaderText = "Play Count";
            this.PlayCount.Name = "PlayCount";
            this.PlayCount.Width = 72;
            // 
            // LastPlayed
            // 
            this.LastPlayed.DataPropertyName = "LastPlayed";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.NullValue = "-";
            this.LastPlayed.DefaultCellStyle = dataGridViewCellStyle7;
            this.LastPlayed.HeaderText = "Last Played";
            this.LastPlayed.Name = "LastPlayed";
            this.LastPlayed.ReadOnly = true;
            this.LastPlayed.Width = 112;
            // 
            // FilePath
            // 
            this.FilePath.DataPropertyName = "FilePath";
            this.FilePath.HeaderText = "File Path";
            this.FilePath.Name = "FilePath";
            this.FilePath.ReadOnly = true;
            this.FilePath.Width = 360;
            // 
            // UnplayedPlaylistForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 562);
            this.Controls.Add(this.DGV_UPLIST);
            this.Controls.Add(this.SS_STATUS_BAR);
            this.Controls.Add(this.MS_MAIN);
            this.MainMenuStrip = this.MS_MAIN;
            this.Name = "UnplayedPlaylistForm";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Unplayed Playlist";
            this.FormClosing += new FormClosingEventHandler(this.UnplayedPlaylistForm_FormClosing);
            this.Load += new EventHandler(this.UnplayedPlaylistForm_Load);
            this.MS_MAIN.ResumeLayout(false);
            this.MS_MAIN.PerformLayout();
            this.SS_STATUS_BAR.ResumeLayout(false);
            this.SS_STATUS_BAR.PerformLayout();
            ((ISupportInitialize)(this.DGV_UPLIST)).EndInit();
            this.CMS_UPLIST.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Owns the context menu and the timer, which are created with it, so Dispose can release
        /// them together.
        /// </summary>
        private IContainer components;
        private MenuStrip MS_MAIN;
        private ToolStripMenuItem MMI_FILE;
        private ToolStripMenuItem MI_FILE_OPEN;
        private ToolStripMenuItem MI_FILE_SAVE;
        private ToolStripMenuItem MI_FILE_SAVEAS;
        private ToolStripSeparator TS_SEPARATOR1;
        private ToolStripMenuItem MI_FILE_RECENT;
        private ToolStripSeparator TS_SEPARATOR5;
        private ToolStripMenuItem MI_FILE_EXIT;
        private ToolStripMenuItem MMI_EDIT;
        private ToolStripMenuItem MI_EDIT_REMOVE;
        private ToolStripMenuItem MI_EDIT_CLEAR;
        private ToolStripSeparator TS_SEPARATOR2;
        private ToolStripMenuItem MI_EDIT_SEND2PL;
        private ToolStripMenuItem MI_EDIT_SEND_ALL2PL;
        private ToolStripMenuItem MMI_OPTIONS;
        private ToolStripMenuItem MI_OPT_ENABLED;
        private ToolStripSeparator TS_SEPARATOR3;
        private ToolStripMenuItem MI_OPT_OPTIONS;
        private ToolStripMenuItem MMI_HELP;
        private ToolStripMenuItem MI_HELP_HELP;
        private ToolStripSeparator TS_SEPARATOR4;
        private ToolStripMenuItem MI_HELP_ABOUT;
        private StatusStrip SS_STATUS_BAR;
        private DataGridView DGV_UPLIST;
        private OpenFileDialog OFD_UPLIST;
        private SaveFileDialog SFD_UPLIST;
        private ToolStripMenuItem MI_FILE_NEW;
        private ToolStripMenuItem MI_RECENT_NONE;
        private ToolStripStatusLabel TSS_LBL_ROWCOUNT;
        private SaveFileDialog SFD_NEW_UPLIST;
        private ContextMenuStrip CMS_UPLIST;
        private ToolStripMenuItem CMS_UP_PLAY;
        private ToolStripSeparator CMS_UP_SPRTR1;
        private ToolStripMenuItem CMS_UP_REMOVE;
        private ToolStripMenuItem CMS_UP_CLEAR;
        private ToolStripSeparator CMS_UP_SPRTR2;
        private ToolStripMenuItem CMS_UP_SEND2PL;
        private ToolStripMenuItem CMS_UP_SEND_ALL2PL;
        private ToolStripMenuItem MI_EDIT_PLAYNEXT;
        private ToolStripSeparator TS_SEPARATOR6;
        private ToolStripMenuItem CMS_UP_PLAYNEXT;
        private ToolStripStatusLabel TSS_LBL_ENABLE_PLUGIN;
        private ToolStripMenuItem MI_EDIT_SEND_UNPLAYED;
        private ToolStripMenuItem CMS_UP_SEND_UNPLAYED;
        private Timer TIMER_PER_MINUTE;
        /// <summary>
        /// These four columns bind by DataPropertyName to the manager's table. Their Name values
        /// are also the strings the handlers test.
        /// </summary>
        private DataGridViewTextBoxColumn Title;
        private DataGridViewTextBoxColumn PlayCount;
        private DataGridViewTextBoxColumn LastPlayed;
        private DataGridViewTextBoxColumn FilePath;
    }
}
