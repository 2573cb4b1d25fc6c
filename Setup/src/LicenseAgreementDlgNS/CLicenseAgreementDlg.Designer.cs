namespace LicenseAgreementDlgNS
{
    partial class CLicenseAgreementDlg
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CLicenseAgreementDlg));
            this.rbAgree = new System.Windows.Forms.RadioButton();
            this.rbNotAgree = new System.Windows.Forms.RadioButton();
            this.rtbEULA = new System.Windows.Forms.RichTextBox();
            this.lblInfo = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rbAgree
            // 
            resources.ApplyResources(this.rbAgree, "rbAgree");
            this.rbAgree.Name = "rbAgree";
            this.rbAgree.CheckedChanged += new System.EventHandler(this.rbAgree_CheckedChanged);
            // 
            // rbNotAgree
            // 
            resources.ApplyResources(this.rbNotAgree, "rbNotAgree");
            this.rbNotAgree.Name = "rbNotAgree";
            this.rbNotAgree.CheckedChanged += new System.EventHandler(this.rbNotAgree_CheckedChanged);
            // 
            // rtbEULA
            // 
            this.rtbEULA.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.rtbEULA, "rtbEULA");
            this.rtbEULA.Name = "rtbEULA";
            this.rtbEULA.ReadOnly = true;
            this.rtbEULA.TabStop = false;
            // 
            // lblInfo
            // 
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.ReadOnly = true;
            this.lblInfo.TabStop = false;
            // 
            // CLicenseAgreementDlg
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.rtbEULA);
            this.Controls.Add(this.rbAgree);
            this.Controls.Add(this.rbNotAgree);
            this.Name = "CLicenseAgreementDlg";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CLicenseAgreementDlg_Layout);
            this.Controls.SetChildIndex(this.rbNotAgree, 0);
            this.Controls.SetChildIndex(this.rbAgree, 0);
            this.Controls.SetChildIndex(this.rtbEULA, 0);
            this.Controls.SetChildIndex(this.lblInfo, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton rbAgree;
        private System.Windows.Forms.RadioButton rbNotAgree;
        private System.Windows.Forms.RichTextBox rtbEULA;
        private System.Windows.Forms.RichTextBox lblInfo;
    }
}
