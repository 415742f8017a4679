using MySqlConnector;

namespace DskMgr.HTGL
{
    /// <summary>
    /// 出品查询: one row an order item with its table and the department that serves the dish, in
    /// time order.
    /// </summary>
    internal class CPCX : StatWnd
    {
        // The department shown, 0 for all.
        protected int m_nDepart;

        protected override string Query
        {
            get
            {
                return "SELECT o.ordertime AS 时间, o.tablename AS 台号, m.name AS 菜品, i.qty AS 数量, " +
                    "(SELECT d.name FROM department d WHERE d.id = m.departid) AS 出品部门 " + OrderItems +
                    "AND (@depart = 0 OR m.departid = @depart) ORDER BY o.ordertime, i.id";
            }
        }

        protected override void AddFilter(MySqlParameterCollection parameters)
        {
            parameters.AddWithValue("@depart", m_nDepart);
        }
    }
}
