/*
 * Base for database access that owns one connection, opened lazily by the first command or
 * BeginTransaction and kept open until Dispose. Every Execute method builds its command through
 * CreateCommand, which binds positional values to @p0, @p1 … and attaches the current transaction.
 * A transaction therefore spans all commands issued between BeginTransaction and Commit.
 * Subclasses supply only the provider-specific connection.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Norlanex.Suit.DbCommon
{
    /// <summary>
    /// 数据库访问工厂：持有一个连接（第一次执行时打开，Dispose 时关闭）。
    /// SQL 中的参数写作 @p0、@p1 …，按 values 的顺序取值。
    /// </summary>
    public abstract class DbFactory : IDisposable
    {
        /// <summary>
        /// CreateConnection makes this on first use; Dispose sets it back to null, so a later call
        /// opens a new one.
        /// </summary>
        private DbConnection connection;
        private DbTransaction transaction;

        protected DbFactory(string connectString)
        {
            ConnectionString = connectString;
        }

        /// <summary>
        /// 创建时使用的连接字符串
        /// </summary>
        public string ConnectionString { get; private set; }

        protected abstract DbConnection CreateConnection();

        private void EnsureOpen()
        {
            if (connection == null)
            {
                connection = CreateConnection();
                connection.Open();
            }
        }

        private DbCommand CreateCommand(string sql, object[] values)
        {
            EnsureOpen();
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            // The field is null outside a transaction; inside one, the command joins the open
            // transaction.
            command.Transaction = transaction;
            for (int i = 0; values != null && i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                // A null value is sent as DBNull, and a null values array binds no parameters.
                parameter.Value = values[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        /// <summary>
        /// 执行不返回结果的 SQL，返回影响的行数
        /// </summary>
        public int ExecuteNonQuery(string sql, params object[] values)
        {
            using (DbCommand command = CreateCommand(sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 返回第一行第一列（没有时为 null）
        /// </summary>
        public object ExecuteScalar(string sql, params object[] values)
        {
            using (DbCommand command = CreateCommand(sql, values))
            {
                object value = command.ExecuteScalar();
                // Both DBNull and a result with no rows come back as null.
                return value == DBNull.Value ? null : value;
            }
        }

        /// <summary>
        /// 返回查询结果
        /// </summary>
        public DataTable ExecuteDataTable(string sql, params object[] values)
        {
            using (DbCommand command = CreateCommand(sql, values))
            using (DbDataReader reader = command.ExecuteReader())
            {
                // Filled row by row: DataTable.Load would apply the provider's key schema as constraints.
                DataTable table = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Every column is typed object so values keep the provider's own types. Two
                    // result columns with the same name would make Columns.Add throw.
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    table.Rows.Add(row);
                }
                return table;
            }
        }

        /// <summary>
        /// 开始事务，之后的命令都在事务中，直到 Commit；未提交的事务在 Dispose 时回滚
        /// </summary>
        public void BeginTransaction()
        {
            EnsureOpen();
            transaction = connection.BeginTransaction();
        }

        /// <summary>
        /// Commit is valid only after BeginTransaction; the field is cleared so later commands run
        /// outside any transaction.
        /// </summary>
        public void Commit()
        {
            transaction.Commit();
            transaction.Dispose();
            transaction = null;
        }

        public void Dispose()
        {
            // The transaction is disposed before its connection, so one that was never committed
            // does not survive.
            if (transaction != null)
            {
                transaction.Dispose();
                transaction = null;
            }
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }
    }
}
