using System;
using System.Drawing;
using System.Windows.Forms;
using SetupNS.Properties;

namespace SetupNS
{
	/// <summary>
	/// A user control to show a Help button with a help image that appears when the user clicks it
	/// within a dialog.
	/// </summary>
	public class HelpButtonCtrl : UserControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonHelp;

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public HelpButtonCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.buttonHelp.Click += new System.EventHandler( OpenHelpDialog );
		}

		public Bitmap HelpImage { get; set; }


		private void OpenHelpDialog( System.Object sender, System.EventArgs e )
		{
			// With no image set, clicking the button does nothing.
			if ( HelpImage == null )
				return;

			// Builds a modal dialog on demand that shows HelpImage with an OK button; it is
			// disposed when it closes.
			using( Form dlg = new Form() )
			{
				dlg.Text = Resources.HelpDlgTitle;
				dlg.StartPosition = FormStartPosition.CenterScreen;

				PictureBox img = new PictureBox();
				img.Dock = DockStyle.Fill;
				img.Image = HelpImage;
				Button btn = new Button();
				btn.Text = Resources.Ok;
				btn.Height = 30;
				btn.Dock = DockStyle.Bottom;
				btn.DialogResult = DialogResult.OK;

				dlg.Controls.Add( img );
				dlg.Controls.Add( btn );

				// The extra 40 pixels of height allow for the title bar and borders, so the whole
				// image stays visible above the button.
				dlg.Height = HelpImage.Height + btn.Height;
				dlg.Height += 40;
				dlg.Width = HelpImage.Width;
				dlg.Width += 17; // 17 is the width of the vertical scroll bar.
				dlg.ShowDialog();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonHelp
			// 
			this.buttonHelp.BackgroundImage = global::SetupNS.Properties.Resources.help;
			this.buttonHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.buttonHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonHelp.FlatStyle = FlatStyle.Flat;
			this.buttonHelp.Location = new System.Drawing.Point( 0, 0 );
			this.buttonHelp.Margin = new System.Windows.Forms.Padding( 0 );
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size( 17, 17 );
			this.buttonHelp.TabIndex = 0;
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// HelpButtonCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.buttonHelp );
			this.ForeColor = System.Drawing.SystemColors.Control;
			this.Margin = new System.Windows.Forms.Padding( 0 );
			this.Name = "HelpButtonCtrl";
			this.Size = new System.Drawing.Size( 17, 17 );
			this.ResumeLayout( false );

		}
	}
}
