namespace WelteZo
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonLoad = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.labelBaudrate = new System.Windows.Forms.Label();
            this.numericBaudrate = new System.Windows.Forms.NumericUpDown();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelWakeUpChars = new System.Windows.Forms.Label();
            this.numericWakeUpChars = new System.Windows.Forms.NumericUpDown();
            this.listBoxEndpoints = new System.Windows.Forms.ListBox();
            this.listBoxCommands = new System.Windows.Forms.ListBox();
            this.propertyGridCmd = new System.Windows.Forms.PropertyGrid();
            this.buttonSend = new System.Windows.Forms.Button();
            this.textBoxBytes = new System.Windows.Forms.TextBox();
            this.checkBoxCrcIncluded = new System.Windows.Forms.CheckBox();
            this.checkBoxSlipEncoded = new System.Windows.Forms.CheckBox();
            this.buttonAnalyze = new System.Windows.Forms.Button();
            this.buttonSendBytes = new System.Windows.Forms.Button();
            this.textBoxOutput = new System.Windows.Forms.TextBox();
            this.textBoxSniffer = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numericBaudrate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericWakeUpChars)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonLoad
            // 
            this.buttonLoad.Location = new System.Drawing.Point(12, 12);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(75, 23);
            this.buttonLoad.TabIndex = 0;
            this.buttonLoad.Text = "Load";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(93, 12);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(190, 17);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(26, 13);
            this.labelPort.TabIndex = 2;
            this.labelPort.Text = "Port";
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(222, 14);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(150, 20);
            this.textBoxPort.TabIndex = 3;
            // 
            // labelBaudrate
            // 
            this.labelBaudrate.AutoSize = true;
            this.labelBaudrate.Location = new System.Drawing.Point(386, 17);
            this.labelBaudrate.Name = "labelBaudrate";
            this.labelBaudrate.Size = new System.Drawing.Size(53, 13);
            this.labelBaudrate.TabIndex = 4;
            this.labelBaudrate.Text = "Baud rate";
            // 
            // numericBaudrate
            // 
            this.numericBaudrate.Location = new System.Drawing.Point(445, 14);
            this.numericBaudrate.Maximum = new decimal(new int[] {
            4000000,
            0,
            0,
            0});
            this.numericBaudrate.Name = "numericBaudrate";
            this.numericBaudrate.Size = new System.Drawing.Size(80, 20);
            this.numericBaudrate.TabIndex = 5;
            this.numericBaudrate.Value = new decimal(new int[] {
            115200,
            0,
            0,
            0});
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(540, 12);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(75, 23);
            this.buttonOpen.TabIndex = 6;
            this.buttonOpen.Text = "Open";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(621, 12);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 7;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelWakeUpChars
            // 
            this.labelWakeUpChars.AutoSize = true;
            this.labelWakeUpChars.Location = new System.Drawing.Point(712, 17);
            this.labelWakeUpChars.Name = "labelWakeUpChars";
            this.labelWakeUpChars.Size = new System.Drawing.Size(76, 13);
            this.labelWakeUpChars.TabIndex = 8;
            this.labelWakeUpChars.Text = "Wake-up chars";
            // 
            // numericWakeUpChars
            // 
            this.numericWakeUpChars.Location = new System.Drawing.Point(794, 14);
            this.numericWakeUpChars.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericWakeUpChars.Name = "numericWakeUpChars";
            this.numericWakeUpChars.Size = new System.Drawing.Size(60, 20);
            this.numericWakeUpChars.TabIndex = 9;
            this.numericWakeUpChars.ValueChanged += new System.EventHandler(this.numericWakeUpChars_ValueChanged);
            // 
            // listBoxEndpoints
            // 
            this.listBoxEndpoints.FormattingEnabled = true;
            this.listBoxEndpoints.Location = new System.Drawing.Point(12, 43);
            this.listBoxEndpoints.Name = "listBoxEndpoints";
            this.listBoxEndpoints.Size = new System.Drawing.Size(150, 199);
            this.listBoxEndpoints.TabIndex = 10;
            this.listBoxEndpoints.SelectedIndexChanged += new System.EventHandler(this.listBoxEndpoints_SelectedIndexChanged);
            // 
            // listBoxCommands
            // 
            this.listBoxCommands.FormattingEnabled = true;
            this.listBoxCommands.Location = new System.Drawing.Point(168, 43);
            this.listBoxCommands.Name = "listBoxCommands";
            this.listBoxCommands.Size = new System.Drawing.Size(150, 199);
            this.listBoxCommands.TabIndex = 11;
            this.listBoxCommands.SelectedIndexChanged += new System.EventHandler(this.listBoxCommands_SelectedIndexChanged);
            // 
            // propertyGridCmd
            // 
            this.propertyGridCmd.Location = new System.Drawing.Point(324, 43);
            this.propertyGridCmd.Name = "propertyGridCmd";
            this.propertyGridCmd.Size = new System.Drawing.Size(567, 199);
            this.propertyGridCmd.TabIndex = 12;
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(897, 43);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(75, 23);
            this.buttonSend.TabIndex = 13;
            this.buttonSend.Text = "Send";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // textBoxBytes
            // 
            this.textBoxBytes.Location = new System.Drawing.Point(12, 250);
            this.textBoxBytes.Name = "textBoxBytes";
            this.textBoxBytes.Size = new System.Drawing.Size(480, 20);
            this.textBoxBytes.TabIndex = 14;
            // 
            // checkBoxCrcIncluded
            // 
            this.checkBoxCrcIncluded.AutoSize = true;
            this.checkBoxCrcIncluded.Location = new System.Drawing.Point(498, 252);
            this.checkBoxCrcIncluded.Name = "checkBoxCrcIncluded";
            this.checkBoxCrcIncluded.Size = new System.Drawing.Size(90, 17);
            this.checkBoxCrcIncluded.TabIndex = 15;
            this.checkBoxCrcIncluded.Text = "CRC included";
            this.checkBoxCrcIncluded.UseVisualStyleBackColor = true;
            // 
            // checkBoxSlipEncoded
            // 
            this.checkBoxSlipEncoded.AutoSize = true;
            this.checkBoxSlipEncoded.Location = new System.Drawing.Point(598, 252);
            this.checkBoxSlipEncoded.Name = "checkBoxSlipEncoded";
            this.checkBoxSlipEncoded.Size = new System.Drawing.Size(92, 17);
            this.checkBoxSlipEncoded.TabIndex = 16;
            this.checkBoxSlipEncoded.Text = "SLIP encoded";
            this.checkBoxSlipEncoded.UseVisualStyleBackColor = true;
            // 
            // buttonAnalyze
            // 
            this.buttonAnalyze.Location = new System.Drawing.Point(716, 248);
            this.buttonAnalyze.Name = "buttonAnalyze";
            this.buttonAnalyze.Size = new System.Drawing.Size(75, 23);
            this.buttonAnalyze.TabIndex = 17;
            this.buttonAnalyze.Text = "Analyze";
            this.buttonAnalyze.UseVisualStyleBackColor = true;
            this.buttonAnalyze.Click += new System.EventHandler(this.buttonAnalyze_Click);
            // 
            // buttonSendBytes
            // 
            this.buttonSendBytes.Location = new System.Drawing.Point(797, 248);
            this.buttonSendBytes.Name = "buttonSendBytes";
            this.buttonSendBytes.Size = new System.Drawing.Size(75, 23);
            this.buttonSendBytes.TabIndex = 18;
            this.buttonSendBytes.Text = "Send bytes";
            this.buttonSendBytes.UseVisualStyleBackColor = true;
            this.buttonSendBytes.Click += new System.EventHandler(this.buttonSendBytes_Click);
            // 
            // textBoxOutput
            // 
            this.textBoxOutput.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.textBoxOutput.Location = new System.Drawing.Point(12, 279);
            this.textBoxOutput.Multiline = true;
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.ReadOnly = true;
            this.textBoxOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxOutput.Size = new System.Drawing.Size(620, 370);
            this.textBoxOutput.TabIndex = 19;
            this.textBoxOutput.WordWrap = false;
            // 
            // textBoxSniffer
            // 
            this.textBoxSniffer.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.textBoxSniffer.Location = new System.Drawing.Point(638, 279);
            this.textBoxSniffer.Multiline = true;
            this.textBoxSniffer.Name = "textBoxSniffer";
            this.textBoxSniffer.ReadOnly = true;
            this.textBoxSniffer.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxSniffer.Size = new System.Drawing.Size(334, 370);
            this.textBoxSniffer.TabIndex = 20;
            this.textBoxSniffer.WordWrap = false;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 661);
            this.Controls.Add(this.textBoxSniffer);
            this.Controls.Add(this.textBoxOutput);
            this.Controls.Add(this.buttonSendBytes);
            this.Controls.Add(this.buttonAnalyze);
            this.Controls.Add(this.checkBoxSlipEncoded);
            this.Controls.Add(this.checkBoxCrcIncluded);
            this.Controls.Add(this.textBoxBytes);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.propertyGridCmd);
            this.Controls.Add(this.listBoxCommands);
            this.Controls.Add(this.listBoxEndpoints);
            this.Controls.Add(this.numericWakeUpChars);
            this.Controls.Add(this.labelWakeUpChars);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.numericBaudrate);
            this.Controls.Add(this.labelBaudrate);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonLoad);
            this.Name = "Form1";
            this.Text = "WelteZo";
            ((System.ComponentModel.ISupportInitialize)(this.numericBaudrate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericWakeUpChars)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonLoad;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.Label labelBaudrate;
        private System.Windows.Forms.NumericUpDown numericBaudrate;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelWakeUpChars;
        private System.Windows.Forms.NumericUpDown numericWakeUpChars;
        private System.Windows.Forms.ListBox listBoxEndpoints;
        private System.Windows.Forms.ListBox listBoxCommands;
        private System.Windows.Forms.PropertyGrid propertyGridCmd;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.TextBox textBoxBytes;
        private System.Windows.Forms.CheckBox checkBoxCrcIncluded;
        private System.Windows.Forms.CheckBox checkBoxSlipEncoded;
        private System.Windows.Forms.Button buttonAnalyze;
        private System.Windows.Forms.Button buttonSendBytes;
        private System.Windows.Forms.TextBox textBoxOutput;
        private System.Windows.Forms.TextBox textBoxSniffer;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
