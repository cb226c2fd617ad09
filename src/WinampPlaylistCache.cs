using System;
using System.Collections.Generic;

namespace UnplayedPlaylist
{
    /// <summary>
    /// Holds a snapshot of the playlist filenames. Every read throws until Update has run, and
    /// again after Invalidate.
    /// </summary>
    class WinampPlaylistCache
    {
        private const string c_ErrorInvalid = "Invalid Playlist. You have to Update it before using.";

        Winamp m_Winamp;
        List<string> m_lstFilenames;
        bool m_isValid;

        public WinampPlaylistCache(Winamp winamp)
        {
            if (winamp == null)
                throw new ArgumentNullException("winamp");

            m_Winamp = winamp;
            m_lstFilenames = new List<string>();
            m_isValid = false;
        }

        /// <summary>
        /// Gets filename of item at a specified position.
        /// </summary>
        public string this[int nIndex]
        {
            get
            {
                if (!m_isValid)
                    throw new Exception(c_ErrorInvalid);

                // An index outside the snapshot throws ArgumentOutOfRangeException.
                return m_lstFilenames[nIndex];
            }
        }

        /// <summary>
        /// Gets item count of a playlist cache.
        /// </summary>
        public int Count
        {
            get
            {
                if (!m_isValid)
                    throw new Exception(c_ErrorInvalid);

                return m_lstFilenames.Count;
            }
        }

        /// <summary>
        /// Invalidates the playlist cache.
        /// </summary>
        public void Invalidate()
        {
            // Keeps the old list but makes every read throw until the next Update.
            m_isValid = false;
        }

        /// <summary>
        /// Updates the playlist cache.
        /// </summary>
        public void Update()
        {
            m_lstFilenames.Clear();

            int count = m_Winamp.GetListLength();
            // Clear runs first so Count is 0, and setting Capacity below Count would throw.
            m_lstFilenames.Capacity = count;

            for (int i = 0; i < count; ++i)
                m_lstFilenames.Add(m_Winamp.GetPlaylistFile(i));

            m_isValid = true;
        }

        /// <summary>
        /// Determines the index of a specific item in the playlist cache.
        /// </summary>
        /// <param name="filename">
        /// The string to locate in the playlist cache.
        /// </param>
        /// <returns>
        /// The index of item if search succeeded, otherwise -1.
        /// </returns>
        public int IndexOf(string filename)
        {
            if (!m_isValid)
                throw new Exception(c_ErrorInvalid);

            if (string.IsNullOrEmpty(filename))
                throw new ArgumentNullException("filename");

            // Case-sensitive exact match, unlike Winamp.IndexOf. Returns -1 when the name is
            // absent.
            return m_lstFilenames.IndexOf(filename);
        }


        /// <summary>
        /// Determines whether a playlist cache is up-to-date.
        /// </summary>
        /// <returns>true if a playlist cache is valid, otherwise - false</returns>
        public bool IsValid { get { return m_isValid; } }

        /// <summary>
        /// Gets position of currently playing playlist item.
        /// </summary>
        public int CurrentPosition
        {
            get
            {
                if (!m_isValid)
                    throw new Exception(c_ErrorInvalid);

                // The position comes live from Winamp, not from the snapshot, so a stale snapshot
                // can disagree with it.
                return m_Winamp.GetListPos();
            }
        }

        /// <summary>
        /// Gets filename of currently playing file.
        /// </summary>
        public string CurrentTrackFilename { get { return this[this.CurrentPosition]; } }
    }
}
