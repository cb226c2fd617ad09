using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using UnplayedPlaylist;
using WinampStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the plug-in the way the stand-in host starts it, on built-in settings in the temporary
/// folder that XDG_CONFIG_HOME names, and drives it through the host and the plug-in's window.
/// </summary>
public abstract class PluginTest : IDisposable
{
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "upl-tests", Guid.NewGuid().ToString("N"));
    protected Host Host;
    internal UnplayedPlaylistForm Form;
    int m_lists;

    protected PluginTest()
    {
        Directory.CreateDirectory(Dir);
        if (File.Exists(SettingsFile))
            File.Delete(SettingsFile);
    }

    public void Dispose()
    {
        if (Host != null)
            Host.Stop();
        Pump();
        if (Form != null)
            Form.Dispose();
    }

    protected static string SettingsFile
    {
        get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UnplayedPlaylist", "Settings.xml"); }
    }

    /// <summary>A silent 8 kHz, 8-bit mono WAV file of the given length.</summary>
    protected string Wav(string name, int seconds)
    {
        string path = Path.Combine(Dir, name + ".wav");
        int size = 8000 * seconds;
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + size);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(8000);
            writer.Write((short)1);
            writer.Write((short)8);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(size);
            writer.Write(new byte[size]);
        }
        return path;
    }

    /// <summary>A list file with these tracks and play counts, made the most recent so that the plug-in reopens it.</summary>
    protected string RecentList(string[] files, params int[] counts)
    {
        UnplayedPlaylistManager manager = new UnplayedPlaylistManager();
        for (int i = 0; i < files.Length; i++)
        {
            manager.AddItem(files[i], Path.GetFileNameWithoutExtension(files[i]), false);
            if (i < counts.Length)
                manager.FindByFilePath(files[i])[manager.m_colPlayCount] = counts[i];
        }
        string path = Path.Combine(Dir, "list" + (++m_lists) + ".upl");
        manager.SaveUnplayedPlaylist(path);
        UserSettings.LoadSettings();
        UserSettings.AddFileToRecent(path);
        UserSettings.SaveSettings();
        return path;
    }

    protected void Start(params string[] playlist)
    {
        Host = new Host(playlist);
        Host.Output = TextWriter.Null;
        Form = Application.OpenForms.OfType<UnplayedPlaylistForm>().Last();
    }

    /// <summary>Handles what was posted to the host's window, and what that posts in turn.</summary>
    protected static void Pump()
    {
        for (int i = 0; i < 5; i++)
            Application.DoEvents();
    }

    protected static void WaitFor(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++)
        {
            Thread.Sleep(50);
            Pump();
        }
        Assert.True(condition());
    }

    protected static IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control grandChild in All(child))
                yield return grandChild;
        }
    }

    protected ToolStripMenuItem Item(string name)
    {
        return Items(Form.MainMenuStrip.Items).Concat(Items(Grid.ContextMenuStrip.Items)).First(i => i.Name == name);
    }

    static IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
    {
        foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
        {
            yield return item;
            foreach (ToolStripMenuItem child in Items(item.DropDownItems))
                yield return child;
        }
    }

    protected DataGridView Grid
    {
        get { return (DataGridView)Form.Controls["DGV_UPLIST"]; }
    }

    protected string Status(string label)
    {
        return ((StatusStrip)Form.Controls["SS_STATUS_BAR"]).Items[label].Text;
    }

    protected DataGridViewRow Row(string file)
    {
        return Grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => file.Equals(r.Cells["FilePath"].Value));
    }

    protected int PlayCount(string file)
    {
        return (int)Row(file).Cells["PlayCount"].Value;
    }

    /// <summary>
    /// Answers the next modal dialog as a user would, once it shows; a dialog that has not shown
    /// within five seconds is not waited for.
    /// </summary>
    protected static void OnDialog(Action<Form> answer)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        int ticks = 0;
        timer.Interval = 100;
        timer.Tick += delegate {
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (dialog == null && ++ticks < 50)
                return;
            timer.Stop();
            if (dialog != null)
                answer(dialog);
        };
        timer.Start();
    }

    protected static void Press(Form dialog, string button)
    {
        Button pressed = All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == button);
        pressed.Focus();
        pressed.PerformClick();
    }

    /// <summary>Types a file name into a file dialog and presses its button.</summary>
    protected static void ChooseFile(Form dialog, string path, string button)
    {
        All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
        Press(dialog, button);
    }
}
