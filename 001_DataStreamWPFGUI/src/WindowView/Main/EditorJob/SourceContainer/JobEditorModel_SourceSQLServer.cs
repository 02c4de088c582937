/*
 * Tests the connection of a SQL Server source rule and keeps the credential fields in step with
 * the integrated-security choice. The test command builds a DataSource from the rule on the
 * calling thread and passes it to Messenger.Start. It adds the user name and decrypted password
 * unless integrated security is on. CheckConnection opens and closes a connection on that
 * DataSource and records the outcome in a MsgShowMessage. The completion goes through
 * ThreadSafeHandler to ConnectionChecked, which clears the tracker and sends the message through
 * the mediator.
 */
using DataStream.Engine.Job.Rules.SourceContainer.Containers;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.Architecture.AsyncWorker;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Data.FactorySql;
using WelmeLio.Core.Data.Persistance.Management;
using WelmeLio.Core.Encrypt;
using WelmeLio.Core.MVVM.Helper;
using System;

namespace DataStream.WPFGUI.WindowView.Main.EditorJob.SourceContainer
{
    public class JobEditorModel_SourceSQLServer : JobEditorModel_Base<RuleSource_SQLServer>, Main.Interface.IEditorPanelJobSourceContainer
    {
        private RelayCommand _relayCmdTestConnection;

        private ITracker _trackerCheckConn;




        /// <summary>
        /// Constructor
        /// </summary>
        public JobEditorModel_SourceSQLServer(ZoneBase modelZone, RuleSource_SQLServer ruleEdit) : base(modelZone, ruleEdit) {}




        protected override void DisposeObject()
        {
            base.DisposeObject();
        }




        /// <summary>
        /// Credentials are editable when integrated security is not used
        /// </summary>
        public Boolean EnableCredentials
        {
            // True while integrated security is off. OnRuleChanged raises a change for this
            // property whenever UseIntegratedSecurity changes, so bound controls read it again.
            get { return !Rule.UseIntegratedSecurity; }
        }




        /// <summary>
        /// Command: SQL Server Check Connection
        /// </summary>
        public RelayCommand CommandTestConnection { get { return _relayCmdTestConnection ?? (_relayCmdTestConnection = new RelayCommand(ActionTestConnection, ActionCanTestConnection)); } }
        private void ActionTestConnection(object objParams)
        {
            DataSource sqlServer = new DataSource(new SqlDataObjectFactory(), Rule.ServerName, Rule.DataBaseName);
            // With integrated security no credentials are set on the DataSource. Otherwise the
            // stored password is decrypted here, before the test starts.
            if (Rule.UseIntegratedSecurity == false)
            {
                sqlServer.UserName = Rule.UserName;
                sqlServer.Password = PasswordHelper.DecryptString(Rule.UserPassword);
            }

            // The DataSource becomes the monitor's parameter, so the work delegate reads its
            // settings only from that object and not from the rule.
            _trackerCheckConn = Messenger.Start<DataSource, MsgShowMessage>(sqlServer, (m) => { CheckConnection(m); }, (tracker) => { ThreadSafeHandler(new Action<ITracker<MsgShowMessage>>(ConnectionChecked), tracker); });
        }
        private Boolean ActionCanTestConnection(object objParam)
        {
            return Rule != null;
        }




        /// <summary>
        /// React to a change of data in the Rule to adjust to any competing changes in other supporting model properties
        /// </summary>
        protected override void OnRuleChanged(String propertyName)
        {
            if (propertyName == nameof(RuleSource_SQLServer.UseIntegratedSecurity))
            {
                RaisePropertyChanged(nameof(EnableCredentials));
            }
        }




        /// <summary>
        /// Method: Check the connection of the defined SQL Server
        /// </summary>
        private void CheckConnection(Monitor<DataSource, MsgShowMessage> monitor)
        {
            monitor.Result = new MsgShowMessage() { Name = "Connection Test" };
            Exception error;
            // When the call returns false, the exception from the out parameter supplies the text
            // after "Failed: ".
            if  (monitor.Parameter.OpenAndCloseConnection(out error) == true)
            {
                monitor.Result.Message = "Succeeded.";
            }
            else
            {
                monitor.Result.Message = $"Failed: {error.Message}";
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
            catch { }
        }
    }
}
