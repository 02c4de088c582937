/*
 * Joins rows from an external source into the current table by key columns. ExecuteAsync reads
 * every source row into a dictionary keyed by the parsed key columns. It then adds or resolves the
 * target data columns and walks the target rows, rebuilding the same key for each and copying
 * mapped source values into matching rows. Execute runs afterwards and turns the stored edit
 * capture and row counts into a result message and a grid change. These fields are shared, so
 * ExecuteAsync must run first.
 */
using DataApp.Shared.Engine.Actions.Model;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataEdit.Engine.Actions.Constant;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Helper;
using DataEdit.Engine.Actions.Interface;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Architecture.Interface;
using System.Collections;

namespace DataEdit.Engine.Actions.Direct.Auto
{
    public class CmdActionImportJoin : CmdActionAsyncInlineBase
    {
        #region - - - - - - Constructors - - - - - -

        public CmdActionImportJoin() : base()
        {
            // By default key matching ignores case, symbols take part in comparison, and existing
            // non-empty cells are kept.
            this.MatchCase = false;
            this.IgnoreSymbols = false;
            this.OverWrite = false;
            this.StructureChange = true;
        }

        #endregion

        #region - - - - - - Properties - - - - - -

        /// <summary>
        /// Opens the reader used in the lookup pass; that reader is disposed when the pass ends.
        /// </summary>
        public IAdapter Source { get; set; }

        /// <summary>
        /// Indexed by source column. Null skips the column, a negative value adds it as a new
        /// target column, and any other value names the target column to write.
        /// </summary>
        public int?[] SourceMappings { get; set; }

        /// <summary>
        /// Pairs of source and target column indexes, each with a data type; their parsed values
        /// together form the join key.
        /// </summary>
        public KeyMap[] KeyMappings { get; set; }

        public bool MatchCase { get; set; }

        public bool IgnoreSymbols { get; set; }

        /// <summary>
        /// When false, only empty target cells receive source data.
        /// </summary>
        public bool OverWrite { get; set; }

        #endregion

        #region - - - - - - Methods - - - - - -

        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            // If this check fails nothing is captured, so Execute later reports that no rows were
            // updated.
            if (!context.CheckContextViewAsync())
            {
                return;
            }

            View viewTarget = context.Presenter.DocumentView.DataView;
            Table tableTarget = viewTarget.Source;
            ColumnCollection collSource;
            Row rowTarget;
            int nIndexRowTarget = 0;

            // Keys are compared through MultiKeyComparer so that the case and symbol options apply
            // to string key parts.
            Dictionary<MultiKey, string[]> dictSourceData = new Dictionary<MultiKey, string[]>(new MultiKeyComparer(this.MatchCase, this.IgnoreSymbols, this._cultureInfo));
            Column[] acolUpdate;

            // This one key instance is refilled for each target row and used only for lookups,
            // never stored, so reusing it does not alter stored keys.
            MultiKey multiKey = new MultiKey(this.KeyMappings.Length);

            monitor.SetMessageTemplate("Building lookup data <%TaskPosition%>");

            // Extract source data
            using (ISource readerEdit = this.Source.CreateSource())
            {
                HashSet<int> setSourceKeys = new HashSet<int>(this.KeyMappings.Select(map => map.SourceIndex));
                HashSet<int> setTargetKeys = new HashSet<int>(this.KeyMappings.Select(map => map.TargetIndex));
                int nTargetColumnCount = tableTarget.Columns.Count;
                collSource = readerEdit.OpenSchema();
                // Picks the source columns whose data is copied: mapped, not a source key, not
                // aimed at a target key, and below the target column count, which negative targets
                // always pass. Example: mappings [0, null, -1, 2], with source 0 keyed to target 0
                // and 3 target columns, give [2, 3].
                int[] anMap = this.SourceMappings.Select((map, index) =>
                new
                {
                    map = map,
                    index = index
                })
                    .Where(item => item.map.HasValue && !setSourceKeys.Contains(item.index) && !setTargetKeys.Contains(item.map.Value) && item.map.Value < nTargetColumnCount)
                    .Select(item => item.index).ToArray();
                List<string> arrayDataRow;

                while (((arrayDataRow = readerEdit.FetchRowText()) != null) && monitor.Running)
                {
                    // The indexer assignment means a later source row with the same key replaces
                    // an earlier one, so the last match wins.
                    dictSourceData[Source_CreateKey(arrayDataRow, this.KeyMappings)] = Source_CreateData(arrayDataRow, anMap);
                    this._rowCountSource++;
                    monitor.UpdateProgress(this._rowCountSource);
                }
            }

            // The capture begins before any column is added or cell written, so both are part of
            // the recorded edit.
            viewTarget.Source.BeginCapture();
            monitor.SetMessageTemplate("Processing target row <%TaskPosition%>");

            // New target columns are added here, inside the capture, once the source schema is
            // known.
            acolUpdate = this.Target_ResolveDataColumns(tableTarget, collSource, this.SourceMappings, new HashSet<int>(this.KeyMappings.Select(map => map.TargetIndex)));
            // Process the target rows
            while ((nIndexRowTarget < tableTarget.Rows.Count))
            {
                rowTarget = tableTarget.Rows[nIndexRowTarget];
                this.Target_FillKey(tableTarget.Columns, rowTarget, this.KeyMappings, multiKey);

                // The update loop pairs acolUpdate[n] with dataArray[n] by position and stops at
                // the shorter of the two.
                if (dictSourceData.TryGetValue(multiKey, out string[] dataArray))
                {
                    for (int nIndex = 0; (nIndex < dataArray.Length && nIndex < acolUpdate.Length); nIndex++)
                    {
                        Column colCurr = acolUpdate[nIndex];
                        if (this.OverWrite || string.IsNullOrEmpty(rowTarget[colCurr]))
                        {
                            rowTarget[colCurr] = dataArray[nIndex];
                        }
                    }

                    // Counted once per matched target row, whether or not any cell actually
                    // changed.
                    this._rowCountUpdate++;
                }

                nIndexRowTarget++;
                monitor.UpdateProgress(nIndexRowTarget);
            }

            monitor.SetMessageTemplate("Imported");
            this._editCapture = viewTarget.Source.EndCapture();
        }

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            // _editCapture is only set at the end of ExecuteAsync. Example message: "3 rows(s)
            // updated" followed by "from 10 source row(s)".
            if (this._editCapture != null)
            {
                CellSelection selection = context.Presenter.Selection;

                ResultMessage = $"{this._rowCountUpdate} rows(s) updated\nfrom {this._rowCountSource} source row(s)";
                ResultLevel = Constant.Execution.MessageLevel.Success;
                return new ActionCaptureGridChange(this, context, selection, this._editCapture);
            }
            else
            {
                ResultMessage = "No rows(s) updated";
            }

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            // Needs full edit rights and a data view with at least one row and one column.
            if (!context.CanEditAll())
            {
                return false;
            }

            View viewSource = context.Presenter.DocumentView.DataView;

            return ((viewSource.Columns.Count > 0) && (viewSource.Rows.Count > 0));
        }

        /// <summary>
        /// Holds one parsed key value per KeyMap entry, in key-map order.
        /// </summary>
        private class MultiKey
        {
            private readonly IComparable[] _key;

            public MultiKey(int size)
            {
                this._key = new IComparable[size];
            }

            public IComparable[] Key => this._key;
        }

        /// <summary>
        /// Equality and hashing for join keys. Both must treat string parts the same way, or keys
        /// that compare equal would hash into different buckets.
        /// </summary>
        private class MultiKeyComparer : IEqualityComparer<MultiKey>
        {
            private readonly bool _matchCase;
            private readonly bool _ignoreSymbols;
            private readonly CultureInfo _cultureInfo;
            private readonly StringComparer _stringComparer;

            public MultiKeyComparer(bool matchCase, bool ignoreSymbols, CultureInfo cultureInfo)
            {
                this._matchCase = matchCase;
                this._ignoreSymbols = ignoreSymbols;
                this._cultureInfo = cultureInfo;
                this._stringComparer = this._cultureInfo.CreateStringComparer(this._matchCase, this._ignoreSymbols);
            }

            public bool Equals(MultiKey x, MultiKey y)
            {
                if (x == null && y == null)
                {
                    return true;
                }

                if (x == null)
                {
                    return false;
                }

                if (y == null)
                {
                    return false;
                }

                int nResult = 0;

                for (int nIndex = 0; ((nIndex < x.Key.Length) && (nResult == 0)); nIndex++)
                {
                    IComparable a = x.Key[nIndex];
                    IComparable b = y.Key[nIndex];

                    // A null part matches only another null, and the first unequal part ends the
                    // loop.
                    if (a == null)
                    {
                        nResult = b == null ? 0 : -1;
                    }
                    else if (b == null)
                    {
                        nResult = 1;
                    }
                    else if (a is string)
                    {
                        // String parts use the culture comparer built from the case and symbol
                        // options; other types use their own CompareTo.
                        nResult = this._stringComparer.Compare((string)a, (string)b);
                    }
                    else
                    {
                        nResult = a.CompareTo(b);
                    }
                }

                return nResult == 0;
            }

            public int GetHashCode(MultiKey multiKey)
            {
                int nHashCode = 17;

                for (int nIndex = 0; nIndex < multiKey.Key.Length; nIndex++)
                {
                    IComparable value = multiKey.Key[nIndex];

                    // Strings are hashed through the same comparer that Equals uses, so keys it
                    // treats as equal get the same hash.
                    if (value is string)
                    {
                        nHashCode = nHashCode.HashObject(this._stringComparer, value);
                    }
                    else
                    {
                        nHashCode = nHashCode.HashObject(value);
                    }
                }

                return nHashCode;
            }
        }

        #endregion

        #region - - - - - - Internal Methods - - - - - -

        private MultiKey Target_FillKey(ColumnCollection columnTarget, Row rowData, KeyMap[] keyMappings, MultiKey multiKey)
        {
            for (int nMapIndex = 0; (nMapIndex < keyMappings.Length); nMapIndex++)
            {
                int nIndex = keyMappings[nMapIndex].TargetIndex;

                // A target key index outside the table's columns adds an empty string to the key.
                if (nIndex >= 0 && nIndex < columnTarget.Count)
                {
                    Column colKey = columnTarget[nIndex];

                    multiKey.Key[nMapIndex] = this.GetValue(rowData[colKey], keyMappings[nMapIndex].DataType);
                }
                else
                {
                    multiKey.Key[nMapIndex] = string.Empty;
                }
            }

            return multiKey;
        }

        // Go through the source columns and create new columns in the target table where needed

        private Column[] Target_ResolveDataColumns(Table tableTarget, ColumnCollection sourceColumns, int?[] sourceTargetMap, HashSet<int> setTargetKeys)
        {
            List<Column> listReturn = new List<Column>();
            // Read before any column is added, so indexes that point into columns added by this
            // loop are not taken as existing columns.
            int nTargetColumnCount = tableTarget.Columns.Count;

            // Add all the extra columns
            try
            {
                // BeginEdit and EndEdit bracket the additions, and the finally block ends the edit
                // even if adding a column throws.
                tableTarget.Columns.BeginEdit();
                for (int nSourceIndex = 0; nSourceIndex < sourceColumns.Count; nSourceIndex++)
                {
                    Column colTarget = null;
                    int? targetIndex = sourceTargetMap[nSourceIndex];

                    if (targetIndex.HasValue && (!setTargetKeys.Contains(targetIndex.Value)))
                    {
                        // A negative target adds a column named from the source column through
                        // AddNextName. An index at or beyond the original count is skipped.
                        if (targetIndex.Value < 0)
                        {
                            // Add it
                            colTarget = tableTarget.Columns.AddNextName(sourceColumns[nSourceIndex].Name);
                        }
                        else if (targetIndex.Value < nTargetColumnCount)
                        {
                            colTarget = tableTarget.Columns[targetIndex.Value];
                        }
                    }

                    if (colTarget != null)
                    {
                        listReturn.Add(colTarget);
                    }
                }
            }
            finally
            {
                tableTarget.Columns.EndEdit();
            }

            return listReturn.ToArray();
        }

        private MultiKey Source_CreateKey(List<string> rowData, KeyMap[] keyMappings)
        {
            MultiKey multiKey = new MultiKey(keyMappings.Length);

            for (int nMapIndex = 0; (nMapIndex < keyMappings.Length); nMapIndex++)
            {
                int nIndex = keyMappings[nMapIndex].SourceIndex;

                // A source row too short for a key column adds an empty string to that key part.
                if (nIndex >= 0 && nIndex < rowData.Count)
                {
                    multiKey.Key[nMapIndex] = this.GetValue(rowData[nIndex], keyMappings[nMapIndex].DataType);
                }
                else
                {
                    multiKey.Key[nMapIndex] = string.Empty;
                }
            }

            return multiKey;
        }

        private string[] Source_CreateData(List<string> rowData, int[] sourceData)
        {
            string[] arrayDataReturn = new string[sourceData.Length];

            for (int nIndex = 0; (nIndex < sourceData.Length); nIndex++)
            {
                int nDataIndex = sourceData[nIndex];

                // A short source row gives empty strings for the data columns it lacks.
                if (nDataIndex >= 0 && nDataIndex < rowData.Count)
                {
                    arrayDataReturn[nIndex] = rowData[nDataIndex];
                }
                else
                {
                    arrayDataReturn[nIndex] = string.Empty;
                }
            }

            return arrayDataReturn;
        }

        public IComparable GetValue(string textValue, TextType textType)
        {
            // Text key parts stay as raw strings. Other types are parsed with the action's
            // culture, and a parsed result that is not IComparable becomes a null key part.
            if (textType == TextType.Text)
            {
                return textValue;
            }

            ColumnExtensions.TryParseValue(textType, this._cultureInfo, textValue, out object data);
            return data as IComparable;
        }

        #endregion

        #region - - - - - - Data - - - - - -

        /// <summary>
        /// Captured when the action is constructed and used both for parsing key values and for
        /// building the string comparer.
        /// </summary>
        private readonly CultureInfo _cultureInfo = CultureInfo.CurrentCulture;

        /// <summary>
        /// Filled in by ExecuteAsync and read by Execute, which reports the counts and returns the
        /// capture.
        /// </summary>
        private IEditCapture _editCapture;
        private int _rowCountSource = 0;
        private int _rowCountUpdate = 0;

        #endregion
    }
}
