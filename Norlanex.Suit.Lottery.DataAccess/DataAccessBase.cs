/*
 * Gives local data-access classes a shared, replaceable way to obtain a database factory. Each
 * CreateDbFactory call returns a new factory with its own connection, which the caller disposes.
 */
using System;
using Norlanex.Suit.DbCommon;
using Norlanex.Suit.SqliteHelper;

namespace Norlanex.Suit.Lottery.DataAccess
{
    /// <summary>
    /// 本地数据访问类的基类
    /// </summary>
    public abstract class DataAccessBase
    {
        /// <summary>
        /// 创建数据库访问工厂；参数为 null 时使用当前的 SqliteDbFactory.ConnectString（主窗体载入版本时设置）
        /// </summary>
        public static Func<string, DbFactory> FuncDbFactory = connectString => new SqliteDbFactory(connectString ?? SqliteDbFactory.ConnectString);

        /// <summary>
        /// 当前用户库的访问工厂
        /// </summary>
        protected static DbFactory CreateDbFactory()
        {
            return FuncDbFactory(null);
        }
    }
}
