/*
 * Builds a fixed sample StageTable of four columns and three rows for template previews.
 */
using System;
using DataApp.Shared.Engine.Exchange.Stage;

namespace DataApp.Shared.Engine.Scripting.Template
{
    public static class TemplateMacro
    {
        /// <summary>A small sample table that template previews are written from.</summary>
        public static StageTable CreateDataTable()
        {
            StageTable table = new StageTable();
            String[] columns = { "ID", "Name", "City", "Amount" };
            // Each row holds one value per column, in the same order as the column names.
            String[][] rows =
            {
                new[] { "1", "Anna Smith", "London", "12.50" },
                new[] { "2", "Ben Jones", "Leeds", "7.25" },
                new[] { "3", "Cara Brown", "York", "30.00" }
            };
            foreach (String column in columns)
            {
                table.Columns.Add(column);
            }
            foreach (String[] values in rows)
            {
                StageRow row = table.CreateRow();
                for (Int32 i = 0; i < values.Length; i++)
                {
                    // Values are set by column position, so each row array must follow the order
                    // in which the columns were added above.
                    row[i] = values[i];
                }
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
