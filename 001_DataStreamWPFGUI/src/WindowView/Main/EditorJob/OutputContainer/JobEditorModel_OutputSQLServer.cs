/*
 * Edits a SQL Server output rule, switches credential entry against integrated security, and tests
 * the connection. ActionTestConnection builds a DataSource from the rule and hands it to
 * Messenger.Start; the DataSource gets decrypted credentials unless integrated security is set.
 * CheckConnection opens and closes the connection and fills a MsgShowMessage, and
 * ConnectionChecked clears the tracker and sends that message through the mediator. While the
 * tracker field is set the test command is disabled, and disposal cancels any test still pending.
 */
using DataStream.Engine.Job.Rules.OutputContainer.Containers;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using DataStream.WPFGUI.WindowView.Main.Interface;
using Fluent;
using WelmeLio.Core.Architecture.AsyncWorker;
using static WelmeLio.Core.Architecture.Background;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.ZoneManager;
using WelmeLio.Core.Data.FactorySql;
using WelmeLio.Core.Data.Persistance.Management;
using WelmeLio.Core.Encrypt;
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
    public class JobEditorModel_OutputSQLServer : JobEditorModel_Base<RuleOutput_SQLServer>, IEditorPanelJobOutputContainer
    {
        #region Constructor / DeConstructor

        public JobEditorModel_OutputSQLServer(ZoneBase modelZone, RuleOutput_SQLServer ruleEdit) : base(modelZone, ruleEdit)
        { }

        /// <summary>
        /// Cancels a test still pending and clears the field before the base cleanup runs.
        /// </summary>
        protected override void DisposeObject()
        {
            if (_trackerCheckConn != null)
            {
                _trackerCheckConn.Cancel();
                _trackerCheckConn = null;
            }

            base.DisposeObject();
        }

        #endregion

        #region Variables

        RelayCommand _relayCmdTestConnection;

        /// <summary>
        /// Non-null exactly while a test is pending. It is set in ActionTestConnection and cleared
        /// in ConnectionChecked or on disposal.
        /// </summary>
        ITracker _trackerCheckConn;

        #endregion

        #region Properties

        /// <summary>
        /// True when SQL login fields apply. For example, UseIntegratedSecurity true gives false,
        /// and the test then sets no user name or password on the DataSource.
        /// </summary>
        public bool EnableCredentials
        {
            get => !(Rule.UseIntegratedSecurity);
        }

        #endregion

        #region Command Properties

        public RelayCommand CommandTestConnection
        {
            get { return _relayCmdTestConnection ?? (_relayCmdTestConnection = new RelayCommand(ActionTestConnection, ActionCanTestConnection)); }
        }

        /// <summary>
        /// The DataSource is filled from the rule's current values when the command runs, so it
        /// carries its own copies of server, database and credentials. The stored password is
        /// encrypted and is decrypted here before it is handed over.
        /// </summary>
        private void ActionTestConnection(object objParams)
        {

            var ds = new WelmeLio.Core.Data.Persistance.Management.DataSource(new SqlDataObjectFactory(), Rule.ServerName, Rule.DataBaseName);
            if (!(Rule.UseIntegratedSecurity))
            {
                ds.UserName = Rule.UserName;
                ds.Password = PasswordHelper.DecryptString(Rule.UserPassword);
            }

            _trackerCheckConn = Messenger.Start<WelmeLio.Core.Data.Persistance.Management.DataSource, MsgShowMessage>(ds, CheckConnection, tracker => { ThreadSafeHandler(ConnectionChecked, tracker); });
        }

        /// <summary>
        /// Allows one test at a time: the command stays disabled from the start of a test until
        /// ConnectionChecked or disposal resets the tracker.
        /// </summary>
        private bool ActionCanTestConnection(object objParam)
        {
            return (_trackerCheckConn == null);
        }

        /// <summary>
        /// EnableCredentials is computed from UseIntegratedSecurity, so it is re-announced only
        /// when that property changes. Other rule edits need no notification.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            if (propertyName == nameof(Rule.UseIntegratedSecurity))
            {
                RaisePropertyChanged(nameof(EnableCredentials));
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Success or failure comes from OpenAndCloseConnection's return value. On failure, the out
        /// exception supplies the text after 'Failed:'.
        /// </summary>
        private void CheckConnection(Monitor<WelmeLio.Core.Data.Persistance.Management.DataSource, MsgShowMessage> monitor)
        {
            monitor.Result = new MsgShowMessage() { Name = "Connection Test" };

            if (monitor.Parameter.OpenAndCloseConnection(out Exception ex))
            {
                monitor.Result.Message = "Succeeded.";
            }
            else
            {
                monitor.Result.Message = $"Failed: {ex.Message}";
            }
        }

        /// <summary>
        /// Clearing the tracker first makes the test command available again. A failing send is
        /// dropped by the empty catch.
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
