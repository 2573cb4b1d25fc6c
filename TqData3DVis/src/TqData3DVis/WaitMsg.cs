#region USES
using System.Drawing;
using System.Windows.Forms;
#endregion USES

namespace TqData3DVis
{
    /// <summary>
    /// Modeless "please wait" box with a progress bar, shown over its owner while the data are
    /// rendered.
    /// </summary>
    public class WaitMsg : Form
    {
        private Label m_lblMsg;
        private ProgressBar m_progressBar;

        public WaitMsg()
        {
            m_lblMsg = new Label();
            m_lblMsg.Text = "Rendering data, please wait...";
            m_lblMsg.Location = new Point(10, 10);
            m_lblMsg.Size = new Size(180, 16);

            m_progressBar = new ProgressBar();
            m_progressBar.Location = new Point(10, 32);
            m_progressBar.Size = new Size(180, 16);

            Controls.Add(m_lblMsg);
            Controls.Add(m_progressBar);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(200, 58);
            Text = "Please wait";
        }

        /// <summary>
        /// Places the box at location, given in the owner's client coordinates, and empties the bar
        /// for steps calls of UpdateBar.
        /// </summary>
        public void Init(Point location, int steps)
        {
            Location = (Owner != null) ? Owner.PointToScreen(location) : location;
            m_progressBar.Minimum = 0;
            m_progressBar.Maximum = steps;
            m_progressBar.Value = 0;
            Refresh();
        }

        /// <summary>
        /// Advances the bar by one step.
        /// </summary>
        public void UpdateBar()
        {
            if (m_progressBar.Value < m_progressBar.Maximum)
                m_progressBar.Value++;
            m_progressBar.Refresh();
        }
    }
}
