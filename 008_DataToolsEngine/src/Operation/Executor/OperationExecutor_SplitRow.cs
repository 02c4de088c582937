/*
 * Splits one delimited source file into several output files. Each fetched row is reduced to the
 * configured output columns. The namer then computes a group name from the shared context and the
 * row, the name is cleaned, and a target factory returns the target for that group, where the row
 * is written. The factory type follows the namer: row-count naming uses a rotary factory, while
 * row-ratio and column-value naming use a group factory. All targets are finalised through the
 * factory, with false when an exception escapes and with true otherwise.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Shaper.Interface;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataTools.Engine.Helper;
using DataTools.Engine.Macro;
using DataTools.Engine.Operation.Definition;
using DataTools.Engine.Operation.Executor.Interface;
using DataTools.Engine.Operation.Executor.RowSplit;
using DataTools.Engine.Operation.Executor.Shared;
using System;
using System.Collections.Generic;
using System.Linq;


namespace DataTools.Engine.Operation.Executor
{
    public class OperationExecutor_SplitRow : OperationExecutor_Base
    {
        private readonly string _fileNameSource;
        private readonly DataApp.Shared.Engine.Exchange.Source.Interface.ISourceDescriptor _sourceDescriptorSource;
        private ITargetNamer _targetNamer;
        private readonly string _fileNameOutput;
        private readonly DataApp.Shared.Engine.Exchange.Target.Interface.ITargetDescriptor _targetDescriptor;
        /// <summary>
        /// Holds the IDs of the columns to keep; duplicate IDs in the definition collapse into one
        /// entry.
        /// </summary>
        private readonly HashSet<uint> _setOutputColumnIDs;

        /// <summary>
        /// Applied to each group name before it selects a target, so names that differ only in
        /// whitespace, punctuation or diacritics, as configured, go to the same target.
        /// </summary>
        private readonly SplitGroupNameCleaner _cleanGroupNameCleaner;

        internal OperationExecutor_SplitRow(OperationContext operationContext, 
            
            OperationDefinition_SplitRow ruleCopy)
            : base(operationContext)
        {
            _fileNameSource = ruleCopy.FileNameSource;
            _sourceDescriptorSource = DelimeterHelper.CreateSourceDescriptor(ruleCopy.DelimitersSourceSource, ruleCopy.FileNameSource, operationContext.FuncResolveProfile);
            _targetNamer = ruleCopy.SplitShape.CreateNamer();
            _fileNameOutput = ruleCopy.FileNameOutput;
            _targetDescriptor = DelimeterHelper.CreateTargetDescriptor(ruleCopy.DelimetersOutput, ruleCopy.FileNameOutput);
            _setOutputColumnIDs = new HashSet<uint>(ruleCopy.ColumnsOutput.Select(col => col.ID));
            _cleanGroupNameCleaner = new SplitGroupNameCleaner()
            {
                IgnoreWhiteSpace = ruleCopy.KeyIgnoreWhiteSpace,
                IgnorePunctuation = ruleCopy.KeyIgnorePunctuation,
                IgnoreDiacritics = ruleCopy.KeyIgnoreDiacritics
            };
        }

        public override string Name => "Split Rows";

        public override string TargetName => System.IO.Path.GetFileName(_fileNameOutput);

        public override string TargetLocation => System.IO.Path.GetDirectoryName(_fileNameOutput);


        public override void Execute(ITaskMonitor monitor)
        {
            string tempFileDirectory = String.Empty;
            ITargetFactory targetFactory = null;
            StageColumnCollection columnsOut = null;
            try
            {
                monitor.UpdateMessage("Splitting '" + System.IO.Path.GetFileName(_fileNameSource) + "'");
                using (ISource source = _sourceDescriptorSource.CreateSource())
                {
                    SourceData sourceData = new SourceData();
                    int rowCount = 0;

                    StageColumnCollection columnsIn = source.OpenSchema();
                    columnsOut = new StageColumnCollection();
                    // Builds the output columns from the input columns whose IDs are in the set,
                    // and returns the map used to copy cell values.
                    var sourceToTargetMap = TableHelper.AddColumns(columnsOut, columnsIn, _setOutputColumnIDs);

                    StageTableHeadless tableIn = new StageTableHeadless(columnsIn);
                    StageTableHeadless tableOut = new StageTableHeadless(columnsOut);

                    // Needs the source's value bag, so it is created only after the source is
                    // open.
                    targetFactory = CreateTargetFactory(_targetNamer, _targetDescriptor, source.ValueBag, null);

                    // Works one row at a time: both tables are cleared at the end of each pass, so
                    // tableIn.Rows[0] is the current row and tableOut holds only the row just
                    // copied.
                    while (source.FetchRow(sourceData) && monitor.Running)
                    {
                        TableHelper.AddRow(tableIn, sourceData);

                        StageRow rowOut = tableOut.CreateRow();
                        tableOut.Rows.Add(rowOut);

                        TableHelper.CopyRowData(columnsIn, tableIn.Rows[0], sourceToTargetMap, rowOut);

                        foreach (var row in tableOut.Rows)
                        {
                            var groupName = _targetNamer.MakeGroupName(Context, row);
                            groupName = _cleanGroupNameCleaner.CleanName(groupName);

                            // The factory returns the target for this group name, so rows whose
                            // cleaned names are equal land in the same output.
                            var targetRow = targetFactory.ResolveTarget(columnsOut, groupName);
                            targetRow.WriteRow(columnsOut, row);
                            rowCount++;
                        }
                        tableIn.Clear();
                        tableOut.Clear();
                        monitor.IncRowCount();
                        // Advances the row index in the context that MakeGroupName receives for
                        // the next row.
                        this.Context.IncRowIndex();
                    }
                }
            }
            catch
            {
                // Finalises with false and clears the reference so the finally block does not
                // finalise a second time.
                if (targetFactory != null)
                {
                    targetFactory.Finalise(columnsOut, false);
                    targetFactory = null;
                }
                throw;
            }
            finally
            {
                if (targetFactory != null)
                    targetFactory.Finalise(columnsOut, true);
                try
                {
                    System.IO.Directory.Delete(tempFileDirectory, true);
                }
                catch { }
            }

            monitor.UpdateMessage("Processed");
        }


        private ITargetFactory CreateTargetFactory(ITargetNamer targetNamer,
            DataApp.Shared.Engine.Exchange.Target.Interface.ITargetDescriptor targetDescriptor,
            WelmeLio.Core.Text.Serialisation.Collections.ValueBag.NameValueBagObject valueBag,
            WelmeLio.Core.Architecture.Logging.Interface.ILogTarget logTarget
            )
        {
            // Any namer type other than these three yields null.
            switch (targetNamer)
            {
                case TargetNamer_RowCount targetNameByRowCount:
                    return new DataApp.Shared.Engine.Exchange.Shaper.TargetGroup.TargetFactory_Rotary(targetDescriptor, valueBag, logTarget);
                case TargetNamer_RowRatio targetNameByRowRation:
                case TargetNamer_ColumnValue targetNameByDistinct:
                    return new DataApp.Shared.Engine.Exchange.Shaper.TargetGroup.TargetFactory_Group(targetDescriptor, valueBag, logTarget);
            }
            return null;
        }

    }
}
