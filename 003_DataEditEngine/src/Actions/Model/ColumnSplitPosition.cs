using System;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataEdit.Engine.Actions.Model
{
    /// <summary>
    /// One target of a column split: the target column or name, with optional start and end
    /// positions that are null when unset.
    /// </summary>
    public class ColumnSplitPosition
    {
        public Column TargetColumn { get; set; }

        public string TargetName { get; set; }

        public Nullable<int> StartPosition { get; set; }

        public Nullable<int> EndPosition { get; set; }
    }
}
