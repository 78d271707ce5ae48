/*
 * A DbFactory that opens SQLite connections through Mono.Data.Sqlite. Before each connection is
 * made, it rewrites the Data Source of the connection string so that backslash paths work on any
 * platform and relative files resolve under CoreCache.Instance.RootPath.
 */
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;
using Norlanex.Suit.Core;
using Norlanex.Suit.DbCommon;

namespace Norlanex.Suit.SqliteHelper
{
    /// <summary>
    /// SQLite 数据库访问工厂（Mono.Data.Sqlite，系统的 libsqlite3）。
    /// 连接字符串中相对的 Data Source（可用 '\' 分隔，如 Data\user1.s3db）相对 CoreCache.Instance.RootPath。
    /// </summary>
    public class SqliteDbFactory : DbFactory
    {
        /// <summary>
        /// 当前数据库的连接字符串，在创建工厂时读取
        /// </summary>
        public static string ConnectString { get; set; }

        public SqliteDbFactory(string connectString)
            : base(connectString)
        {
        }

        protected override DbConnection CreateConnection()
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder(ConnectionString);
            builder.DataSource = GetFilePath(builder.DataSource);
            return new SqliteConnection(builder.ConnectionString);
        }

        private static string GetFilePath(string dataSource)
        {
            string path = dataSource.Replace('\\', Path.DirectorySeparatorChar);
            return Path.IsPathRooted(path) ? path : Path.Combine(CoreCache.Instance.RootPath, path);
        }
    }
}
