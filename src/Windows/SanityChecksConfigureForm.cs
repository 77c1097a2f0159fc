/*
 * Lets the user switch sanity checks on or off, grouped into a "critical" list and a "suspicious"
 * list. The constructor stores the check object, and the Load event then fills each list from its
 * config group, with each entry's On flag as the item's check state. Selecting an item shows that
 * check's description in the details box and clears any selection in the other list. The toggle
 * buttons set every item in one list at once. Save passes each item's name and checked state to
 * MainForm.check.SetStatus, then closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ListwarePlus.Checks;

namespace ListwarePlus.Windows
{
    public class SanityChecksConfigureForm : Form
    {
        /// <summary>
        /// Holds the config that LoadConfig and CheckListBoxSelected read; saving writes through
        /// MainForm.check instead.
        /// </summary>
        private SanityCheck Sanity;
        private bool recommendedToggleAll;
        private bool suspiciousToggleAll;
        public SanityChecksConfigureForm(SanityCheck scheck){
            Sanity = scheck;
            this.InitializeComponent();
        }

        private void SanityConfigurationForm_Load(object sender, EventArgs e)
        {
            this.LoadConfig();
        }

        /// <summary>
        /// Rebuilds both lists from scratch, so calling it again replaces the items rather than
        /// appending to them.
        /// </summary>
        private void LoadConfig()
        {
            // After Clear, each Add appends at the end, so this counter always matches the index
            // of the item just added.
            int cboxItr = 0;
            RecommendedCheckedListBox.Items.Clear();
            foreach( var cfg in Sanity.config["critical"] )
            {
                RecommendedCheckedListBox.Items.Add(cfg.Key); 
                RecommendedCheckedListBox.SetItemChecked( cboxItr++ , cfg.Value.On );
            }
            // Sizes the list to one row more than its item count; for example, 3 items at 13
            // pixels each give (3 + 1) * 13 = 52 pixels.
            RecommendedCheckedListBox.Height = (RecommendedCheckedListBox.Items.Count + 1) * (RecommendedCheckedListBox.GetItemHeight(0));

            cboxItr = 0;
            SuspiciousCheckListBox.Items.Clear();
            foreach (var cfg in Sanity.config["suspicious"])
            {
                SuspiciousCheckListBox.Items.Add(cfg.Key);
                SuspiciousCheckListBox.SetItemChecked(cboxItr++, cfg.Value.On);
            }
            SuspiciousCheckListBox.Height = (SuspiciousCheckListBox.Items.Count + 1) * (RecommendedCheckedListBox.GetItemHeight(0));

        }

        /// <summary>
        /// Both lists share this handler. ClearSelected on the other list raises that list's
        /// SelectedIndexChanged with index -1, and the early return below ends that re-entry before
        /// SelectedItem is read.
        /// </summary>
        private void CheckListBoxSelected(object sender, EventArgs e)
        {
            CheckedListBox listBox = sender as CheckedListBox;
            if (listBox.SelectedIndex == -1)
                return;

            String severity;
            // The list is chosen by the Name string set in InitializeComponent; any other name
            // falls to the suspicious branch.
            if (listBox.Name == "RecommendedCheckedListBox"){
                this.SuspiciousCheckListBox.ClearSelected();
                severity = "critical";
            }

            else{
                this.RecommendedCheckedListBox.ClearSelected();
                severity = "suspicious";
            }
            
            this.DetailsGroupBox.Text = listBox.SelectedItem.ToString();
            // The item text is the config key added in LoadConfig, so it indexes straight back
            // into the matching group.
            this.InfoTextBox.Text = Sanity.config[severity][listBox.SelectedItem.ToString()].Description;
        }

        private void recommendedToggleButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < RecommendedCheckedListBox.Items.Count; i++)
            {
                RecommendedCheckedListBox.SetItemChecked(i, recommendedToggleAll);
            }

            // Each toggle button has its own flag, which starts false, so the first click on
            // either button unchecks its whole list and every click flips only that button's
            // flag.
            recommendedToggleAll = (recommendedToggleAll) ? false : true;
        }

        private void suspiciousToggleButton_Click(object sender, EventArgs e)
        {
            // Applies the flag's current value before it is flipped, just like the recommended
            // button.
            for (int i = 0; i < SuspiciousCheckListBox.Items.Count; i++)
            {
                SuspiciousCheckListBox.SetItemChecked(i, suspiciousToggleAll);
            }

            suspiciousToggleAll = (suspiciousToggleAll) ? false : true;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // Only CheckState.Checked counts as on; every other state is saved as off.
            for(int i = 0; i < RecommendedCheckedListBox.Items.Count; i++)
            {
                Object checkName = RecommendedCheckedListBox.Items[i];
                CheckState checkstate = RecommendedCheckedListBox.GetItemCheckState(i);
                MainForm.check.SetStatus(
                    checkName.ToString(), 
                    (checkstate == CheckState.Checked) ? true : false);
            }
            // Both groups go to the same SetStatus by name alone, with no severity passed.
            for (int i = 0; i < SuspiciousCheckListBox.Items.Count; i++)
            {
                Object checkName = SuspiciousCheckListBox.Items[i];
                CheckState checkstate = SuspiciousCheckListBox.GetItemCheckState(i);
                MainForm.check.SetStatus(
                    checkName.ToString(),
                    (checkstate == CheckState.Checked) ? true : false);
            }
            // Nothing is saved unless Save is clicked; closing the form by other means leaves the
            // statuses unchanged.
            this.Close();
            this.Dispose();
        }

        #region Form Designers

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private System.Windows.Forms.CheckedListBox RecommendedCheckedListBox;
        private System.Windows.Forms.CheckedListBox SuspiciousCheckListBox;
        private System.Windows.Forms.Button recommendedToggleButton;
        private System.Windows.Forms.Button suspiciousToggleButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.GroupBox RecErrorGroupBox;
        private System.Windows.Forms.GroupBox SusErrorGroupBox;
        private System.Windows.Forms.GroupBox DetailsGroupBox;
        private System.Windows.Forms.TextBox InfoTextBox;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.RecommendedCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.SuspiciousCheckListBox = new System.Windows.Forms.CheckedListBox();
            this.recommendedToggleButton = new System.Windows.Forms.Button();
            this.suspiciousToggleButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.RecErrorGroupBox = new System.Windows.Forms.GroupBox();
            this.SusErrorGroupBox = new System.Windows.Forms.GroupBox();
            this.DetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.InfoTextBox = new System.Windows.Forms.TextBox();
            this.RecErrorGroupBox.SuspendLayout();
            this.SusErrorGroupBox.SuspendLayout();
            this.DetailsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // RecommendedCheckedListBox
            // 
            this.RecommendedCheckedListBox.FormattingEnabled = true;
            this.RecommendedCheckedListBox.Location = new System.Drawing.Point(6, 19);
            this.RecommendedCheckedListBox.Name = "RecommendedCheckedListBox";
            this.RecommendedCheckedListBox.Size = new System.Drawing.Size(138, 19);
            this.RecommendedCheckedListBox.TabIndex = 1;
            this.RecommendedCheckedListBox.SelectedIndexChanged += new System.EventHandler(this.CheckListBoxSelected);
            // 
            // SuspiciousCheckListBox
            // 
            this.SuspiciousCheckListBox.FormattingEnabled = true;
            this.SuspiciousCheckListBox.Location = new System.Drawing.Point(6, 19);
            this.SuspiciousCheckListBox.Name = "SuspiciousCheckListBox";
            this.SuspiciousCheckListBox.Size = new System.Drawing.Size(138, 19);
            this.SuspiciousCheckListBox.TabIndex = 3;
            this.SuspiciousCheckListBox.SelectedIndexChanged += new System.EventHandler(this.CheckListBoxSelected);
            // 
            // recommendedToggleButton
            // 
            this.recommendedToggleButton.Location = new System.Drawing.Point(164, 15);
            this.recommendedToggleButton.Name = "recommendedToggleButton";
            this.recommendedToggleButton.Size = new System.Drawing.Size(63, 23);
            this.recommendedToggleButton.TabIndex = 5;
            this.recommendedToggleButton.Text = "Toggle All";
            this.recommendedToggleButton.UseVisualStyleBackColor = true;
            this.recommendedToggleButton.Click += new System.EventHandler(this.recommendedToggleButton_Click);
            // 
            // suspiciousToggleButton
            // 
            this.suspiciousToggleButton.Location = new System.Drawing.Point(153, 15);
            this.suspiciousToggleButton.Name = "suspiciousToggleButton";
            this.suspiciousToggleButton.Size = new System.Drawing.Size(62, 23);
            this.suspiciousToggleButton.TabIndex = 6;
            this.suspiciousToggleButton.Text = "Toggle All";
            this.suspiciousToggleButton.UseVisualStyleBackColor = true;
            this.suspiciousToggleButton.Click += new System.EventHandler(this.suspiciousToggleButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(12, 236);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 7;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // RecErrorGroupBox
            // 
            this.RecErrorGroupBox.AutoSize = true;
            this.RecErrorGroupBox.Controls.Add(this.recommendedToggleButton);
            this.RecErrorGroupBox.Controls.Add(this.RecommendedCheckedListBox);
            this.RecErrorGroupBox.Location = new System.Drawing.Point(12, 12);
            this.RecErrorGroupBox.Name = "RecErrorGroupBox";
            this.RecErrorGroupBox.Size = new System.Drawing.Size(233, 80);
            this.RecErrorGroupBox.TabIndex = 8;
            this.RecErrorGroupBox.TabStop = false;
            this.RecErrorGroupBox.Text = "Recommended Error Checks";
            // 
            // SusErrorGroupBox
            // 
            this.SusErrorGroupBox.AutoSize = true;
            this.SusErrorGroupBox.Controls.Add(this.SuspiciousCheckListBox);
            this.SusErrorGroupBox.Controls.Add(this.suspiciousToggleButton);
            this.SusErrorGroupBox.Location = new System.Drawing.Point(251, 12);
            this.SusErrorGroupBox.Name = "SusErrorGroupBox";
            this.SusErrorGroupBox.Size = new System.Drawing.Size(221, 80);
            this.SusErrorGroupBox.TabIndex = 9;
            this.SusErrorGroupBox.TabStop = false;
            this.SusErrorGroupBox.Text = "Suspicious Error Checks";
            // 
            // DetailsGroupBox
            // 
            this.DetailsGroupBox.Controls.Add(this.InfoTextBox);
            this.DetailsGroupBox.Location = new System.Drawing.Point(12, 145);
            this.DetailsGroupBox.Name = "DetailsGroupBox";
            this.DetailsGroupBox.Size = new System.Drawing.Size(460, 85);
            this.DetailsGroupBox.TabIndex = 10;
            this.DetailsGroupBox.TabStop = false;
            this.DetailsGroupBox.Text = "Details";
            // 
            // InfoTextBox
            // 
            this.InfoTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InfoTextBox.Location = new System.Drawing.Point(3, 16);
            this.InfoTextBox.Multiline = true;
            this.InfoTextBox.Name = "InfoTextBox";
            this.InfoTextBox.ReadOnly = true;
            this.InfoTextBox.Size = new System.Drawing.Size(454, 66);
            this.InfoTextBox.TabIndex = 0;
            // 
            // SanityChecksConfigureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 261);
            this.Controls.Add(this.DetailsGroupBox);
            this.Controls.Add(this.SusErrorGroupBox);
            this.Controls.Add(this.RecErrorGroupBox);
            this.Controls.Add(this.saveButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SanityChecksConfigureForm";
            this.Text = "SanityChecksConfigureForm";
            this.Load += new System.EventHandler(this.SanityConfigurationForm_Load);
            this.RecErrorGroupBox.ResumeLayout(false);
            this.SusErrorGroupBox.ResumeLayout(false);
            this.DetailsGroupBox.ResumeLayout(false);
            this.DetailsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
