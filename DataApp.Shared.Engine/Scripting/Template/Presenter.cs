/*
 * Serves one table row's values to a template engine. The caller calls MoveNext for each row
 * before resolving tokens. ResolveTokenValue looks each token up among the columns given at
 * construction and passes the value through Dialect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Text.Serialisation.Scripting.Interfaces;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Scripting.Template
{
    /// <summary>
    /// The current row of a table as template tokens: "&lt;%Name%&gt;" (or "&lt;%TableName.Name%&gt;")
    /// is the row's value of column Name, written through Dialect; "&lt;%RowNumber%&gt;" counts the
    /// rows moved to from 1. Names ignore case.
    /// </summary>
    public class Presenter<TColumn> : ITokenResolver where TColumn : DataColumn
    {
        private readonly List<TColumn> _columns;
        private StageRow _row;
        /// <summary>
        /// Starts at 0, so the first MoveNext makes RowNumber 1. It is never reset, so a reused
        /// presenter keeps counting.
        /// </summary>
        private Int32 _rowNumber;

        public Presenter(IEnumerable<TColumn> columns)
        {
            _columns = columns.ToList();
        }

        public String TableName { get; set; }

        public Func<String, String> Dialect { get; set; } = value => value;

        public void MoveNext(StageRow row)
        {
            _row = row;
            _rowNumber++;
        }

        public Object ResolveTokenValue(String strName)
        {
            String name = strName ?? String.Empty;
            // The table name and a dot are stripped first, so with TableName "Sales" the token
            // "sales.City" resolves as "City".
            if (!String.IsNullOrEmpty(TableName) && name.StartsWith(TableName + ".", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(TableName.Length + 1);
            }
            // RowNumber is checked before the columns, so a column named RowNumber cannot be
            // reached by this token.
            if (String.Equals(name, "RowNumber", StringComparison.OrdinalIgnoreCase))
            {
                return _rowNumber;
            }
            TColumn column = _columns.FirstOrDefault(c => String.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            // An unknown name, or no row yet, gives null. A null value is passed to Dialect as an
            // empty string.
            return column == null || _row == null ? null : Dialect(_row[column] ?? String.Empty);
        }

        public IEnumerable<String> ListTokenNames(Predicate<String> predicateFilter)
        {
            // Listed names carry no table prefix.
            return _columns.Select(c => c.Name).Append("RowNumber").Where(name => predicateFilter == null || predicateFilter(name));
        }
    }
}
