/*
 * Modal dialog that shows a prompt and reads a code page from a text box. OK, or Enter through
 * AcceptButton, sets DialogResult.OK and parses the text into ReturnedEncoding. Cancel, or Escape,
 * closes without running the handler, so ReturnedEncoding keeps its default 0.
 */
using System;
using System.Windows.Forms;

namespace ListwarePlus.Windows
{
    /// <summary>
    /// Asks for the code page of an input file whose encoding could not be detected.
    /// </summary>
    public class SetEncodingForm : Form
    {
        /// <summary>
        /// The code page entered, or -1 when the text is not a number.
        /// </summary>
        public int ReturnedEncoding { get; private set; }

        public SetEncodingForm(string prompt)
        {
            this.InitializeComponent();
            this.promptLabel.Text = prompt;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            int codePage;
            // Surrounding spaces are trimmed, so "1252 " gives 1252; int.TryParse also accepts a
            // sign, so "-5" comes back as -5 rather than -1.
            this.ReturnedEncoding = int.TryParse(this.codePageTextBox.Text.Trim(), out codePage) ? codePage : -1;
        }

        #region Form Designers

        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.TextBox codePageTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        private void InitializeComponent()
        {
            this.promptLabel = new System.Windows.Forms.Label();
            this.codePageTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // promptLabel
            // 
            this.promptLabel.Location = new System.Drawing.Point(12, 9);
            this.promptLabel.Name = "promptLabel";
            this.promptLabel.Size = new System.Drawing.Size(300, 30);
            this.promptLabel.TabIndex = 0;
            // 
            // codePageTextBox
            // 
            this.codePageTextBox.Location = new System.Drawing.Point(12, 42);
            this.codePageTextBox.Name = "codePageTextBox";
            this.codePageTextBox.Size = new System.Drawing.Size(120, 20);
            this.codePageTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(156, 75);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(237, 75);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // SetEncodingForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 110);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.codePageTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetEncodingForm";
            this.Text = "File Encoding";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
