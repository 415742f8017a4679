/*
 * Opens one statistics window from the desk manager: the output query if the first argument is
 * CPCX, otherwise the ranking. It sets the window's date range, day status and setup, then loads
 * its data. The window's control fills a form with refresh and export buttons and a status line.
 * Closing the form saves the UI status, and the window is deleted once the message loop ends.
 * Returns 1 when the config cannot be loaded.
 */
using System;
using System.Windows.Forms;
using DskMgr;

namespace DskHost
{
    /// <summary>
    /// An example host: does the desk manager's part for one window, which is not part of this code.
    /// DskHost.exe CXPM|CPCX [start] [end] [0|1]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var mgr = new DskSubWnd();
            if (!mgr.LoadCfgData(AppDomain.CurrentDomain.BaseDirectory))
            {
                Console.Error.WriteLine("DskMgr.cfg is missing or empty");
                return 1;
            }

            IHoutai wnd = args.Length > 0 && args[0] == "CPCX" ? (IHoutai)mgr.NewCPCX() : mgr.NewCXPM();
            var status = new StatusStrip();
            var label = new ToolStripStatusLabel();
            status.Items.Add(label);
            wnd.ShowStatusText = strText => label.Text = strText;
            // The default end is one second before tomorrow, so the range runs from today 00:00:00
            // to 23:59:59.
            wnd.SetDateTime(args.Length > 1 ? DateTime.Parse(args[1]) : DateTime.Today,
                args.Length > 2 ? DateTime.Parse(args[2]) : DateTime.Today.AddDays(1).AddSeconds(-1));
            wnd.SetDataStatus(args.Length > 3 ? int.Parse(args[3]) : (int)HXMS_Control.DataStatMode.Today);
            wnd.SetInitFinish();
            wnd.LoadUIStatus();
            wnd.UpdateData();

            string strTitle = null;
            wnd.GetWindowTitle(ref strTitle);
            var form = new Form { Text = strTitle, Width = 640, Height = 400 };
            Control view = Control.FromHandle(wnd.GetHwnd());
            view.Dock = DockStyle.Fill;
            var tools = new ToolStrip();
            tools.Items.Add("刷新", null, delegate { wnd.Cmd(1, 0); });
            tools.Items.Add("导出", null, delegate { Console.Write(wnd.Cmd(2, 0)); });
            form.Controls.AddRange(new Control[] { view, tools, status });
            form.FormClosing += delegate { wnd.SaveUIStatus(); };
            Application.Run(form);
            wnd.Delete();
            return 0;
        }
    }
}
