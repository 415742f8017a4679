using MySqlConnector;

namespace DskMgr.HTGL
{
    /// <summary>
    /// 畅销排名: one row a dish with its quantity and amount summed, most sold first.
    /// </summary>
    internal class CXPM : StatWnd
    {
        // 0 ranks by quantity, 1 by amount.
        protected int m_nSortKey;

        // The menu category shown, 0 for all.
        protected int m_nLeibie;

        protected override string Query
        {
            get
            {
                return "SELECT m.name AS 菜品, SUM(i.qty) AS 数量, SUM(i.qty * i.price) AS 金额 " + OrderItems +
                    "AND (@leibie = 0 OR m.leibieid = @leibie) GROUP BY m.id, m.name " +
                    "ORDER BY CASE WHEN @sortkey = 1 THEN SUM(i.qty * i.price) ELSE SUM(i.qty) END DESC";
            }
        }

        protected override void AddFilter(MySqlParameterCollection parameters)
        {
            parameters.AddWithValue("@leibie", m_nLeibie);
            parameters.AddWithValue("@sortkey", m_nSortKey);
        }
    }
}
