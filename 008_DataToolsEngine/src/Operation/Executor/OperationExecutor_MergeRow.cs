/*
 * Concatenates the rows of several delimited source files into one output file under a single
 * merged header. Execute makes two passes over the source list. The first pass opens only each
 * schema and builds, for every output column, a list of the source names that feed it, matching
 * either by cleaned name or by column position. The second pass reopens every source, maps its
 * columns onto the merged columns and streams its rows to the target one at a time. Header rows go
 * once at the top or before each file, depending on the header mode, and the target is closed with
 * false if an exception escapes and with true otherwise.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataTools.Engine.Helper;
using DataTools.Engine.Index;
using DataTools.Engine.Macro;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Executor.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DataTools.Engine.Operation.Executor
{
    public class OperationExecutor_MergeRow : OperationExecutor_Base
    {
        private readonly OperationDefinition_MergeRow.HeaderAlignment _headerAlign;
        private readonly OperationDefinition_MergeRow.HeaderMode _headerMode;
        private readonly List<ISourceDescriptor> _listDescriptors;
        private readonly string _fileNameOutput;
        private readonly ITargetDescriptor _targetDescriptor;
        /// <summary>
        /// Normalises names before every comparison, using the case, whitespace, punctuation and
        /// diacritic settings from the definition; the stored names keep their original spelling.
        /// </summary>
        private readonly ColumnNameCleaner _nameCleaner;

        internal OperationExecutor_MergeRow(
            OperationContext operationContext,
            
            OperationDefinition_MergeRow ruleCopy)
            : base(operationContext)
        {
            _headerAlign = ruleCopy.HeaderAlign;
            _headerMode = ruleCopy.HeaderPosition;
            // A file's own delimiters take precedence; when they are null, the definition's shared
            // delimiters are used.
            _listDescriptors = ruleCopy.FileList
                .Select(file => DelimeterHelper.CreateSourceDescriptor(file.DelimitersSource ?? ruleCopy.DelimitersShared, file.FileName, operationContext.FuncResolveProfile)).ToList();
            _fileNameOutput = ruleCopy.FileNameOutput;
            _targetDescriptor = DelimeterHelper.CreateTargetDescriptor(ruleCopy.DelimetersOutput, ruleCopy.FileNameOutput);
            _nameCleaner = new ColumnNameCleaner()
            {
                IgnoreCase = ruleCopy.IgnoreCase,
                IgnoreWhiteSpace = ruleCopy.IgnoreWhiteSpace,
                IgnorePunctuation = ruleCopy.IgnorePunctuation,
                IgnoreDiacritics = ruleCopy.IgnoreDiacritics
            };
        }

        public override string Name => "Merge Rows";

        public override string TargetName => System.IO.Path.GetFileName(_fileNameOutput);

        public override string TargetLocation => System.IO.Path.GetDirectoryName(_fileNameOutput);

        public override void Execute(ITaskMonitor monitor)
        {
            // Holds one inner list per output column with the distinct source names that feed it;
            // the order of the outer list fixes the merged column order.
            List<List<string>> columnNames = new List<List<string>>();

            foreach (var descriptor in _listDescriptors)
            {
                // Stopping here leaves the merged header built only from the files read so far.
                if (!monitor.Running)
                    break;
                using (var source = descriptor.CreateSource())
                {
                    var schema = source.OpenSchema();
                    for (int ioffset = 0; ioffset < schema.Count; ioffset++)
                    {
                        var col = schema[ioffset];
                        switch (_headerAlign)
                        {
                            // Matching by name ignores the header mode: each name whose cleaned
                            // form is new gets its own column, so files with columns A,B and then
                            // B,C give A,B,C.
                            case OperationDefinition_MergeRow.HeaderAlignment.Name:
                                AddNameIfNotPresent(columnNames, col.Name);
                                break;
                            case OperationDefinition_MergeRow.HeaderAlignment.Index:
                                switch (_headerMode)
                                {
                                    case OperationDefinition_MergeRow.HeaderMode.SingleTopUseFirst:
                                    case OperationDefinition_MergeRow.HeaderMode.MultipleInline:
                                        // The first file that has a column at this position names
                                        // it, and later names at the same position are ignored, so
                                        // Id and then Key gives Id.
                                        AddNameIfNotSet(columnNames, ioffset, col.Name);
                                        break;
                                    case OperationDefinition_MergeRow.HeaderMode.SingleTopCombine:
                                        // Every distinct cleaned name seen at this position is
                                        // kept, so Id, then Key, then ID with case ignored gives
                                        // Id and Key, which CompileName later joins.
                                        AddNameIfNotPresent(columnNames, ioffset, col.Name);
                                        break;
                                }
                                break;
                        }
                    }
                }
            }

            StageColumnCollection columnsMerged = new StageColumnCollection();
            foreach (var colSummary in columnNames)
            {
                columnsMerged.Add(CompileName(colSummary));
            }

            // Holds the single merged row built for each fetched source row; it is cleared after
            // every write.
            var stageTableMerge = new StageTableHeadless(columnsMerged);

            WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject valueBag = new WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject();
            // Header rows are instead written explicitly by WriteHeader at the points the header
            // mode asks for.
            valueBag["Include-Header"] = false;

            ITarget target = _targetDescriptor.CreateTarget(String.Empty, valueBag);
            try
            {

                // Rebuilt for each source file because the source columns differ per file; source
                // columns with no entry are not copied.
                Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> mapSourceTarget =
                    new Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn>();

                target.Open(columnsMerged);

                switch (_headerMode)
                {
                    // Both single-top modes write the merged header once, before any data.
                    case OperationDefinition_MergeRow.HeaderMode.SingleTopCombine:
                    case OperationDefinition_MergeRow.HeaderMode.SingleTopUseFirst:
                        WriteHeader(monitor, target, columnsMerged);
                        break;
                }

                foreach (var descriptor in _listDescriptors)
                {
                    if (!monitor.Running)
                        break;
                    using (var source = descriptor.CreateSource())
                    {
                        StageColumnCollection columnsSource = source.OpenSchema();
                        StageTableHeadless stageTableSource = new StageTableHeadless(columnsSource);

                        switch (_headerMode)
                        {
                            // Repeats the merged header ahead of each file's rows.
                            case OperationDefinition_MergeRow.HeaderMode.MultipleInline:
                                WriteHeader(monitor, target, columnsMerged);
                                break;
                        }

                        switch (_headerAlign)
                        {
                            case OperationDefinition_MergeRow.HeaderAlignment.Name:
                                CompileNameMap(columnsSource, columnsMerged, mapSourceTarget);
                                break;
                            case OperationDefinition_MergeRow.HeaderAlignment.Index:
                                CompileIndexMap(columnsSource, columnsMerged, mapSourceTarget);
                                break;
                        }

                        DataApp.Shared.Engine.Exchange.Model.SourceData sourceData = new DataApp.Shared.Engine.Exchange.Model.SourceData();
                        // Each pass loads one source row, copies the mapped cells into a fresh
                        // merged row, writes it and clears both tables, so Rows[0] is always the
                        // current source row and only one row is held at a time.
                        while (source.FetchRow(sourceData) && monitor.Running)
                        {
                            TableHelper.AddRow(stageTableSource, sourceData);

                            var rowMerge = stageTableMerge.CreateRow();
                            stageTableMerge.Rows.Add(rowMerge);

                            TableHelper.CopyRowData(columnsSource, stageTableSource.Rows[0], mapSourceTarget, rowMerge);


                            foreach (var rowExport in stageTableMerge.Rows)
                            {
                                target.WriteRow(columnsMerged, rowExport);
                            }

                            stageTableSource.Clear();
                            stageTableMerge.Clear();

                            monitor.IncRowCount();
                        }
                    }
                }

            }
            catch
            {
                // Closing with false here and clearing the reference stops the finally block from
                // closing the target a second time before the exception is rethrown.
                if (target != null)
                {
                    target.Close(columnsMerged, false);
                    target = null;
                }
                throw;
            }
            finally
            {
                // The target is still non-null here only when no exception escaped, so it is
                // closed with true.
                if (target != null)
                    target.Close(columnsMerged, true);
            }
        }

        /// <summary>
        /// Only CSV targets get a header row; for any other target type this does nothing.
        /// </summary>
        private void WriteHeader(ITaskMonitor monitor, ITarget target, StageColumnCollection columns)
        {
            switch (target)
            {
                case DataApp.Shared.Engine.Exchange.Target.TableConsumer.TargetCSV targCSV:
                    targCSV.WriteHeader(columns);
                    break;
            }
        }

        /// <summary>
        /// Scans every existing column list and compares cleaned forms; the new name starts a new
        /// column only when no list holds a match.
        /// </summary>
        private void AddNameIfNotPresent(List<List<string>> columnNames, string newName)
        {
            int itemIndex = 0;
            string cleanName = _nameCleaner.CleanName(newName);

            for (; itemIndex < columnNames.Count; itemIndex++)
            {
                var itemNames = columnNames[itemIndex];
                if (itemNames.Any(item => String.Equals(_nameCleaner.CleanName(item), cleanName)))
                    return;
            }
            List<string> newItemNames = new List<string>();
            newItemNames.Add(newName);
            columnNames.Add(newItemNames);
        }

        /// <summary>
        /// Pads columnNames with empty lists up to the index, then sets the name only if that slot
        /// is still empty.
        /// </summary>
        private void AddNameIfNotSet(List<List<string>> columnNames, int index, string newName)
        {
            while (columnNames.Count <= index)
            {
                columnNames.Add(new List<string>());
            }

            var item = columnNames[index];
            if (item.Count == 0)
            {
                item.Add(newName);
            }
        }

        /// <summary>
        /// Appends the name to the slot at the index unless an equal cleaned name is already there,
        /// so the first spelling of each name is the one kept.
        /// </summary>
        private void AddNameIfNotPresent(List<List<string>> columnNames, int index, string newName)
        {
            string cleanName = _nameCleaner.CleanName(newName);

            while (columnNames.Count <= index)
            {
                columnNames.Add(new List<string>());
            }

            var itemNames = columnNames[index];
            if (!itemNames.Any(item => String.Equals(_nameCleaner.CleanName(item), cleanName)))
            {
                itemNames.Add(newName);
            }
        }


        /// <summary>
        /// An empty list gives an empty name and a single entry is returned unchanged; otherwise
        /// the non-empty entries are joined with newlines, so Id and Key become Id\nKey.
        /// </summary>
        private string CompileName(List<string> columnNames)
        {
            if (columnNames.Count == 0)
                return String.Empty;
            if (columnNames.Count == 1)
                return columnNames[0];

            StringBuilder sb = new StringBuilder();
            for (int itemIndex = 0; itemIndex < columnNames.Count; itemIndex++)
            {
                var item = columnNames[itemIndex];
                if (!String.IsNullOrEmpty(item))
                {
                    if (sb.Length > 0)
                        sb.Append('\n');
                    sb.Append(item);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Pairs each source column with the first merged column whose cleaned name equals its own;
        /// a source column with no match stays unmapped and its values are dropped.
        /// </summary>
        private void CompileNameMap(
            StageColumnCollection stageColumnsSource,
            StageColumnCollection stageColumnsMerged,
            Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> mapSourceTarget)
        {
            mapSourceTarget.Clear();
            for (int ioffset = 0; ioffset < stageColumnsSource.Count; ioffset++)
            {
                var colSource = stageColumnsSource[ioffset];
                string nameSource = _nameCleaner.CleanName(colSource.Name);
                var colMerge = stageColumnsMerged.Find(col => String.Equals(_nameCleaner.CleanName(col.Name), nameSource));
                if (colMerge != null)
                {
                    mapSourceTarget[colSource] = colMerge;
                }
            }
        }


        /// <summary>
        /// Pairs columns by position up to the shorter of the two collections, so extra source
        /// columns are dropped and extra merged columns receive nothing from this file.
        /// </summary>
        private void CompileIndexMap(
            StageColumnCollection stageColumnsSource,
            StageColumnCollection stageColumnsMerged,
            Dictionary<WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn, WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn> mapSourceTarget)
        {
            mapSourceTarget.Clear();
            for (int ioffset = 0; ioffset < stageColumnsMerged.Count && ioffset < stageColumnsSource.Count; ioffset++)
            {
                var colSource = stageColumnsSource[ioffset];
                var colMerge = stageColumnsMerged[ioffset];
                mapSourceTarget[colSource] = colMerge;
            }

        }
    }
}
