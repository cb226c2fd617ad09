/*
 * Checks the rules that decide when a track's play count rises, plus settings and list
 * persistence. Each test makes tracks with Wav, seeds starting counts with RecentList, and opens
 * them with Start. It then drives playback through Host.Run text commands and reads results back
 * through PlayCount, Host.Position and the grid.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using UnplayedPlaylist;
using Xunit;

/// <summary>The rules that the jobs rest on: settings, the list file, counting and steering.</summary>
public class RulesTests : PluginTest
{
    [Fact]
    public void SettingsStartFromTheTemplateAndWhatIsSavedIsReadBackWithFiveRecentFiles()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
        // Text that is not settings makes LoadSettings fall back to the template, whose values the
        // asserts below list.
        File.WriteAllText(SettingsFile, "not a settings file");
        UserSettings.LoadSettings();
        Assert.True(UserSettings.EnablePlugin);
        Assert.True(UserSettings.PC_OnEOF);
        Assert.False(UserSettings.PC_OnAnyStop);
        Assert.Equal(70, UserSettings.PC_PlayedLengthPercent);
        Assert.Equal(30, UserSettings.AutoSaveMinutes);
        Assert.Equal(30, UserSettings.MinPlayCount);
        Assert.Empty(UserSettings.RecentFiles);

        UserSettings.EnablePlugin = false;
        UserSettings.PC_PlayedLengthPercent = 55;
        UserSettings.AutoSave = true;
        // Adding seven files and then "/LISTS/3.upl" moves 3 to the front with its new casing,
        // giving 3,7,6,5,4,2,1. Removing 7 then leaves 3,6,5,4,2,1, and only the first five come
        // back after saving and loading.
        for (int i = 1; i <= 7; i++)
            UserSettings.AddFileToRecent("/lists/" + i + ".upl");
        UserSettings.AddFileToRecent("/LISTS/3.upl");
        UserSettings.RemoveFileFromRecent("/lists/7.upl");
        UserSettings.SaveSettings();
        UserSettings.LoadSettings();

        Assert.False(UserSettings.EnablePlugin);
        Assert.Equal(55, UserSettings.PC_PlayedLengthPercent);
        Assert.True(UserSettings.AutoSave);
        Assert.Equal(new[] { "/LISTS/3.upl", "/lists/6.upl", "/lists/5.upl", "/lists/4.upl", "/lists/2.upl" }, UserSettings.RecentFiles);
    }

    [Fact]
    public void AListSavedAndLoadedAgainGivesTheSameRows()
    {
        string a = Wav("a", 60), b = Wav("b", 60);
        // The trailing numbers are starting play counts: a starts at 3 and b at 0. Playing b to
        // its end raises b to 1.
        string list = RecentList(new[] { a, b }, 3, 0);
        Start(a, b);
        Host.Run("play 1");
        Host.Run("eof");
        Func<string[]> rows = () => Grid.Rows.Cast<DataGridViewRow>()
            .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))).ToArray();
        string[] before = rows();

        Item("MI_FILE_SAVE").PerformClick();
        // The saved list is reopened through the recent-files menu, whose entries carry the file
        // path as their tooltip.
        Item("MI_FILE_RECENT").DropDownItems.Cast<ToolStripItem>().First(i => i.ToolTipText == list).PerformClick();

        Assert.Equal(before, rows());
        Assert.Equal(new[] { 3, 1 }, new[] { PlayCount(a), PlayCount(b) });
    }

    [Fact]
    public void AStopCountsAtTheEndOfTrackOrPastThePercentageButNotAtIt()
    {
        string a = Wav("a", 1), c = Wav("c", 60);
        RecentList(new[] { a, c });
        Start(a, c);

        UserSettings.PC_OnEOF = false;
        Host.Run("play 0");
        Host.Run("eof");
        // PC_OnAnyStop is still false from the template, and PC_OnEOF was just turned off, so
        // neither the end of track nor the stop is counted.
        Host.Run("stop");
        Assert.Equal(new[] { 0, 0 }, new[] { PlayCount(a), PlayCount(c) });

        UserSettings.PC_OnAnyStop = true;
        UserSettings.PC_PlayedLengthPercent = 5;
        Host.Run("play 0");
        // a lasts 1 s, so 150 ms is about 15 %, well past the 5 % threshold.
        Thread.Sleep(150);
        Host.Run("stop");
        Assert.Equal(1, PlayCount(a));

        // Stopped at once, 0.00 % of the track has been played: exactly the percentage.
        UserSettings.PC_PlayedLengthPercent = 0;
        Host.Run("play 1");
        Host.Run("stop");
        Assert.Equal(0, PlayCount(c));
    }

    [Fact]
    public void PauseAndResumeKeepTheTimePlayedWithoutThePause()
    {
        string b = Wav("b", 2);
        RecentList(new[] { b });
        Start(b);
        UserSettings.PC_OnAnyStop = true;
        // b lasts 2 s, so the 10 % threshold is 200 ms of play.
        UserSettings.PC_PlayedLengthPercent = 10;

        // 120 ms, a pause, then 120 ms more: 12 % of the track.
        Host.Run("play 0");
        Thread.Sleep(120);
        Host.Run("pause");
        Thread.Sleep(300);
        Host.Run("play");
        Thread.Sleep(120);
        Host.Run("stop");
        Assert.Equal(1, PlayCount(b));

        // 100 ms, then a long pause: 5 %.
        Host.Run("play 0");
        // Only 100 ms is played, 5 % of 2 s. The 400 ms pause does not count, so the count stays
        // at 1.
        Thread.Sleep(100);
        Host.Run("pause");
        Thread.Sleep(400);
        Host.Run("play");
        Host.Run("stop");
        Assert.Equal(1, PlayCount(b));
    }

    [Fact]
    public void TheNextTrackSearchWrapsRoundThePlaylistAndTakesAnUnlistedTrack()
    {
        string a = Wav("a", 60), b = Wav("b", 60), c = Wav("c", 60), e = Wav("e", 60);
        // The starting counts are a=0, b=1 and c=1, so a is the only listed track not yet played.
        RecentList(new[] { a, b, c }, 0, 1, 1);
        Start(a, b, c);

        Host.Run("play 1");
        // From b the search passes c and wraps to a at position 0.
        Host.Run("next");
        Assert.Equal(0, Host.Position);

        Host.Run("play 2");
        Host.Run("next");
        Assert.Equal(0, Host.Position);

        // e is not in the list, so it is taken at position 3 before the search can wrap.
        Host.Run("add " + e);
        Host.Run("play 2");
        Host.Run("next");
        Assert.Equal(3, Host.Position);
    }

    [Fact]
    public void EnablingWhilePlayingIgnoresTheNextStop()
    {
        string a = Wav("a", 60);
        RecentList(new[] { a });
        Start(a);
        UserSettings.PC_OnAnyStop = true;
        // With a 0 % threshold, any stop after 50 ms would count unless it is ignored.
        UserSettings.PC_PlayedLengthPercent = 0;
        Host.Run("enable");
        Host.Run("play 0");
        Thread.Sleep(50);

        // The plugin is switched on while the track is already playing, so the stop that follows
        // is not recorded.
        Host.Run("enable");
        Host.Run("stop");
        Assert.Equal(0, PlayCount(a));

        // A play started while enabled counts on stop, raising a to 1.
        Host.Run("play 0");
        Thread.Sleep(50);
        Host.Run("stop");
        Assert.Equal(1, PlayCount(a));

        // Disabled and enabled again while playing: a pause and a resume before the track ends
        // belong to the play that was never recorded, and so does its end.
        Host.Run("play 0");
        Host.Run("enable");
        Host.Run("enable");
        Host.Run("pause");
        Host.Run("play");
        Host.Run("eof");
        Assert.Equal(1, PlayCount(a));
    }
}
