namespace ListwarePlus.Windows
{
    partial class LoadConfigWindow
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
            this.loadServiceGroupBox = new System.Windows.Forms.GroupBox();
            this.serviceComboBox = new System.Windows.Forms.ComboBox();
            this.loadServiceButton = new System.Windows.Forms.Button();
            this.settingInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.timestampTextBox = new System.Windows.Forms.TextBox();
            this.applyServiceButton = new System.Windows.Forms.Button();
            this.timestampLabel = new System.Windows.Forms.Label();
            this.outputColumnsTextBox = new System.Windows.Forms.TextBox();
            this.outputColumnsLabel = new System.Windows.Forms.Label();
            this.optionsLabel = new System.Windows.Forms.Label();
            this.optionsTextBox = new System.Windows.Forms.TextBox();
            this.serviceLabel = new System.Windows.Forms.Label();
            this.ThreadLabel = new System.Windows.Forms.Label();
            this.threadTextBox = new System.Windows.Forms.TextBox();
            this.serviceNameTextBox = new System.Windows.Forms.TextBox();
            this.fileInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.applyFileButton = new System.Windows.Forms.Button();
            this.jobFolderTextBox = new System.Windows.Forms.TextBox();
            this.jobFolderLabel = new System.Windows.Forms.Label();
            this.fileTimestampTextBox = new System.Windows.Forms.TextBox();
            this.fileTimestampLabel = new System.Windows.Forms.Label();
            this.infileTextBox = new System.Windows.Forms.TextBox();
            this.inputColumnsTextBox = new System.Windows.Forms.TextBox();
            this.inputColumnsLabel = new System.Windows.Forms.Label();
            this.infileLabel = new System.Windows.Forms.Label();
            this.loadFileGroupBox = new System.Windows.Forms.GroupBox();
            this.fileComboBox = new System.Windows.Forms.ComboBox();
            this.loadFileButton = new System.Windows.Forms.Button();
            this.loadServiceGroupBox.SuspendLayout();
            this.settingInfoGroupBox.SuspendLayout();
            this.fileInfoGroupBox.SuspendLayout();
            this.loadFileGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // loadServiceGroupBox
            // 
            this.loadServiceGroupBox.Controls.Add(this.serviceComboBox);
            this.loadServiceGroupBox.Controls.Add(this.loadServiceButton);
            this.loadServiceGroupBox.Location = new System.Drawing.Point(6, 286);
            this.loadServiceGroupBox.Name = "loadServiceGroupBox";
            this.loadServiceGroupBox.Size = new System.Drawing.Size(380, 51);
            this.loadServiceGroupBox.TabIndex = 0;
            this.loadServiceGroupBox.TabStop = false;
            this.loadServiceGroupBox.Text = "Load Service Save";
            // 
            // serviceComboBox
            // 
            this.serviceComboBox.FormattingEnabled = true;
            this.serviceComboBox.Location = new System.Drawing.Point(92, 21);
            this.serviceComboBox.Name = "serviceComboBox";
            this.serviceComboBox.Size = new System.Drawing.Size(282, 21);
            this.serviceComboBox.TabIndex = 0;
            this.serviceComboBox.SelectionChangeCommitted += new System.EventHandler(this.serviceComboBox_SelectionChangeCommitted);
            // 
            // loadServiceButton
            // 
            this.loadServiceButton.Location = new System.Drawing.Point(6, 19);
            this.loadServiceButton.Name = "loadServiceButton";
            this.loadServiceButton.Size = new System.Drawing.Size(80, 23);
            this.loadServiceButton.TabIndex = 1;
            this.loadServiceButton.Text = "Select Save";
            this.loadServiceButton.UseVisualStyleBackColor = true;
            this.loadServiceButton.Click += new System.EventHandler(this.loadServiceButton_Click);
            // 
            // settingInfoGroupBox
            // 
            this.settingInfoGroupBox.Controls.Add(this.timestampTextBox);
            this.settingInfoGroupBox.Controls.Add(this.applyServiceButton);
            this.settingInfoGroupBox.Controls.Add(this.timestampLabel);
            this.settingInfoGroupBox.Controls.Add(this.outputColumnsTextBox);
            this.settingInfoGroupBox.Controls.Add(this.outputColumnsLabel);
            this.settingInfoGroupBox.Controls.Add(this.optionsLabel);
            this.settingInfoGroupBox.Controls.Add(this.optionsTextBox);
            this.settingInfoGroupBox.Controls.Add(this.serviceLabel);
            this.settingInfoGroupBox.Controls.Add(this.ThreadLabel);
            this.settingInfoGroupBox.Controls.Add(this.threadTextBox);
            this.settingInfoGroupBox.Controls.Add(this.serviceNameTextBox);
            this.settingInfoGroupBox.Location = new System.Drawing.Point(6, 343);
            this.settingInfoGroupBox.Name = "settingInfoGroupBox";
            this.settingInfoGroupBox.Size = new System.Drawing.Size(380, 209);
            this.settingInfoGroupBox.TabIndex = 1;
            this.settingInfoGroupBox.TabStop = false;
            this.settingInfoGroupBox.Text = "Setting Info";
            // 
            // timestampTextBox
            // 
            this.timestampTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.timestampTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.timestampTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timestampTextBox.Location = new System.Drawing.Point(74, 176);
            this.timestampTextBox.Name = "timestampTextBox";
            this.timestampTextBox.ReadOnly = true;
            this.timestampTextBox.Size = new System.Drawing.Size(154, 13);
            this.timestampTextBox.TabIndex = 9;
            // 
            // applyServiceButton
            // 
            this.applyServiceButton.Location = new System.Drawing.Point(286, 171);
            this.applyServiceButton.Name = "applyServiceButton";
            this.applyServiceButton.Size = new System.Drawing.Size(86, 23);
            this.applyServiceButton.TabIndex = 4;
            this.applyServiceButton.Text = "Apply Save";
            this.applyServiceButton.UseVisualStyleBackColor = true;
            this.applyServiceButton.Click += new System.EventHandler(this.applyServiceButton_Click);
            // 
            // timestampLabel
            // 
            this.timestampLabel.AutoSize = true;
            this.timestampLabel.Location = new System.Drawing.Point(4, 176);
            this.timestampLabel.Name = "timestampLabel";
            this.timestampLabel.Size = new System.Drawing.Size(64, 13);
            this.timestampLabel.TabIndex = 8;
            this.timestampLabel.Text = "Timestamp: ";
            // 
            // outputColumnsTextBox
            // 
            this.outputColumnsTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.outputColumnsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.outputColumnsTextBox.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.outputColumnsTextBox.Location = new System.Drawing.Point(213, 55);
            this.outputColumnsTextBox.Multiline = true;
            this.outputColumnsTextBox.Name = "outputColumnsTextBox";
            this.outputColumnsTextBox.ReadOnly = true;
            this.outputColumnsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.outputColumnsTextBox.Size = new System.Drawing.Size(161, 110);
            this.outputColumnsTextBox.TabIndex = 7;
            this.outputColumnsTextBox.WordWrap = false;
            // 
            // outputColumnsLabel
            // 
            this.outputColumnsLabel.AutoSize = true;
            this.outputColumnsLabel.Location = new System.Drawing.Point(210, 39);
            this.outputColumnsLabel.Name = "outputColumnsLabel";
            this.outputColumnsLabel.Size = new System.Drawing.Size(85, 13);
            this.outputColumnsLabel.TabIndex = 6;
            this.outputColumnsLabel.Text = "Output Columns:";
            // 
            // optionsLabel
            // 
            this.optionsLabel.AutoSize = true;
            this.optionsLabel.Location = new System.Drawing.Point(7, 39);
            this.optionsLabel.Name = "optionsLabel";
            this.optionsLabel.Size = new System.Drawing.Size(46, 13);
            this.optionsLabel.TabIndex = 5;
            this.optionsLabel.Text = "Options:";
            // 
            // optionsTextBox
            // 
            this.optionsTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.optionsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.optionsTextBox.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optionsTextBox.Location = new System.Drawing.Point(59, 39);
            this.optionsTextBox.Multiline = true;
            this.optionsTextBox.Name = "optionsTextBox";
            this.optionsTextBox.ReadOnly = true;
            this.optionsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.optionsTextBox.Size = new System.Drawing.Size(145, 126);
            this.optionsTextBox.TabIndex = 4;
            this.optionsTextBox.WordWrap = false;
            // 
            // serviceLabel
            // 
            this.serviceLabel.AutoSize = true;
            this.serviceLabel.Location = new System.Drawing.Point(7, 20);
            this.serviceLabel.Name = "serviceLabel";
            this.serviceLabel.Size = new System.Drawing.Size(46, 13);
            this.serviceLabel.TabIndex = 3;
            this.serviceLabel.Text = "Service:";
            // 
            // ThreadLabel
            // 
            this.ThreadLabel.AutoSize = true;
            this.ThreadLabel.Location = new System.Drawing.Point(210, 20);
            this.ThreadLabel.Name = "ThreadLabel";
            this.ThreadLabel.Size = new System.Drawing.Size(101, 13);
            this.ThreadLabel.TabIndex = 2;
            this.ThreadLabel.Text = "Number of Threads:";
            // 
            // threadTextBox
            // 
            this.threadTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.threadTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.threadTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.threadTextBox.Location = new System.Drawing.Point(317, 20);
            this.threadTextBox.Name = "threadTextBox";
            this.threadTextBox.ReadOnly = true;
            this.threadTextBox.Size = new System.Drawing.Size(22, 13);
            this.threadTextBox.TabIndex = 1;
            // 
            // serviceNameTextBox
            // 
            this.serviceNameTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.serviceNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.serviceNameTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.serviceNameTextBox.Location = new System.Drawing.Point(59, 20);
            this.serviceNameTextBox.Name = "serviceNameTextBox";
            this.serviceNameTextBox.ReadOnly = true;
            this.serviceNameTextBox.Size = new System.Drawing.Size(145, 13);
            this.serviceNameTextBox.TabIndex = 0;
            // 
            // fileInfoGroupBox
            // 
            this.fileInfoGroupBox.Controls.Add(this.applyFileButton);
            this.fileInfoGroupBox.Controls.Add(this.jobFolderTextBox);
            this.fileInfoGroupBox.Controls.Add(this.jobFolderLabel);
            this.fileInfoGroupBox.Controls.Add(this.fileTimestampTextBox);
            this.fileInfoGroupBox.Controls.Add(this.fileTimestampLabel);
            this.fileInfoGroupBox.Controls.Add(this.infileTextBox);
            this.fileInfoGroupBox.Controls.Add(this.inputColumnsTextBox);
            this.fileInfoGroupBox.Controls.Add(this.inputColumnsLabel);
            this.fileInfoGroupBox.Controls.Add(this.infileLabel);
            this.fileInfoGroupBox.Location = new System.Drawing.Point(6, 69);
            this.fileInfoGroupBox.Name = "fileInfoGroupBox";
            this.fileInfoGroupBox.Size = new System.Drawing.Size(380, 211);
            this.fileInfoGroupBox.TabIndex = 3;
            this.fileInfoGroupBox.TabStop = false;
            this.fileInfoGroupBox.Text = "File Info";
            // 
            // applyFileButton
            // 
            this.applyFileButton.Location = new System.Drawing.Point(288, 179);
            this.applyFileButton.Name = "applyFileButton";
            this.applyFileButton.Size = new System.Drawing.Size(86, 23);
            this.applyFileButton.TabIndex = 5;
            this.applyFileButton.Text = "Apply Save";
            this.applyFileButton.UseVisualStyleBackColor = true;
            this.applyFileButton.Click += new System.EventHandler(this.applyFileButton_Click);
            // 
            // jobFolderTextBox
            // 
            this.jobFolderTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.jobFolderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.jobFolderTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jobFolderTextBox.Location = new System.Drawing.Point(74, 39);
            this.jobFolderTextBox.Name = "jobFolderTextBox";
            this.jobFolderTextBox.ReadOnly = true;
            this.jobFolderTextBox.Size = new System.Drawing.Size(298, 13);
            this.jobFolderTextBox.TabIndex = 22;
            // 
            // jobFolderLabel
            // 
            this.jobFolderLabel.AutoSize = true;
            this.jobFolderLabel.Location = new System.Drawing.Point(9, 39);
            this.jobFolderLabel.Name = "jobFolderLabel";
            this.jobFolderLabel.Size = new System.Drawing.Size(59, 13);
            this.jobFolderLabel.TabIndex = 21;
            this.jobFolderLabel.Text = "Job Folder:";
            // 
            // fileTimestampTextBox
            // 
            this.fileTimestampTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.fileTimestampTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.fileTimestampTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileTimestampTextBox.Location = new System.Drawing.Point(77, 179);
            this.fileTimestampTextBox.Name = "fileTimestampTextBox";
            this.fileTimestampTextBox.ReadOnly = true;
            this.fileTimestampTextBox.Size = new System.Drawing.Size(151, 13);
            this.fileTimestampTextBox.TabIndex = 10;
            // 
            // fileTimestampLabel
            // 
            this.fileTimestampLabel.AutoSize = true;
            this.fileTimestampLabel.Location = new System.Drawing.Point(7, 179);
            this.fileTimestampLabel.Name = "fileTimestampLabel";
            this.fileTimestampLabel.Size = new System.Drawing.Size(64, 13);
            this.fileTimestampLabel.TabIndex = 18;
            this.fileTimestampLabel.Text = "Timestamp: ";
            // 
            // infileTextBox
            // 
            this.infileTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.infileTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.infileTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.infileTextBox.Location = new System.Drawing.Point(34, 20);
            this.infileTextBox.Name = "infileTextBox";
            this.infileTextBox.ReadOnly = true;
            this.infileTextBox.Size = new System.Drawing.Size(338, 13);
            this.infileTextBox.TabIndex = 10;
            // 
            // inputColumnsTextBox
            // 
            this.inputColumnsTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.inputColumnsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.inputColumnsTextBox.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.inputColumnsTextBox.Location = new System.Drawing.Point(12, 71);
            this.inputColumnsTextBox.Multiline = true;
            this.inputColumnsTextBox.Name = "inputColumnsTextBox";
            this.inputColumnsTextBox.ReadOnly = true;
            this.inputColumnsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.inputColumnsTextBox.Size = new System.Drawing.Size(360, 102);
            this.inputColumnsTextBox.TabIndex = 17;
            this.inputColumnsTextBox.WordWrap = false;
            // 
            // inputColumnsLabel
            // 
            this.inputColumnsLabel.AutoSize = true;
            this.inputColumnsLabel.Location = new System.Drawing.Point(9, 55);
            this.inputColumnsLabel.Name = "inputColumnsLabel";
            this.inputColumnsLabel.Size = new System.Drawing.Size(77, 13);
            this.inputColumnsLabel.TabIndex = 16;
            this.inputColumnsLabel.Text = "Input Columns:";
            // 
            // infileLabel
            // 
            this.infileLabel.AutoSize = true;
            this.infileLabel.Location = new System.Drawing.Point(9, 20);
            this.infileLabel.Name = "infileLabel";
            this.infileLabel.Size = new System.Drawing.Size(19, 13);
            this.infileLabel.TabIndex = 13;
            this.infileLabel.Text = "In:";
            // 
            // loadFileGroupBox
            // 
            this.loadFileGroupBox.Controls.Add(this.fileComboBox);
            this.loadFileGroupBox.Controls.Add(this.loadFileButton);
            this.loadFileGroupBox.Location = new System.Drawing.Point(6, 12);
            this.loadFileGroupBox.Name = "loadFileGroupBox";
            this.loadFileGroupBox.Size = new System.Drawing.Size(380, 51);
            this.loadFileGroupBox.TabIndex = 2;
            this.loadFileGroupBox.TabStop = false;
            this.loadFileGroupBox.Text = "Load File Save";
            // 
            // fileComboBox
            // 
            this.fileComboBox.FormattingEnabled = true;
            this.fileComboBox.Location = new System.Drawing.Point(92, 21);
            this.fileComboBox.Name = "fileComboBox";
            this.fileComboBox.Size = new System.Drawing.Size(280, 21);
            this.fileComboBox.TabIndex = 2;
            this.fileComboBox.SelectionChangeCommitted += new System.EventHandler(this.fileComboBox_SelectionChangeCommitted);
            // 
            // loadFileButton
            // 
            this.loadFileButton.Location = new System.Drawing.Point(6, 19);
            this.loadFileButton.Name = "loadFileButton";
            this.loadFileButton.Size = new System.Drawing.Size(80, 23);
            this.loadFileButton.TabIndex = 1;
            this.loadFileButton.Text = "Select Save";
            this.loadFileButton.UseVisualStyleBackColor = true;
            this.loadFileButton.Click += new System.EventHandler(this.loadFileButton_Click);
            // 
            // LoadConfigWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.ClientSize = new System.Drawing.Size(392, 561);
            this.Controls.Add(this.fileInfoGroupBox);
            this.Controls.Add(this.loadFileGroupBox);
            this.Controls.Add(this.settingInfoGroupBox);
            this.Controls.Add(this.loadServiceGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "LoadConfigWindow";
            this.Text = " Load Saves";
            this.loadServiceGroupBox.ResumeLayout(false);
            this.settingInfoGroupBox.ResumeLayout(false);
            this.settingInfoGroupBox.PerformLayout();
            this.fileInfoGroupBox.ResumeLayout(false);
            this.fileInfoGroupBox.PerformLayout();
            this.loadFileGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox loadServiceGroupBox;
        private System.Windows.Forms.Button loadServiceButton;
        private System.Windows.Forms.GroupBox settingInfoGroupBox;
        private System.Windows.Forms.GroupBox fileInfoGroupBox;
        private System.Windows.Forms.GroupBox loadFileGroupBox;
        private System.Windows.Forms.Button loadFileButton;
        private System.Windows.Forms.ComboBox serviceComboBox;
        private System.Windows.Forms.ComboBox fileComboBox;
        private System.Windows.Forms.Button applyServiceButton;
        private System.Windows.Forms.Button applyFileButton;
        private System.Windows.Forms.TextBox serviceNameTextBox;
        private System.Windows.Forms.Label serviceLabel;
        private System.Windows.Forms.Label ThreadLabel;
        private System.Windows.Forms.TextBox threadTextBox;
        private System.Windows.Forms.Label optionsLabel;
        private System.Windows.Forms.TextBox optionsTextBox;
        private System.Windows.Forms.TextBox outputColumnsTextBox;
        private System.Windows.Forms.Label outputColumnsLabel;
        private System.Windows.Forms.TextBox timestampTextBox;
        private System.Windows.Forms.Label timestampLabel;
        private System.Windows.Forms.TextBox fileTimestampTextBox;
        private System.Windows.Forms.Label fileTimestampLabel;
        private System.Windows.Forms.TextBox infileTextBox;
        private System.Windows.Forms.TextBox inputColumnsTextBox;
        private System.Windows.Forms.Label inputColumnsLabel;
        private System.Windows.Forms.Label infileLabel;
        private System.Windows.Forms.TextBox jobFolderTextBox;
        private System.Windows.Forms.Label jobFolderLabel;
    }
}
