/*
 * Runs the desk manager's windows against a MySQL test database: each test writes a config into
 * its own temporary app path, loads it, and lays the rows down afresh. Rows drives a window
 * through range, History status, setup and load, then returns the export without its title line.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DskMgr;
using MySqlConnector;
using Xunit;

namespace DskMgr.Tests
{
    /// <summary>
    /// Each test lays down the same rows in dskmgr_test; the tests of one class run one at a time.
    /// </summary>
    public class WindowTests
    {
        private const string Conn = "Server=localhost;Database=dskmgr_test;User ID=dskmgr;Password=dskmgr";
        private static readonly DateTime Day = new DateTime(2026, 1, 10);
        private readonly string m_strAppPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly DskSubWnd m_mgr = new DskSubWnd();

        public WindowTests()
        {
            File.WriteAllText(Path.Combine(m_strAppPath, "DskMgr.cfg"), Conn);
            Assert.True(m_mgr.LoadCfgData(m_strAppPath));
            using (var conn = new MySqlConnection(Conn))
            {
                conn.Open();
                // Orders 1 and 2 lie on the range's bounds; 3 is the next day, 4 of the other day status.
                new MySqlCommand("DELETE FROM orderitem; DELETE FROM orders; DELETE FROM menu; DELETE FROM department;" +
                    "INSERT INTO department VALUES (1, '热菜'), (2, '凉菜');" +
                    "INSERT INTO menu VALUES (1, '宫保鸡丁', 1, 1), (2, '拍黄瓜', 2, 2), (3, '鱼香肉丝', 1, 1);" +
                    "INSERT INTO orders VALUES (1, 'A1', '2026-01-10 00:00:00', 1), (2, 'B2', '2026-01-10 23:59:59', 1)," +
                    " (3, 'C3', '2026-01-11 00:00:00', 1), (4, 'D4', '2026-01-10 12:00:00', 0);" +
                    "INSERT INTO orderitem VALUES (1, 1, 1, 2, 30), (2, 1, 2, 1, 10), (3, 2, 2, 3, 10), (4, 2, 3, 1, 88)," +
                    " (5, 3, 1, 10, 30), (6, 4, 1, 10, 30);", conn).ExecuteNonQuery();
            }
        }

        private static string[] Rows(IHoutai wnd)
        {
            // The range is 2026-01-10 00:00:00 to 23:59:59, which takes orders 1 and 2 on its
            // bounds and leaves out order 3; History (1) leaves out order 4, whose status is 0.
            wnd.SetDateTime(Day, Day.AddDays(1).AddSeconds(-1));
            wnd.SetDataStatus((int)HXMS_Control.DataStatMode.History);
            wnd.SetInitFinish();
            wnd.UpdateData();
            return wnd.Cmd(2, 0).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
        }

        [Fact]
        public void LoadCfgDataNeedsTheFile()
        {
            Assert.False(new DskSubWnd().LoadCfgData(Path.GetTempPath() + Guid.NewGuid()));
        }

        [Fact]
        public void RankingCountsTheRangeAndStatusBySortKeyAndCategory()
        {
            Houtai_CXPM wnd = m_mgr.NewCXPM();
            string strStatus = null;
            wnd.ShowStatusText = strText => strStatus = strText;
            wnd.UpdateData();
            // Setup is not finished yet, so the update reports no status text.
            Assert.Null(strStatus);
            // 拍黄瓜 sums items 2 and 3: 1 + 3 = 4, amount 40; 宫保鸡丁 only item 1: 2 × 30 = 60; 鱼香肉丝 1
            // × 88; by quantity that is 4, 2, 1.
            Assert.Equal(new[] { "拍黄瓜\t4\t40.00", "宫保鸡丁\t2\t60.00", "鱼香肉丝\t1\t88.00" }, Rows(wnd));
            Assert.Equal("共 3 条记录", strStatus);
            Assert.Equal("共 3 条记录", wnd.Cmd(1, 0));
            Assert.Equal(string.Empty, wnd.Cmd(3, 0));
            wnd.SetSortKey(1);
            // Sort key 1 ranks by amount: 88, 60, 40.
            Assert.Equal(new[] { "鱼香肉丝", "宫保鸡丁", "拍黄瓜" }, Rows(wnd).Select(r => r.Split('\t')[0]));
            // Category 1 leaves out 拍黄瓜, and the sort key stays 1.
            wnd.SetMenuLeibie(1);
            Assert.Equal(new[] { "鱼香肉丝", "宫保鸡丁" }, Rows(wnd).Select(r => r.Split('\t')[0]));
        }

        [Fact]
        public void OutputQueryListsItemsInTimeOrderByDepartment()
        {
            Houtai_CPCX wnd = m_mgr.NewCPCX();
            // The time column is cut off; order 1's items come before order 2's, each in item id
            // order.
            Assert.Equal(new[] { "A1\t宫保鸡丁\t2\t热菜", "A1\t拍黄瓜\t1\t凉菜", "B2\t拍黄瓜\t3\t凉菜", "B2\t鱼香肉丝\t1\t热菜" },
                Rows(wnd).Select(r => r.Substring(r.IndexOf('\t') + 1)));
            wnd.SetDepartment(2);
            // Department 2 leaves only 拍黄瓜, once at each table.
            Assert.Equal(new[] { "A1", "B2" }, Rows(wnd).Select(r => r.Split('\t')[1]));
        }

        [Fact]
        public void ColumnWidthsSavedByOneWindowApplyToTheNext()
        {
            IHoutai wnd = m_mgr.NewCXPM();
            Rows(wnd);
            var grid = (DataGridView)Control.FromHandle(wnd.GetHwnd()).Controls[0];
            grid.Columns[1].Width = 123;
            // The widths are saved under this test's app path, which the next window from the same
            // manager shares.
            wnd.SaveUIStatus();
            wnd.Delete();

            IHoutai next = m_mgr.NewCXPM();
            next.LoadUIStatus();
            // The widths are loaded before the grid binds its data, so this checks that they
            // survive the load.
            Rows(next);
            Assert.Equal(123, ((DataGridView)Control.FromHandle(next.GetHwnd()).Controls[0]).Columns[1].Width);
        }
    }
}
