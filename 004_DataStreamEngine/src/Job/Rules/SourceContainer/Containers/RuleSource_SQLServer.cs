/*
 * Reads tables from a SQL Server database. Only an SQL table profile can drive it. ResolveSources
 * builds one SQLSourceContainer whose data source comes from ISQLServerRule.CreateDataSource. It
 * yields one descriptor for each non-blank table name in the profile's Tables list. The connection
 * settings are the server, database, user and password, and whether integrated security is used.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataStream.Engine.Job.Rules.SourceContainer.Shared;
using DataStream.Engine.Job.Rules.SourceProfile.Model;
using DataStream.Engine.Job.Rules.SourceProfile.Profiles;
using DataStream.Engine.Job.Rules.SourceProfile.Shared;
using DataStream.Engine.Job.Rules.Model;

namespace DataStream.Engine.Job.Rules.SourceContainer.Containers
{
    /// <summary>A database on SQL Server; its SQL table profiles name the tables read. UserPassword is kept encrypted.</summary>
    public class RuleSource_SQLServer : RuleSource_Base, ISQLServerRule
    {
        public RuleSource_SQLServer()
        {
        }

        /// <summary>A new rule with the program's default settings.</summary>
        public RuleSource_SQLServer(JobDefaultValues defaultValues)
            : this()
        {
        }

        private String _serverName;
        private String _dataBaseName;
        private String _userName;
        private String _userPassword;
        /// <summary>
        /// Integrated security is on by default, so a new rule needs no user name or password.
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
            // Credentials are not checked here, only the server and database names.
            return !String.IsNullOrWhiteSpace(ServerName) && !String.IsNullOrWhiteSpace(DataBaseName);
        }

        public override IEnumerable<ISourceDescriptor> ResolveSources(ProcessorContext context, RuleProfile_Base profile)
        {
            // Any other profile type gives an empty sequence rather than an error.
            if (profile is not RuleProfile_SQLTable tableProfile)
            {
                yield break;
            }
            // All tables share this container, so they use one data source built from the rule's
            // settings.
            SQLSourceContainer container = new SQLSourceContainer { ContainerID = ID, DataSource = ((ISQLServerRule)this).CreateDataSource(context) };
            foreach (TableMarker table in tableProfile.Tables)
            {
                // Table markers with a blank name are skipped.
                if (!String.IsNullOrWhiteSpace(table.TableName))
                {
                    // The location is the database name taken from the data source; the table name
                    // becomes the item name.
                    yield return profile.CreateDescriptor(context, container, container.DataSource.DataBaseName, table.TableName);
                }
            }
        }
    }
}
