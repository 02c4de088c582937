/*
 * Exports the rows of a report source as text in the format given by Configuration. The output
 * goes to the file at TargetPath, or, when the path is null or empty, to an in-memory buffer that
 * ends up on the clipboard. ExecuteAsync builds the target through AdapterMacros, gives a preview
 * pass to targets that support it, then writes every row with progress and cancellation taken from
 * the monitor. For a buffer it prepares _doClipboard. Execute later places that object on the
 * clipboard and sets the result, reporting a locked clipboard as an error.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataEdit.Engine.Actions.Direct.Shared;
using DataEdit.Engine.Actions.Shared;
using WelmeLio.ApplicationCore.WPF.Windows;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using IContainer = DataApp.Shared.Engine.ExchangeEdit.Interface.IContainer;

namespace DataEdit.Engine.Actions.Direct.Exchange
{
    [DisplayName("Export Text")]
    public class CmdExportTextTable : CmdActionAsyncBase
    {
        public WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.IReportSource Source { get; set; }

        public IConfiguration Configuration { get; set; }

        public string TargetPath { get; set; }

        public CmdExportTextTable()
            : base()
        {
            MemoryClean = true;
        }

        public override void ExecuteAsync(ActionContext context, object objParams, IMonitor monitor)
        {
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.IReportSource source = this.Source;
            
            monitor.SetMessageTemplate("Writing row <%TaskPosition%>");
            monitor.Initialise(source.Rows.Count);

            // Create the output parameters
            IContainer container = this.CreateContainer(this.TargetPath);

            ITarget target = AdapterMacros.CreateAdaptor(this.Configuration, null, container).CreateTarget();
            try
            {
                
                // Targets implementing ITargetPreview see every row once before Open, so those
                // exports read the source twice; the monitor's cancellation also stops this pass.
                DataApp.Shared.Engine.ExchangeEdit.Interface.ITargetPreview previewer = target as DataApp.Shared.Engine.ExchangeEdit.Interface.ITargetPreview ;
                if (previewer != null)
                {
                    previewer.PreviewStart(source.Columns);
                    for (int i = 0; i < source.Rows.Count && monitor.Running; ++i)
                        previewer.PreviewRow(source.Columns, source.Rows[i]);
                    previewer.PreviewEnd(source.Columns);
                }

                // Open the target
                target.Open(source.Columns);

                // Progress runs one ahead of the index: after row 0 is written, the monitor shows
                // 1.
                for (int i = 0; i < source.Rows.Count && monitor.Running; ++i)
                {
                    target.WriteRow(source.Columns, source.Rows[i]);
                    monitor.UpdateProgress(i + 1);
                }
                
                target.Close(source.Columns, monitor.Running);
            }
            catch
            {
                // A failed export closes the target with false and rethrows, so no clipboard data
                // is prepared.
                if (target != null) target.Close(source.Columns, false);
                throw;
            }

            // Only a BufferContainer leaves text to pass on; with a FileContainer, _doClipboard
            // stays null.
            DataApp.Shared.Engine.ExchangeEdit.Container.BufferContainer bufferContainer = container as DataApp.Shared.Engine.ExchangeEdit.Container.BufferContainer;

            if (bufferContainer != null)
            {

                string dataText = bufferContainer.BufferText;

                this._doClipboard = new DataObject();
                _doClipboard.SetData(DataFormats.UnicodeText, dataText, true);

                // HTML configurations also get the HTML clipboard format, so the same text is
                // offered both as markup and as plain text.
                if (this.Configuration is DataApp.Shared.Engine.ExchangeEdit.Configuration.ConfigurationHTML)
                    Functions.CopyHtmlToDataObject(this._doClipboard, dataText);
            }

            monitor.SetMessageTemplate("Done");
        }

        IDataObject _doClipboard = null;
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            string resultMessage = "Export Complete";
            Constant.Execution.MessageLevel resultLevel = Constant.Execution.MessageLevel.Success;

            // A file export skips the clipboard and reports plain success.
            if (this._doClipboard != null)
            {
                try
                {
                    Clipboard.SetDataObject(this._doClipboard, true);
                    this.RefreshClipboard = true;
                }
                catch (COMException comException)
                {
                    resultMessage = Edit.CmdActionCopyView.MakeClipboardLockError();
                    resultLevel = Constant.Execution.MessageLevel.Error;

                    AppLog.Output.WriteError("Exporting", "CmdExportTextTable", comException);
                }
            }

            this.ResultMessage = resultMessage;
            this.ResultLevel = resultLevel;

            return null;
        }

        public void Abandon()
        {
        }

        IContainer CreateContainer(string targetPath)
        {
            // Both null and an empty string select the in-memory buffer.
            return string.IsNullOrEmpty(targetPath) ?
                (IContainer)new BufferContainer() : (IContainer)new FileContainer(targetPath);
        }
    }
}
