using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;

namespace DskMgr.HTGL
{
    /// <summary>
    /// The statistics window that CXPM and CPCX share: a read-only grid that the derived window's
    /// query fills from the orders in the date range whose day status equals DataMode.
    /// </summary>
    internal abstract class StatWnd : UserControl
    {
        /// <summary>
        /// The order items (i) and dishes (m) of the orders (o) in the range and mode; the derived
        /// query goes on with its own filter.
        /// </summary>
        protected const string OrderItems = "FROM orderitem i JOIN orders o ON o.id = i.orderid JOIN menu m ON m.id = i.menuid " +
            "WHERE o.ordertime BETWEEN @start AND @end AND o.daystatus = @mode ";

        private readonly DataGridView m_grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
        private DataTable m_table = new DataTable();
        private DateTime m_dtStart = DateTime.Today;
        private DateTime m_dtEnd = DateTime.Today.AddDays(1).AddSeconds(-1);
        private bool m_bInitFinish;
        private int[] m_widths = new int[0];

        protected StatWnd()
        {
            Controls.Add(m_grid);
            // The grid lays its columns out anew when it binds, also once its handle is created.
            m_grid.DataBindingComplete += delegate { ApplyWidths(); };
        }

        internal string ConnString { get; set; }

        internal string AppPath { get; set; }

        public HXMS_Control.DataStatMode DataMode { get; set; }

        public HXMS_Control.OnCreateNewMgr CreateNewMgr { get; set; }

        public HXMS_Control.ShowNewMgrWnd ShowMgrWnd { get; set; }

        public HXMS_Control.ShowStatusText ShowStatusText { get; set; }

        protected abstract string Query { get; }

        protected abstract void AddFilter(MySqlParameterCollection parameters);

        private string StatusText
        {
            get { return "共 " + m_table.Rows.Count + " 条记录"; }
        }

        private string StatusFile
        {
            get { return Path.Combine(AppPath, GetType().Name + ".ui"); }
        }

        public void SetDateTime(DateTime start, DateTime end)
        {
            m_dtStart = start;
            m_dtEnd = end;
        }

        public void GetDateTime(ref DateTime start, ref DateTime end)
        {
            start = m_dtStart;
            end = m_dtEnd;
        }

        public void InitFinish()
        {
            m_bInitFinish = true;
        }

        public void Search()
        {
            // Until the host has finished setting the window up, a change of range or mode does not query.
            if (!m_bInitFinish)
            {
                return;
            }

            var table = new DataTable();
            using (var conn = new MySqlConnection(ConnString))
            using (var cmd = new MySqlCommand(Query, conn))
            {
                cmd.Parameters.AddWithValue("@start", m_dtStart);
                cmd.Parameters.AddWithValue("@end", m_dtEnd);
                cmd.Parameters.AddWithValue("@mode", (int)DataMode);
                AddFilter(cmd.Parameters);
                new MySqlDataAdapter(cmd).Fill(table);
            }

            m_table = table;
            m_grid.DataSource = table;
            ShowStatusText?.Invoke(StatusText);
        }

        /// <summary>
        /// Toolbar commands: 1 refreshes and returns the status text, 2 returns the rows as text with
        /// tab-separated cells under a line of column titles; any other returns an empty string.
        /// </summary>
        public string ExecCmd(int nCmd, int nParam)
        {
            switch (nCmd)
            {
                case 1:
                    Search();
                    return StatusText;
                case 2:
                    var text = new System.Text.StringBuilder();
                    text.AppendLine(string.Join("\t", m_table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                    foreach (DataRow row in m_table.Rows)
                    {
                        text.AppendLine(string.Join("\t", row.ItemArray));
                    }

                    return text.ToString();
                default:
                    return string.Empty;
            }
        }

        public void LoadStatus()
        {
            if (File.Exists(StatusFile))
            {
                m_widths = File.ReadAllText(StatusFile).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                ApplyWidths();
            }
        }

        public void SaveStatus()
        {
            File.WriteAllText(StatusFile, string.Join(",", m_grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Width)));
        }

        private void ApplyWidths()
        {
            for (int i = 0; i < m_widths.Length && i < m_grid.Columns.Count; i++)
            {
                m_grid.Columns[i].Width = m_widths[i];
            }
        }
    }
}
