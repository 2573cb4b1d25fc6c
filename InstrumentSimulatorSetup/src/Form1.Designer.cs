namespace InstrumentSimulatorSetup
{
    partial class Form1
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
            this.comboBoxInstrumentType = new System.Windows.Forms.ComboBox();
            this.labelInstrumentType = new System.Windows.Forms.Label();
            this.checkBoxUseSimulator = new System.Windows.Forms.CheckBox();
            this.checkBoxSeriesSimulator = new System.Windows.Forms.CheckBox();
            this.textBoxSeriesFilename = new System.Windows.Forms.TextBox();
            this.labelSeriesFilename = new System.Windows.Forms.Label();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.groupBoxSimulator = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groupBoxSeries = new System.Windows.Forms.GroupBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxiS5 = new System.Windows.Forms.GroupBox();
            this.radioButtonAdvancedOMNIC = new System.Windows.Forms.RadioButton();
            this.radioButtonBasicOMNIC = new System.Windows.Forms.RadioButton();
            this.groupBoxSimulator.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxSeries.SuspendLayout();
            this.groupBoxiS5.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxInstrumentType
            // 
            this.comboBoxInstrumentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInstrumentType.FormattingEnabled = true;
            this.comboBoxInstrumentType.Items.AddRange(new object[] {
            "iS5",
            "iS10",
            "iS50",
            "6700"});
            this.comboBoxInstrumentType.Location = new System.Drawing.Point(106, 5);
            this.comboBoxInstrumentType.Name = "comboBoxInstrumentType";
            this.comboBoxInstrumentType.Size = new System.Drawing.Size(169, 21);
            this.comboBoxInstrumentType.TabIndex = 0;
            this.comboBoxInstrumentType.SelectedIndexChanged += new System.EventHandler(this.comboBoxInstrumentType_SelectedIndexChanged);
            // 
            // labelInstrumentType
            // 
            this.labelInstrumentType.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelInstrumentType.Location = new System.Drawing.Point(7, 6);
            this.labelInstrumentType.Name = "labelInstrumentType";
            this.labelInstrumentType.Size = new System.Drawing.Size(94, 18);
            this.labelInstrumentType.TabIndex = 1;
            this.labelInstrumentType.Text = "Instrument type:";
            this.labelInstrumentType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBoxUseSimulator
            // 
            this.checkBoxUseSimulator.AutoSize = true;
            this.checkBoxUseSimulator.Location = new System.Drawing.Point(7, 19);
            this.checkBoxUseSimulator.Name = "checkBoxUseSimulator";
            this.checkBoxUseSimulator.Size = new System.Drawing.Size(89, 17);
            this.checkBoxUseSimulator.TabIndex = 2;
            this.checkBoxUseSimulator.Text = "Use simulator";
            this.checkBoxUseSimulator.UseVisualStyleBackColor = true;
            // 
            // checkBoxSeriesSimulator
            // 
            this.checkBoxSeriesSimulator.AutoSize = true;
            this.checkBoxSeriesSimulator.Location = new System.Drawing.Point(11, 22);
            this.checkBoxSeriesSimulator.Name = "checkBoxSeriesSimulator";
            this.checkBoxSeriesSimulator.Size = new System.Drawing.Size(119, 17);
            this.checkBoxSeriesSimulator.TabIndex = 3;
            this.checkBoxSeriesSimulator.Text = "Use series simulator";
            this.checkBoxSeriesSimulator.UseVisualStyleBackColor = true;
            this.checkBoxSeriesSimulator.CheckedChanged += new System.EventHandler(this.checkBoxSeriesSimulator_CheckedChanged);
            // 
            // textBoxSeriesFilename
            // 
            this.textBoxSeriesFilename.Location = new System.Drawing.Point(108, 42);
            this.textBoxSeriesFilename.Name = "textBoxSeriesFilename";
            this.textBoxSeriesFilename.Size = new System.Drawing.Size(373, 20);
            this.textBoxSeriesFilename.TabIndex = 4;
            this.textBoxSeriesFilename.Text = "c:\\my documents\\Omnic\\Spectra\\GC-IR Series.srs";
            // 
            // labelSeriesFilename
            // 
            this.labelSeriesFilename.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelSeriesFilename.Location = new System.Drawing.Point(12, 43);
            this.labelSeriesFilename.Name = "labelSeriesFilename";
            this.labelSeriesFilename.Size = new System.Drawing.Size(94, 18);
            this.labelSeriesFilename.TabIndex = 5;
            this.labelSeriesFilename.Text = "Series filename:";
            this.labelSeriesFilename.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(487, 40);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(72, 21);
            this.buttonBrowse.TabIndex = 6;
            this.buttonBrowse.Text = "Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // groupBoxSimulator
            // 
            this.groupBoxSimulator.Controls.Add(this.groupBox1);
            this.groupBoxSimulator.Controls.Add(this.checkBoxUseSimulator);
            this.groupBoxSimulator.Location = new System.Drawing.Point(7, 115);
            this.groupBoxSimulator.Name = "groupBoxSimulator";
            this.groupBoxSimulator.Size = new System.Drawing.Size(566, 49);
            this.groupBoxSimulator.TabIndex = 7;
            this.groupBoxSimulator.TabStop = false;
            this.groupBoxSimulator.Text = "Instrument Simulator";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Location = new System.Drawing.Point(8, -50);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(566, 49);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Instrument Simulator";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(7, 19);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(89, 17);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "Use simulator";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // groupBoxSeries
            // 
            this.groupBoxSeries.Controls.Add(this.textBoxSeriesFilename);
            this.groupBoxSeries.Controls.Add(this.checkBoxSeriesSimulator);
            this.groupBoxSeries.Controls.Add(this.buttonBrowse);
            this.groupBoxSeries.Controls.Add(this.labelSeriesFilename);
            this.groupBoxSeries.Location = new System.Drawing.Point(7, 174);
            this.groupBoxSeries.Name = "groupBoxSeries";
            this.groupBoxSeries.Size = new System.Drawing.Size(566, 72);
            this.groupBoxSeries.TabIndex = 8;
            this.groupBoxSeries.TabStop = false;
            this.groupBoxSeries.Text = "Series";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(7, 256);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(104, 28);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(145, 256);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(104, 28);
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxiS5
            // 
            this.groupBoxiS5.Controls.Add(this.radioButtonAdvancedOMNIC);
            this.groupBoxiS5.Controls.Add(this.radioButtonBasicOMNIC);
            this.groupBoxiS5.Location = new System.Drawing.Point(7, 41);
            this.groupBoxiS5.Name = "groupBoxiS5";
            this.groupBoxiS5.Size = new System.Drawing.Size(566, 66);
            this.groupBoxiS5.TabIndex = 11;
            this.groupBoxiS5.TabStop = false;
            this.groupBoxiS5.Text = "iS5 Items";
            // 
            // radioButtonAdvancedOMNIC
            // 
            this.radioButtonAdvancedOMNIC.AutoSize = true;
            this.radioButtonAdvancedOMNIC.Location = new System.Drawing.Point(11, 41);
            this.radioButtonAdvancedOMNIC.Name = "radioButtonAdvancedOMNIC";
            this.radioButtonAdvancedOMNIC.Size = new System.Drawing.Size(112, 17);
            this.radioButtonAdvancedOMNIC.TabIndex = 1;
            this.radioButtonAdvancedOMNIC.TabStop = true;
            this.radioButtonAdvancedOMNIC.Text = "Advanced OMNIC";
            this.radioButtonAdvancedOMNIC.UseVisualStyleBackColor = true;
            // 
            // radioButtonBasicOMNIC
            // 
            this.radioButtonBasicOMNIC.AutoSize = true;
            this.radioButtonBasicOMNIC.Location = new System.Drawing.Point(11, 19);
            this.radioButtonBasicOMNIC.Name = "radioButtonBasicOMNIC";
            this.radioButtonBasicOMNIC.Size = new System.Drawing.Size(89, 17);
            this.radioButtonBasicOMNIC.TabIndex = 0;
            this.radioButtonBasicOMNIC.TabStop = true;
            this.radioButtonBasicOMNIC.Text = "Basic OMNIC";
            this.radioButtonBasicOMNIC.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 292);
            this.Controls.Add(this.groupBoxiS5);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxSeries);
            this.Controls.Add(this.groupBoxSimulator);
            this.Controls.Add(this.labelInstrumentType);
            this.Controls.Add(this.comboBoxInstrumentType);
            this.Name = "Form1";
            this.Text = "OMNIC Instrument Config";
            this.groupBoxSimulator.ResumeLayout(false);
            this.groupBoxSimulator.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxSeries.ResumeLayout(false);
            this.groupBoxSeries.PerformLayout();
            this.groupBoxiS5.ResumeLayout(false);
            this.groupBoxiS5.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox comboBoxInstrumentType;
        private System.Windows.Forms.Label labelInstrumentType;
        private System.Windows.Forms.CheckBox checkBoxUseSimulator;
        private System.Windows.Forms.CheckBox checkBoxSeriesSimulator;
        private System.Windows.Forms.TextBox textBoxSeriesFilename;
        private System.Windows.Forms.Label labelSeriesFilename;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.GroupBox groupBoxSimulator;
        private System.Windows.Forms.GroupBox groupBoxSeries;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.GroupBox groupBoxiS5;
        private System.Windows.Forms.RadioButton radioButtonBasicOMNIC;
        private System.Windows.Forms.RadioButton radioButtonAdvancedOMNIC;
    }
}
