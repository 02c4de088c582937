/*
 * Edits an Azure Blob output rule and offers a connection test for it. The test command hands a
 * clone of the rule to Messenger.Start along with CheckConnection, which fills a MsgShowMessage on
 * the monitor. The completion callback is wrapped in ThreadSafeHandler and lands in
 * ConnectionChecked, which clears the stored tracker and sends that message through the
 * application mediator. The tracker field is the only state shared between starting a test and its
 * completion.
 */
using Azure.Storage.Blobs;
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.WPFGUI.WindowView.Main.Interface;
using Fluent;
using WelmeLio.Core.Architecture.AsyncWorker;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.Windows;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.OutputContainer
{
    public class JobEditorModel_OutputAzureBlob : JobEditorModel_Base<RuleOutput_AzureBlob>, IEditorPanelJobOutputContainer
    {
        #region Constructor / DeConstructor

        public JobEditorModel_OutputAzureBlob(ZoneBase modelZone, RuleOutput_AzureBlob ruleEdit) : base(modelZone, ruleEdit)
        { }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        #endregion

        #region Variables

        /// <summary>
        /// Created on the first read of CommandTestConnection and reused afterwards.
        /// </summary>
        RelayCommand _relayCmdTestConnection;

        /// <summary>
        /// Holds the tracker of a started test from ActionTestConnection until ConnectionChecked
        /// sets it back to null.
        /// </summary>
        ITracker _trackerCheckConn;

        #endregion

        #region Command Properties

        public RelayCommand CommandTestConnection
        {
            get { return _relayCmdTestConnection ?? (_relayCmdTestConnection = new RelayCommand(ActionTestConnection, ActionCanTestConnection)); }
        }

        private void ActionTestConnection(object objParams)
        {
            _trackerCheckConn = Messenger.Start<RuleOutput_AzureBlob, MsgShowMessage>((RuleOutput_AzureBlob)Rule.Clone(), CheckConnection, tracker => { ThreadSafeHandler(ConnectionChecked, tracker); });
        }

        /// <summary>
        /// The test is offered whenever a rule is loaded; a null Rule disables the command.
        /// </summary>
        private bool ActionCanTestConnection(object objParam)
        {
            return Rule != null;
        }

        protected override void OnRuleChanged(string propertyName)
        {
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Sets a result message on every path. A reachable account yields one of two 'Succeeded'
        /// texts, depending on whether the container exists. Any exception becomes a 'Failed' text
        /// carrying the exception message, whether it comes from a malformed connection string in
        /// the BlobContainerClient constructor or from a failed request in Exists.
        /// </summary>
        private void CheckConnection(Monitor<RuleOutput_AzureBlob, MsgShowMessage> monitor)
        {
            monitor.Result = new MsgShowMessage() { Name = "Connection Test" };

            try
            {
                var client = new BlobContainerClient(Rule.ConnectionString, Rule.ContainerName);

                if (client.Exists())
                {
                    monitor.Result.Message = $"Succeeded: container '{Rule.ContainerName}' exists.";
                }
                else
                {
                    monitor.Result.Message = $"Succeeded: connected but container '{Rule.ContainerName}' does not exist.";
                }
            }
            catch (Exception e)
            {
                monitor.Result.Message = $"Failed: {e.Message}";
            }
        }

        /// <summary>
        /// Clears the tracker before sending the message. The empty catch drops any failure from
        /// the mediator, so nothing is thrown back into the completion callback.
        /// </summary>
        private void ConnectionChecked(ITracker<MsgShowMessage> tracker)
        {
            try
            {
                _trackerCheckConn = null;
                ZoneApplication.Current.Mediator.SendOne(this, tracker.Result);
            }
            catch
            { }
        }

        #endregion
    }
}
