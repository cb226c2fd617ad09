namespace UnplayedPlaylist
{
    partial class OptionsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.EDT_PC_PLPRCNT = new System.Windows.Forms.TextBox();
            this.CHK_PC_OnANY = new System.Windows.Forms.CheckBox();
            this.CHK_PC_OnEOF = new System.Windows.Forms.CheckBox();
            this.BTN_OK = new System.Windows.Forms.Button();
            this.BTN_CANCEL = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.EDT_PLAY_TIMES = new System.Windows.Forms.TextBox();
            this.CHK_ATLEAST_MSG = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.EDT_MINUTES = new System.Windows.Forms.TextBox();
            this.CHK_AUTOSAVE = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)); 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.EDT_PC_PLPRCNT);
            this.groupBox1.Controls.Add(this.CHK_PC_OnANY);
            this.groupBox1.Controls.Add(this.CHK_PC_OnEOF);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(292, 116);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Play Counter:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(51, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "% of its length.";
            // 
            // EDT_PC_PLPRCNT
            // 
            this.EDT_PC_PLPRCNT.Location = new System.Drawing.Point(24, 89);
            this.EDT_PC_PLPRCNT.Margin = new System.Windows.Forms.Padding(21, 0, 0, 4);
            this.EDT_PC_PLPRCNT.MaxLength = 3;
            this.EDT_PC_PLPRCNT.Name = "EDT_PC_PLPRCNT";
            this.EDT_PC_PLPRCNT.Size = new System.Drawing.Size(24, 20);
            this.EDT_PC_PLPRCNT.TabIndex = 2;
            this.EDT_PC_PLPRCNT.Text = "0";
            this.EDT_PC_PLPRCNT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.EDT_PC_PLPRCNT.Validating += new System.ComponentModel.CancelEventHandler(this.EDT_PC_PLPRCNT_Validating);
            // 
            // CHK_PC_OnANY
            // 
            this.CHK_PC_OnANY.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.CHK_PC_OnANY.Location = new System.Drawing.Point(6, 57);
            this.CHK_PC_OnANY.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.CHK_PC_OnANY.Name = "CHK_PC_OnANY";
            this.CHK_PC_OnANY.Size = new System.Drawing.Size(280, 32);
            this.CHK_PC_OnANY.TabIndex = 1;
            this.CHK_PC_OnANY.Text = "Add one point to PlayCount field when playback stopped and track has been played over";
            this.CHK_PC_OnANY.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.CHK_PC_OnANY.UseVisualStyleBackColor = true;
            this.CHK_PC_OnANY.CheckedChanged += new System.EventHandler(this.CHK_PC_OnANY_CheckedChanged);
            // 
            // CHK_PC_OnEOF
            // 
            this.CHK_PC_OnEOF.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.CHK_PC_OnEOF.Location = new System.Drawing.Point(6, 19);
            this.CHK_PC_OnEOF.Name = "CHK_PC_OnEOF";
            this.CHK_PC_OnEOF.Size = new System.Drawing.Size(280, 32);
            this.CHK_PC_OnEOF.TabIndex = 0;
            this.CHK_PC_OnEOF.Text = "Add one point to PlayCount field when playback stopped on reaching the end of fil" +
    "e.";
            this.CHK_PC_OnEOF.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.CHK_PC_OnEOF.UseVisualStyleBackColor = true;
            // 
            // BTN_OK
            // 
            this.BTN_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this.BTN_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BTN_OK.Location = new System.Drawing.Point(106, 246);
            this.BTN_OK.Name = "BTN_OK";
            this.BTN_OK.Size = new System.Drawing.Size(96, 23);
            this.BTN_OK.TabIndex = 2;
            this.BTN_OK.Text = "OK";
            this.BTN_OK.UseVisualStyleBackColor = true;
            this.BTN_OK.Click += new System.EventHandler(this.BTN_OK_Click);
            // 
            // BTN_CANCEL
            // 
            this.BTN_CANCEL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this.BTN_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BTN_CANCEL.Location = new System.Drawing.Point(208, 246);
            this.BTN_CANCEL.Name = "BTN_CANCEL";
            this.BTN_CANCEL.Size = new System.Drawing.Size(96, 23);
            this.BTN_CANCEL.TabIndex = 3;
            this.BTN_CANCEL.Text = "Cancel";
            this.BTN_CANCEL.UseVisualStyleBackColor = true;
            this.BTN_CANCEL.Click += new System.EventHandler(this.BTN_CANCEL_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.EDT_PLAY_TIMES);
            this.groupBox2.Controls.Add(this.CHK_ATLEAST_MSG);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.EDT_MINUTES);
            this.groupBox2.Controls.Add(this.CHK_AUTOSAVE);
            this.groupBox2.Location = new System.Drawing.Point(12, 134);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(292, 106);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Miscellaneous:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(48, 82);
            this.label3.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "times.";
            // 
            // EDT_PLAY_TIMES
            // 
            this.EDT_PLAY_TIMES.Location = new System.Drawing.Point(24, 79);
            this.EDT_PLAY_TIMES.Margin = new System.Windows.Forms.Padding(21, 0, 0, 4);
            this.EDT_PLAY_TIMES.Name = "EDT_PLAY_TIMES";
            this.EDT_PLAY_TIMES.Size = new System.Drawing.Size(24, 20);
            this.EDT_PLAY_TIMES.TabIndex = 4;
            this.EDT_PLAY_TIMES.Text = "0";
            this.EDT_PLAY_TIMES.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.EDT_PLAY_TIMES.Validating += new System.ComponentModel.CancelEventHandler(this.EDT_PLAY_TIMES_Validating);
            // 
            // CHK_ATLEAST_MSG
            // 
            this.CHK_ATLEAST_MSG.AutoSize = true;
            this.CHK_ATLEAST_MSG.Location = new System.Drawing.Point(6, 62);
            this.CHK_ATLEAST_MSG.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.CHK_ATLEAST_MSG.Name = "CHK_ATLEAST_MSG";
            this.CHK_ATLEAST_MSG.Size = new System.Drawing.Size(207, 17);
            this.CHK_ATLEAST_MSG.TabIndex = 3;
            this.CHK_ATLEAST_MSG.Text = "Notify me if all items are played at least";
            this.CHK_ATLEAST_MSG.UseVisualStyleBackColor = true;
            this.CHK_ATLEAST_MSG.CheckedChanged += new System.EventHandler(this.CHK_ATLEAST_MSG_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(48, 39);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "minutes.";
            // 
            // EDT_MINUTES
            // 
            this.EDT_MINUTES.Location = new System.Drawing.Point(24, 36);
            this.EDT_MINUTES.Margin = new System.Windows.Forms.Padding(21, 0, 0, 3);
            this.EDT_MINUTES.Name = "EDT_MINUTES";
            this.EDT_MINUTES.Size = new System.Drawing.Size(24, 20);
            this.EDT_MINUTES.TabIndex = 1;
            this.EDT_MINUTES.Text = "0";
            this.EDT_MINUTES.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.EDT_MINUTES.Validating += new System.ComponentModel.CancelEventHandler(this.EDT_MINUTES_Validating);
            // 
            // CHK_AUTOSAVE
            // 
            this.CHK_AUTOSAVE.AutoSize = true;
            this.CHK_AUTOSAVE.Location = new System.Drawing.Point(6, 19);
            this.CHK_AUTOSAVE.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.CHK_AUTOSAVE.Name = "CHK_AUTOSAVE";
            this.CHK_AUTOSAVE.Size = new System.Drawing.Size(187, 17);
            this.CHK_AUTOSAVE.TabIndex = 0;
            this.CHK_AUTOSAVE.Text = "Automatically save changes every";
            this.CHK_AUTOSAVE.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.CHK_AUTOSAVE.UseVisualStyleBackColor = true;
            this.CHK_AUTOSAVE.CheckedChanged += new System.EventHandler(this.CHK_AUTOSAVE_CheckedChanged);
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.BTN_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BTN_CANCEL;
            this.ClientSize = new System.Drawing.Size(316, 281);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.BTN_CANCEL);
            this.Controls.Add(this.BTN_OK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox EDT_PC_PLPRCNT;
        private System.Windows.Forms.CheckBox CHK_PC_OnANY;
        private System.Windows.Forms.CheckBox CHK_PC_OnEOF;
        private System.Windows.Forms.Button BTN_OK;
        private System.Windows.Forms.Button BTN_CANCEL;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox EDT_MINUTES;
        private System.Windows.Forms.CheckBox CHK_AUTOSAVE;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox EDT_PLAY_TIMES;
        private System.Windows.Forms.CheckBox CHK_ATLEAST_MSG;
    }
}
