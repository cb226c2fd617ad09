using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using UnplayedPlaylist;
using Xunit;

/// <summary>One test for each job of the plug-in, started as its host starts it.</summary>
public class JobTests : PluginTest
{
    [Fact]
    public void StartReopensTheRecentListHiddenAndChecksTheHostMenu()
    {
        string a = Wav("a", 60);
        string list = RecentList(new[] { a });

        // RecentList runs before Start so that the list is already the most recent file when the
        // plug-in starts; the one grid row is that list's single track.
        Start(a);

        Assert.True(File.Exists(SettingsFile));
        Assert.True(Host.MenuChecked);
        Assert.False(Form.Visible);
        Assert.Equal(1, Grid.RowCount);
        Assert.Equal("Unplayed Playlist - " + Path.GetFileName(list), Form.Text);
    }

    [Fact]
    public void ShowCentresTheWindowWithItsStatusBar()
    {
        string a = Wav("a", 60);
        RecentList(new[] { a });
        Start(a);

        Host.Run("show");

        Size area = Screen.PrimaryScreen.WorkingArea.Size;
        Assert.True(Form.Visible);
        // Centred on the primary working area: with an area of 1000 by 800 and a form of 400 by
        // 300, the expected location is (300, 250).
        Assert.Equal(new Point((area.Width - Form.Width) / 2, (area.Height - Form.Height) / 2), Form.Location);
        Assert.Equal("1 items", Status("TSS_LBL_ROWCOUNT"));
        Assert.Equal("Enabled", Status("TSS_LBL_ENABLE_PLUGIN"));
    }

    [Fact]
    public void NewWritesTheTemplateLoadsItAndAddsItToRecentFiles()
    {
        Start();
        string path = Path.Combine(Dir, "new.upl");

        // Armed before the click, because PerformClick blocks inside the modal save dialog.
        OnDialog(d => ChooseFile(d, path, "Save"));
        Item("MI_FILE_NEW").PerformClick();

        Assert.True(File.Exists(path));
        Assert.Equal(path, UserSettings.RecentFiles[0]);
        Assert.Equal("Unplayed Playlist - new.upl", Form.Text);
    }

    [Fact]
    public void OpenLoadsAListAndRemovesItsMissingFilesOnYes()
    {
        string a = Wav("a", 60), b = Wav("b", 60);
        string list = RecentList(new[] { a, b });
        // With no settings file the plug-in starts with no recent list, so rows can only come from
        // the Open dialog; b is deleted so that the list holds one missing file.
        File.Delete(SettingsFile);
        File.Delete(b);
        Start(a);

        OnDialog(d => {
            // The inner OnDialog is armed while the file dialog is still open, so it catches the
            // prompt that follows; answering Yes is expected to drop b and leave one row.
            OnDialog(prompt => Press(prompt, "Yes"));
            ChooseFile(d, list, "Open");
        });
        Item("MI_FILE_OPEN").PerformClick();

        Assert.Equal(1, Grid.RowCount);
        Assert.NotNull(Row(a));
        Assert.Equal(list, UserSettings.RecentFiles[0]);

        // A list file that fails to load leaves no path to save its part-read rows over.
        string bad = Path.Combine(Dir, "bad.upl"), saved = File.ReadAllText(list);
        File.WriteAllText(bad, "<Items><Item><FilePath>" + a + "</FilePath></Item></Items>");
        // Here the first dialog to show is answered No, and only then is the file dialog armed, so
        // bad.upl is chosen in the second dialog; that click is expected to end in a
        // NullReferenceException.
        OnDialog(prompt => {
            OnDialog(d => ChooseFile(d, bad, "Open"));
            Press(prompt, "No");
        });
        Assert.Throws<NullReferenceException>(() => Item("MI_FILE_OPEN").PerformClick());
        // Whatever dialog Save raises is cancelled, and the list file's text must then match what
        // was read before the failed open.
        OnDialog(d => Press(d, "Cancel"));
        Item("MI_FILE_SAVE").PerformClick();
        Assert.Equal(saved, File.ReadAllText(list));
    }

    [Fact]
    public void SaveAndSaveAsWriteEveryColumnOfTheList()
    {
        string a = Wav("a", 60);
        string list = RecentList(new[] { a });
        Start(a);
        Host.Run("play 0");
        // Playing a 60-second track and ending it at once is expected to count one play, which
        // both saved files must then carry.
        Host.Run("eof");

        Item("MI_FILE_SAVE").PerformClick();
        string other = Path.Combine(Dir, "other.upl");
        OnDialog(d => ChooseFile(d, other, "Save"));
        Item("MI_FILE_SAVEAS").PerformClick();

        foreach (string file in new[] { list, other })
        {
            XmlDocument saved = new XmlDocument();
            saved.Load(file);
            XmlNode item = saved.DocumentElement["Item"];
            Assert.Equal(a, item["FilePath"].InnerText);
            Assert.Equal("a", item["Title"].InnerText);
            Assert.Equal("1", item["PlayCount"].InnerText);
            Assert.NotEqual("", item["LastPlayed"].InnerText);
        }
        Assert.Equal("Unplayed Playlist - other.upl", Form.Text);
        Assert.Equal(other, UserSettings.RecentFiles[0]);
    }

    [Fact]
    public void RecentFilesReopensAListAndDropsOneThatIsGone()
    {
        string a = Wav("a", 60), b = Wav("b", 60);
        string first = RecentList(new[] { a });
        string second = RecentList(new[] { a, b });
        Start(a, b);
        ToolStripMenuItem recent = Item("MI_FILE_RECENT");

        // Entries in the recent menu are found by their tooltip, which holds the list's full path.
        recent.DropDownItems.Cast<ToolStripItem>().First(i => i.ToolTipText == first).PerformClick();
        Assert.Equal(1, Grid.RowCount);
        Assert.Equal("Unplayed Playlist - " + Path.GetFileName(first), Form.Text);

        File.Delete(second);
        // The list file is deleted before its entry is clicked, so the click must remove it from
        // RecentFiles and leave no visible entry for it.
        recent.DropDownItems.Cast<ToolStripItem>().First(i => i.ToolTipText == second).PerformClick();
        Assert.Equal(new[] { first }, UserSettings.RecentFiles);
        Assert.DoesNotContain(recent.DropDownItems.Cast<ToolStripItem>(), i => i.Visible && i.ToolTipText == second);
    }

    [Fact]
    public void AddSelectedMakesAListFirstThenAddsTheSelectedExistingTracksOnce()
    {
        string a = Wav("a", 60), b = Wav("b", 60), c = Wav("c", 60);
        // gone.wav is never created; "select 0 2 3" selects a, c and that missing file.
        Start(a, b, c, Path.Combine(Dir, "gone.wav"));
        string path = Path.Combine(Dir, "new.upl");
        Host.Run("select 0 2 3");

        // With no list open, addsel is expected to prompt first; Yes leads to a save dialog for
        // the new list. The second addsel must not add a, c or the missing file again.
        OnDialog(prompt => {
            OnDialog(d => ChooseFile(d, path, "Save"));
            Press(prompt, "Yes");
        });
        Host.Run("addsel");
        Host.Run("addsel");

        Assert.Equal(new[] { a, c }, Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["FilePath"].Value));
        Assert.Equal(path, UserSettings.RecentFiles[0]);
    }

    [Fact]
    public void AddAllAddsTheWholePlaylist()
    {
        string a = Wav("a", 60), b = Wav("b", 60);
        RecentList(new[] { a });
        Start(a, b);

        Host.Run("addall");

        Assert.Equal(2, Grid.RowCount);
        Assert.Equal("2 items", Status("TSS_LBL_ROWCOUNT"));
    }

    [Fact]
    public void APlayIsCountedAtTheEndOfTheTrackAndTheNotificationCanBeTurnedOff()
    {
        string a = Wav("a", 1), b = Wav("b", 60);
        // Counts 0 and 1 make a the least played track. a lasts one second, so the host's timer
        // ends it on its own after about a second.
        RecentList(new[] { a, b }, 0, 1);
        Start(a, b);
        UserSettings.PlayCountNotification = true;
        UserSettings.MinPlayCount = 1;

        Host.Run("play 0");
        DataGridViewRow row = Row(a);
        Assert.Equal("a", row.Cells["Title"].Value);
        Assert.IsType<DateTime>(row.Cells["LastPlayed"].Value);
        // Right after play starts, the playing row is expected to be bold and to carry a title and
        // a LastPlayed time.
        Assert.Equal(FontStyle.Bold, row.DefaultCellStyle.Font.Style);

        // Yes on the play-count notification is expected to turn PlayCountNotification off.
        // WaitFor polls for up to five seconds (100 tries of 50 ms) until b at index 1 is playing.
        OnDialog(prompt => Press(prompt, "Yes"));
        WaitFor(() => Host.Position == 1);

        Assert.Equal(1, PlayCount(a));
        Assert.False(UserSettings.PlayCountNotification);
    }

    [Fact]
    public void TheNextTrackIsTheNextLeastPlayedOneAndReplacesAShufflePick()
    {
        string a = Wav("a", 60), b = Wav("b", 60), c = Wav("c", 60);
        // Counts 1, 1, 0 make c the least played track, so next from track 0 is expected to go to
        // index 2.
        RecentList(new[] { a, b, c }, 1, 1, 0);
        Start(a, b, c);

        Host.Run("play 0");
        Host.Run("next");
        Assert.Equal(2, Host.Position);

        // With shuffle on, the host's own pick would be random, but PlayNextPick asks the plug-in
        // first, so a correct pick always lands on index 2.
        Host.Run("shuffle on");
        Host.Run("play 0");
        Host.Run("eof");
        Pump();
        Assert.Equal(2, Host.Position);
        Assert.Equal(1, Host.State);
    }

    [Fact]
    public void PlayUnplayedPlaysTheFirstLeastPlayedTrackOfThePlaylist()
    {
        string a = Wav("a", 60), b = Wav("b", 60), c = Wav("c", 60), d = Wav("d", 60);
        // d has the fewest plays but is not in the host's playlist of a, b and c. Among those, b
        // and c tie at one play, and the first of them is b, at index 1.
        RecentList(new[] { a, b, c, d }, 2, 1, 1, 0);
        Start(a, b, c);

        Item("MI_EDIT_PLAYNEXT").PerformClick();
        Pump();

        Assert.Equal(1, Host.Position);
        Assert.Equal(1, Host.State);
    }

    [Fact]
    public void PlayingARowEnqueuesItOrOffersToRemoveAMissingFile()
    {
        string a = Wav("a", 60), b = Wav("b", 60), c = Wav("c", 60);
        RecentList(new[] { a, b, c });
        Start(a);

        // b is in the list but not in the host's playlist, so playing it is expected to enqueue it
        // and then post its position and the play button; Pump carries those out.
        Grid.CurrentCell = Row(b).Cells["Title"];
        Item("CMS_UP_PLAY").PerformClick();
        Pump();
        Assert.Equal(new[] { a, b }, Host.Files);
        Assert.Equal(1, Host.Position);
        Assert.Equal(1, Host.State);

        // c's file is deleted before it is played, so the play prompts, and Yes removes its row,
        // taking the count from 3 to 2 items.
        File.Delete(c);
        Grid.CurrentCell = Row(c).Cells["Title"];
        OnDialog(prompt => Press(prompt, "Yes"));
        Item("CMS_UP_PLAY").PerformClick();
        Assert.Null(Row(c));
        Assert.Equal("2 items", Status("TSS_LBL_ROWCOUNT"));
    }

    [Fact]
    public void RemoveTakesTheSelectedRowsAndRemoveAllTheRest()
    {
        string a = Wav("a", 60), b = Wav("b", 60), c = Wav("c", 60);
        RecentList(new[] { a, b, c });
        Start(a);

        Grid.ClearSelection();
        Row(b).Selected = true;
        Item("MI_EDIT_REMOVE").PerformClick();
        Assert.Null(Row(b));
        Assert.Equal("2 items", Status("TSS_LBL_ROWCOUNT"));

        Item("MI_EDIT_CLEAR").PerformClick();
        Assert.Equal(0, Grid.RowCount);
    }

    [Fact]
    public void SendToPlaylistEnqueuesWhatThePlayerLacks()
    {
        string a = Wav("a", 60), b = Wav("b", 60), c = Wav("c", 60), d = Wav("d", 60);
        // Counts 0, 0, 1, 1. Sending a and c adds only c, because a is already in the playlist.
        // Sending unplayed adds b, the only zero-count track still missing, and sending all then
        // adds d.
        RecentList(new[] { a, b, c, d }, 0, 0, 1, 1);
        Start(a);

        Grid.ClearSelection();
        Row(a).Selected = true;
        Row(c).Selected = true;
        Item("MI_EDIT_SEND2PL").PerformClick();
        Assert.Equal(new[] { a, c }, Host.Files);

        Item("MI_EDIT_SEND_UNPLAYED").PerformClick();
        Assert.Equal(new[] { a, c, b }, Host.Files);

        Item("MI_EDIT_SEND_ALL2PL").PerformClick();
        Assert.Equal(new[] { a, c, b, d }, Host.Files);
    }

    [Fact]
    public void EditingAPlayCountRefusesNegativeAndNonNumericValues()
    {
        string a = Wav("a", 60);
        RecentList(new[] { a });
        Start(a);
        Host.Run("show");
        DataGridViewRow row = Row(a);

        // "-1" and "x" must be refused, with EndEdit returning false and the row showing an error.
        // CancelEdit clears each refused edit so that the next value can be typed; only "5"
        // sticks.
        foreach (string value in new[] { "-1", "x", "5" })
        {
            Grid.CurrentCell = row.Cells["PlayCount"];
            Grid.BeginEdit(true);
            Grid.EditingControl.Text = value;
            bool accepted = Grid.EndEdit();
            Assert.Equal(value == "5", accepted);
            Assert.Equal(accepted, string.IsNullOrEmpty(row.ErrorText));
            if (!accepted)
                Grid.CancelEdit();
        }
        Assert.Equal(5, PlayCount(a));
    }

    [Fact]
    public void DisablingStopsCountingAndShowsInTheTitleStatusAndHostMenu()
    {
        string a = Wav("a", 60);
        RecentList(new[] { a });
        Start(a);

        Item("MI_OPT_ENABLED").PerformClick();
        Assert.EndsWith("[D I S A B L E D]", Form.Text);
        Assert.Equal("Disabled", Status("TSS_LBL_ENABLE_PLUGIN"));
        // The host's menu check mirrors the plug-in's state through UpdateSubmenuEnabledState.
        Assert.False(Host.MenuChecked);
        Host.Run("play 0");
        Host.Run("eof");
        Assert.Equal(0, PlayCount(a));

        // The enable command toggles the plug-in: it reads IsPluginEnabled and passes the opposite
        // to EnablePlugin.
        Host.Run("enable");
        Assert.True(Host.MenuChecked);
        Assert.Equal("Enabled", Status("TSS_LBL_ENABLE_PLUGIN"));
        Host.Run("play 0");
        Host.Run("eof");
        Assert.Equal(1, PlayCount(a));
    }

    [Fact]
    public void OptionsAreSetBackIntoRangeOnOkAndKeptOnCancel()
    {
        Start();

        OnDialog(d => {
            All(d).OfType<CheckBox>().Single(c => c.Name == "CHK_PC_OnANY").Checked = true;
            TextBox percent = All(d).OfType<TextBox>().Single(c => c.Name == "EDT_PC_PLPRCNT");
            // 150 is out of range for a percentage, and OK is expected to set it back to 100.
            percent.Text = "150";
            percent.Focus();
            Press(d, "OK");
        });
        Item("MI_OPT_OPTIONS").PerformClick();
        Assert.True(UserSettings.PC_OnAnyStop);
        Assert.Equal(100, UserSettings.PC_PlayedLengthPercent);

        OnDialog(d => {
            // A change followed by Cancel must leave PC_OnEOF as it was.
            All(d).OfType<CheckBox>().Single(c => c.Name == "CHK_PC_OnEOF").Checked = false;
            Press(d, "Cancel");
        });
        Item("MI_OPT_OPTIONS").PerformClick();
        Assert.True(UserSettings.PC_OnEOF);
    }

    [Fact]
    public void AutosaveSavesUnsavedChangesWhenItsMinutesHavePassed()
    {
        string a = Wav("a", 60);
        string list = RecentList(new[] { a });
        Start(a);
        UserSettings.AutoSave = true;
        UserSettings.AutoSaveMinutes = 1;
        Host.Run("play 0");
        Host.Run("eof");

        // A minute is a minute: the test shortens the window's per-minute timer.
        ((System.Windows.Forms.Timer)typeof(UnplayedPlaylistForm).GetField("TIMER_PER_MINUTE", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Form)).Interval = 50;

        // With the 50 ms interval, WaitFor's five seconds cover many of those ticks.
        WaitFor(() => File.ReadAllText(list).Contains("<PlayCount>1</PlayCount>"));
    }

    [Fact]
    public void HelpHasTheReadmeBesideThePlugInAndAboutShowsTheVersion()
    {
        Start();
        string version = null;

        OnDialog(d => {
            version = All(d).Single(c => c.Name == "LBL_VERSION").Text;
            Press(d, "OK");
        });
        Item("MI_HELP_ABOUT").PerformClick();

        // The About dialog's version label must begin with the plug-in assembly's version.
        Assert.StartsWith("version " + typeof(UnplayedPlaylistForm).Assembly.GetName().Version, version);
        Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(UnplayedPlaylistForm).Assembly.Location), Resources.STR_README_FILENAME)));
    }

    [Fact]
    public void ATrackAddedToThePlaylistIsSeenBeforeTheNextPick()
    {
        string a = Wav("a", 60), b = Wav("b", 60);
        RecentList(new[] { a, b }, 1, 0);
        Start(a);

        // The add command notifies the plug-in through OnPlaylistModified, so playunplayed can
        // already pick b (0 plays) at index 1.
        Host.Run("add " + b);
        Host.Run("playunplayed");
        Pump();

        Assert.Equal(1, Host.Position);
    }

    [Fact]
    public void QuittingCountsTheTrackStillPlayingAndSavesTheListAndTheSettings()
    {
        string a = Wav("a", 1);
        string list = RecentList(new[] { a });
        Start(a);
        UserSettings.PC_OnAnyStop = true;
        // At 5 percent, a one-second track counts once 0.05 s has been played; the 200 ms sleep
        // passes that before quit.
        UserSettings.PC_PlayedLengthPercent = 5;
        DataRowView item = (DataRowView)Row(a).DataBoundItem;
        Host.Run("play 0");
        Thread.Sleep(200);

        Host.Run("quit");

        // The count is checked on the data row, in the saved list and in the saved settings,
        // because quit is expected to save both files.
        Assert.Equal(1, item["PlayCount"]);
        Assert.Contains("<PlayCount>1</PlayCount>", File.ReadAllText(list));
        XmlDocument settings = new XmlDocument();
        settings.Load(SettingsFile);
        Assert.Equal("true", settings.SelectSingleNode("Settings/Options/PlayCounter/OnAnyStop").InnerText);
    }

    [Fact]
    public void ClosingTheWindowOnlyHidesItAndCountingGoesOn()
    {
        string a = Wav("a", 60);
        RecentList(new[] { a });
        Start(a);
        Host.Run("show");

        // Close must only hide the window, leaving it undisposed so that later plays still count.
        Form.Close();
        Assert.False(Form.Visible);
        Assert.False(Form.IsDisposed);

        Host.Run("play 0");
        Host.Run("eof");
        Assert.Equal(1, PlayCount(a));
    }
}
