namespace TqData3DVis
{
  partial class NavigationControl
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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.lbl3DNavig = new System.Windows.Forms.Label();
      this.chart2DNavig1 = new Vis3DNavigation.Chart2DNavig();
      this.splitContainer2 = new System.Windows.Forms.SplitContainer();
      this.chart2DNavig2 = new Vis3DNavigation.Chart2DNavig();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.splitContainer2.Panel1.SuspendLayout();
      this.splitContainer2.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(0, 0);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.lbl3DNavig);
      this.splitContainer1.Panel1.Controls.Add(this.chart2DNavig1);
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
      this.splitContainer1.Size = new System.Drawing.Size(186, 521);
      this.splitContainer1.SplitterDistance = 241;
      this.splitContainer1.TabIndex = 3;
      // 
      // lbl3DNavig
      // 
      this.lbl3DNavig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.lbl3DNavig.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbl3DNavig.Location = new System.Drawing.Point(3, 3);
      this.lbl3DNavig.Name = "lbl3DNavig";
      this.lbl3DNavig.Size = new System.Drawing.Size(180, 13);
      this.lbl3DNavig.TabIndex = 1;
      this.lbl3DNavig.Text = "3D Navigation";
      this.lbl3DNavig.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // chart2DNavig1
      // 
      this.chart2DNavig1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.chart2DNavig1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.chart2DNavig1.GraphTitle = "XY view";
      this.chart2DNavig1.Location = new System.Drawing.Point(0, 19);
      this.chart2DNavig1.Name = "chart2DNavig1";
      this.chart2DNavig1.OriginPosition = Vis3DNavigation.GraphBoard.OriginPosition.BottomLeft;
      this.chart2DNavig1.Size = new System.Drawing.Size(186, 220);
      this.chart2DNavig1.TabIndex = 0;
      this.chart2DNavig1.ToolColor = System.Drawing.Color.Red;
      this.toolTip1.SetToolTip(this.chart2DNavig1, "Select a corner point and drag mouse to create a selection rectangle");
      this.chart2DNavig1.XAxisTitle = "X";
      this.chart2DNavig1.YAxisTitle = "Y";
      // 
      // splitContainer2
      // 
      this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer2.Location = new System.Drawing.Point(0, 0);
      this.splitContainer2.Name = "splitContainer2";
      this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContainer2.Panel1
      // 
      this.splitContainer2.Panel1.Controls.Add(this.chart2DNavig2);
      this.splitContainer2.Size = new System.Drawing.Size(186, 276);
      this.splitContainer2.SplitterDistance = 219;
      this.splitContainer2.TabIndex = 2;
      // 
      // chart2DNavig2
      // 
      this.chart2DNavig2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.chart2DNavig2.GraphTitle = "XZ view";
      this.chart2DNavig2.Location = new System.Drawing.Point(0, 0);
      this.chart2DNavig2.Name = "chart2DNavig2";
      this.chart2DNavig2.OriginPosition = Vis3DNavigation.GraphBoard.OriginPosition.BottomLeft;
      this.chart2DNavig2.Size = new System.Drawing.Size(186, 219);
      this.chart2DNavig2.TabIndex = 1;
      this.chart2DNavig2.ToolColor = System.Drawing.Color.Red;
      this.toolTip1.SetToolTip(this.chart2DNavig2, "Select a corner point and drag mouse to create a selection rectangle");
      this.chart2DNavig2.XAxisTitle = "X";
      this.chart2DNavig2.YAxisTitle = "Z";
      // 
      // NavigationControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Name = "NavigationControl";
      this.Size = new System.Drawing.Size(186, 521);
      this.Load += new System.EventHandler(this.NavigationControl_Load);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.NavigationControl_Paint);
      this.Resize += new System.EventHandler(this.NavigationControl_Resize);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.splitContainer2.Panel1.ResumeLayout(false);
      this.splitContainer2.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private Vis3DNavigation.Chart2DNavig chart2DNavig1;
    private Vis3DNavigation.Chart2DNavig chart2DNavig2;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.Label lbl3DNavig;
    private System.Windows.Forms.ToolTip toolTip1;
  }
}
