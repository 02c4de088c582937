using System;
using System.IO;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.DataCleanContext.Specific;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.WPFGUI.WindowView.Preview.PreviewStore;
using DataStream.WPFGUI.WindowView.Preview.Target;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataStream.WPFGUI.Actions
{
    public class ProcessPreviewTableParams
    {
        /// <summary>The rows to clean (the preview's buffered source rows).</summary>
        public ISourceDescriptor? Source { get; set; }

        /// <summary>The Job's output for the source; its format gives the result text (may be null).</summary>
        public ITargetDescriptor? Target { get; set; }

        public DataCleanRules[]? DataCleaners { get; set; }
    }

    public class ProcessPreviewTableResult
    {
        /// <summary>The cleaned rows, each cell with the number of rule changes it took.</summary>
        public PreviewTable? ResultTable { get; set; }

        /// <summary>The cleaned rows as the target's format writes them (empty when it writes no text).</summary>
        public string? ResultText { get; set; }
    }

    /// <summary>
    /// Runs the preview's source rows through the Cleaners, as the Job would, into a preview table
    /// whose change monitor hears which rule changed which column, row and cell; and writes the
    /// same rows in the target's text format to memory rather than to the output.
    /// </summary>
    public class ProcessPreviewTableAction : IAsynAction<ProcessPreviewTableParams, ProcessPreviewTableResult>
    {
        public void Initialise(Monitor<ProcessPreviewTableParams, ProcessPreviewTableResult> monitor)
        {
        }

        public void Execute(Monitor<ProcessPreviewTableParams, ProcessPreviewTableResult> monitor)
        {
            PreviewTable previewTable = new PreviewTable();
            MemoryTargetContainer textContainer = new MemoryTargetContainer();
            ITargetDescriptor? textTarget = CreateTextTarget(monitor.Parameter.Target, textContainer);
            monitor.SetMessageTemplate("Processing");

            using (ISource source = monitor.Parameter.Source!.CreateSource(null))
            {
                StageColumns sourceSchema = source.OpenSchema();
                DataCleanExecutor executor = new DataCleanExecutor(monitor.Parameter.DataCleaners);
                DataStage stage = new DataStage();
                ProcessorContext context = new ProcessorContext(executor, stage)
                {
                    Monitor = previewTable.Monitor,
                };

                // The output columns are the source columns (same IDs) and those the Cleaners add.
                stage.UpdateSourceColumns(sourceSchema);
                executor.Initialise(context);
                executor.ExecuteColumnNameActions(context);
                executor.ExecuteColumnActions(context, sourceSchema, stage.ColumnMap);

                ITarget tablePreview = new PreviewTargetDescriptor(previewTable).CreateTarget(string.Empty, source.ValueBag, null);
                ITarget? textPreview = textTarget?.CreateTarget(string.Empty, source.ValueBag, null);
                tablePreview.Open(null, context.OutputColumns);
                textPreview?.Open(null, context.OutputColumns);

                SourceData sourceRow = new SourceData();
                while (monitor.Running && source.FetchRow(sourceRow))
                {
                    stage.SetSourceRow(sourceRow);
                    executor.ResetRowSelectors();
                    executor.ExecuteRowActions(context);
                    executor.ExecuteCellActions(context);

                    foreach (StageRow row in stage.Output.Rows)
                    {
                        tablePreview.WriteRow(null, context.OutputColumns, row);
                        textPreview?.WriteRow(null, context.OutputColumns, row);
                    }
                    context.IncrementRow();
                }

                executor.Finalize(context);
                tablePreview.Close((ITaskMonitor)null, monitor.Running);
                textPreview?.Close((ITaskMonitor)null, monitor.Running);
            }

            monitor.Result = new ProcessPreviewTableResult()
            {
                ResultTable = previewTable,
                ResultText  = textContainer.ReadText(),
            };
            monitor.SetMessageTemplate("Processed");
        }

        public void Abandon()
        {
        }

        /// <summary>
        /// The target's format over a container in memory, so the preview writes nothing to the
        /// output; null for a target that writes no text (a SQL table, a database).
        /// </summary>
        private static ITargetDescriptor? CreateTextTarget(ITargetDescriptor? target, MemoryTargetContainer container)
        {
            switch (target)
            {
                case CSVTargetDescriptor csv:
                    return new CSVTargetDescriptor(container, csv.Profile, csv.Location, csv.Name);
                case TextRecordTargetDescriptor text:
                    return new TextRecordTargetDescriptor(container, text.Profile, text.Location, text.Name);
                default:
                    return null;
            }
        }

        /// <summary>Keeps the one item written to it in memory.</summary>
        private class MemoryTargetContainer : ITargetStreamContainer
        {
            private MemoryStream? _stream;

            public Guid? ContainerID { get; set; }

            public Stream CreateStream(string location, string name)
            {
                _stream = new MemoryStream();
                return _stream;
            }

            public void Delete(string location, string name)
            {
                _stream = null;
            }

            /// <summary>The item's text, read with the encoding its byte order mark names (UTF-8 without one).</summary>
            public string ReadText()
            {
                if (_stream == null)
                {
                    return string.Empty;
                }

                using (StreamReader reader = new StreamReader(new MemoryStream(_stream.ToArray()), true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
