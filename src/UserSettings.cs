/*
 * Holds the plug-in's user settings in static fields, backed by an XML file in the user's
 * application-data folder. LoadSettings must run first: it resolves the path, creates the folder,
 * loads the file or rebuilds it from an embedded default document, then copies the values into the
 * fields. The properties only change the fields in memory. SaveSettings writes the fields back
 * into the same loaded XmlDocument and saves it over the file. A most-recent-first list of file
 * paths is kept in an array and is written as Item elements.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;

namespace UnplayedPlaylist {
    // Class for maintaining user settings (Settings.xml file)
    internal static class UserSettings {
        // settings filepath and XML document
        private static string m_settingsFilepath = null;
        /// <summary>
        /// Kept loaded after LoadSettings because WriteSettings updates its existing nodes in
        /// place, so every path it selects must already exist in the document.
        /// </summary>
        private static XmlDocument m_xmlSettings = null;
        /// <summary>
        /// Starts as an empty array so the recent-file methods work before any settings are read.
        /// </summary>
        private static string[] m_recentFiles = new string[0];

        #region General Plug-in settings
        private static bool m_enablePlugin;
        #endregion
        #region Play Counter settings
        private static bool m_pcOnEOF;
        private static bool m_pcOnAnyStop;
        /// <summary>
        /// Stored as the PlayedLengthPercent attribute of the OnAnyStop element, not as element
        /// text.
        /// </summary>
        private static int m_pcPlayedLengthPercent;
        #endregion
        #region Miscellaneous settings
        private static bool m_miscAutoSave;
        private static int m_miscAutoSaveMinutes;
        private static bool m_miscPCNotification;
        private static int m_miscMinPlayCount;
        #endregion

        #region Functions processing settings file
        public static void LoadSettings() {
            // get path to Settings file
            m_settingsFilepath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // add path to Unplayed Playlist settings directory
            m_settingsFilepath = Path.Combine(m_settingsFilepath, Resources.STR_AppDataSubPath);
            // if directory does not exist => create it
            if(!Directory.Exists(m_settingsFilepath)) {
                Directory.CreateDirectory(m_settingsFilepath);
            }
            // add Settings filename to filepath
            m_settingsFilepath = Path.Combine(m_settingsFilepath, Resources.STR_SettingsFilename);

            // create new XML document
            m_xmlSettings = new XmlDocument();
            // if Settings document does not exist => create it from scratch
            if(File.Exists(m_settingsFilepath)) {
                // A file that fails to parse is overwritten on disk with the embedded default
                // document.
                try {
                    m_xmlSettings.Load(m_settingsFilepath);
                }
                catch {
                    CreateSettingsFile(m_settingsFilepath);
                }
            }
            else {
                CreateSettingsFile(m_settingsFilepath);
            }

            // If reading throws, for example a NullReferenceException because a node is missing or
            // a FormatException from a non-numeric attribute, the file is reset to defaults and
            // read again. Fields set before the failure are overwritten by the second read, and a
            // failure there propagates to the caller.
            try {
                ReadSettings();
            }
            catch {
                CreateSettingsFile(m_settingsFilepath);
                ReadSettings();
            }
        }
        /// <summary>
        /// XmlDocument.Load replaces the whole content of m_xmlSettings with the embedded default
        /// bytes, and the result is then saved to the given path. The null check lets this run even
        /// before LoadSettings has created a document.
        /// </summary>
        private static void CreateSettingsFile(string settingsFilepath) {
            if(m_xmlSettings == null) {
                m_xmlSettings = new XmlDocument();
            }
            MemoryStream ms = new MemoryStream(Resources.XML_Settings);
            m_xmlSettings.Load(ms);
            ms.Close();
            m_xmlSettings.Save(settingsFilepath);
        }
        /// <summary>
        /// The fields must be copied into the document before saving. Without an earlier
        /// LoadSettings, m_xmlSettings and the path are still null.
        /// </summary>
        public static void SaveSettings() {
            WriteSettings();
            m_xmlSettings.Save(m_settingsFilepath);
        }

        private static void ReadSettings() {
            // A flag is true only when its text equals "true" ignoring case; any other text,
            // including an empty string, reads as false.
            m_enablePlugin = m_xmlSettings.DocumentElement.SelectSingleNode("EnablePlugin").InnerText.Equals("true", StringComparison.CurrentCultureIgnoreCase);
            ReadRecentFiles();
            #region Play Counter settings reading
            m_pcOnEOF = m_xmlSettings.DocumentElement.SelectSingleNode("Options/PlayCounter/OnEOF").InnerText.Equals("true", StringComparison.CurrentCultureIgnoreCase);
            m_pcOnAnyStop = m_xmlSettings.DocumentElement.SelectSingleNode("Options/PlayCounter/OnAnyStop").InnerText.Equals("true", StringComparison.CurrentCultureIgnoreCase);
            // Convert.ToInt32 throws on text that is not an integer, which sends LoadSettings into
            // its reset-and-retry path.
            m_pcPlayedLengthPercent = Convert.ToInt32(m_xmlSettings.DocumentElement.SelectSingleNode("Options/PlayCounter/OnAnyStop").Attributes["PlayedLengthPercent"].InnerText);
            #endregion
            #region Miscellaneous settings reading
            m_miscAutoSave = m_xmlSettings.DocumentElement.SelectSingleNode("Options/Miscellaneous/AutoSave").InnerText.Equals("true", StringComparison.CurrentCultureIgnoreCase);
            m_miscAutoSaveMinutes = Convert.ToInt32(m_xmlSettings.DocumentElement.SelectSingleNode("Options/Miscellaneous/AutoSave").Attributes["PeriodInMinutes"].InnerText);
            m_miscPCNotification = m_xmlSettings.DocumentElement.SelectSingleNode("Options/Miscellaneous/PlayCountNotification").InnerText.Equals("true", StringComparison.CurrentCultureIgnoreCase);
            m_miscMinPlayCount = Convert.ToInt32(m_xmlSettings.DocumentElement.SelectSingleNode("Options/Miscellaneous/PlayCountNotification").Attributes["MinPlayCount"].InnerText);
            #endregion
        }
        private static void WriteSettings() {
            // bool.ToString gives "True" or "False"; lowercasing writes the "true" form that
            // ReadSettings compares against.
            m_xmlSettings.DocumentElement.SelectSingleNode("EnablePlugin").InnerText = m_enablePlugin.ToString().ToLower();
            WriteRecentFiles();
            #region Play Counter settings writing
            m_xmlSettings.DocumentElement.SelectSingleNode("Options/PlayCounter/OnEOF").InnerText = m_pcOnEOF.ToString().ToLower();
            m_xmlSettings.DocumentElement.SelectSingleNode("Options/PlayCounter/OnAnyStop").InnerText = m_pcOnAnyStop.ToString().ToLower();
            m_xmlSettings.DocumentElement.SelectSingleNode("Options/PlayCounter/OnAnyStop").Attributes["PlayedLengthPercent"].InnerText = m_pcPlayedLengthPercent.ToString();
            #endregion
            #region Miscellaneous settings writing
            m_xmlSettings.DocumentElement.SelectSingleNode("Options/Miscellaneous/AutoSave").InnerText = m_miscAutoSave.ToString().ToLower();
            m_xmlSettings.DocumentElement.SelectSingleNode("Options/Miscellaneous/AutoSave").Attributes["PeriodInMinutes"].InnerText = m_miscAutoSaveMinutes.ToString();
            m_xmlSettings.DocumentElement.SelectSingleNode("Options/Miscellaneous/PlayCountNotification").InnerText = m_miscPCNotification.ToString().ToLower();
            m_xmlSettings.DocumentElement.SelectSingleNode("Options/Miscellaneous/PlayCountNotification").Attributes["MinPlayCount"].InnerText = m_miscMinPlayCount.ToString();
            #endregion
        }
        #endregion

        #region Properties
        public static bool EnablePlugin {
            get { return m_enablePlugin; }
            set { m_enablePlugin = value; }
        }
        #region Play Counter
        public static bool PC_OnEOF {
            get { return m_pcOnEOF; }
            set { m_pcOnEOF = value; }
        }
        public static bool PC_OnAnyStop {
            get { return m_pcOnAnyStop; }
            set { m_pcOnAnyStop = value; }
        }
        public static int PC_PlayedLengthPercent {
            get { return m_pcPlayedLengthPercent; }
            set { m_pcPlayedLengthPercent = value; }
        }
        #endregion
        #region Recent files
        public static string[] RecentFiles {
            // Returns the field itself, so callers share the array, and a later Add or Remove
            // replaces it rather than changing the one already returned.
            get { return m_recentFiles; }
        }
        #endregion
        #region Miscellaneous
        public static bool AutoSave {
            get { return m_miscAutoSave; }
            set { m_miscAutoSave = value; }
        }
        public static int AutoSaveMinutes {
            get { return m_miscAutoSaveMinutes; }
            set { m_miscAutoSaveMinutes = value; }
        }
        public static bool PlayCountNotification {
            get { return m_miscPCNotification; }
            set { m_miscPCNotification = value; }
        }
        public static int MinPlayCount {
            get { return m_miscMinPlayCount; }
            set { m_miscMinPlayCount = value; }
        }
        /// <summary>
        /// Puts the file first and drops any existing entry that matches ignoring case. ["b","a"]
        /// plus "A" gives ["A","b"]. No length limit applies here; the list is cut to five only
        /// when it is read back from the document.
        /// </summary>
        public static void AddFileToRecent(string filename) {
            ArrayList files = new ArrayList();
            int length = m_recentFiles.Length;
            files.Add(filename);
            for(int i = 0; i < length; ++i) {
                if(!m_recentFiles[i].Equals(filename, StringComparison.CurrentCultureIgnoreCase)) {
                    files.Add(m_recentFiles[i]);
                }
            }
            m_recentFiles = (string[])files.ToArray(typeof(string));
        }
        public static void RemoveFileFromRecent(string filename) {
            int length = m_recentFiles.Length;
            if (length == 0) {
                return;
            }
            // A name that is not in the list leaves the array unchanged.
            if (Array.FindIndex(m_recentFiles, f => f.Equals(filename, StringComparison.CurrentCultureIgnoreCase)) < 0) {
                return;
            }
            if (length == 1 && m_recentFiles[0].Equals(filename, StringComparison.CurrentCultureIgnoreCase)) {
                m_recentFiles = new string[] { };
                return;
            }
            // The new array has one slot fewer, sized for exactly one matching entry.
            // ["a","b","c"] with "B" removed gives ["a","c"].
            string[] files = new string[length - 1];
            int lastInd = 0;
            for(int i = 0; i < length; i++) {
                if(!m_recentFiles[i].Equals(filename, StringComparison.CurrentCultureIgnoreCase)) {
                    files[lastInd++] = m_recentFiles[i];
                }
            }
            m_recentFiles = files;
        }
        private static void WriteRecentFiles() {
            XmlNode rfiles = m_xmlSettings.DocumentElement.SelectSingleNode("RecentFiles");
            // RemoveAll clears the element's children and attributes, so the stored list is
            // rebuilt in array order with no leftover items.
            rfiles.RemoveAll();
            foreach (string lastUPPath in m_recentFiles) {
                XmlNode newNode = rfiles.AppendChild(m_xmlSettings.CreateElement("Item"));
                newNode.InnerText = lastUPPath;
            }
        }
        private static void ReadRecentFiles() {
            XmlNodeList files = m_xmlSettings.DocumentElement.SelectNodes("RecentFiles/Item");
            // At most five items are kept: seven stored items give five entries, and three give
            // three.
            int length = (files.Count > 4) ? 5 : files.Count;
            m_recentFiles = new string[length];

            for(int i = 0; i < length; i++) {
                m_recentFiles[i] = files[i].InnerText;
            }
        }
        #endregion
        #endregion
    }
}
