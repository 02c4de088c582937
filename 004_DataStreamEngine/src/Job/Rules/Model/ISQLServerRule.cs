using System;
using WelmeLio.Core.Data.FactorySql;
using WelmeLio.Core.Data.Persistance.Management;
using WelmeLio.Core.Encrypt;

namespace DataStream.Engine.Job.Rules.Model
{
    /// <summary>The database settings a SQL Server source and output share. UserPassword is kept encrypted.</summary>
    public interface ISQLServerRule
    {
        String ServerName { get; }

        String DataBaseName { get; }

        String UserName { get; }

        String UserPassword { get; }

        Boolean UseIntegratedSecurity { get; }

        /// <summary>The data source of the rule's database, with its credentials unless integrated security is used.</summary>
        DataSource CreateDataSource(ProcessorContext context)
        {
            DataSource dataSource = new DataSource(new SqlDataObjectFactory(), context.ExpandVariables(ServerName), context.ExpandVariables(DataBaseName));
            if (!UseIntegratedSecurity)
            {
                dataSource.UserName = UserName;
                dataSource.Password = PasswordHelper.DecryptString(UserPassword);
            }
            return dataSource;
        }
    }
}
