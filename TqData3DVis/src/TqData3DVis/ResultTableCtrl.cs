#region USES
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion USES

namespace TqData3DVis
{
    /// <summary>
    /// A titled table of rows: a DataGridView under a title label. Whole rows are selected; a click
    /// on a button column cell raises OnCellButtonClick and sorting the rows by a column header
    /// raises OnRowOrderChanged.
    /// </summary>
    public class ResultTableCtrl : UserControl
    {
        private Label m_lblTitle;
        private DataGridView m_Grid;
        private uint[] m_PinnedColumns = new uint[0];

        public event DataGridViewCellEventHandler OnCellButtonClick;
        public event EventHandler OnRowOrderChanged;

        public ResultTableCtrl()
        {
            m_lblTitle = new Label();
            m_lblTitle.Dock = DockStyle.Top;
            m_lblTitle.Height = 16;
            m_lblTitle.Font = new Font(Font, FontStyle.Bold);

            m_Grid = new DataGridView();
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.AllowUserToAddRows = false;
            m_Grid.AllowUserToDeleteRows = false;
            m_Grid.AllowUserToResizeRows = false;
            m_Grid.RowHeadersVisible = false;
            m_Grid.ReadOnly = true;
            m_Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_Grid.ColumnAdded += new DataGridViewColumnEventHandler(m_Grid_ColumnAdded);
            m_Grid.CellClick += new DataGridViewCellEventHandler(m_Grid_CellClick);
            m_Grid.Sorted += new EventHandler(m_Grid_Sorted);

            Controls.Add(m_Grid);
            Controls.Add(m_lblTitle);
        }

        public DataGridView GridView
        {
            get { return m_Grid; }
        }
        public DataGridViewColumnCollection Columns
        {
            get { return m_Grid.Columns; }
        }
        public DataGridViewRowCollection Rows
        {
            get { return m_Grid.Rows; }
        }
        public bool MultiSelect
        {
            get { return m_Grid.MultiSelect; }
            set { m_Grid.MultiSelect = value; }
        }
        public object DataSource
        {
            get { return m_Grid.DataSource; }
            set { m_Grid.DataSource = value; }
        }
        public string Title
        {
            get { return m_lblTitle.Text; }
            set { m_lblTitle.Text = value; }
        }
        /// <summary>
        /// Indices of the columns that stay in place when the table scrolls sideways; they apply to
        /// columns added later too.
        /// </summary>
        public uint[] PinnedColumns
        {
            get { return m_PinnedColumns; }
            set
            {
                m_PinnedColumns = value ?? new uint[0];
                foreach (DataGridViewColumn col in m_Grid.Columns)
                    col.Frozen = IsPinned(col.Index);
            }
        }

        /// <summary>
        /// Adds a column of buttons labelled text; its clicks are reported by OnCellButtonClick.
        /// </summary>
        public void AddButtonColumn(string text, string header, Color color)
        {
            DataGridViewButtonColumn btnCol = new DataGridViewButtonColumn();
            btnCol.Text = text;
            btnCol.UseColumnTextForButtonValue = true;
            btnCol.HeaderText = header;
            btnCol.Name = header;
            btnCol.FlatStyle = FlatStyle.Flat;
            btnCol.DefaultCellStyle.BackColor = color;
            m_Grid.Columns.Add(btnCol);
        }

        /// <summary>
        /// Widens the last column over the room the other columns leave, e.g. after rows were
        /// added or removed and the vertical scroll bar came or went.
        /// </summary>
        public void ResizeControl()
        {
            int nCols = m_Grid.Columns.Count;
            if (nCols == 0)
                return;
            int usedWidth = 0;
            for (int nCol = 0; nCol < nCols - 1; nCol++)
                usedWidth += m_Grid.Columns[nCol].Width;
            int room = m_Grid.DisplayRectangle.Width - usedWidth;
            if (room > m_Grid.Columns[nCols - 1].MinimumWidth)
                m_Grid.Columns[nCols - 1].Width = room;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (m_Grid != null)
                ResizeControl();
        }

        private bool IsPinned(int colIndex)
        {
            return Array.IndexOf(m_PinnedColumns, (uint)colIndex) >= 0;
        }

        private void m_Grid_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            if (IsPinned(e.Column.Index))
                e.Column.Frozen = true;
        }

        private void m_Grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0 && m_Grid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && OnCellButtonClick != null)
                OnCellButtonClick(this, e);
        }

        private void m_Grid_Sorted(object sender, EventArgs e)
        {
            if (OnRowOrderChanged != null)
                OnRowOrderChanged(this, EventArgs.Empty);
        }
    }
}
