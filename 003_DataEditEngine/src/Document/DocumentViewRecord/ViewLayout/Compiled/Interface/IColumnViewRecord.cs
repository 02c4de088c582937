/*
 * Read-only layout rule that selects columns by a text test, places them at a reference position
 * plus an offset, and sets their type, optional width and visibility.
 */
using System;

using DataEdit.Engine.Document.DocumentViewRecord.Constant;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataEdit.Engine.Document.DocumentViewRecord.ViewLayout.Compiled.Interface
{
    public interface IColumnViewRecord
    {
        ColumnMatch SelectMatch { get; }
        ColumnComparision SelectComparision { get; }
        string SelectExpression { get; }

        ColumnPosition PlacementPosition { get; }
        int PlacementOffset { get; }

        TextType ColumnType { get; }
        Nullable<int> ViewWidth { get; }
        bool ViewVisible { get; }
    }
}
