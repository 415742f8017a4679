/*
 * Builds report windows for a COM host: the Guid and DispId attributes fix the identities that
 * late-bound callers use, and DskSubWnd is the factory behind IDskSubWnd. LoadCfgData must run
 * first, because it fills the path and connection string that NewCXPM and NewCPCX copy into each
 * window they create. IHoutai is the contract every window shares, and each Houtai_* interface
 * adds its own setters. CHoutai_CXPM and CHoutai_CPCX adapt their HTGL base classes to these
 * interfaces, mostly by forwarding each call to a base member.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DskMgr
{
    /// <summary>
    /// Every member has an explicit value, running 100 through 115, so reordering the members does
    /// not change their numbers.
    /// </summary>
    public enum WndType
    {
        FTSK = 100,
        SSTJ = 101,
        YJFT = 102,
        SSSYTJ = 103,
        SYQK = 104,
        YYTJ = 105,
        CXPM = 106,
        ZDCX = 107,
        FTTJ = 108,
        CPLBXSTJ = 109,
        LSYYTJ = 110,
        CPLBSYTJ = 111,
        DAYSALE = 112,
        YGYJCX = 113,
        CPTJ = 114,
        CPCX = 115
    }

    /// <summary>
    /// COM callers that go through IDispatch find methods by these DispId numbers, so renumbering
    /// one changes which method a given id reaches.
    /// </summary>
    [Guid("BC39E32F-F697-491f-8864-8FF3F55D139A")]
    public interface IDskSubWnd
    {
        [DispId(1)]
        bool LoadCfgData(string strAppPath);

        [DispId(2)]
        HouTai_TableInfo NewFTSK();

        [DispId(3)]
        Houtai_SYQK NewSYQK();

        [DispId(4)]
        Houtai_YYTJ NewYYTJ();

        [DispId(5)]
        Houtai_CXPM NewCXPM();

        [DispId(6)]
        Houtai_FTTJ NewFTTJ();

        [DispId(7)]
        Houtai_CPLBXSTJ NewCPLBXSTJ();

        [DispId(8)]
        Houtai_CPLBSYTJ NewCPLBSYTJ();

        [DispId(9)]
        Houtai_DAYSALE NewDaySale();

        [DispId(10)]
        Houtai_YGYJCX NewYGYJ();

        [DispId(11)]
        Houtai_CPTJ NewCPTJ();

        [DispId(12)]
        Houtai_CPCX NewCPCX();

        [DispId(13)]
        IHoutai NewYYQK();

        [DispId(14)]
        IHoutai NewOrderSearch();
    }

    /// <summary>
    /// The class the host creates: LoadCfgData reads the connection string from DskMgr.cfg in the
    /// application folder, and each New… hands the host a window that queries with it.
    /// </summary>
    public class DskSubWnd : IDskSubWnd
    {
        /// <summary>
        /// Set by LoadCfgData once the config file is found; it stays null until then.
        /// </summary>
        private string m_strAppPath;
        /// <summary>
        /// Holds the whole trimmed text of DskMgr.cfg. It is null before any load, and it is an
        /// empty string if the file held only whitespace.
        /// </summary>
        private string m_strConn;

        /// <summary>
        /// Returns true only when the file exists and holds something other than whitespace. When
        /// the file is missing, both fields keep whatever an earlier call left in them.
        /// </summary>
        public bool LoadCfgData(string strAppPath)
        {
            // Path.Combine throws ArgumentNullException when strAppPath is null, so a null path
            // fails here rather than returning false.
            string strFile = Path.Combine(strAppPath, "DskMgr.cfg");
            if (!File.Exists(strFile))
            {
                return false;
            }

            m_strAppPath = strAppPath;
            // The entire file is taken as the connection string. Trim strips a trailing newline,
            // so a file holding "abc\r\n" yields "abc".
            m_strConn = File.ReadAllText(strFile).Trim();
            // Both fields are already assigned at this point, so a whitespace-only file returns
            // false yet leaves AppPath set and the connection string empty.
            return m_strConn.Length > 0;
        }

        public Houtai_CXPM NewCXPM()
        {
            // Object initializers run after the constructor, so the base constructor cannot see
            // ConnString or AppPath. If LoadCfgData has not succeeded, they are null.
            return new CHoutai_CXPM { ConnString = m_strConn, AppPath = m_strAppPath };
        }

        public Houtai_CPCX NewCPCX()
        {
            // Same construction as NewCXPM, and the same null values apply before a successful
            // load.
            return new CHoutai_CPCX { ConnString = m_strConn, AppPath = m_strAppPath };
        }

        public HouTai_TableInfo NewFTSK()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Houtai_SYQK NewSYQK()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Houtai_YYTJ NewYYTJ()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Houtai_FTTJ NewFTTJ()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Houtai_CPLBXSTJ NewCPLBXSTJ()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Houtai_CPLBSYTJ NewCPLBSYTJ()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Houtai_DAYSALE NewDaySale()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Houtai_YGYJCX NewYGYJ()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Houtai_CPTJ NewCPTJ()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IHoutai NewYYQK()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IHoutai NewOrderSearch()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    [Guid("F50374FC-F351-48ee-9BD7-75AD48691BB9")]
    public interface HouTai_TableInfo : IHoutai
    {
        [DispId(10)]
        void SetOrderListInfo(int yyeid, int dayid);

        [DispId(11)]
        void SetTableIDs(string strIDs);
    }

    [Guid("BCB540AC-F40C-4e15-B0E5-E75AFED6FE5E")]
    public interface Houtai_CPLBSYTJ : IHoutai
    {
        [DispId(10)]
        void SetShowParam(int nMode);

        [DispId(11)]
        void SetStatisticsMode(int nType);
    }

    [Guid("11C9770F-C21B-4e24-B31B-EA493A2DE6F9")]
    public interface Houtai_CPLBXSTJ : IHoutai
    {
        [DispId(10)]
        void SetShowMode(int nMode);
    }

    [Guid("EB182B91-EECC-4ab5-962F-60FCD3D82CE4")]
    public interface Houtai_CPTJ : IHoutai
    {
        [DispId(10)]
        void SetRule(int nRule);

        [DispId(11)]
        void SetWorker(int nYGID);
    }

    [Guid("5120DCE5-4230-4bbe-B5B8-68796140DF28")]
    public interface Houtai_CXPM : IHoutai
    {
        [DispId(10)]
        void SetSortKey(int nType);

        [DispId(11)]
        void SetMenuLeibie(int nID);
    }

    [Guid("6528D407-6954-4e34-8A07-7614CC714A97")]
    public interface Houtai_DAYSALE : IHoutai
    {
        [DispId(10)]
        void SetDay(DateTime dt);
    }

    [Guid("D65BCE67-47E2-41b3-B673-625C6A45A346")]
    public interface Houtai_YGYJCX : IHoutai
    {
        [DispId(10)]
        void SetStatisticsMode(int nType);
    }

    [Guid("48797FE1-670B-4a7b-A551-7AF197F45B06")]
    public interface Houtai_SYQK : IHoutai
    {
        [DispId(10)]
        void SetStatisticstypes(int nType);
    }

    [Guid("29586A98-FEBF-4951-89B7-E00EB171E927")]
    public interface Houtai_YYTJ : IHoutai
    {
        [DispId(10)]
        void SetStatisticsMode(int nType);
    }

    /// <summary>
    /// This is the contract the host drives for every window: handle, lifetime, date range, data
    /// status, refresh, title, commands, UI-state persistence and three callback delegates.
    /// </summary>
    public interface IHoutai
    {
        [DispId(1)]
        int GetToolBarInfo();

        [DispId(2)]
        IntPtr GetHwnd();

        [DispId(3)]
        void Delete();

        [DispId(4)]
        void SetDateTime(DateTime start, DateTime end);

        /// <summary>
        /// Results come back through ref parameters, so the caller's own variables are overwritten.
        /// </summary>
        [DispId(5)]
        void GetDateTime(ref DateTime start, ref DateTime end);

        [DispId(6)]
        void SetDataStatus(int nDayStatus);

        [DispId(7)]
        void GetDataStatus(ref int nDayStatus);

        [DispId(8)]
        void GetHelpKeyString(ref string strKeyString);

        [DispId(9)]
        void UpdateData();

        [DispId(10)]
        void GetWindowTitle(ref string strTitle);

        [DispId(11)]
        void SetInitFinish();

        [DispId(12)]
        String Cmd(int nCmd, int nParam);

        [DispId(13)]
        void LoadUIStatus();

        [DispId(14)]
        void SaveUIStatus();

        /// <summary>
        /// These three delegate properties let the window call back into the host; each adapter
        /// stores them in a same-named base member.
        /// </summary>
        [DispId(15)]
        HXMS_Control.OnCreateNewMgr CreateNewMgr { get; set; }

        [DispId(16)]
        HXMS_Control.ShowNewMgrWnd ShowMgrWnd { get; set; }

        [DispId(17)]
        HXMS_Control.ShowStatusText ShowStatusText { get; set; }
    }

    [Guid("53BB7C6E-6BC5-49f9-981E-CC557BF4BF68")]
    public interface Houtai_FTTJ : IHoutai
    {
        [DispId(10)]
        void SetArea(int nAreaID);

        [DispId(11)]
        void SetStatisticsMode(int nType);
    }

    [Guid("B1DF6C58-FEDD-4c80-BDCB-A525C5176DBB")]
    public interface Houtai_CPCX : IHoutai
    {
        [DispId(10)]
        void SetDepartment(int nDepartID);
    }

    interface Houtai_OrderSearch : IHoutai
    {
        void SetOrderWorkers(System.Collections.Generic.List<int> workerids);

        void SetOrderWorker(int workerid);

        void SetKFIDs(System.Collections.Generic.List<int> kfids);

        void SetKFID(int kfid);

        void SetAreaIDs(System.Collections.Generic.List<int> areas);

        void SetAreaID(int area);

        void SetMenuIDs(System.Collections.Generic.List<int> menuids);

        void SetMenuID(int menuid);

        void SetMenuLBs(System.Collections.Generic.List<int> lbids);

        void SetMenuLB(int lbid);

        void SetDeparts(System.Collections.Generic.List<int> departs);

        void SetDepart(int depart);

        void SetDishName(string strNames, bool bStrong);

        void SetDishType(HXMS_Control.DishType DishType);
    }

    /// <summary>
    /// Only None is given a value, so the rest count up from it: Canduan is 1, Cashier is 2 and
    /// Area is 3.
    /// </summary>
    internal enum StatisticsType
    {
        None = 0,
        Canduan,
        Cashier,
        Area
    }

    /// <summary>
    /// Most IHoutai members here are explicit implementations, so they can be called only through
    /// an interface reference. Each one forwards to a base-class member or field.
    /// </summary>
    internal class CHoutai_CXPM : DskMgr.HTGL.CXPM, Houtai_CXPM, IHoutai
    {
        /// <summary>
        /// Only stores the key in the base field; nothing here reruns the query or checks the
        /// range.
        /// </summary>
        void Houtai_CXPM.SetSortKey(int nType)
        {
            m_nSortKey = nType;
        }

        void Houtai_CXPM.SetMenuLeibie(int nID)
        {
            m_nLeibie = nID;
        }

        /// <summary>
        /// Returns the same constant as CHoutai_CPCX, and it does not depend on instance state.
        /// </summary>
        int IHoutai.GetToolBarInfo()
        {
            return 255;
        }

        /// <summary>
        /// Returns the base class's Handle as an IntPtr so the host can work with the native
        /// window.
        /// </summary>
        IntPtr IHoutai.GetHwnd()
        {
            return Handle;
        }

        /// <summary>
        /// Disposes the window, so the host should make no further calls on this object afterwards.
        /// </summary>
        void IHoutai.Delete()
        {
            Dispose();
        }

        /// <summary>
        /// The base qualifier sends the call to the inherited SetDateTime rather than back into
        /// this interface method.
        /// </summary>
        void IHoutai.SetDateTime(DateTime start, DateTime end)
        {
            base.SetDateTime(start, end);
        }

        void IHoutai.GetDateTime(ref DateTime start, ref DateTime end)
        {
            base.GetDateTime(ref start, ref end);
        }

        /// <summary>
        /// The cast accepts any int without a range check, and GetDataStatus casts it back, so a
        /// host that sets 7 reads 7.
        /// </summary>
        void IHoutai.SetDataStatus(int nDayStatus)
        {
            DataMode = (HXMS_Control.DataStatMode)nDayStatus;
        }

        void IHoutai.GetDataStatus(ref int nDayStatus)
        {
            nDayStatus = (int)DataMode;
        }

        void IHoutai.GetHelpKeyString(ref string strKeyString)
        {
            // The help key and the window title return the same fixed string.
            strKeyString = "畅销排名";
        }

        /// <summary>
        /// A host refresh reruns the base Search with the fields as they are now, including the
        /// sort key and category set above.
        /// </summary>
        void IHoutai.UpdateData()
        {
            Search();
        }

        void IHoutai.GetWindowTitle(ref string strTitle)
        {
            strTitle = "畅销排名";
        }

        void IHoutai.SetInitFinish()
        {
            InitFinish();
        }

        /// <summary>
        /// Cmd, LoadUIStatus and SaveUIStatus are public rather than explicit, so they can also be
        /// called on the class type directly.
        /// </summary>
        public string Cmd(int nCmd, int nParam)
        {
            return ExecCmd(nCmd, nParam);
        }

        public void LoadUIStatus()
        {
            LoadStatus();
        }

        public void SaveUIStatus()
        {
            SaveStatus();
        }

        /// <summary>
        /// Inside an explicit implementation, the bare name CreateNewMgr resolves to the inherited
        /// member, so these accessors forward rather than recurse.
        /// </summary>
        HXMS_Control.OnCreateNewMgr IHoutai.CreateNewMgr
        {
            get
            {
                return CreateNewMgr;
            }

            set
            {
                CreateNewMgr = value;
            }
        }

        HXMS_Control.ShowNewMgrWnd IHoutai.ShowMgrWnd
        {
            get
            {
                return ShowMgrWnd;
            }

            set
            {
                ShowMgrWnd = value;
            }
        }

        HXMS_Control.ShowStatusText IHoutai.ShowStatusText
        {
            get
            {
                return ShowStatusText;
            }

            set
            {
                ShowStatusText = value;
            }
        }
    }

    /// <summary>
    /// Follows the same adapter pattern as CHoutai_CXPM over the CPCX base, adding one department
    /// setter.
    /// </summary>
    internal class CHoutai_CPCX : DskMgr.HTGL.CPCX, Houtai_CPCX, IHoutai
    {
        /// <summary>
        /// Stores the department id without validation; it affects results only once UpdateData
        /// runs Search again.
        /// </summary>
        void Houtai_CPCX.SetDepartment(int nDepartID)
        {
            m_nDepart = nDepartID;
        }

        int IHoutai.GetToolBarInfo()
        {
            // Same constant as the CXPM adapter.
            return 255;
        }

        IntPtr IHoutai.GetHwnd()
        {
            return Handle;
        }

        void IHoutai.Delete()
        {
            Dispose();
        }

        void IHoutai.SetDateTime(DateTime start, DateTime end)
        {
            base.SetDateTime(start, end);
        }

        void IHoutai.GetDateTime(ref DateTime start, ref DateTime end)
        {
            base.GetDateTime(ref start, ref end);
        }

        /// <summary>
        /// Like the CXPM adapter, any int is cast into DataMode unchecked and read back unchanged.
        /// </summary>
        void IHoutai.SetDataStatus(int nDayStatus)
        {
            DataMode = (HXMS_Control.DataStatMode)nDayStatus;
        }

        void IHoutai.GetDataStatus(ref int nDayStatus)
        {
            nDayStatus = (int)DataMode;
        }

        /// <summary>
        /// The same fixed string also serves as the window title below.
        /// </summary>
        void IHoutai.GetHelpKeyString(ref string strKeyString)
        {
            strKeyString = "出品查询";
        }

        void IHoutai.UpdateData()
        {
            Search();
        }

        void IHoutai.GetWindowTitle(ref string strTitle)
        {
            strTitle = "出品查询";
        }

        void IHoutai.SetInitFinish()
        {
            InitFinish();
        }

        /// <summary>
        /// Forwards straight to ExecCmd, and any string it returns goes back to the host unchanged.
        /// </summary>
        public string Cmd(int nCmd, int nParam)
        {
            return ExecCmd(nCmd, nParam);
        }

        public void LoadUIStatus()
        {
            LoadStatus();
        }

        public void SaveUIStatus()
        {
            SaveStatus();
        }

        /// <summary>
        /// As in CHoutai_CXPM, these bare names resolve to the inherited members, so each accessor
        /// reads or writes the base storage.
        /// </summary>
        HXMS_Control.OnCreateNewMgr IHoutai.CreateNewMgr
        {
            get
            {
                return CreateNewMgr;
            }

            set
            {
                CreateNewMgr = value;
            }
        }

        HXMS_Control.ShowNewMgrWnd IHoutai.ShowMgrWnd
        {
            get
            {
                return ShowMgrWnd;
            }

            set
            {
                ShowMgrWnd = value;
            }
        }

        HXMS_Control.ShowStatusText IHoutai.ShowStatusText
        {
            get
            {
                return ShowStatusText;
            }

            set
            {
                ShowStatusText = value;
            }
        }
    }
}
