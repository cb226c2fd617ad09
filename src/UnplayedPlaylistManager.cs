using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace UnplayedPlaylist
{
    #region UPList class
    /// <summary>
    /// Keeps the listed tracks in a DataTable keyed by file path, together with a parallel lookup
    /// of unmanaged path copies and playlist-presence flags. Every row add, remove and clear must
    /// update both the table and m_lookupTable.
    /// </summary>
    class UnplayedPlaylistManager
    {
        #region DataTable and Columns

        private DataTable m_dtUPList;
        public readonly DataColumn m_colFilePath;
        public readonly DataColumn m_colTitle;
        public readonly DataColumn m_colPlayCount;
        public readonly DataColumn m_colLastPlayed;

        #endregion DataTable and Columns

        /// <summary>
        /// (file path, isPresentInPL) pair per row for faster look-up of file path in the unplayed playlist
        /// </summary>
        Dictionary<DataRow, LookupItem> m_lookupTable = new Dictionary<DataRow, LookupItem>(0);

        /// <summary>
        /// Has anwhing changed since we loaded/saved the list?
        /// </summary>
        private bool m_hasChanges = false;

        /// <summary>
        /// last playlist file (File -> Open)
        /// </summary>
        private string m_lastFilepath = null;

        #region Constructor

        public UnplayedPlaylistManager()
        {
            #region Init DataTable and Columns

            DataColumn[] dcArr = new DataColumn[1];
            m_dtUPList = new DataTable("UnplayedPlaylist");

            // Filepath column
            m_colFilePath = m_dtUPList.Columns.Add("FilePath");
            dcArr[0] = m_colFilePath;
            // FilePath is the primary key, so adding a second row with an identical path throws.
            // The case-insensitive FindByFilePath check before each add also keeps out paths that
            // differ only in case.
            m_dtUPList.PrimaryKey = dcArr;

            // Title column
            m_colTitle = m_dtUPList.Columns.Add("Title");

            // Play count column
            m_colPlayCount = m_dtUPList.Columns.Add("PlayCount", System.Type.GetType("System.Int32"));
            // New rows start with a play count of 0, which is why AddItem never sets it.
            m_colPlayCount.DefaultValue = 0;

            // Last played column
            m_colLastPlayed = m_dtUPList.Columns.Add("LastPlayed", System.Type.GetType("System.DateTime"));

            #endregion Init DataTable and Columns

            // Any row change, including a play-count update made elsewhere, marks the list as
            // unsaved.
            m_dtUPList.RowChanged += new DataRowChangeEventHandler(m_dtUPList_RowChanged);
        }

        /// <summary>
        /// Set flag indicating changes to the unplayed playlist
        /// </summary>
        /// <remarks>
        /// At the moment, we're setting this for any change in a row, but this can be handled
        /// differently based on the RowChanged event.
        /// </remarks>
        void m_dtUPList_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            m_hasChanges = true;
        }
        #endregion Constructor

        #region Accessors

        /// <summary>
        /// View of the DataTable
        /// </summary>
        public DataView UnplayedPlaylist
        {
            get { return m_dtUPList.DefaultView; }
        }

        /// <summary>
        /// An empty string is treated as having no file, so callers only ever need to test for
        /// null.
        /// </summary>
        public string LastFilePath
        {
            get
            {
                // If we previously created a new playlist (File -> New) or
                // just cleared the last one (File -> Clear List), we'll end up
                // with an empty string instead of a null reference.
                if (m_lastFilepath == "")
                    m_lastFilepath = null;

                return m_lastFilepath;
            }
        }

        /// <summary>
        /// Reports no changes while no file path is set, so an unsaved new list is never shown as
        /// modified.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // We get changes to the set if we clear a previously loaded
                // file and we're on it. To make sure that UI is consistent,
                // set the flag to false when we don't have a valid last path.
                if (this.LastFilePath == null)
                    m_hasChanges = false;

                return m_hasChanges;
            }
        }

        public int RowCount
        {
            get
            {
                return m_dtUPList.Rows.Count;
            }
        }

        #endregion Accessors

        #region Add/Remove item methods

        /// <summary>
        /// Adds an item to the Unplayed Playlist set if it is not already present (i.e.
        /// if the play count is 0)
        /// </summary>
        /// <param name="filePath">Path to file</param>
        /// <param name="title">Title for the entry</param>
        /// <param name="isPresentInPL">Is the file also present in the current playlist</param>
        public void AddItem(string filePath, string title, bool isPresentInPL)
        {
            // Throw no exception if item is not present (contract implication: We don't care whether
            // the row didn't exist before, but we need to ensure that it does not after execution of
            // AddItem()). The 'not exists' case shouldn't be fatal.
            if ((this.FindByFilePath(filePath) == null) && File.Exists(filePath))
            {
                // The file must exist and must not already be listed. Otherwise the call does
                // nothing and does not throw.
                DataRow dRow = m_dtUPList.NewRow();
                dRow[m_colFilePath] = filePath;
                dRow[m_colTitle] = title;
                m_dtUPList.Rows.Add(dRow);

                // Save item to search more quickly
                m_lookupTable.Add(dRow, new LookupItem(filePath, isPresentInPL));

                m_hasChanges = true;
            }
        }


        /// <summary>
        /// Remove item matching file path
        /// </summary>
        public void RemoveItem(string filePath)
        {
            DataRow dRow = FindByFilePath(filePath);
            if (dRow != null)
            {
                // The lookup entry is removed as well. Its finalizer frees the unmanaged path copy
                // once it is collected.
                m_dtUPList.Rows.Remove(dRow);
                m_lookupTable.Remove(dRow);
                m_hasChanges = true;
            }
        }

        /// <summary>
        /// Overloaded method for removing item from list using info directly from DataGridView
        /// </summary>
        public void RemoveItem(DataGridViewRow dgvRow)
        {
            DataRow dRow = ((DataRowView)dgvRow.DataBoundItem).Row;
            if (dRow != null)
            {
                m_dtUPList.Rows.Remove(dRow);
                m_lookupTable.Remove(dRow);
                m_hasChanges = true;
            }
        }

        public void Clear()
        {
            // An empty list is left untouched so that m_hasChanges is not set for nothing.
            if (m_dtUPList.Rows.Count < 1)
                return;

            m_dtUPList.Clear();
            m_lookupTable.Clear();

            m_hasChanges = true;
        }

        #endregion Add/Remove item methods

        #region Search methods

        /// <summary>
        /// Find an element that matches the filepath. This is linear search
        /// because the data table is implicitly indexed by all columns
        /// so we have to create and force the view to reindex per-operation
        /// basis. In fact, this might take more time than linear search.
        /// </summary>
        /// <returns>null if no match found</returns>
        public DataRow FindByFilePath(string filePath)
        {
            // Linear scan with a case-insensitive comparison under the current culture, so
            // "C:\A.mp3" matches "c:\a.mp3". A null filePath throws.
            DataRow retVal = null;
            foreach (DataRow dRow in m_dtUPList.Rows)
            {
                if (filePath.Equals((string)dRow[m_colFilePath], StringComparison.CurrentCultureIgnoreCase))
                {
                    retVal = dRow;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the filepath for the Grid row provided
        /// </summary>
        public string GetFilePath(DataGridViewRow dgvRow)
        {
            DataRow dRow = ((DataRowView)dgvRow.DataBoundItem).Row;
            return (string)dRow[m_colFilePath];
        }
        #endregion Search methods

        #region Load/Save methods

        /// <summary>
        /// Wrapper for saving UP list. Data is stored in an XML file.
        /// </summary>
        public void SaveUnplayedPlaylist(string filename)
        {
            // Load XML template string into XmlDocument
            XmlDocument xmlDoc = new XmlDocument();
            // The template resource supplies the root element, and the items are appended under
            // it.
            MemoryStream memStream = new MemoryStream(Resources.XML_UnplayedPlaylist);
            xmlDoc.Load(memStream);
            memStream.Close();

            // Create element for item while enumerating over each DataTable row
            XmlNode xnItem;
            object data;
            // Rows are written in the order of the default view, so the current sort is kept in
            // the file.
            foreach (DataRowView dRowView in m_dtUPList.DefaultView)
            {
                xnItem = xmlDoc.CreateElement("Item");

                // Add the FilePath element (required)
                xnItem.AppendChild(xmlDoc.CreateElement("FilePath")).InnerText = (string)dRowView.Row[m_colFilePath];

                // Add the Title element (optional)
                data = dRowView.Row[m_colTitle];
                // A null Title or LastPlayed is written as an empty element, and loading turns an
                // empty LastPlayed back into DBNull.
                xnItem.AppendChild(xmlDoc.CreateElement("Title")).InnerText = (data == System.DBNull.Value) ? "" : (String)data;

                // Add the PlayCount element (required)
                xnItem.AppendChild(xmlDoc.CreateElement("PlayCount")).InnerText = Convert.ToString(dRowView.Row[m_colPlayCount]);

                // Add the LastPlayed element (optional)
                data = dRowView.Row[m_colLastPlayed];
                // The date is written in the sortable ISO 8601 format, which Convert.ToDateTime
                // reads under any culture.
                xnItem.AppendChild(xmlDoc.CreateElement("LastPlayed")).InnerText = (data == System.DBNull.Value) ? "" : ((DateTime)data).ToString("s");

                // Must specify tag to prevent from being added as a sibling of 'Items'
                xmlDoc.DocumentElement.AppendChild(xnItem);
            }

            // We should save it to the file only if we're reasonably sure that
            // we've written all the content without exceptions we care about.
            xmlDoc.Save(filename);
            m_lastFilepath = filename;
            m_hasChanges = false;
        }

        /// <summary>
        /// Overloaded method to make saving easier
        /// </summary>
        public void SaveUnplayedPlaylist()
        {
            // Relies on a path having been set by an earlier load or save.
            SaveUnplayedPlaylist(m_lastFilepath);
        }

        /// <summary>
        /// Loads a DataTable (Unplayed Playlist) from an XML file
        /// </summary>
        public void LoadUnplayedPlaylist(string filename)
        {
            // Load XML file (before clearing, so a file that is not XML leaves the current list)
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(filename);

            // Clear current information since we override it with load contents
            if ((m_dtUPList.Rows.Count > 0) || (m_lookupTable.Count > 0))
                this.Clear();

            // Every child of the root must have FilePath, Title, PlayCount and LastPlayed
            // elements. A missing element throws a NullReferenceException, and a bad number or
            // date throws a format error, which leaves the table partly filled and with no path,
            // so that the rows read so far are not saved over the previous file.
            m_lastFilepath = null;

            // Get items
            XmlNodeList xnList = xmlDoc.DocumentElement.SelectNodes("*");
            DataRow dRow;
            String fpath;
            ArrayList alMissingFiles = new ArrayList(); 

            foreach (XmlNode xn in xnList)
            {
                fpath = xn["FilePath"].InnerText;
                // Empty paths and paths already listed (compared case-insensitively) are skipped.
                // Missing files are still added and only noted for the prompt below.
                if (!String.IsNullOrEmpty(fpath) && this.FindByFilePath(fpath) == null)
                {
                    if (!File.Exists(fpath))
                        alMissingFiles.Add(fpath); // add to missing list
                    dRow = m_dtUPList.NewRow();
                    dRow[m_colFilePath] = fpath;
                    dRow[m_colTitle] = xn["Title"].InnerText;
                    dRow[m_colPlayCount] = Convert.ToInt32(xn["PlayCount"].InnerText);
                    dRow[m_colLastPlayed] = (xn["LastPlayed"].InnerText != "") ? (object)Convert.ToDateTime(xn["LastPlayed"].InnerText) : System.DBNull.Value;
                    m_dtUPList.Rows.Add(dRow);

                    // Save item for faster look up (contract: don't check for validity of filepath)
                    m_lookupTable.Add(dRow, new LookupItem(fpath, false));
                }
            }

            // The list is marked clean before the missing-file prompt, so removals the user
            // accepts there count as unsaved changes.
            m_lastFilepath = filename;
            m_hasChanges = false;

            // There's a missing file, so ask the user if it should be removed
            // from the playlist. This contract implies that if the user doesn't
            // choose to remove it, the items won't be played regardless.
            if ((alMissingFiles.Count > 0) && (MessageBox.Show(Resources.MSG_MissingFiles,
                Resources.MSGH_MissingFiles, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes))
            {
                foreach (string missingFile in alMissingFiles)
                    this.RemoveItem(missingFile);
            }

            // Verify the state of UP list against the current playlist
            VerifyUPListAgainstPlaylist();
        }
        #endregion Load/Save methods

        #region Verification methods

        /// <summary>
        /// Checks if files are present in the playlist
        /// </summary>
        /// <remarks>
        /// No exceptions on Winamp API failures for now. I can't think of a real case for 
        /// that (the functions either return 0 to report a failure) or are guaranteed to
        /// return success (clear playlist)) and would crash the host anyway.
        /// </remarks>
        public void VerifyUPListAgainstPlaylist()
        {
            // This function is called because of events after this condition is
            // already checked, but still this check is needed in the future
            if (m_lookupTable.Count < 1)
                return;

            // Compares every Winamp playlist entry against every listed path, which costs playlist
            // length times list size. Each matching path is marked as present.
            int WAPlaylistCount = GenPluginInterop.m_Winamp.GetListLength();
            
            // Reset all present booleans to false
            foreach (KeyValuePair<DataRow, LookupItem> kvPair in m_lookupTable)
                kvPair.Value.isPresentInPL = false;

            // Verify each file against present ones
            IntPtr lpFilePath;
            // A playlist entry that matches no listed path changes nothing. The inner break stops
            // at the first listed path that matches.
            for (int i = 0; i < WAPlaylistCount; i++)
            {
                // Get the file for current playlist index (handles streaming files as well)
                lpFilePath = GenPluginInterop.m_Winamp.GetPlaylistFilePtr(i);

                // Compare the path in
                foreach (KeyValuePair<DataRow, LookupItem> kvPair in m_lookupTable)
                    if (lstrcmpi(kvPair.Value.lpFilePath, lpFilePath) == 0)
                    {
                        kvPair.Value.isPresentInPL = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Case-insensitive comparison of the two native Unicode strings, done without copying
        /// Winamp's string into managed memory.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Unicode)]
        private static extern int lstrcmpi(IntPtr lpString1, IntPtr lpString2);

        /// <summary>
        /// Same check as the overload above, but against a cached copy of the playlist and using a
        /// case-insensitive comparison under the current culture.
        /// </summary>
        public void VerifyUPListAgainstPlaylist(WinampPlaylistCache playlistCache)
        {
            // This function is called because of events after this condition is
            // already checked, but still this check is needed in the future
            if (m_lookupTable.Count < 1)
                return;

            int WAPlaylistCount = playlistCache.Count;

            // Reset all present booleans to false
            foreach (KeyValuePair<DataRow, LookupItem> kvPair in m_lookupTable)
                kvPair.Value.isPresentInPL = false;

            // Verify each file against present ones
            for (int i = 0; i < WAPlaylistCount; i++)
                foreach (KeyValuePair<DataRow, LookupItem> kvPair in m_lookupTable)
                    if (playlistCache[i].Equals((string)kvPair.Key[m_colFilePath], StringComparison.CurrentCultureIgnoreCase))
                    {
                        kvPair.Value.isPresentInPL = true;
                        break;
                    }
        }
        #endregion Verification methods

        #region Winamp send methods

        /// <summary>
        /// Get all rows whose match is present in the playlist
        /// </summary>
        /// <remarks>
        /// Assumption: m_lookupTable is up to date, i.e. it must have been synced before
        /// this call to avoid the performance hit due to verification every time
        /// </remarks>
        /// <returns>Array of matching files</returns>
        public DataRow[] GetIntersectingItems()
        {
            // Depends on the presence flags being current. A row missing from m_lookupTable throws
            // a KeyNotFoundException.
            ArrayList alIntList = new ArrayList();
            foreach (DataRowView dRowView in this.UnplayedPlaylist)
                if (m_lookupTable[dRowView.Row].isPresentInPL) // matching file
                    alIntList.Add(dRowView.Row);

            return (DataRow[])alIntList.ToArray(typeof(DataRow));
        }

        /// <summary>
        /// Return all items with playcount = global min (which should be 0
        /// but we require a robust implementation) (for playback only).
        /// If we have no items in the Unplayed Playlist, don't return
        /// such items.
        /// </summary>
        /// <remarks>Assumption: We check that items are present in playlist first</remarks>
        public DataRow[] GetItemsForPlayback()
        {
            DataRow[] drArr = GetIntersectingItems();
            // For example, counts {0, 2, 0} give a minimum of 0 and return the two rows with a
            // count of 0. An empty input gives a minimum of -1 and returns no rows.
            int minCount = FindMinPlayCountNumberOf(drArr);

            ArrayList alRows = new ArrayList();
            foreach(DataRow dRow in drArr)
                if ((int)dRow[m_colPlayCount] == minCount)
                    alRows.Add(dRow);

            return (DataRow[])alRows.ToArray(typeof(DataRow));
        }

        /// <summary>
        /// Overloaded method to avoid recalculation
        /// </summary>
        public DataRow[] GetItemsForPlayback(DataRow[] dRows)
        {
            // Same selection as above, for callers that already hold the intersecting rows.
            int minCount = FindMinPlayCountNumberOf(dRows);

            ArrayList alRows = new ArrayList();
            foreach (DataRow dRow in dRows)
                if ((int)dRow[m_colPlayCount] == minCount)
                    alRows.Add(dRow);

            return (DataRow[])alRows.ToArray(typeof(DataRow));
        }

        /// <summary>
        /// Find smallest play count number w.r.t this Unplayed Playlist set
        /// </summary>
        /// <returns>-1 is returned if the no rows are present in the UPList table</returns>
        public int FindMinPlayCountNumber()
        {
            // Go through all values and get the minimum
            int minCount = Int32.MaxValue;
            // Int32.MaxValue serves as the marker for no rows, so a row that really had that count
            // would also report -1.
            foreach (DataRow dRow in m_dtUPList.Rows)
                minCount = Math.Min((Int32)dRow[m_colPlayCount], minCount);

            // No rows present
            return (minCount != Int32.MaxValue) ? minCount : -1;
        }

        /// <summary>
        /// Find smallest play count number w.r.t this Unplayed Playlist set
        /// </summary>
        /// <returns>-1 is returned if the no rows are present in the UPList table</returns>
        public int FindMinPlayCountNumberOf(DataRow[] dataRows)
        {
            // Go through all values and get the minimum
            int minCount = Int32.MaxValue;
            foreach (DataRow dRow in dataRows)
                minCount = Math.Min((Int32)dRow[m_colPlayCount], minCount);

            // No rows present
            return (minCount != Int32.MaxValue) ? minCount : -1;
        }

        /// <summary>
        /// Appends the specified set of files to Winamp's active playlist
        /// </summary>
        /// <remarks>
        /// The set of items passed to this function should ideally a result of a search loop from Winamp's playlist
        /// </remarks>
        public void SendItemToPlaylist(DataGridViewSelectedRowCollection dgvRows)
        {
            // Only rows not already in Winamp's playlist are enqueued. The comparison is
            // case-insensitive, so a selected row is never added twice by this call.
            if ((dgvRows == null) || (dgvRows.Count < 1))
                return;

            DataRow dRow = null;
            Winamp winampReference = GenPluginInterop.m_Winamp;
            Boolean presentInPlaylist;

            // Get the file path entries out of Winamp's playlist
            string[] files = winampReference.GetPlaylistFiles();

            // Get a list of items present in the playlist ( for exclusion )

            foreach (DataGridViewRow dgvRow in dgvRows)
            {
                dRow = ((DataRowView)dgvRow.DataBoundItem).Row;
                if (dRow != null)
                {
                    presentInPlaylist = false;
                    foreach (String file in files)
                    {
                        if (file.Equals((string)dRow[m_colFilePath], StringComparison.CurrentCultureIgnoreCase))
                        {
                            presentInPlaylist = true;
                            break;
                        }
                    }

                    if (!presentInPlaylist)
                        winampReference.EnqueueFile(m_lookupTable[dRow].lpFilePath); // add directly to playlist
                }
            }
        }

        /// <summary>
        /// Send unplayed items to Winamp playlist
        /// </summary>
        public void SendUnplayedItemsToPlaylist()
        {
            // Get min play count in list
            int minCount = Int32.MaxValue;
            // The minimum is taken over the whole list, not only over rows missing from the
            // playlist. If every minimum-count row is already in the playlist, nothing is
            // enqueued.
            foreach (DataRow dRow in m_dtUPList.Rows)
                minCount = Math.Min((Int32)dRow[m_colPlayCount], minCount);

            // Sync UP list with playlist
            this.VerifyUPListAgainstPlaylist();

            // Send all files to playlist that are not present in Winamp
            foreach (KeyValuePair<DataRow, LookupItem> kvPair in m_lookupTable)
                if (!kvPair.Value.isPresentInPL && ((int)kvPair.Key[m_colPlayCount] == minCount))
                    GenPluginInterop.m_Winamp.EnqueueFile(kvPair.Value.lpFilePath); // add directly to playlist
        }

        /// <summary>
        /// Send all files from Unplayed playlist to Winamp playlist
        /// </summary>
        public void SendAllItemsToPlaylist()
        {
            // Sync UP list with playlist
            this.VerifyUPListAgainstPlaylist();

            // Send all files to playlist that are not present in Winamp
            foreach (KeyValuePair<DataRow, LookupItem> kvPair in m_lookupTable)
                if (!kvPair.Value.isPresentInPL)
                    GenPluginInterop.m_Winamp.EnqueueFile(kvPair.Value.lpFilePath); // add directly to playlist
        }
        #endregion Winamp send methods

        /// <summary>
        /// Holds an unmanaged Unicode copy of the path for lstrcmpi and EnqueueFile. The memory is
        /// freed only by the finalizer, so the pointer must not be used after its entry has been
        /// removed.
        /// </summary>
        private class LookupItem
        {
            public IntPtr lpFilePath;
            public Boolean isPresentInPL;
            public LookupItem(string filePath, Boolean isPresentInPL)
            {
                lpFilePath = Marshal.StringToHGlobalUni(filePath);
                this.isPresentInPL = isPresentInPL;
            }
            private LookupItem() { }
            ~LookupItem()
            {
                Marshal.FreeHGlobal(lpFilePath);
            }
        }
    }
    #endregion UPList class
}
