/*
 * Builds its label and button in code and gives the OK button three roles. It is both Accept and
 * Cancel button, so Enter and Esc close the box, and its click handler calls Close. Closing by any
 * route reaches OnFormClosed, which reports the close to the feedback object.
 */
#region USES
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
#endregion USES

namespace TqData3DVis
{
    /// <summary>
    /// Modeless box naming the program and its version; tells the main form when it closes.
    /// </summary>
    public class AboutDlg : Form
    {
        private IMainFormFeedBack m_FeedBack;

        public AboutDlg(IMainFormFeedBack feedBack)
        {
            m_FeedBack = feedBack;
            AssemblyName asmName = typeof(AboutDlg).Assembly.GetName();

            Label lblText = new Label();
            lblText.Text = asmName.Name + "\nVersion " + asmName.Version.ToString() + "\n\n3D view of the samples of a sample file";
            lblText.Location = new Point(12, 12);
            lblText.Size = new Size(260, 70);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Location = new Point(197, 88);
            // A form shown with Show rather than ShowDialog is not closed by a button's
            // DialogResult, so the click handler calls Close as well.
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Click += new EventHandler(btnOK_Click);

            Controls.Add(lblText);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
            CancelButton = btnOK;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(284, 122);
            Text = "About " + asmName.Name;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // A null feedback object is allowed; the box then closes without telling anyone.
            if (m_FeedBack != null)
                m_FeedBack.AboutClosed();
        }
    }
}
