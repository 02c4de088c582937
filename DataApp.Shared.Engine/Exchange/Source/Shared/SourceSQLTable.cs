/*
 * Streams a database table through one open data reader. OpenSchema opens the connection, runs
 * SELECT * on the quoted table name and takes the column names from the result set; each FetchRow
 * turns the next row into invariant text; Close releases the reader, the command and the
 * connection. OpenSchema must come before FetchRow.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Stage;

namespace DataApp.Shared.Engine.Exchange.Source.Shared
{
    /// <summary>Reads every row of a database table; values are written as invariant text, NULL as empty.</summary>
    public class SourceSQLTable : SourceBase
    {
        private readonly SQLSourceContainer _container;
        private readonly String _tableName;
        private DbConnection _connection;
        private DbCommand _command;
        private DbDataReader _reader;

        public SourceSQLTable(SQLSourceContainer container, String tableName)
        {
            _container = container;
            _tableName = tableName;
        }

        /// <summary>A table name as a quoted SQL identifier.</summary>
        public static String QuoteIdentifier(String name)
        {
            // Embedded double quotes are doubled, so my"table becomes "my""table" and the name
            // stays one identifier.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        public override StageColumns OpenSchema()
        {
            _connection = _container.DataSource.OpenConnection();
            _command = _connection.CreateCommand();
            _command.CommandText = "SELECT * FROM " + QuoteIdentifier(_tableName);
            _reader = _command.ExecuteReader();
            // The names come from the result set, so a header is always present.
            ValueBag["Include-Header"] = true;
            List<String> names = new List<String>();
            for (Int32 i = 0; i < _reader.FieldCount; i++)
            {
                names.Add(_reader.GetName(i));
            }
            return MakeSchema(names);
        }

        public override Boolean FetchRow(SourceData rowData)
        {
            if (!_reader.Read())
            {
                return false;
            }
            List<String> cells = new List<String>(_reader.FieldCount);
            for (Int32 i = 0; i < _reader.FieldCount; i++)
            {
                // Invariant culture keeps numbers and dates independent of the machine's settings,
                // e.g. 1.5 is written "1.5", never "1,5".
                cells.Add(_reader.IsDBNull(i) ? String.Empty : Convert.ToString(_reader.GetValue(i), CultureInfo.InvariantCulture));
            }
            rowData.Source = null;
            rowData.Cells = cells;
            return true;
        }

        protected override void Close()
        {
            // Disposal runs in reverse order of creation, the reader before the command and the
            // connection it reads from; the fields are then cleared, so a second Close does
            // nothing.
            _reader?.Dispose();
            _command?.Dispose();
            _connection?.Dispose();
            _reader = null;
            _command = null;
            _connection = null;
        }
    }
}
