namespace ListwarePlus
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.inputFileLabel = new System.Windows.Forms.Label();
            this.inputFileTextBox = new System.Windows.Forms.TextBox();
            this.inputBrowseButton = new System.Windows.Forms.Button();
            this.delimiterLabel = new System.Windows.Forms.Label();
            this.delimiterTextBox = new System.Windows.Forms.TextBox();
            this.qualifierLabel = new System.Windows.Forms.Label();
            this.qualifierTextBox = new System.Windows.Forms.TextBox();
            this.jobFolderLabel = new System.Windows.Forms.Label();
            this.jobFolderTextBox = new System.Windows.Forms.TextBox();
            this.jobFolderBrowseButton = new System.Windows.Forms.Button();
            this.serviceLabel = new System.Windows.Forms.Label();
            this.serviceComboBox = new System.Windows.Forms.ComboBox();
            this.licenseLabel = new System.Windows.Forms.Label();
            this.licenseTextBox = new System.Windows.Forms.TextBox();
            this.threadsLabel = new System.Windows.Forms.Label();
            this.threadsNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.clientLabel = new System.Windows.Forms.Label();
            this.clientTextBox = new System.Windows.Forms.TextBox();
            this.inputColumnsLabel = new System.Windows.Forms.Label();
            this.inputColumnsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.outputColumnsLabel = new System.Windows.Forms.Label();
            this.outputColumnsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.optionsLabel = new System.Windows.Forms.Label();
            this.optionsTextBox = new System.Windows.Forms.TextBox();
            this.checkFileButton = new System.Windows.Forms.Button();
            this.runButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.configureChecksButton = new System.Windows.Forms.Button();
            this.loadSavesButton = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusTextBox = new System.Windows.Forms.TextBox();
            this.scanWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.threadsNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // inputFileLabel
            // 
            this.inputFileLabel.AutoSize = true;
            this.inputFileLabel.Location = new System.Drawing.Point(12, 15);
            this.inputFileLabel.Name = "inputFileLabel";
            this.inputFileLabel.Size = new System.Drawing.Size(70, 13);
            this.inputFileLabel.TabIndex = 0;
            this.inputFileLabel.Text = "Input File:";
            // 
            // inputFileTextBox
            // 
            this.inputFileTextBox.Location = new System.Drawing.Point(90, 12);
            this.inputFileTextBox.Name = "inputFileTextBox";
            this.inputFileTextBox.Size = new System.Drawing.Size(560, 20);
            this.inputFileTextBox.TabIndex = 1;
            this.inputFileTextBox.TextChanged += new System.EventHandler(this.inputFileTextBox_TextChanged);
            // 
            // inputBrowseButton
            // 
            this.inputBrowseButton.Location = new System.Drawing.Point(656, 10);
            this.inputBrowseButton.Name = "inputBrowseButton";
            this.inputBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.inputBrowseButton.TabIndex = 2;
            this.inputBrowseButton.Text = "Browse";
            this.inputBrowseButton.UseVisualStyleBackColor = true;
            this.inputBrowseButton.Click += new System.EventHandler(this.inputBrowseButton_Click);
            // 
            // delimiterLabel
            // 
            this.delimiterLabel.AutoSize = true;
            this.delimiterLabel.Location = new System.Drawing.Point(12, 41);
            this.delimiterLabel.Name = "delimiterLabel";
            this.delimiterLabel.Size = new System.Drawing.Size(70, 13);
            this.delimiterLabel.TabIndex = 3;
            this.delimiterLabel.Text = "Delimiter:";
            // 
            // delimiterTextBox
            // 
            this.delimiterTextBox.Location = new System.Drawing.Point(90, 38);
            this.delimiterTextBox.Name = "delimiterTextBox";
            this.delimiterTextBox.Size = new System.Drawing.Size(40, 20);
            this.delimiterTextBox.TabIndex = 4;
            this.delimiterTextBox.Text = ",";
            // 
            // qualifierLabel
            // 
            this.qualifierLabel.AutoSize = true;
            this.qualifierLabel.Location = new System.Drawing.Point(150, 41);
            this.qualifierLabel.Name = "qualifierLabel";
            this.qualifierLabel.Size = new System.Drawing.Size(60, 13);
            this.qualifierLabel.TabIndex = 5;
            this.qualifierLabel.Text = "Qualifier:";
            // 
            // qualifierTextBox
            // 
            this.qualifierTextBox.Location = new System.Drawing.Point(216, 38);
            this.qualifierTextBox.Name = "qualifierTextBox";
            this.qualifierTextBox.Size = new System.Drawing.Size(40, 20);
            this.qualifierTextBox.TabIndex = 6;
            this.qualifierTextBox.Text = "\"";
            // 
            // jobFolderLabel
            // 
            this.jobFolderLabel.AutoSize = true;
            this.jobFolderLabel.Location = new System.Drawing.Point(12, 67);
            this.jobFolderLabel.Name = "jobFolderLabel";
            this.jobFolderLabel.Size = new System.Drawing.Size(70, 13);
            this.jobFolderLabel.TabIndex = 7;
            this.jobFolderLabel.Text = "Job Folder:";
            // 
            // jobFolderTextBox
            // 
            this.jobFolderTextBox.Location = new System.Drawing.Point(90, 64);
            this.jobFolderTextBox.Name = "jobFolderTextBox";
            this.jobFolderTextBox.Size = new System.Drawing.Size(560, 20);
            this.jobFolderTextBox.TabIndex = 8;
            // 
            // jobFolderBrowseButton
            // 
            this.jobFolderBrowseButton.Location = new System.Drawing.Point(656, 62);
            this.jobFolderBrowseButton.Name = "jobFolderBrowseButton";
            this.jobFolderBrowseButton.Size = new System.Drawing.Size(75, 23);
            this.jobFolderBrowseButton.TabIndex = 9;
            this.jobFolderBrowseButton.Text = "Browse";
            this.jobFolderBrowseButton.UseVisualStyleBackColor = true;
            this.jobFolderBrowseButton.Click += new System.EventHandler(this.jobFolderBrowseButton_Click);
            // 
            // serviceLabel
            // 
            this.serviceLabel.AutoSize = true;
            this.serviceLabel.Location = new System.Drawing.Point(12, 96);
            this.serviceLabel.Name = "serviceLabel";
            this.serviceLabel.Size = new System.Drawing.Size(70, 13);
            this.serviceLabel.TabIndex = 10;
            this.serviceLabel.Text = "Service:";
            // 
            // serviceComboBox
            // 
            this.serviceComboBox.Location = new System.Drawing.Point(90, 93);
            this.serviceComboBox.Name = "serviceComboBox";
            this.serviceComboBox.Size = new System.Drawing.Size(200, 21);
            this.serviceComboBox.TabIndex = 11;
            this.serviceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.serviceComboBox.SelectedIndexChanged += new System.EventHandler(this.serviceComboBox_SelectedIndexChanged);
            // 
            // licenseLabel
            // 
            this.licenseLabel.AutoSize = true;
            this.licenseLabel.Location = new System.Drawing.Point(310, 96);
            this.licenseLabel.Name = "licenseLabel";
            this.licenseLabel.Size = new System.Drawing.Size(60, 13);
            this.licenseLabel.TabIndex = 12;
            this.licenseLabel.Text = "License:";
            // 
            // licenseTextBox
            // 
            this.licenseTextBox.Location = new System.Drawing.Point(376, 93);
            this.licenseTextBox.Name = "licenseTextBox";
            this.licenseTextBox.Size = new System.Drawing.Size(200, 20);
            this.licenseTextBox.TabIndex = 13;
            // 
            // threadsLabel
            // 
            this.threadsLabel.AutoSize = true;
            this.threadsLabel.Location = new System.Drawing.Point(590, 96);
            this.threadsLabel.Name = "threadsLabel";
            this.threadsLabel.Size = new System.Drawing.Size(55, 13);
            this.threadsLabel.TabIndex = 14;
            this.threadsLabel.Text = "Threads:";
            // 
            // threadsNumericUpDown
            // 
            this.threadsNumericUpDown.Location = new System.Drawing.Point(656, 93);
            this.threadsNumericUpDown.Name = "threadsNumericUpDown";
            this.threadsNumericUpDown.Size = new System.Drawing.Size(75, 20);
            this.threadsNumericUpDown.TabIndex = 15;
            this.threadsNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.threadsNumericUpDown.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.threadsNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // clientLabel
            // 
            this.clientLabel.AutoSize = true;
            this.clientLabel.Location = new System.Drawing.Point(12, 123);
            this.clientLabel.Name = "clientLabel";
            this.clientLabel.Size = new System.Drawing.Size(70, 13);
            this.clientLabel.TabIndex = 16;
            this.clientLabel.Text = "Client:";
            // 
            // clientTextBox
            // 
            this.clientTextBox.Location = new System.Drawing.Point(90, 120);
            this.clientTextBox.Name = "clientTextBox";
            this.clientTextBox.Size = new System.Drawing.Size(200, 20);
            this.clientTextBox.TabIndex = 17;
            // 
            // inputColumnsLabel
            // 
            this.inputColumnsLabel.AutoSize = true;
            this.inputColumnsLabel.Location = new System.Drawing.Point(12, 150);
            this.inputColumnsLabel.Name = "inputColumnsLabel";
            this.inputColumnsLabel.Size = new System.Drawing.Size(100, 13);
            this.inputColumnsLabel.TabIndex = 18;
            this.inputColumnsLabel.Text = "Input Columns:";
            // 
            // inputColumnsCheckedListBox
            // 
            this.inputColumnsCheckedListBox.Location = new System.Drawing.Point(12, 168);
            this.inputColumnsCheckedListBox.Name = "inputColumnsCheckedListBox";
            this.inputColumnsCheckedListBox.Size = new System.Drawing.Size(230, 184);
            this.inputColumnsCheckedListBox.TabIndex = 19;
            this.inputColumnsCheckedListBox.CheckOnClick = true;
            // 
            // outputColumnsLabel
            // 
            this.outputColumnsLabel.AutoSize = true;
            this.outputColumnsLabel.Location = new System.Drawing.Point(252, 150);
            this.outputColumnsLabel.Name = "outputColumnsLabel";
            this.outputColumnsLabel.Size = new System.Drawing.Size(100, 13);
            this.outputColumnsLabel.TabIndex = 20;
            this.outputColumnsLabel.Text = "Output Columns:";
            // 
            // outputColumnsCheckedListBox
            // 
            this.outputColumnsCheckedListBox.Location = new System.Drawing.Point(252, 168);
            this.outputColumnsCheckedListBox.Name = "outputColumnsCheckedListBox";
            this.outputColumnsCheckedListBox.Size = new System.Drawing.Size(230, 184);
            this.outputColumnsCheckedListBox.TabIndex = 21;
            this.outputColumnsCheckedListBox.CheckOnClick = true;
            // 
            // optionsLabel
            // 
            this.optionsLabel.AutoSize = true;
            this.optionsLabel.Location = new System.Drawing.Point(492, 150);
            this.optionsLabel.Name = "optionsLabel";
            this.optionsLabel.Size = new System.Drawing.Size(100, 13);
            this.optionsLabel.TabIndex = 22;
            this.optionsLabel.Text = "Options:";
            // 
            // optionsTextBox
            // 
            this.optionsTextBox.Location = new System.Drawing.Point(492, 168);
            this.optionsTextBox.Name = "optionsTextBox";
            this.optionsTextBox.Size = new System.Drawing.Size(239, 184);
            this.optionsTextBox.TabIndex = 23;
            this.optionsTextBox.Multiline = true;
            this.optionsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // checkFileButton
            // 
            this.checkFileButton.Location = new System.Drawing.Point(12, 362);
            this.checkFileButton.Name = "checkFileButton";
            this.checkFileButton.Size = new System.Drawing.Size(100, 23);
            this.checkFileButton.TabIndex = 24;
            this.checkFileButton.Text = "Check File";
            this.checkFileButton.UseVisualStyleBackColor = true;
            this.checkFileButton.Click += new System.EventHandler(this.checkFileButton_Click);
            // 
            // runButton
            // 
            this.runButton.Location = new System.Drawing.Point(118, 362);
            this.runButton.Name = "runButton";
            this.runButton.Size = new System.Drawing.Size(100, 23);
            this.runButton.TabIndex = 25;
            this.runButton.Text = "Run";
            this.runButton.UseVisualStyleBackColor = true;
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(224, 362);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 23);
            this.cancelButton.TabIndex = 26;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Enabled = false;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // configureChecksButton
            // 
            this.configureChecksButton.Location = new System.Drawing.Point(525, 362);
            this.configureChecksButton.Name = "configureChecksButton";
            this.configureChecksButton.Size = new System.Drawing.Size(100, 23);
            this.configureChecksButton.TabIndex = 27;
            this.configureChecksButton.Text = "Configure Checks";
            this.configureChecksButton.UseVisualStyleBackColor = true;
            this.configureChecksButton.Click += new System.EventHandler(this.configureChecksButton_Click);
            // 
            // loadSavesButton
            // 
            this.loadSavesButton.Location = new System.Drawing.Point(631, 362);
            this.loadSavesButton.Name = "loadSavesButton";
            this.loadSavesButton.Size = new System.Drawing.Size(100, 23);
            this.loadSavesButton.TabIndex = 28;
            this.loadSavesButton.Text = "Load Saves";
            this.loadSavesButton.UseVisualStyleBackColor = true;
            this.loadSavesButton.Click += new System.EventHandler(this.loadSavesButton_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 395);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(719, 20);
            this.progressBar.TabIndex = 29;
            // 
            // statusTextBox
            // 
            this.statusTextBox.Location = new System.Drawing.Point(12, 425);
            this.statusTextBox.Name = "statusTextBox";
            this.statusTextBox.Size = new System.Drawing.Size(719, 180);
            this.statusTextBox.TabIndex = 30;
            this.statusTextBox.Multiline = true;
            this.statusTextBox.ReadOnly = true;
            this.statusTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // scanWorker
            // 
            this.scanWorker.WorkerReportsProgress = true;
            this.scanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.scanWorker_DoWork);
            this.scanWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.scanWorker_ProgressChanged);
            this.scanWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.scanWorker_RunWorkerCompleted);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(743, 617);
            this.Controls.Add(this.inputFileLabel);
            this.Controls.Add(this.inputFileTextBox);
            this.Controls.Add(this.inputBrowseButton);
            this.Controls.Add(this.delimiterLabel);
            this.Controls.Add(this.delimiterTextBox);
            this.Controls.Add(this.qualifierLabel);
            this.Controls.Add(this.qualifierTextBox);
            this.Controls.Add(this.jobFolderLabel);
            this.Controls.Add(this.jobFolderTextBox);
            this.Controls.Add(this.jobFolderBrowseButton);
            this.Controls.Add(this.serviceLabel);
            this.Controls.Add(this.serviceComboBox);
            this.Controls.Add(this.licenseLabel);
            this.Controls.Add(this.licenseTextBox);
            this.Controls.Add(this.threadsLabel);
            this.Controls.Add(this.threadsNumericUpDown);
            this.Controls.Add(this.clientLabel);
            this.Controls.Add(this.clientTextBox);
            this.Controls.Add(this.inputColumnsLabel);
            this.Controls.Add(this.inputColumnsCheckedListBox);
            this.Controls.Add(this.outputColumnsLabel);
            this.Controls.Add(this.outputColumnsCheckedListBox);
            this.Controls.Add(this.optionsLabel);
            this.Controls.Add(this.optionsTextBox);
            this.Controls.Add(this.checkFileButton);
            this.Controls.Add(this.runButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.configureChecksButton);
            this.Controls.Add(this.loadSavesButton);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.statusTextBox);
            this.Name = "MainForm";
            this.Text = "Data Tool";
            ((System.ComponentModel.ISupportInitialize)(this.threadsNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label inputFileLabel;
        private System.Windows.Forms.TextBox inputFileTextBox;
        private System.Windows.Forms.Button inputBrowseButton;
        private System.Windows.Forms.Label delimiterLabel;
        private System.Windows.Forms.TextBox delimiterTextBox;
        private System.Windows.Forms.Label qualifierLabel;
        private System.Windows.Forms.TextBox qualifierTextBox;
        private System.Windows.Forms.Label jobFolderLabel;
        private System.Windows.Forms.TextBox jobFolderTextBox;
        private System.Windows.Forms.Button jobFolderBrowseButton;
        private System.Windows.Forms.Label serviceLabel;
        private System.Windows.Forms.ComboBox serviceComboBox;
        private System.Windows.Forms.Label licenseLabel;
        private System.Windows.Forms.TextBox licenseTextBox;
        private System.Windows.Forms.Label threadsLabel;
        private System.Windows.Forms.NumericUpDown threadsNumericUpDown;
        private System.Windows.Forms.Label clientLabel;
        private System.Windows.Forms.TextBox clientTextBox;
        private System.Windows.Forms.Label inputColumnsLabel;
        private System.Windows.Forms.CheckedListBox inputColumnsCheckedListBox;
        private System.Windows.Forms.Label outputColumnsLabel;
        private System.Windows.Forms.CheckedListBox outputColumnsCheckedListBox;
        private System.Windows.Forms.Label optionsLabel;
        private System.Windows.Forms.TextBox optionsTextBox;
        private System.Windows.Forms.Button checkFileButton;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button configureChecksButton;
        private System.Windows.Forms.Button loadSavesButton;
        private System.Windows.Forms.ProgressBar progressBar;
        internal System.Windows.Forms.TextBox statusTextBox;
        private System.ComponentModel.BackgroundWorker scanWorker;
    }
}
