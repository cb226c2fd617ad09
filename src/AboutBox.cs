/*
 * Builds a fixed-size About dialog: a group box with product, version, author and e-mail labels,
 * and one button that closes the form. InitializeComponent lays out every control, and the
 * constructor then replaces the version label's text with the executing assembly's version and
 * configuration. The assembly accessor properties each read one attribute from the executing
 * assembly. Clicking the e-mail link hands a mailto address to the shell and ignores any failure.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace UnplayedPlaylist {
    internal class AboutBox : Form {
        /// <summary>
        /// Disposed only when Dispose runs with disposing true and the container is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button okButton;
        private GroupBox groupBox1;
        private LinkLabel LLBL_EMAIL;
        private Label LBL_AUTHOR;
        private Label LBL_VERSION;
        private Label LBL_PRODUCT;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the group box and the form while the controls are configured,
        /// then resumed, so positions are computed once at the end. The button's DialogResult is
        /// Cancel and it is also the AcceptButton, so a click or the Enter key closes a modal
        /// dialog with Cancel.
        /// </summary>
        private void InitializeComponent() {
            this.okButton = new Button();
            this.groupBox1 = new GroupBox();
            this.LLBL_EMAIL = new LinkLabel();
            this.LBL_AUTHOR = new Label();
            this.LBL_VERSION = new Label();
            this.LBL_PRODUCT = new Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.Cancel;
            this.okButton.Location = new Point(217, 130);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "&OK";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.LLBL_EMAIL);
            this.groupBox1.Controls.Add(this.LBL_AUTHOR);
            this.groupBox1.Controls.Add(this.LBL_VERSION);
            this.groupBox1.Controls.Add(this.LBL_PRODUCT);
            this.groupBox1.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(280, 112);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // LLBL_EMAIL
            // 
            this.LLBL_EMAIL.AutoSize = true;
            this.LLBL_EMAIL.Location = new Point(6, 86);
            this.LLBL_EMAIL.Margin = new Padding(3, 8, 3, 8);
            this.LLBL_EMAIL.Name = "LLBL_EMAIL";
            this.LLBL_EMAIL.Size = new Size(163, 15);
            this.LLBL_EMAIL.TabIndex = 3;
            this.LLBL_EMAIL.TabStop = true;
            this.LLBL_EMAIL.Text = "author@mail.example";
            this.LLBL_EMAIL.VisitedLinkColor = Color.Blue;
            this.LLBL_EMAIL.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LLBL_EMAIL_LinkClicked);
            // 
            // LBL_AUTHOR
            // 
            this.LBL_AUTHOR.AutoSize = true;
            this.LBL_AUTHOR.Location = new Point(6, 63);
            this.LBL_AUTHOR.Margin = new Padding(3, 8, 3, 0);
            this.LBL_AUTHOR.Name = "LBL_AUTHOR";
            this.LBL_AUTHOR.Size = new Size(145, 15);
            this.LBL_AUTHOR.TabIndex = 2;
            this.LBL_AUTHOR.Text = "by John Sample. 2010.";
            // 
            // LBL_VERSION
            // 
            this.LBL_VERSION.AutoSize = true;
            this.LBL_VERSION.Location = new Point(6, 40);
            this.LBL_VERSION.Margin = new Padding(3, 8, 3, 0);
            this.LBL_VERSION.Name = "LBL_VERSION";
            this.LBL_VERSION.Size = new Size(53, 15);
            this.LBL_VERSION.TabIndex = 1;
            this.LBL_VERSION.Text = "version: ";
            // 
            // LBL_PRODUCT
            // 
            this.LBL_PRODUCT.AutoSize = true;
            this.LBL_PRODUCT.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.LBL_PRODUCT.Location = new Point(6, 17);
            this.LBL_PRODUCT.Name = "LBL_PRODUCT";
            this.LBL_PRODUCT.Size = new Size(192, 15);
            this.LBL_PRODUCT.TabIndex = 0;
            this.LBL_PRODUCT.Text = "Unplayed Playlist - plug-in for Winamp";
            // 
            // AboutBox
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(304, 165);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.Padding = new Padding(9);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Unplayed Playlist";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        public AboutBox() {
            InitializeComponent();
            LBL_VERSION.Text = string.Format("version {0} {1}", AssemblyVersion, AssemblyConfiguration);
        }
        #region Assembly Attribute Accessors
        public string AssemblyTitle {
            get {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0) {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "") {
                        return titleAttribute.Title;
                    }
                }
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public string AssemblyVersion {
            get {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public string AssemblyConfiguration {
            get {
                // Returns an empty string when the attribute is absent, so the constructor's
                // format never receives null from this path.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyConfigurationAttribute), false);
                if (attributes.Length == 0) {
                    return "";
                }
                return ((AssemblyConfigurationAttribute)attributes[0]).Configuration;
            }
        }

        /// <summary>
        /// Same pattern as AssemblyConfiguration: the first matching attribute, ignoring inherited
        /// ones, or an empty string when none exists.
        /// </summary>
        public string AssemblyDescription {
            get {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0) {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct {
            get {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0) {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright {
            get {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0) {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyCompany {
            get {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0) {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion

        private void LLBL_EMAIL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Any exception from starting the mail handler, such as none being registered, is
            // swallowed, so the click has no visible effect.
            try {
                System.Diagnostics.Process.Start("mailto:author@mail.example");
            }
            catch {
            }
        }
    }
}
