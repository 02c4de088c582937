/*
 * Copies rows of a delimited source file to an output file, filtered by a key built from the
 * configured key columns. The key uses the case, white-space, punctuation and diacritic options of
 * the index definition. A key store kept in a per-run temporary folder decides whether each row is
 * written. Only the selected output columns reach the target. If the target was opened, it is
 * closed with false when an exception escapes and with true otherwise, and the temporary folder is
 * removed in both cases.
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
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Executor.Shared;
using DataTools.Engine.Operation.Interface;
using WelmeLio.Core.Data.Document.MGIndex;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DataTools.Engine.Operation.Executor
{
    public class OperationExecutor_DeduplicateRow : OperationExecutor_Base
    {
        /// <summary>
        /// Carries the source, key columns and key normalisation flags to IndexKeyStore; built once
        /// in the constructor and reused by every Execute call.
        /// </summary>
        private readonly IndexDefinitionStore _indexDefinition;
        private readonly String _fileNameSource;
        private readonly ISourceDescriptor _sourceDescriptorSource;
        private readonly String _fileNameOutput;
        private readonly ITargetDescriptor _targetDescriptor;
        /// <summary>
        /// As a HashSet, a key column listed twice in the rule counts once.
        /// </summary>
        private readonly HashSet<UInt32> _setKeyColumnIDs;
        /// <summary>
        /// Source columns not listed here are dropped from every written row.
        /// </summary>
        private readonly HashSet<UInt32> _setOutputColumnIDs;

        internal OperationExecutor_DeduplicateRow(OperationContext operationContext, OperationDefinition_DeduplicateRow ruleCopy) : base(operationContext)
        {
            _fileNameSource = ruleCopy.FileNameSource;
            _sourceDescriptorSource = DelimeterHelper.CreateSourceDescriptor(ruleCopy.DelimitersSourceSource, ruleCopy.FileNameSource, operationContext.FuncResolveProfile);
            _fileNameOutput = ruleCopy.FileNameOutput;
            _targetDescriptor = DelimeterHelper.CreateTargetDescriptor(ruleCopy.DelimetersOutput, ruleCopy.FileNameOutput);

            _setKeyColumnIDs = new HashSet<uint>(ruleCopy.ColumnsKey.Select(col => col.ID));
            _setOutputColumnIDs = new HashSet<uint>(ruleCopy.ColumnsOutput.Select(col => col.ID));

            _indexDefinition = new IndexDefinitionStore()
            {
                FileNameSource = _fileNameSource,
                SourceDescriptor = _sourceDescriptorSource,
                KeyColumnsIDs = _setKeyColumnIDs,
                IgnoreCase = ruleCopy.KeyIgnoreCase,
                IgnoreWhiteSpace = ruleCopy.KeyIgnoreWhiteSpace,
                IgnorePunctuation = ruleCopy.KeyIgnorePunctuation,
                IgnoreDiacritics = ruleCopy.KeyIgnoreDiacritics,
            };
        }

        public override string Name => "Remove Duplicate Rows";

        public override string TargetName
        {
            get
            {
                return Path.GetFileName(_fileNameOutput);
            }
        }

        public override string TargetLocation
        {
            get
            {
                return Path.GetDirectoryName(_fileNameOutput);
            }
        }

        public override void Execute(ITaskMonitor monitor)
        {
            int rowCountKeep = 0;
            String workingDirectory = string.Empty;
            RaptorDB<Guid> storeKey = null;
            StageColumnCollection stageSchemaTarget = null;
            ITarget targetData = null;

            try
            {
                //
                // Setup paths 
                //
                workingDirectory = Path.Combine(Context.WorkingDirectory, Guid.NewGuid().ToString());
                Directory.CreateDirectory(workingDirectory);
                //
                // Setup storage
                //
                IndexKeyStore indexKey = new IndexKeyStore(_indexDefinition, Path.Combine(workingDirectory, "Index"));
                //
                // Setup storage
                //
                storeKey = RaptorDB<Guid>.Open(Path.Combine(workingDirectory, "Index"), false);

                monitor.UpdateMessage($"Merging '{Path.GetFileName(_fileNameSource)}' and '{Path.GetFileName(_fileNameSource)}'");
                //
                // Process data
                //
                using (ISource source = _sourceDescriptorSource.CreateSource(null))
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
                    // The output schema holds only source columns whose IDs are in
                    // _setOutputColumnIDs, and the returned map tells CopyRowData where each one
                    // goes.
                    var rowSource_ColumnMap = TableHelper.AddColumns(stageSchemaTarget, stageSchemaSource, _setOutputColumnIDs);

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
                        // A cancelled run just leaves the loop without an exception, so finally
                        // closes the target with true and the rows already written stay.
                        if (monitor.Running == false) break;

                        // The key comes from the index's KeyConstructor, so its normalisation
                        // follows the ignore flags set on _indexDefinition.
                        Guid key = KeyHelper.MakeKey(indexKey.KeyConstructor, stageSchemaSource, _setKeyColumnIDs, sourceData);

                        // The row is written only when FetchIncrement returns 0 for this key; any
                        // other value skips output, though the row is still counted below.
                        if (indexKey.FetchIncrement(storeKey, key) == 0)
                        {
                            TableHelper.AddRow(tableSourceBuffer, sourceData);

                            StageRow rowTableOutput = tableOutputBuffer.CreateRow();
                            tableOutputBuffer.Rows.Add(rowTableOutput);

                            // Rows[0] is the current row only because the source buffer is cleared
                            // at the end of every pass; without that Clear it would stay the first
                            // row ever read.
                            TableHelper.CopyRowData(stageSchemaSource, tableSourceBuffer.Rows[0], rowSource_ColumnMap, rowTableOutput);

                            // The output buffer holds exactly one row here, so each kept source
                            // row yields one written row.
                            foreach (StageRow rowOutput in tableOutputBuffer.Rows)
                            {
                                targetData.WriteRow(stageSchemaTarget, rowOutput);
                                rowCountKeep++;
                            }
                        }

                        tableSourceBuffer.Clear();
                        tableOutputBuffer.Clear();

                        // Counts every row read, whether kept or skipped.
                        monitor.IncRowCount();
                    }
                }
            }
            catch
            {
                // Closing with false and then nulling the reference stops finally from closing the
                // same target a second time with true.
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

                // Null-conditional because the exception may come before the store was opened.
                storeKey?.Dispose();

                try
                {
                    // A delete failure is swallowed so it cannot replace an exception already in
                    // flight or fail a run that otherwise succeeded.
                    Directory.Delete(workingDirectory, true);
                }
                catch
                {

                }
            }

            // Reached only when no exception escaped, which includes a run stopped by
            // cancellation.
            monitor.UpdateMessage($"Processed");
        }
    }
}
