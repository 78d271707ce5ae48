/*
 * Runs SQL against the local chat database through SqliteDbFactory. Each call opens its own
 * factory with the current connectionString and disposes it when the call returns.
 * connectionString must therefore be set before the first call, and changing it affects every
 * later call.
 */
using System.Data;
using Norlanex.Suit.SqliteHelper;

namespace NorlaNex.Suit.IM.Core.Data
{
    /// <summary>
    /// IM 本地聊天记录库（与当前用户库相同）的访问
    /// </summary>
    public static class SQLiteDBHelper
    {
        /// <summary>
        /// 连接字符串，登录后由主窗体设置为用户库
        /// </summary>
        public static string connectionString;

        /// <summary>
        /// values is passed through unchanged to the factory together with the SQL, so statements
        /// are run with their arguments and not with text built by the caller.
        /// </summary>
        public static int ExecuteNonQuery(string sql, params object[] values)
        {
            using (SqliteDbFactory db = new SqliteDbFactory(connectionString))
            {
                return db.ExecuteNonQuery(sql, values);
            }
        }

        public static object ExecuteScalar(string sql, params object[] values)
        {
            using (SqliteDbFactory db = new SqliteDbFactory(connectionString))
            {
                return db.ExecuteScalar(sql, values);
            }
        }

        public static DataTable ExecuteDataTable(string sql, params object[] values)
        {
            using (SqliteDbFactory db = new SqliteDbFactory(connectionString))
            {
                return db.ExecuteDataTable(sql, values);
            }
        }
    }
}
