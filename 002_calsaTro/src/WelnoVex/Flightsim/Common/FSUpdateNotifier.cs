/*
 * A fixed-size dialog that reports update status for a list of library entries. The constructor
 * builds the controls and then fills the list with two entries made from the version constants of
 * the two libraries. Callers can add more entries through AddAssembly before the user clicks Check
 * Now. Each click clears the status box and appends each entry's GetStatus text in list order.
 * Links clicked inside that text are opened only when they are absolute http or https addresses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using WelnoVex.Flightsim.Common;

namespace WelnoVex.Flightsim.Common
{
    public class FSUpdateNotifier : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button check;
        private Button close;
        private RichTextBox updateStatus;
        private TextBox instructions;

        /// <summary>
        /// Entries are checked in insertion order, so the two built-in entries always report before
        /// any added through AddAssembly.
        /// </summary>
        List<General.UpdateInfo> items = new List<General.UpdateInfo>();

        public FSUpdateNotifier()
        {
            InitializeComponent();
            loadLibraryData();
        }

        // Asset Cleanup
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.check = new Button();
            this.close = new Button();
            this.updateStatus = new RichTextBox();
            this.instructions = new TextBox();
            this.SuspendLayout();
            // 
            // check
            // 
            this.check.Location = new System.Drawing.Point(345, 19);
            this.check.Name = "check";
            this.check.Size = new System.Drawing.Size(75, 23);
            this.check.TabIndex = 0;
            this.check.Text = "Check Now";
            this.check.UseVisualStyleBackColor = true;
            this.check.Click += new EventHandler(this.check_Click);
            // 
            // close
            // 
            this.close.Location = new System.Drawing.Point(345, 194);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(75, 23);
            this.close.TabIndex = 1;
            this.close.Text = "Close";
            this.close.UseVisualStyleBackColor = true;
            this.close.Click += new EventHandler(this.Close_Click);
            // 
            // updateStatus
            // 
            this.updateStatus.BackColor = SystemColors.Info;
            this.updateStatus.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateStatus.Location = new System.Drawing.Point(12, 65);
            this.updateStatus.Name = "updateStatus";
            this.updateStatus.ReadOnly = true;
            this.updateStatus.ScrollBars = RichTextBoxScrollBars.Vertical;
            this.updateStatus.Size = new System.Drawing.Size(408, 121);
            this.updateStatus.TabIndex = 2;
            this.updateStatus.Text = "";
            this.updateStatus.LinkClicked += new LinkClickedEventHandler(updateStatus_LinkClicked);
            // 
            // instructions
            // 
            this.instructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.instructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.instructions.Location = new System.Drawing.Point(12, 14);
            this.instructions.Multiline = true;
            this.instructions.Name = "instructions";
            this.instructions.ReadOnly = true;
            this.instructions.Size = new System.Drawing.Size(313, 33);
            this.instructions.TabIndex = 3;
            this.instructions.Text = "Make sure you have a live internet connection and then click Check Now";
            this.instructions.TextAlign = HorizontalAlignment.Center;
            // 
            // FSUpdateNotifier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(441, 229);
            this.ControlBox = false;
            this.Controls.Add(this.instructions);
            this.Controls.Add(this.updateStatus);
            this.Controls.Add(this.close);
            this.Controls.Add(this.check);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FSUpdateNotifier";
            this.Text = "Check for Updates";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void check_Click(object sender, EventArgs e)
        {
            // The box is cleared first so that a second click replaces the previous report instead
            // of adding to it.
            updateStatus.Text = string.Empty;

            try
            {
                foreach (General.UpdateInfo ux in items)
                {
                    updateStatus.Text += ux.GetStatus();
                }
            }
            catch (Exception ex)
            {
                // An exception from any entry ends the loop. The statuses already appended stay
                // visible, followed by the error message.
                updateStatus.Text += ex.Message;
            }
        }

        private void loadLibraryData()
        {
            General.UpdateInfo ux;

            ux = new General.UpdateInfo("WelnoVex.Flightsim", "http://updates.example/updater_files/scenery_lib.txt", FlightsimLibVersion.MajorVersion, FlightsimLibVersion.MinorVersion);
            items.Add(ux);

            ux = new General.UpdateInfo("WelnoVex.General", "http://updates.example/updater_files/lanlafen.txt", General.CommonLibVersion.MajorVersion, General.CommonLibVersion.MinorVersion);
            items.Add(ux);
        }

        public void AddAssembly(string name, string downloadLink, int major, int minor)
        {
            General.UpdateInfo ux = new General.UpdateInfo(name, downloadLink, major, minor);
            items.Add(ux);
        }

        private void updateStatus_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Uri link;
            // Relative links, unparsable text and other schemes such as file or mailto are
            // ignored, so only web addresses reach Process.Start.
            if (Uri.TryCreate(e.LinkText, UriKind.Absolute, out link)
                && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(link.AbsoluteUri);
            }
        }
    }
}
