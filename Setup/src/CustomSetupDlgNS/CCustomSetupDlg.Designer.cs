using System.Windows.Forms;

namespace CustomSetupDlgNS
{
    partial class CCustomSetupDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCustomSetupDlg));
            this.btnDeselectAll = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.tabCustomInfo = new System.Windows.Forms.TabControl();
            this.tbpProducts = new System.Windows.Forms.TabPage();
            this.clbProducts = new System.Windows.Forms.CheckedListBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.tbpLogging = new System.Windows.Forms.TabPage();
            this.cbForceRemoveAll = new System.Windows.Forms.CheckBox();
            this.grpLogging = new System.Windows.Forms.GroupBox();
            this.cbEnableLogging = new System.Windows.Forms.CheckBox();
            this.pfLogging = new PathFieldNS.CPathField();
            this.tabCustomInfo.SuspendLayout();
            this.tbpProducts.SuspendLayout();
            this.tbpLogging.SuspendLayout();
            this.grpLogging.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDeselectAll
            // 
            resources.ApplyResources(this.btnDeselectAll, "btnDeselectAll");
            this.btnDeselectAll.Name = "btnDeselectAll";
            this.btnDeselectAll.Click += new System.EventHandler(this.btnDeselectAll_Click);
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // tabCustomInfo
            // 
            this.tabCustomInfo.Controls.Add(this.tbpProducts);
            this.tabCustomInfo.Controls.Add(this.tbpLogging);
            resources.ApplyResources(this.tabCustomInfo, "tabCustomInfo");
            this.tabCustomInfo.Name = "tabCustomInfo";
            this.tabCustomInfo.SelectedIndex = 0;
            // 
            // tbpProducts
            // 
            this.tbpProducts.Controls.Add(this.clbProducts);
            this.tbpProducts.Controls.Add(this.btnDeselectAll);
            this.tbpProducts.Controls.Add(this.btnSelectAll);
            this.tbpProducts.Controls.Add(this.lblInfo);
            resources.ApplyResources(this.tbpProducts, "tbpProducts");
            this.tbpProducts.Name = "tbpProducts";
            // 
            // clbProducts
            // 
            this.clbProducts.CheckOnClick = true;
            this.clbProducts.ForeColor = System.Drawing.SystemColors.ControlText;
            this.clbProducts.FormattingEnabled = true;
            resources.ApplyResources(this.clbProducts, "clbProducts");
            this.clbProducts.Name = "clbProducts";
            this.clbProducts.ThreeDCheckBoxes = true;
            this.clbProducts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.clbProducts_MouseUp);
            this.clbProducts.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.clbProducts_KeyPress);
            this.clbProducts.KeyUp += new System.Windows.Forms.KeyEventHandler(this.clbProducts_KeyUp);
            // 
            // lblInfo
            // 
            this.lblInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.Name = "lblInfo";
            // 
            // tbpLogging
            // 
            this.tbpLogging.Controls.Add(this.cbForceRemoveAll);
            this.tbpLogging.Controls.Add(this.grpLogging);
            resources.ApplyResources(this.tbpLogging, "tbpLogging");
            this.tbpLogging.Name = "tbpLogging";
            // 
            // cbForceRemoveAll
            // 
            resources.ApplyResources(this.cbForceRemoveAll, "cbForceRemoveAll");
            this.cbForceRemoveAll.Name = "cbForceRemoveAll";
            this.cbForceRemoveAll.UseVisualStyleBackColor = true;
            // 
            // grpLogging
            // 
            this.grpLogging.Controls.Add(this.cbEnableLogging);
            this.grpLogging.Controls.Add(this.pfLogging);
            this.grpLogging.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpLogging.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.grpLogging, "grpLogging");
            this.grpLogging.Name = "grpLogging";
            this.grpLogging.TabStop = false;
            // 
            // cbEnableLogging
            // 
            resources.ApplyResources(this.cbEnableLogging, "cbEnableLogging");
            this.cbEnableLogging.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbEnableLogging.Name = "cbEnableLogging";
            this.cbEnableLogging.CheckedChanged += new System.EventHandler(this.cbEnableLogging_CheckedChanged);
            // 
            // pfLogging
            // 
            this.pfLogging.FieldBtnText = ""; // Set via code
            this.pfLogging.FieldLabel = ""; // Set via code
            this.pfLogging.FieldValue = ""; // Set via code
            this.pfLogging.FolderBrowserDescription = ""; // Set via code
            resources.ApplyResources(this.pfLogging, "pfLogging");
            this.pfLogging.Name = "pfLogging";
            // 
            // CCustomSetupDlg
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabCustomInfo);
            this.Name = "CCustomSetupDlg";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CCustomSetupDlg_Layout);
            this.Controls.SetChildIndex(this.tabCustomInfo, 0);
            this.tabCustomInfo.ResumeLayout(false);
            this.tbpProducts.ResumeLayout(false);
            this.tbpLogging.ResumeLayout(false);
            this.grpLogging.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
