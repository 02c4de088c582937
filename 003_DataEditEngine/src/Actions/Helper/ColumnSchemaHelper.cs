/*
 * Turns the visible columns of a view, in view order, into ColumnSchemaEdit entries that carry the
 * column's ID, name and type, no fill column and an empty fill value.
 */
using System;
using System.Collections.Generic;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using DataEdit.Engine.Actions.Model;

namespace DataEdit.Engine.Actions.Helper
{
    public static class ColumnSchemaHelper
    {
        public static List<ColumnSchemaEdit> ToSchemaEditColumns(this View context)
        {
            if (context == null)
            {
                // A null view gives null, not an empty list.
                return null;
            }

            List<ColumnSchemaEdit> schemaColumns = new List<ColumnSchemaEdit>();

            for (int loop = 0; loop < context.ViewColumns.Count; loop++)
            {
                ColumnView viewColumn = context.ViewColumns[loop];
                if (viewColumn.Visible)
                {
                    // Ordinal comes from the entries added so far, so hidden columns leave no
                    // gaps. Visible columns at view positions 0, 2 and 3 get ordinals 0, 1 and 2.
                    ColumnSchemaEdit schemaColumn = new ColumnSchemaEdit()
                    {
                        ColumnID = viewColumn.Column.ID,
                        Ordinal = schemaColumns.Count,
                        Name = viewColumn.Column.Name,
                        StorageType = viewColumn.Column.ColumnType,
                        FillColumnID = null,
                        FillValue = string.Empty
                    };

                    schemaColumns.Add(schemaColumn);
                }
            }

            return schemaColumns;
        }
    }
}
