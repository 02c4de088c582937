using System;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using DataStream.Engine.Job.Rules.OutputContainer.Shared;
using WelmeLio.Core.Data.FactorySql;
using WelmeLio.Core.Data.Persistance.Management;
using WelmeLio.Core.Encrypt;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.OutputContainer.Containers
{
    /// <summary>Writes tables to a database on SQL Server (with SQL table formats). UserPassword is kept encrypted.</summary>
    public class RuleOutput_SQLServer : RuleOutput_Base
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

        public String UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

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

        /// <summary>The data source of the rule's database, with its credentials unless integrated security is used.</summary>
        public DataSource CreateDataSource(ProcessorContext context)
        {
            DataSource dataSource = new DataSource(new SqlDataObjectFactory(), context.ExpandVariables(ServerName), context.ExpandVariables(DataBaseName));
            if (!UseIntegratedSecurity)
            {
                dataSource.UserName = UserName;
                dataSource.Password = PasswordHelper.DecryptString(UserPassword);
            }
            return dataSource;
        }

        public override ITargetContainerDescriptor CreateTargetContainer(ProcessorContext context)
        {
            DataSource dataSource = CreateDataSource(context);
            return new SQLTargetContainer(dataSource.OpenConnection) { ContainerID = ID };
        }

        public override String ResolveLocation(ProcessorContext context)
        {
            return context.ExpandVariables(ServerName) + "/" + context.ExpandVariables(DataBaseName);
        }
    }
}
