using DskMgr;

namespace HXMS_Control
{
    /// <summary>
    /// The day status of the orders that a window counts; the host passes it as an int.
    /// </summary>
    public enum DataStatMode
    {
        Today = 0,
        History = 1
    }

    /// <summary>
    /// Only Houtai_OrderSearch.SetDishType names it; nothing in this code reads its values.
    /// </summary>
    public enum DishType
    {
    }

    public delegate void ShowStatusText(string strText);

    public delegate IHoutai OnCreateNewMgr(WndType type);

    public delegate void ShowNewMgrWnd(IHoutai wnd);
}
