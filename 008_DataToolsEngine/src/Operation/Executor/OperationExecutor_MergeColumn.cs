/*
 * Merges two delimited files into one output in a left-join style. An on-disk index of the right
 * file is built first, keyed on the right-hand columns of the column map. Each left row is then
 * looked up by its mapped left columns. A left row with no match is written once with only its
 * left columns copied, and a matched left row is written once per matching right row, combining
 * its selected left columns with that right row's selected right columns. If the target was
 * opened, it is closed with false on an escaping exception and with true otherwise, and the
 * per-run index folder is deleted in both cases.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataTools.Engine.Helper;
using DataTools.Engine.Index;
using DataTools.Engine.Macro;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Executor.Shared;
using WelmeLio.Core.Data.Document.MGIndex;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTools.Engine.Operation.Executor
{

    public class OperationExecutor_MergeColumn : OperationExecutor_Base
    {
        private readonly IndexDefinitionStore _indexDefinition;
        private readonly String _fileNameLeft;
        private readonly ISourceDescriptor _sourceDescriptorLeft;
        private readonly String _fileNameRight;
        private readonly String _fileNameOutput;
        private readonly ITargetDescriptor _targetDescriptor;
        private readonly HashSet<UInt32> _setLeftColumnIDs;
        /// <summary>
        /// Right-file columns copied into the output after the selected left columns.
        /// </summary>
        private readonly HashSet<UInt32> _setRightColumnIDs;
        private readonly HashSet<UInt32> _setLeftLinkColumnIDs;

        internal OperationExecutor_MergeColumn(OperationContext operationContext, OperationDefinition_MergeColumn ruleCopy) : base(operationContext)
        {
            _fileNameLeft = ruleCopy.FileNameLeft;
            _sourceDescriptorLeft = DelimeterHelper.CreateSourceDescriptor(ruleCopy.DelimitersSourceLeft, ruleCopy.FileNameLeft, operationContext.FuncResolveProfile);
            _fileNameRight = ruleCopy.FileNameRight;
            _fileNameOutput = ruleCopy.FileNameOutput;
            _targetDescriptor = DelimeterHelper.CreateTargetDescriptor(ruleCopy.DelimetersOutput, ruleCopy.FileNameOutput);

            _setLeftColumnIDs = new HashSet<uint>(ruleCopy.ColumnsLeft.Select(col => col.ID));
            _setRightColumnIDs = new HashSet<uint>(ruleCopy.ColumnsRight.Select(col => col.ID));
            // Only map entries naming both a left and a right column take part in the key, so a
            // one-sided entry never affects matching; these left IDs build the lookup key for each
            // left row.
            _setLeftLinkColumnIDs = new HashSet<uint>(ruleCopy.ColumnMap.Where(map => map.ColumnLeft != null && map.ColumnRight != null).Select(map => map.ColumnLeft.ID));

            // The index covers the right file, so its descriptor uses the right-hand delimiters,
            // and it keys on ColumnMap.MakeRightIDs() with the rule's normalisation flags.
            _indexDefinition = new IndexDefinitionStore()
            {
                FileNameSource = _fileNameRight,
                SourceDescriptor = DelimeterHelper.CreateSourceDescriptor(ruleCopy.DelimitersSourceRight, ruleCopy.FileNameRight, operationContext.FuncResolveProfile),
                KeyColumnsIDs = ruleCopy.ColumnMap.MakeRightIDs(),
                IgnoreCase = ruleCopy.KeyIgnoreCase,
                IgnoreWhiteSpace = ruleCopy.KeyIgnoreWhiteSpace,
                IgnorePunctuation = ruleCopy.KeyIgnorePunctuation,
                IgnoreDiacritics = ruleCopy.KeyIgnoreDiacritics,
            };
        }

        public override string Name => "Merge Columns";

        public override string TargetName
        {
            get
            {
                return System.IO.Path.GetFileName(_fileNameOutput);
            }
        }

        public override string TargetLocation
        {
            get
            {
                return System.IO.Path.GetDirectoryName(_fileNameOutput);
            }
        }

        public override void Execute(ITaskMonitor monitor)
        {
            StageColumnCollection stageColumnSource;

            int rowCountKeep = 0;
            String workingDirectory = string.Empty;
            RaptorDB<Guid> storeKey = null;
            StageColumnCollection stageSchemaTarget = null;
            ITarget targetData = null;

            try
            {
                monitor.UpdateMessage($"Creating index for '{System.IO.Path.GetFileName(_fileNameRight)}'");
                //
                // Setup paths 
                //
                workingDirectory = System.IO.Path.Combine(Context.WorkingDirectory, Guid.NewGuid().ToString());
                System.IO.Directory.CreateDirectory(workingDirectory);
                //
                // Setup storage
                //
                IndexConstructorStore indexConstructor = new IndexConstructorStore(_indexDefinition, System.IO.Path.Combine(workingDirectory, "Index"));
                // The callback bumps the row count and hands back monitor.Running, so progress
                // shows during indexing and the monitor's state reaches BuildIndex.
                indexConstructor.BuildIndex(() =>
                {
                    monitor.IncRowCount();
                    return monitor.Running;
                });
                //
                // Setup storage
                //
                storeKey = RaptorDB<Guid>.Open(System.IO.Path.Combine(workingDirectory, "Index"), false);
                //
                // Get access to columns
                //
                stageColumnSource = indexConstructor.IndexColumns;

                monitor.UpdateMessage($"Merging '{System.IO.Path.GetFileName(_fileNameLeft)}' and '{System.IO.Path.GetFileName(_fileNameRight)}'");
                //
                // Process data
                //
                using (ISource source = _sourceDescriptorLeft.CreateSource(null))
                {
                    SourceData sourceData = new SourceData();
                    rowCountKeep = 0;

                    //
                    // Inspect data
                    //
                    StageColumnCollection stageSchemaSource = source.OpenSchema();

                    //
                    // Create output schema
                    //
                    stageSchemaTarget = new StageColumnCollection();
                    // Left columns go in first and right columns after, so every output row lists
                    // selected left fields before selected right fields; each map ties one input
                    // schema to its output positions.
                    var rowSource_ColumnMap = TableHelper.AddColumns(stageSchemaTarget, stageSchemaSource, _setLeftColumnIDs);
                    var rowMerge_ColumnMap = TableHelper.AddColumns(stageSchemaTarget, stageColumnSource, _setRightColumnIDs);

                    //
                    // Create processing tables
                    //
                    StageTableHeadless tableSourceBuffer = new StageTableHeadless(stageSchemaSource);
                    StageTableHeadless tableOutputBuffer = new StageTableHeadless(stageSchemaTarget);

                    //
                    // Open the target data
                    //
                    targetData = _targetDescriptor.CreateTarget(string.Empty, source.ValueBag, null);
                    targetData.Open(stageSchemaTarget);

                    //
                    // Process source data
                    //
                    while (source.FetchRow(sourceData))
                    {
                        if (monitor.Running == false) break;

                        // The key is made from the left link columns with the KeyConstructor of
                        // the index that holds the right-side keys.
                        Guid key = KeyHelper.MakeKey(indexConstructor.KeyConstructor, stageSchemaSource, _setLeftLinkColumnIDs, sourceData);
                        //
                        // Fetch the keyed rows
                        //
                        StageTableHeadless tableMerge = indexConstructor.Fetch(storeKey, key, stageColumnSource);

                        TableHelper.AddRow(tableSourceBuffer, sourceData);

                        // An unmatched left row still produces one output row, and its right
                        // columns stay as CreateRow left them.
                        if (tableMerge == null)
                        {
                            //
                            // No match was found
                            //

                            //
                            // Build the output
                            //
                            StageRow outputRowTable = tableOutputBuffer.CreateRow();
                            tableOutputBuffer.Rows.Add(outputRowTable);
                            //
                            // Copy only the source data
                            //
                            TableHelper.CopyRowData(stageSchemaSource, tableSourceBuffer.Rows[0], rowSource_ColumnMap, outputRowTable);
                        }
                        else
                        {
                            //
                            // Match was found for key
                            //
                            foreach (StageRow rowMergeTable in tableMerge.Rows)
                            {
                                StageRow rowOutputMerge = tableOutputBuffer.CreateRow();
                                tableOutputBuffer.Rows.Add(rowOutputMerge);

                                TableHelper.CopyRowData(stageSchemaSource, tableSourceBuffer.Rows[0], rowSource_ColumnMap, rowOutputMerge);
                                TableHelper.CopyRowData(stageColumnSource, rowMergeTable, rowMerge_ColumnMap, rowOutputMerge);
                            }
                        }

                        // Writes one row for an unmatched left row, or one per fetched right row
                        // for a matched one.
                        foreach (StageRow rowOutput in tableOutputBuffer.Rows)
                        {
                            targetData.WriteRow(stageSchemaTarget, rowOutput);
                            rowCountKeep++;
                        }

                        // Without these Clears, Rows[0] would stay the first left row, and earlier
                        // output rows would be written again.
                        tableSourceBuffer.Clear();
                        tableOutputBuffer.Clear();

                        // The counter is not reset after indexing, so the total includes the
                        // increments made during BuildIndex.
                        monitor.IncRowCount();
                    }
                }
            }
            catch
            {
                // Closing with false and nulling the reference keeps finally from closing the
                // target again with true.
                if (targetData != null)
                {
                    targetData.Close(stageSchemaTarget, false);
                    targetData = null;
                }
                throw;
            }
            finally
            {
                if (targetData != null)
                {
                    targetData.Close(stageSchemaTarget, true);
                    targetData = null;
                }

                // Null-conditional because the failure may come before the store was opened.
                storeKey?.Dispose();

                try
                {
                    // A delete failure is swallowed so it cannot replace an exception already in
                    // flight or fail a finished run.
                    System.IO.Directory.Delete(workingDirectory, true);
                }
                catch
                {

                }
            }

            // Reached only when no exception escaped, including after a cancellation break.
            monitor.UpdateMessage($"Processed");
        }
    }
}
