// Stand-in for Winamp and its native plug-in loader. It is not Winamp: it plays no sound. It keeps
// a playlist and a playback state, answers the messages that the plug-in sends to Winamp's window
// (through libwinampstub.so, see winamp.c), starts the plug-in as the loader does, raises the
// player's events through the pointers that the plug-in writes into CLR_PLUGIN_PTRS, and reads
// typed commands, one a line, on standard input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using UnplayedPlaylist;

namespace WinampStub
{
    public class Host
    {
        const uint WM_WA_IPC = 0x0400, WM_COMMAND = 0x0111;
        const int WINAMP_BUTTON_PLAY = 40045, WINAMP_BUTTON_STOP = 40047, WINAMP_BUTTON_NEXT = 40048;
        const int IPC_ISPLAYING = 104, IPC_SETPLAYLISTPOS = 121, IPC_GETLISTLENGTH = 124, IPC_GETLISTPOS = 125,
            IPC_GETPLAYLISTTITLEW = 213, IPC_GETPLAYLISTFILEW = 214, IPC_GET_SHUFFLE = 250, IPC_GET_REPEAT = 251,
            IPC_PLAYLIST_GET_NEXT_SELECTED = 3029, IPC_PLAYLIST_GET_SELECTED_COUNT = 3030,
            IPC_GET_PLAYING_FILENAME = 3031;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate IntPtr DMessageHandler(uint nMsg, int wParam, int lParam);

        [DllImport("libwinampstub.so")]
        static extern IntPtr AllocLow(UIntPtr size);

        class Entry
        {
            public string File;
            public IntPtr lpFile, lpTitle;
            public bool Selected;
        }

        readonly List<Entry> m_playlist = new List<Entry>();
        readonly Control m_queue = new Control();
        readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        readonly Stopwatch m_played = new Stopwatch();
        readonly Random m_random = new Random();
        // Delegates handed to native code, kept alive as long as the host.
        readonly DMessageHandler m_send, m_post;
        readonly DEnqueueFile m_enqueueFile;
        readonly DGetTrackLengthInSeconds m_getTrackLength;
        readonly DUpdateSubmenuEnabledState m_updateSubmenu;
        readonly IntPtr m_clrPluginPtrs;
        IntPtr m_lpPlayingFile = IntPtr.Zero;
        int m_playingIndex = -1, m_trackLength = -1;

        public TextWriter Output = Console.Out;
        /// <summary>The message loop's context: quit ends the loop without disposing the plug-in's window.</summary>
        public readonly ApplicationContext Context = new ApplicationContext();
        /// <summary>0 stopped, 1 playing, 3 paused, as IPC_ISPLAYING answers.</summary>
        public int State;
        public int Position;
        public bool Shuffle, Repeat, MenuChecked;

        public Host(IEnumerable<string> files)
        {
            IntPtr forceHandle = m_queue.Handle;
            foreach (string file in files)
                Append(file);

            // One block below 2 GiB: GEN_PLUGIN_PTRS, then CLR_PLUGIN_PTRS, then the "window": the
            // two message handlers that SendMessage and PostMessage call.
            IntPtr block = AllocLow((UIntPtr)4096);
            m_clrPluginPtrs = block + 64;
            IntPtr window = block + 192;
            m_send = Send;
            m_post = Post;
            m_enqueueFile = EnqueueFile;
            m_getTrackLength = GetTrackLengthInSeconds;
            m_updateSubmenu = UpdateSubmenuEnabledState;
            Marshal.WriteIntPtr(window, Marshal.GetFunctionPointerForDelegate(m_send));
            Marshal.WriteIntPtr(window, IntPtr.Size, Marshal.GetFunctionPointerForDelegate(m_post));

            GEN_PLUGIN_PTRS genPluginPtrs = new GEN_PLUGIN_PTRS();
            genPluginPtrs.hwndWinamp = window;
            genPluginPtrs.pClrPluginPtrs = m_clrPluginPtrs;
            genPluginPtrs.EnqueueFile = Marshal.GetFunctionPointerForDelegate(m_enqueueFile);
            genPluginPtrs.GetTrackLengthInSeconds = Marshal.GetFunctionPointerForDelegate(m_getTrackLength);
            genPluginPtrs.UpdateSubmenuEnabledState = Marshal.GetFunctionPointerForDelegate(m_updateSubmenu);
            Marshal.StructureToPtr(genPluginPtrs, block, false);

            // The end of a track: once its length has elapsed while playing.
            m_timer.Interval = 50;
            m_timer.Tick += delegate {
                if (State == 1 && m_trackLength >= 0 && m_played.Elapsed.TotalSeconds >= m_trackLength)
                    Eof();
            };
            m_timer.Start();

            GenPluginInterop.InitializeInterop(block.ToInt64().ToString());
        }

        /// <summary>The playlist's files, in order.</summary>
        public string[] Files
        {
            get { return m_playlist.ConvertAll(e => e.File).ToArray(); }
        }

        /// <summary>The plug-in's export of the given type, read from CLR_PLUGIN_PTRS; null once it is cleared.</summary>
        T Plugin<T>(Func<CLR_PLUGIN_PTRS, IntPtr> field) where T : class
        {
            IntPtr p = field((CLR_PLUGIN_PTRS)Marshal.PtrToStructure(m_clrPluginPtrs, typeof(CLR_PLUGIN_PTRS)));
            return p == IntPtr.Zero ? null : (T)(object)Marshal.GetDelegateForFunctionPointer(p, typeof(T));
        }

        void Say(string format, params object[] args)
        {
            Output.WriteLine(format, args);
        }

        #region Playlist

        void Append(string file)
        {
            file = Path.GetFullPath(file);
            Entry entry = new Entry();
            entry.File = file;
            entry.lpFile = Marshal.StringToHGlobalUni(file);
            entry.lpTitle = Marshal.StringToHGlobalUni(Path.GetFileNameWithoutExtension(file));
            m_playlist.Add(entry);
        }

        void PlaylistModified()
        {
            Plugin<DOnPlaylistModified>(p => p.OnPlaylistModified)?.Invoke();
        }

        void EnqueueFile(IntPtr lpFilename)
        {
            Append(Marshal.PtrToStringUni(lpFilename));
            Say("enqueued {0}: {1}", m_playlist.Count - 1, m_playlist[m_playlist.Count - 1].File);
            PlaylistModified();
        }

        /// <summary>A WAV file's data size divided by its byte rate; -1 when the length can't be read.</summary>
        static int GetTrackLengthInSeconds(string lpFilename)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(lpFilename)))
                {
                    // Only RIFF WAVE files get a length in this stub; any other file gives -1, so
                    // it never ends on its own, and only eof, next, stop or another play moves on.
                    // Winamp ends a track of any format it can play.
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                        return -1;
                    reader.ReadInt32();
                    if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                        return -1;
                    int byteRate = 0;
                    while (true)
                    {
                        string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
                        int size = reader.ReadInt32();
                        if (chunk == "data")
                            return byteRate > 0 ? size / byteRate : -1;
                        long next = reader.BaseStream.Position + size + (size & 1);
                        if (chunk == "fmt ")
                        {
                            reader.ReadBytes(8);
                            byteRate = reader.ReadInt32();
                        }
                        reader.BaseStream.Position = next;
                    }
                }
            }
            catch (IOException)
            {
                return -1;
            }
            catch (UnauthorizedAccessException)
            {
                return -1;
            }
        }

        void UpdateSubmenuEnabledState(bool isChecked)
        {
            MenuChecked = isChecked;
            Say("menu: Unplayed Playlist {0}", isChecked ? "checked" : "unchecked");
        }

        #endregion Playlist

        #region Window messages

        IntPtr Send(uint nMsg, int wParam, int lParam)
        {
            // Only these IPC queries get an answer here; any other message, including a WM_COMMAND
            // that is sent rather than posted, gives zero. Winamp's window carries out WM_COMMAND
            // buttons whether they are sent or posted.
            if (nMsg != WM_WA_IPC)
                return IntPtr.Zero;
            bool inRange = wParam >= 0 && wParam < m_playlist.Count;
            switch (lParam)
            {
                case IPC_ISPLAYING: return (IntPtr)State;
                case IPC_GETLISTLENGTH: return (IntPtr)m_playlist.Count;
                case IPC_GETLISTPOS: return (IntPtr)Position;
                case IPC_GETPLAYLISTTITLEW: return inRange ? m_playlist[wParam].lpTitle : IntPtr.Zero;
                case IPC_GETPLAYLISTFILEW: return inRange ? m_playlist[wParam].lpFile : IntPtr.Zero;
                case IPC_GET_SHUFFLE: return (IntPtr)(Shuffle ? 1 : 0);
                case IPC_GET_REPEAT: return (IntPtr)(Repeat ? 1 : 0);
                case IPC_PLAYLIST_GET_NEXT_SELECTED:
                    for (int i = Math.Max(wParam + 1, 0); i < m_playlist.Count; i++)
                        if (m_playlist[i].Selected)
                            return (IntPtr)i;
                    return (IntPtr)(-1);
                case IPC_PLAYLIST_GET_SELECTED_COUNT: return (IntPtr)m_playlist.FindAll(e => e.Selected).Count;
                case IPC_GET_PLAYING_FILENAME: return m_lpPlayingFile;
            }
            return IntPtr.Zero;
        }

        /// <summary>Queued on the UI thread, handled after the current call has returned.</summary>
        IntPtr Post(uint nMsg, int wParam, int lParam)
        {
            // Only IPC_SETPLAYLISTPOS and the play, stop and next buttons are acted on; any other
            // posted message is dropped while success is still returned. Winamp also acts on its
            // other buttons, such as previous and pause.
            m_queue.BeginInvoke((MethodInvoker)delegate {
                if (nMsg == WM_WA_IPC && lParam == IPC_SETPLAYLISTPOS)
                    Position = wParam;
                else if (nMsg == WM_COMMAND && wParam == WINAMP_BUTTON_PLAY)
                    PlayButton();
                else if (nMsg == WM_COMMAND && wParam == WINAMP_BUTTON_STOP)
                    Stop();
                else if (nMsg == WM_COMMAND && wParam == WINAMP_BUTTON_NEXT)
                    Next();
            });
            return (IntPtr)1;
        }

        #endregion Window messages

        #region Playback

        void SetState(int state)
        {
            State = state;
            Plugin<DOnWinampSongChange>(p => p.OnWinampSongChange)?.Invoke();
        }

        public void PlayTrack(int index)
        {
            if (index < 0 || index >= m_playlist.Count)
                return;
            if (State != 0)
            {
                m_played.Stop();
                SetState(0);
            }
            Position = m_playingIndex = index;
            string file = m_playlist[index].File;
            m_trackLength = GetTrackLengthInSeconds(file);
            m_played.Restart();
            SetState(1);
            Marshal.FreeHGlobal(m_lpPlayingFile);
            m_lpPlayingFile = Marshal.StringToHGlobalUni(file);
            Say("playing {0}: {1}", index, file);
            Plugin<DOnPlayingFile>(p => p.OnPlayingFile)?.Invoke(file);
        }

        public void PlayButton()
        {
            if (State == 3 && Position == m_playingIndex)
            {
                m_played.Start();
                SetState(1);
                Say("resumed {0}", Position);
            }
            else
                PlayTrack(Position);
        }

        public void Pause()
        {
            if (State != 1)
                return;
            m_played.Stop();
            SetState(3);
            Say("paused {0}", Position);
        }

        public void Stop()
        {
            if (State == 0)
                return;
            m_played.Stop();
            SetState(0);
            Say("stopped");
        }

        public void Eof()
        {
            if (State == 0)
                return;
            m_played.Stop();
            Say("end of track {0}", Position);
            Plugin<DOnPlaybackEOF>(p => p.OnPlaybackEOF)?.Invoke();
            SetState(0);
            PlayNextPick();
        }

        public void Next()
        {
            Plugin<DOnWinampButtonNext>(p => p.OnWinampButtonNext)?.Invoke();
            PlayNextPick();
        }

        /// <summary>The plug-in's pick, else the player's own: the next track, a random one under shuffle, the first again only under repeat.</summary>
        void PlayNextPick()
        {
            DOnGetNextPlItem onGetNext = Plugin<DOnGetNextPlItem>(p => p.OnGetNextPlItem);
            int index = onGetNext != null ? onGetNext() : -1;
            if (index < 0 && m_playlist.Count > 0)
            {
                if (Shuffle)
                    index = m_random.Next(m_playlist.Count);
                else if (Position + 1 < m_playlist.Count)
                    index = Position + 1;
                else if (Repeat)
                    index = 0;
            }
            if (index >= 0)
                PlayTrack(index);
        }

        #endregion Playback

        #region Commands

        /// <summary>Runs one typed command on the UI thread's side and prints what happened.</summary>
        public void Run(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            switch (words[0])
            {
                case "add":
                    for (int i = 1; i < words.Length; i++)
                        Append(words[i]);
                    Say("{0} tracks", m_playlist.Count);
                    PlaylistModified();
                    break;
                case "select":
                    for (int i = 0; i < m_playlist.Count; i++)
                        m_playlist[i].Selected = Array.IndexOf(words, i.ToString(), 1) > 0;
                    Say("{0} selected", m_playlist.FindAll(e => e.Selected).Count);
                    break;
                case "play":
                    if (words.Length > 1)
                        PlayTrack(int.Parse(words[1]));
                    else
                        PlayButton();
                    break;
                case "pause": Pause(); break;
                case "stop": Stop(); break;
                case "next": Next(); break;
                case "eof": Eof(); break;
                case "shuffle": Shuffle = words.Length > 1 && words[1] == "on"; Say("shuffle {0}", Shuffle ? "on" : "off"); break;
                case "repeat": Repeat = words.Length > 1 && words[1] == "on"; Say("repeat {0}", Repeat ? "on" : "off"); break;
                case "list":
                    for (int i = 0; i < m_playlist.Count; i++)
                        Say("{0}{1} {2}{3}", i == Position ? ">" : " ", i, m_playlist[i].File, m_playlist[i].Selected ? " [selected]" : "");
                    Say("state {0}", State == 1 ? "playing" : State == 3 ? "paused" : "stopped");
                    break;
                case "show": Plugin<DShowUnplayedPlaylistForm>(p => p.ShowUnplayedPlaylistForm)(); break;
                case "playunplayed": Plugin<DPlayUnplayedItem>(p => p.PlayUnplayedItem)(); break;
                case "addsel": Plugin<DAddSelItems>(p => p.AddSelItems)(); break;
                case "addall": Plugin<DAddAllItems>(p => p.AddAllItems)(); break;
                case "enable":
                    Plugin<DEnablePlugin>(p => p.EnablePlugin)(!Plugin<DIsPluginEnabled>(p => p.IsPluginEnabled)());
                    break;
                case "quit":
                    Plugin<DOnPluginQuit>(p => p.OnPluginQuit)();
                    Say("bye");
                    Context.ExitThread();
                    break;
                default:
                    Say("unknown command: {0}", words[0]);
                    break;
            }
        }

        /// <summary>Reads commands on another thread and runs each on the UI thread; the end of input counts as quit.</summary>
        public void ReadCommands(TextReader input)
        {
            Thread reader = new Thread(delegate () {
                string line;
                while ((line = input.ReadLine()) != null)
                    RunOnUIThread(line);
                RunOnUIThread("quit");
            });
            reader.IsBackground = true;
            reader.Start();
        }

        void RunOnUIThread(string line)
        {
            m_queue.Invoke((MethodInvoker)delegate {
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    Say("error: {0}", e.Message);
                }
            });
        }

        #endregion Commands

        [STAThread]
        static void Main(string[] args)
        {
            // As Windows Forms does for a host with no handler of its own: report and go on.
            Application.ThreadException += (sender, e) => Console.WriteLine("error: {0}", e.Exception.Message);
            Host host = new Host(args);
            host.ReadCommands(Console.In);
            Application.Run(host.Context);
        }
    }
}
