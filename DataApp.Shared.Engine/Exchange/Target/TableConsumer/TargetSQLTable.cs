/*
 * Writes rows into a database table inside one transaction. Open gets a connection from the
 * container, begins the transaction, checks and prepares the table as the profile says, and builds
 * a single parameterised INSERT. WriteRow fills that INSERT and runs it once per row. Close
 * commits on success or rolls back otherwise, then disposes the command, the transaction and the
 * connection. Every statement runs inside the same transaction.
 */
using System;
using System.Linq;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System.Collections.Generic;
using System.Data.Common;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// Writes rows to a database table in one transaction, the table's missing and existing cases
    /// handled as the profile says; values go in as parameters. A failed run writes nothing.
    /// </summary>
    public class TargetSQLTable : TargetBase
    {
        private readonly SQLTargetContainer _container;
        private readonly SQLTableTargetInstance _instance;
        private readonly String _tableName;
        private DbConnection _connection;
        private DbTransaction _transaction;
        private DbCommand _insert;

        public TargetSQLTable(SQLTargetContainer container, SQLTableTargetInstance instance, String tableName, String groupName, NameValueBagObject valueBag, ILogTarget logTarget)
            : base(groupName, valueBag, logTarget)
        {
            _container = container;
            _instance = instance;
            // A group adds "_group" to the table name; for example, table "Sales" with group "EU"
            // gives "Sales_EU".
            _tableName = String.IsNullOrEmpty(GroupName) ? tableName : tableName + "_" + GroupName;
        }

        public static String QuoteIdentifier(String name)
        {
            // The name is wrapped in double quotes with inner quotes doubled, so my"t becomes
            // "my""t". A null name gives the empty quoted identifier "".
            return "\"" + (name ?? String.Empty).Replace("\"", "\"\"") + "\"";
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema)
        {
            _connection = _container.OpenConnection();
            _transaction = _connection.BeginTransaction();
            List<String> columns = destSchema.Select(c => QuoteIdentifier(c.Name)).ToList();
            // The checks run in a fixed order. FailIfExists wins over ReplaceTable, and
            // ReplaceTable drops the table so the block below recreates it. ClearTable applies
            // only to a table that was kept.
            Boolean exists = TableExists();
            if (exists && _instance.FailIfExists)
            {
                throw new InvalidOperationException(String.Format("The table '{0}' exists already", _tableName));
            }
            if (exists && _instance.ReplaceTable)
            {
                Execute("DROP TABLE " + QuoteIdentifier(_tableName));
                exists = false;
            }
            if (!exists)
            {
                if (!_instance.CreateMissingTable)
                {
                    throw new InvalidOperationException(String.Format("The table '{0}' does not exist", _tableName));
                }
                // A new table gets one TEXT column per schema column, in schema order.
                Execute("CREATE TABLE " + QuoteIdentifier(_tableName) + " (" + String.Join(", ", columns.Select(c => c + " TEXT")) + ")");
            }
            else if (_instance.ClearTable)
            {
                Execute("DELETE FROM " + QuoteIdentifier(_tableName));
            }
            _insert = _connection.CreateCommand();
            _insert.Transaction = _transaction;
            // Parameters are named by position, so three columns give VALUES (@p0, @p1, @p2).
            // WriteRow must therefore fill them in schema order.
            _insert.CommandText = "INSERT INTO " + QuoteIdentifier(_tableName) + " (" + String.Join(", ", columns) + ") VALUES (" + String.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
            for (Int32 i = 0; i < columns.Count; i++)
            {
                DbParameter parameter = _insert.CreateParameter();
                parameter.ParameterName = "@p" + i;
                _insert.Parameters.Add(parameter);
            }
            Log(String.Format("Writing table '{0}'", _tableName));
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> destSchema, StageRow dataRow)
        {
            Int32 index = 0;
            foreach (DataColumn column in destSchema)
            {
                // This relies on destSchema holding the same columns, in the same order, as it did
                // at Open. A null value is sent as DBNull.
                _insert.Parameters[index++].Value = (Object)dataRow[column] ?? DBNull.Value;
            }
            _insert.ExecuteNonQuery();
        }

        public override void Close(ITaskMonitor monitor, Boolean bSuccessful)
        {
            // If Open failed before the transaction began, there is nothing to commit or roll
            // back. The fields are cleared afterwards, so a second Close does nothing.
            if (_transaction != null)
            {
                if (bSuccessful)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Rollback();
                }
            }
            _insert?.Dispose();
            _transaction?.Dispose();
            _connection?.Dispose();
            _insert = null;
            _transaction = null;
            _connection = null;
        }

        /// <summary>Whether the table can be read (a query of no rows succeeds).</summary>
        private Boolean TableExists()
        {
            using (DbCommand command = _connection.CreateCommand())
            {
                command.Transaction = _transaction;
                // WHERE 1 = 0 returns no rows, so the query only tests whether the table can be
                // read, and any DbException is taken to mean the table is missing.
                command.CommandText = "SELECT * FROM " + QuoteIdentifier(_tableName) + " WHERE 1 = 0";
                try
                {
                    command.ExecuteReader().Dispose();
                    return true;
                }
                catch (DbException)
                {
                    return false;
                }
            }
        }

        private void Execute(String sql)
        {
            using (DbCommand command = _connection.CreateCommand())
            {
                command.Transaction = _transaction;
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}
