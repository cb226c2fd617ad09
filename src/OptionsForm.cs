/*
 * Shows the plugin settings in a dialog: Load copies each UserSettings value into its control,
 * Validating handlers clamp the three numeric text boxes to fixed ranges, and the OK handler
 * writes every value back to UserSettings before closing. Each text box is enabled only while its
 * checkbox is checked; Load sets this once and the CheckedChanged handlers keep it in step
 * afterwards. Cancel closes without touching UserSettings.
 */
using System;
using System.Windows.Forms;

namespace UnplayedPlaylist
{
    partial class OptionsForm : Form
    {
        public OptionsForm()
        {
            InitializeComponent();
        }

        void OptionsForm_Load(object sender, EventArgs e)
        {
            // Load play counter options
            CHK_PC_OnEOF.Checked = UserSettings.PC_OnEOF;
            CHK_PC_OnANY.Checked = UserSettings.PC_OnAnyStop;
            EDT_PC_PLPRCNT.Text = UserSettings.PC_PlayedLengthPercent.ToString();

            // Load miscellaneous options
            CHK_AUTOSAVE.Checked = UserSettings.AutoSave;
            EDT_MINUTES.Text = UserSettings.AutoSaveMinutes.ToString();
            CHK_ATLEAST_MSG.Checked = UserSettings.PlayCountNotification;
            EDT_PLAY_TIMES.Text = UserSettings.MinPlayCount.ToString();

            // Some controls depend on others
            EDT_PC_PLPRCNT.Enabled = CHK_PC_OnANY.Checked;
            // Enablement must be set after the Checked values are loaded, since it copies them.
            EDT_MINUTES.Enabled = CHK_AUTOSAVE.Checked;
            EDT_PLAY_TIMES.Enabled = CHK_ATLEAST_MSG.Checked;
        }

        #region Controls Events

        void CHK_PC_OnANY_CheckedChanged(object sender, EventArgs e)
        {
            EDT_PC_PLPRCNT.Enabled = CHK_PC_OnANY.Checked;
        }

        /// <summary>
        /// Clamps the percentage to 5..100 and replaces text that is not an integer with 70. For
        /// example, 150 becomes 100, 3 becomes 5 and "abc" becomes 70. e.Cancel is never set, so
        /// focus always leaves the box.
        /// </summary>
        void EDT_PC_PLPRCNT_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int num;
            if (int.TryParse(EDT_PC_PLPRCNT.Text, out num) == false)
            {
                EDT_PC_PLPRCNT.Text = "70";
                return;
            }

            if (num < 5)
            {
                EDT_PC_PLPRCNT.Text = "5";
                return;
            }

            if (num > 100)
            {
                EDT_PC_PLPRCNT.Text = "100";
                return;
            }
        }

        void CHK_AUTOSAVE_CheckedChanged(object sender, EventArgs e)
        {
            EDT_MINUTES.Enabled = CHK_AUTOSAVE.Checked;
        }

        /// <summary>
        /// Same pattern as the percentage box, with range 1..999 minutes and 30 for text that does
        /// not parse; for example, 0 becomes 1.
        /// </summary>
        void EDT_MINUTES_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int num;
            if (int.TryParse(EDT_MINUTES.Text, out num) == false)
            {
                EDT_MINUTES.Text = "30";
                return;
            }

            if (num < 1)
            {
                EDT_MINUTES.Text = "1";
                return;
            }

            if (num > 999)
            {
                EDT_MINUTES.Text = "999";
                return;
            }
        }

        void CHK_ATLEAST_MSG_CheckedChanged(object sender, EventArgs e)
        {
            EDT_PLAY_TIMES.Enabled = CHK_ATLEAST_MSG.Checked;
        }

        /// <summary>
        /// Same pattern again for the play-count threshold: range 1..999, and text that does not
        /// parse becomes 30.
        /// </summary>
        void EDT_PLAY_TIMES_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int num;
            if (int.TryParse(EDT_PLAY_TIMES.Text, out num) == false)
            {
                EDT_PLAY_TIMES.Text = "30";
                return;
            }

            if (num < 1)
            {
                EDT_PLAY_TIMES.Text = "1";
                return;
            }

            if (num > 999)
            {
                EDT_PLAY_TIMES.Text = "999";
                return;
            }
        }
        #endregion

        void BTN_OK_Click(object sender, EventArgs e)
        {
            // Save play counter options
            UserSettings.PC_OnEOF = CHK_PC_OnEOF.Checked;
            UserSettings.PC_OnAnyStop = CHK_PC_OnANY.Checked;
            // Convert.ToInt32 throws on text that is not an integer; the Validating handlers
            // replace such text when the box loses focus.
            UserSettings.PC_PlayedLengthPercent = Convert.ToInt32(EDT_PC_PLPRCNT.Text);

            // Save miscellaneous options
            UserSettings.AutoSave = CHK_AUTOSAVE.Checked;
            UserSettings.AutoSaveMinutes = Convert.ToInt32(EDT_MINUTES.Text);
            UserSettings.PlayCountNotification = CHK_ATLEAST_MSG.Checked;
            UserSettings.MinPlayCount = Convert.ToInt32(EDT_PLAY_TIMES.Text);

            // Setting DialogResult before Close lets the code that opened the dialog see OK as the
            // outcome.
            DialogResult = DialogResult.OK;
            Close();
        }

        void BTN_CANCEL_Click(object sender, EventArgs e)
        {
            // Nothing is written back, so UserSettings keeps its previous values.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
