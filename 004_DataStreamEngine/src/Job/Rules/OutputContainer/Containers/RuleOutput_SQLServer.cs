/*
 * Describes a Job's output to a SQL Server database and builds the container that SQL table
 * formats write into. The connection details come from ISQLServerRule's default CreateDataSource,
 * which expands variables in the server and database names and, unless integrated security is on,
 * adds the user name and the decrypted password. The container receives the data source's
 * OpenConnection method rather than an open connection.
 */
using System;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using WelmeLio.Core.Data.Persistance.Management;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputContainer.Containers
{
    /// <summary>Writes tables to a database on SQL Server (with SQL table formats). UserPassword is kept encrypted.</summary>
    public class RuleOutput_SQLServer : RuleOutput_Base, ISQLServerRule
    {
        public RuleOutput_SQLServer()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleOutput_SQLServer(JobDefaultValues defaultValues)
            : this()
        {
        }

        private String _serverName;
        private String _dataBaseName;
        private String _userName;
        private String _userPassword;
        /// <summary>
        /// On by default, so UserName and UserPassword are not used until it is turned off.
        /// </summary>
        private Boolean _useIntegratedSecurity = true;

        public String ServerName
        {
            get => _serverName;
            set => SetProperty(ref _serverName, value);
        }

        public String DataBaseName
        {
            get => _dataBaseName;
            set => SetProperty(ref _dataBaseName, value);
        }

        /// <summary>
        /// Used as written: unlike the server and database names, variables in it are not expanded.
        /// </summary>
        public String UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        /// <summary>
        /// Holds the encrypted text; CreateDataSource decrypts it with PasswordHelper each time a
        /// container is made.
        /// </summary>
        public String UserPassword
        {
            get => _userPassword;
            set => SetProperty(ref _userPassword, value);
        }

        public Boolean UseIntegratedSecurity
        {
            get => _useIntegratedSecurity;
            set => SetProperty(ref _useIntegratedSecurity, value);
        }

        public override Boolean CanExecute()
        {
            return !String.IsNullOrWhiteSpace(ServerName) && !String.IsNullOrWhiteSpace(DataBaseName);
        }

        public override ITargetContainerDescriptor CreateTargetContainer(ProcessorContext context)
        {
            // The cast is needed to reach the interface's default method, which a class does not
            // get as a member of its own.
            DataSource dataSource = ((ISQLServerRule)this).CreateDataSource(context);
            // Passing the method group leaves opening a connection to the container; nothing is
            // opened here.
            return new SQLTargetContainer(dataSource.OpenConnection) { ContainerID = ID };
        }

        public override String ResolveLocation(ProcessorContext context)
        {
            // Server "db01" and database "Sales" give "db01/Sales"; building this text makes no
            // connection.
            return context.ExpandVariables(ServerName) + "/" + context.ExpandVariables(DataBaseName);
        }
    }
}
