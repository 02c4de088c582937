/*
 * Runs a connection test for an Azure Blob Storage source rule and reports the outcome as a
 * message. The test command clones the rule and passes the clone to Messenger.Start together with
 * a work delegate, CheckConnection, and a completion delegate that goes through ThreadSafeHandler
 * to ConnectionChecked. CheckConnection fills a MsgShowMessage on the monitor. ConnectionChecked
 * clears the stored tracker and sends that message through the application mediator.
 */
using Azure.Storage.Blobs;
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.Architecture.AsyncWorker;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using System;
using System.Threading.Tasks;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    public class JobEditorModel_SourceAzureBlob : JobEditorModel_Base<RuleSource_AzureBlob>, Main.Interface.IEditorPanelJobSourceContainer
    {
        private RelayCommand _relayCmdTestConnection;

        /// <summary>
        /// Tracker of the connection test in flight. It is set when a test starts and reset to null
        /// by ConnectionChecked when the test completes.
        /// </summary>
        private ITracker _trackerCheckConn;




        /// <summary>
        /// Constructor
        /// </summary>
        public JobEditorModel_SourceAzureBlob(ZoneBase modelZone, RuleSource_AzureBlob ruleEdit) : base(modelZone, ruleEdit) { }




        protected override void DisposeObject()
        {
            base.DisposeObject();
        }




        /// <summary>
        /// Command: Azure Blob Container Check Connection
        /// </summary>
        public RelayCommand CommandTestConnection { get { return _relayCmdTestConnection ?? (_relayCmdTestConnection = new RelayCommand(ActionTestConnection, ActionCanTestConnection)); } }
        private void ActionTestConnection(object objParams)
        {
            RuleSource_AzureBlob copyOfSettings = (RuleSource_AzureBlob)Rule.Clone(); // must be a clone of it using Background Task

            _trackerCheckConn = Messenger.Start<RuleSource_AzureBlob, MsgShowMessage>(copyOfSettings, (m) => { CheckConnection(m); }, (tracker) => { ThreadSafeHandler(new Action<ITracker<MsgShowMessage>>(ConnectionChecked), tracker); });
        }
        /// <summary>
        /// The command stays disabled while no rule is loaded.
        /// </summary>
        private Boolean ActionCanTestConnection(object objParam)
        {
            return Rule != null;
        }




        /// <summary>
        /// React to a change of data in the Rule to adjust to any competing changes in other supporting model properties
        /// </summary>
        protected override void OnRuleChanged(String propertyName)
        {
            // nothing to do
        }




        /// <summary>
        /// Method: Check the connection of the defined Azure Blob Container
        /// </summary>
        private void CheckConnection(Monitor<RuleSource_AzureBlob, MsgShowMessage> monitor)
        {
            // The result is created before the try block, so the completion step always finds a
            // message, whether the check succeeds or throws.
            monitor.Result = new MsgShowMessage() { Name = "Connection Test" };
            try
            {
                var blobContainerClient = new BlobContainerClient(Rule.ConnectionString, Rule.ContainerName);
                // A malformed connection string throws in the constructor above, and a failed
                // request throws here. The catch below turns either into a failure message.
                Boolean containerExists = blobContainerClient.Exists();
                if (containerExists)
                {
                    monitor.Result.Message = $"Succeeded: container '{Rule.ContainerName}' exists.";
                }
                else
                {
                    // Reaching the service counts as success even when the container is absent;
                    // only the wording differs.
                    monitor.Result.Message = $"Succeeded: connected but container '{Rule.ContainerName}' does not exist.";
                }
            }
            catch (Exception ex)
            {
                monitor.Result.Message = $"Failed: {ex.Message}";
            }
        }
        private void ConnectionChecked(ITracker<MsgShowMessage> tracker)
        {
            try
            {
                // Clearing the tracker marks the test as finished. Any exception while sending the
                // message is swallowed.
                _trackerCheckConn = null;
                ZoneApplication.Current.Mediator.SendOne(this, tracker.Result);
            }
            catch
            { }
        }
    }
}
